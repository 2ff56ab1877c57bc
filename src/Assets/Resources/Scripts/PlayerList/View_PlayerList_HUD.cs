/*
 * Header bar of the player list that shows the card count and help texts for the current mode,
 * plus the label of the menu button. Init hooks the menu's open and close event and the shared
 * data's mode and warehouse events. It then draws the header once for the starting mode.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_PlayerList_HUD : MCView
{
	public View_PlayerListMenu Menu;

	// for static
	private PlayerListData.Mode m_nowMode;

	private PlayerListData m_data;

	protected override void OnDestroy()
	{
		Menu.SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		if (m_data != null)
		{
			m_data.DidChangeMode		-= DidChangeMode;
			m_data.DidRequestWarehouse	-= UpdateDispHeader;
		}
		base.OnDestroy();
	}

	public void Init(PlayerListData data)
	{
		InitInternalLabel();
		InitInternalButton();

		Labels["PGM_MenuBtnText"].text = Localization.instance["COMMON_SUBMENU"];

		Menu.SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;

		m_data = data;
		data.DidChangeMode			+= DidChangeMode;
		data.DidRequestWarehouse	+= UpdateDispHeader;

		m_nowMode = data.NowMode;
		// Draws the header at once instead of waiting for the first mode change.
		DidChangeMode(data.NowMode);
	}

	/// <summary>
	/// Event callback
	/// </summary>
	private void DidChangeOpen(UISlideMenu sender, bool bOpened)
	{
		// The button reads close while the menu is open and submenu while it is closed.
		string key = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
		Labels["PGM_MenuBtnText"].text = Localization.instance[key];
	}

	private void DidChangeMode(PlayerListData.Mode mode)
	{
		m_nowMode = mode;
		UpdateDispHeader();
	}

	/// <summary>
	/// Functions
	/// </summary>
	private void UpdateDispHeader()
	{
		bool bWarehouse = m_nowMode == PlayerListData.Mode.Warehouse;

		// カード枚数
		RocPlayerSync rData = YTSApp.SharedInstance.MyUser.Info.Static;
		// Warehouse mode shows the stored card counts and the other mode shows the held card
		// counts; for example, 12 of 50 shows as " 12/ 50".
		int nowNumCard	= bWarehouse ? rData.NowNumPutCard		: rData.NowNumCard;
		int maxNumCard	= bWarehouse ? rData.MaxNumPutCard		: rData.MaxNumCard;
		Labels["PGM_CardNum"].text = string.Format("{0,3}/{1,3}", nowNumCard, maxNumCard);

		// ラベル系
		Labels["PGM_IndexCardNum"].text		= Localization.instance[bWarehouse ? "WAREHOUSELIST_PLAYER_NUM"		: "PLAYERLIST_PLAYER_NUM"];
		Labels["PGM_HelpMessage"].text		= Localization.instance[bWarehouse ? "WAREHOUSELIST_TICKER"			: "PLAYERLIST_TICKER"];
	}

	private void DidTapMenu()
	{
		Menu.SlideMenu.StartOpenCloseMove(null);
	}
}
