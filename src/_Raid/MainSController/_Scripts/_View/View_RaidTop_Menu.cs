/*
 * Slide menu for switching raid modes: it shows active and result raid counts, kept current by a
 * raid-situation event, and turns button taps into RaidScreen mode changes. While the menu moves,
 * its mode buttons are disabled, and the Dock is hidden on opening. After the move or a finished
 * mode change, the buttons are re-enabled except the button of the current mode. Init must receive
 * the shared RaidScreen before any of this runs, since button enabling reads its mode.
 */
using PELDETRO;
using UnityEngine;

using PELDETRO.Net;
using PELDETRO.Raid;

public class View_RaidTop_Menu : MCView
{
	public UISlideMenu SlideMenu;

	protected override void OnDestroy ()
	{
		RocRaidSituation.DidChangeEvent -= DidChangeRaidInfo;
		
		SlideMenu.DidOpenCloseMoveEvent -= DidChangeOpen;
		m_screenData = null;
		base.OnDestroy ();
	}

	RaidScreen m_screenData;

	public void Init(RaidScreen data)
	{
		m_screenData = data;

		InitInternalLabel();
		InitInternalButton();

		SlideMenu.Init(GameObject.FindWithTag("ScreenAnchor"));
		SlideMenu.WillOpenCloseMoveEvent += WillOpenCloseMove;
		SlideMenu.DidOpenCloseMoveEvent += DidChangeOpen;
		DidChangeOpen(null, false);

		var situation = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidSituation] as RocRaidSituation;
		if(situation != null) 
		{
			DidChangeRaidInfo( situation );
		}
		RocRaidSituation.DidChangeEvent += DidChangeRaidInfo;
	}
	
	void WillOpenCloseMove(UISlideMenu sender, bool IsWillOpen)
	{
		if(IsWillOpen)
		{
			Dock.SharedInstance.IsVisible = false;
		}
		SetEnableButton(false);
	}

	void DidChangeOpen(UISlideMenu sender, bool bOpened)
	{
		if(!bOpened)
		{
			Dock.SharedInstance.IsVisible = true;
		}
		SetEnableButton(true);

		string key = bOpened ? "COMMON_CLOSE" : "COMMON_SUBMENU";
		Labels["PGM_OpenClose"].text = Localization.instance[key];
	}

	void DidChangeRaidInfo(RocRaidSituation ro)
	{
		Labels["PGM_NowNum"].text = ro.RaidActive.ToString();
		Labels["PGM_ResultNum"].text = ro.RaidResult.ToString();
	}

	void SetEnableButton(bool bEnable)
	{
		Buttons["NowListButton"].SetEnable(bEnable);
		Buttons["RankingButton"].SetEnable(bEnable);
		Buttons["ResultListButton"].SetEnable(bEnable);

		// Builds a button key from the mode name; for example, NowList gives "NowListButton",
		// while modes without such a button, such as Detail, match nothing.
		var tmp = m_screenData.NowMode.ToString() + "Button";
		if(Buttons.ContainsKey(tmp)) {
			Buttons[tmp].SetEnable(false);
		}
	}

	public void DidTapOpenClose() 
	{
		SlideMenu.StartOpenCloseMove(null);
	}

	void DidTapNowList()
	{
		DidTapButton(RaidScreen.Mode.NowList);
	}
	
	void DidTapResultList()
	{
		DidTapButton(RaidScreen.Mode.ResultList);
	}
	
	void DidTapRanking()
	{
		DidTapButton(RaidScreen.Mode.Ranking);
	}
	
	void DidTapButton(RaidScreen.Mode newMode)
	{
		m_screenData.ChangeMode(newMode, delegate(bool bSuccess) {
			if(!bSuccess)
			{
				return;
			}

			SetEnableButton(true);
			
			// Input stays locked until the menu finishes closing half a second later.
			MCUIManager.SharedInstance.LockInput = true;
			SlideMenu.StartCloseDelay(0.5f, delegate {
				MCUIManager.SharedInstance.LockInput = false;
			});
		});
	}
}
