/*
 * Slide-out side menu of the team edit screen. Start caches the required UISlideMenu, and Init
 * relies on that, so Init must run after Start. The mode buttons change the mode on the shared
 * TeamEditData and then close the menu after a delay. Reset reverts the card-list edits. Decide
 * sends the edits through TeamEditUpdateController when there are changes, and opens the team-set
 * change dialog when there are none. While the menu moves or a transition runs,
 * MCUIManager.LockInput blocks input, and the open/close handlers release it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

[RequireComponent(typeof(UISlideMenu))]
public class View_TeamEditMenu : MCView
{
    public UISprite TeamColorNewSprite;
    public UISwitch DetailSwitch;

    /// <summary>
    /// Called with the update result after a server update finishes, and also from
    /// SetTutorialUpdateDisp. It is cleared in OnDestroy.
    /// </summary>
    public Action<TeamEditUpdateController.Result> DidTapDecideEvent;

    private TeamEditData m_commonData;

    /// <summary>
    /// Assigned in Start from the component that RequireComponent guarantees. The HUD and batter
    /// screen read it to follow the menu's movement.
    /// </summary>
    public UISlideMenu SlideMenu
    {
        get;
        private set;
    }
	
	// Use this for initialization
	void Start ()
    {
        InitInternalLabel();
        InitInternalButton();

        SlideMenu = GetComponent<UISlideMenu>();

        // 各ボタンのイベント設定
        DetailSwitch.DidChangeEvent += DidTapDetail;
	}
	
	protected override void OnDestroy()
	{
		// Handlers are removed here so that the switch and the shared data no longer call into a
		// destroyed menu.
		DetailSwitch.DidChangeEvent -= DidTapDetail;
		
		if (m_commonData != null) {
			m_commonData.DidChangeMode -= DidChangeMode;
		}
		
		DidTapDecideEvent = null;
		
		base.OnDestroy();
	}

    public void Init(TeamEditData data)
    {
        m_commonData = data;
        m_commonData.DidChangeMode += DidChangeMode;

        SlideMenu.Init();

        // When a move starts, the dock is hidden if the menu is opening, buttons and input are
        // locked, and the labels are refreshed. When the move ends, the dock returns if the menu
        // closed, and input is unlocked.
        SlideMenu.WillOpenCloseMoveEvent += (UISlideMenu sender, bool IsWillOpen) => {
            if (IsWillOpen)
            {
                Dock.SharedInstance.IsVisible = false;
            }
            SetButtonEnable(false);
            UpdateDisp();
        };
        
        SlideMenu.DidOpenCloseMoveEvent += (UISlideMenu sender, bool bOpened) => {
            if (!bOpened)
            {
                Dock.SharedInstance.IsVisible = true;
            }
            SetButtonEnable(true);
        };
    }

    // Mode更新
    private void DidChangeMode(TeamEditData.Mode mode)
    {
    }
	
	// ボタンのEnableをメニュー開閉にあわせて変える
	// Locker以上で他画面に行くと再Enableしちゃうので非表示にしとく
	private void SetButtonEnable(bool bEnable)
	{
		// The input lock is the inverse of the button state, so disabling the buttons also blocks
		// all input until the move-end handler enables them again.
		MCUIManager.SharedInstance.LockInput = !bEnable;
		SetButtonEnableEx (bEnable);
	}
	
	private void SetButtonEnableEx(bool bEnable)
	{
		IsEnableButton = bEnable;
		if(bEnable)
		{
			// With pending edits, Reset is enabled and the main button reads Decide. Without them,
			// it shows the set-change label, matching the two branches of DidTapDecide.
			bool bIsChanged = YTSApp.SharedInstance.MyUser.CardList.IsChanged;
			Buttons["ResetButton"]. SetEnable( bIsChanged );
			
			Labels["PGM_Change"].text = Localization.instance[bIsChanged ? "TEAMEDIT_SUBMENU_ButtonLabel_Decide" : "TEAMEDIT_SUBMENU_ButtonLabel_SetChange"];
			
			// 自分に関連するボタンはおせないように
			if(m_commonData != null && Buttons.ContainsKey(m_commonData.NowMode.ToString()))
			{
				Buttons[m_commonData.NowMode.ToString()]. SetEnable(false);
			}
		}
	}
	
	private void UpdateDisp()
	{
		RocPlayerSync playerSync = YTSApp.SharedInstance.MyUser.Info.Static;

        // Shows the current team cost over the player's maximum, for example "45/60".
        Labels["PGM_CostNum"].text = string.Format("{0}/{1}", TeamEditHelper.GetDispTeamCostString(m_commonData.NowSetSourceType), playerSync.MaxTeamCost);

        TeamColorNewSprite.enabled = m_commonData.TeamColor.IsChange;
		DetailSwitch.Switch( m_commonData.IsDispDetail, true);
	}
	
	public void DidTapOpenClose( Action didEnd = null)
	{
		SlideMenu.StartOpenCloseMove( didEnd );
	}
	
	// ポジション
	public void DidTapFielder()
	{
		DidTapModeChangeButton(TeamEditData.Mode.Fielder);
	}
	public void DidTapPitcher()
	{
		DidTapModeChangeButton(TeamEditData.Mode.Pitcher);
	}
	public void DidTapBattingOrder()
	{
		DidTapModeChangeButton(TeamEditData.Mode.BattingOrder);
	}
	
	// チームカラー
	private void DidTapTeamColor()
	{
		DidTapModeChangeButton(TeamEditData.Mode.TeamColor);
	}
	
	// 能力分析
	private void DidTapAnalysis()
	{
		DidTapModeChangeButton(TeamEditData.Mode.Analysis);
	}

    /// <summary>
    /// Input is locked before the mode change and unlocked only in the callback of the delayed
    /// close, 0.5 s later.
    /// </summary>
    private void DidTapModeChangeButton(TeamEditData.Mode newMode)
    {
        MCUIManager.SharedInstance.LockInput = true;

        m_commonData.ChangeMode(newMode);

        // 自分に関連するボタンはおせないように
        SetButtonEnableEx(true);

        SlideMenu.StartCloseDelay(0.5f, () => {
            MCUIManager.SharedInstance.LockInput = false;
        });
    }
	
	// おおまかUIと詳細UI
	private void DidTapDetail(UISwitch sender)
	{
        if (m_commonData == null)
        {
            return;
        }
		// The switch's left position turns the detailed display on.
		m_commonData.IsDispDetail = sender.IsLeft;
		SlideMenu.StartCloseDelay(0.3f, null);
	}

	// かんたん編成
	private void DidTapRecommend()
	{
		SetButtonEnableEx(false);

        // A recommendation controller component is added on each tap. Its callback checks
        // IsDestroyed because the menu may be gone by then.
        gameObject.AddComponent<TeamRecommendSController>().DispStart(m_commonData, (bool bDidExec) => {

            if (IsDestroyed)
            {
                return;
            }

            UpdateDisp();
            // Re-sending the current mode makes mode listeners redraw after the team contents have
            // changed.
            m_commonData.ChangeMode(m_commonData.NowMode);

            SetButtonEnableEx(true);
        });
	}
	
	// リセット
	private void DidTapReset()
	{
		// とりあえず現状で上書きするだけ
		YTSApp.SharedInstance.MyUser.CardList.RevertEdit();
		
		UpdateDisp();
		// Same as above: re-sending the current mode lets every screen listening for mode changes
		// redraw with the reverted cards.
		m_commonData.ChangeMode(m_commonData.NowMode);
		SetButtonEnableEx(true);
	}
	
	// 決定
	private void DidTapDecide()
	{
		if (YTSApp.SharedInstance.MyUser.CardList.IsChanged)
		{
			UpdateChangeToServer();
		}
		else
		{
			DispTeamSetChangeDialog();
		}
	}

	private void DispTeamSetChangeDialog()
	{
		// The menu is reset to Fielder and moved only when the dialog reports bNeedTop.
		Dialog_TeamEdit_TeamSetChange.Create().Init(m_commonData, (bool bNeedTop) => {
			if (!bNeedTop)
			{
				return;
			}

            StartCoroutine( TeamSetChangeDialogClose());
		});
	}

    /// <summary>
    /// Locks input, waits one frame, switches to Fielder mode, waits 0.2 s, then unlocks input and
    /// starts the menu's open/close move.
    /// </summary>
    private IEnumerator TeamSetChangeDialogClose()
    {
        // 裏のボタン押させないように
        MCUIManager.SharedInstance.LockInput = true;

        // メニューポジションへ
        yield return null;

        m_commonData.ChangeMode(TeamEditData.Mode.Fielder);

        yield return new WaitForSeconds(0.2f);
        
        MCUIManager.SharedInstance.LockInput = false;
        DidTapOpenClose();
        
    }

	// リーダー情報をサーバに反映させにいく
	private void UpdateChangeToServer()
	{
		SetButtonEnableEx(false);
		
		// 通信顧with編成中の状態を送る
		new TeamEditUpdateController().Run(m_commonData, (TeamEditUpdateController.Result res) => {
			
			if (IsDestroyed)
			{
				return;
			}
			
			switch (res)
			{
			case TeamEditUpdateController.Result.Success:
			case TeamEditUpdateController.Result.Error:
				break;
				
			case TeamEditUpdateController.Result.GoToTeamColor:
				MCUIManager.SharedInstance.LockInput = true;
				m_commonData.ChangeMode(TeamEditData.Mode.TeamColor);
                SlideMenu.StartCloseDelay(0.5f, () => {
                    MCUIManager.SharedInstance.LockInput = false;
                });
				break;
			}
				
			UpdateDisp();
			SetButtonEnableEx(true);
			if (DidTapDecideEvent != null)
			{
				DidTapDecideEvent(res);
			}
		});
	}
	
	/// <summary>
	/// Used by the tutorial. It refreshes the menu, reports Success to listeners as if an update
	/// had finished, and moves the menu, all without contacting the server.
	/// </summary>
	public void SetTutorialUpdateDisp()
	{	
		UpdateDisp();
		SetButtonEnableEx(true);
		if (DidTapDecideEvent != null)
		{
			DidTapDecideEvent(TeamEditUpdateController.Result.Success);
		}
		DidTapOpenClose();
	}
}
