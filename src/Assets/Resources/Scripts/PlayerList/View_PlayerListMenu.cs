/*
 * Side slide menu of the player list that switches between player list mode and warehouse mode and
 * shows the card counts for both. Init hands it the shared PlayerListData. Start waits until that
 * data is set, then builds labels and buttons and hooks the slide events that hide the Dock and
 * lock the buttons while the menu moves. Mode buttons change the data's mode and close the menu
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// Guarantees that the UISlideMenu fetched in Awake is present.
/// </summary>
[RequireComponent(typeof(UISlideMenu))]
public class View_PlayerListMenu : MCView
{
	// for static
	private PlayerListData m_commonData;

	/// <summary>
	/// Properties
	/// </summary>
	public UISlideMenu SlideMenu { get; private set; }

	void Awake()
	{
		SlideMenu = GetComponent<UISlideMenu>();
	}

	protected override void OnDestroy()
	{
		if(m_commonData != null)
		{
			m_commonData.DidChangeMode		-= DidChangeMode;
			m_commonData.DidRequestWarehouse -= UpdateDispLabel;
		}
		
		base.OnDestroy();
	}

	public void Init(PlayerListData data)
	{
		m_commonData = data;
		m_commonData.DidChangeMode			+= DidChangeMode;
		m_commonData.DidRequestWarehouse	+= UpdateDispLabel;
	}

	IEnumerator Start()
	{
		while(m_commonData == null) yield return null;

		// Start polls once per frame until Init supplies the data, so Init may be called after
		// Start has begun.
		InitInternalLabel();
		InitInternalButton();

		SlideMenu.Init(null);

		SlideMenu.WillOpenCloseMoveEvent += (UISlideMenu sender, bool IsWillOpen) =>
		{
			if(IsWillOpen)
			{
				Dock.SharedInstance.IsVisible = false;
			}
			// Buttons stay disabled for the whole open or close motion and are enabled again by
			// DidOpenCloseMoveEvent.
			SetButtonEnable(false);
		};

		SlideMenu.DidOpenCloseMoveEvent += (UISlideMenu sender, bool bOpened) =>
		{
			if(!bOpened)
			{
				Dock.SharedInstance.IsVisible = true;
			}
			SetButtonEnable(true);
		};

		UpdateDispLabel();
	}

	void DidChangeMode(PlayerListData.Mode mode)
	{
	}

	/// <summary>
	/// Functions
	/// </summary>
	void UpdateDispLabel()
	{
		// Both counts are right-aligned to three characters, so 45 of 100 shows as " 45/100"; this
		// also runs after each warehouse move.
		RocPlayerSync rData = YTSApp.SharedInstance.MyUser.Info.Static;

		// カード枚数
		Labels["PGM_CardNumPlayerList"].text	= string.Format("{0,3}/{1,3}", rData.NowNumCard,     rData.MaxNumCard);
		Labels["PGM_CardNumStore"].text			= string.Format("{0,3}/{1,3}", rData.NowNumPutCard,  rData.MaxNumPutCard);
	}

	private void SetButtonEnable(bool bEnable)
	{
		// ロック更新
		MCUIManager.SharedInstance.LockInput = !bEnable;
		IsEnableButton = bEnable;
		
		// When enabling, the button for the current mode stays disabled; its key is the mode name
		// plus "Btn", for example "PlayerListBtn", and a key that isn't present is skipped.
		if(bEnable && m_commonData != null)
		{
			// 自分自身のボタンは押せなくする
			string key = m_commonData.NowMode.ToString() + "Btn";
			if(Buttons.ContainsKey(key))
			{
				Buttons[key].SetEnable(false);
			}
		}
	}

	/// <summary>
	/// Event callback
	/// </summary>
	public void DidTapOpenClose()
	{
		SlideMenu.StartOpenCloseMove(null);
	}

	private void DidTapPlayerList()
	{
		DidTapModeChangeButton(PlayerListData.Mode.PlayerList);
	}

	private void DidTapWarehouse()
	{
		DidTapModeChangeButton(PlayerListData.Mode.Warehouse);
	}

	private void DidTapModeChangeButton(PlayerListData.Mode newMode)
	{
		// Input stays locked from the tap until 0.5 seconds later, when the delayed close runs its
		// callback.
		MCUIManager.SharedInstance.LockInput = true;
		
		// mode変更
		m_commonData.ChangeMode(newMode);
		
		// 書き換え
		SlideMenu.StartCloseDelay(0.5f, () =>
		                          {
			MCUIManager.SharedInstance.LockInput = false;
		});
	}
}
