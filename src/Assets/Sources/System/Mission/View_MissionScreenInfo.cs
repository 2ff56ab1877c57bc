/*
 * Drives the mission screen's status header: the stamina and experience bars, card counts, game
 * points, the raid info panel and the owner-battle button. Awake hides the raid panel and the
 * owner button, subscribes to RocMissionRaidInfo.DidChangeEvent and applies any cached raid info
 * at once; OnDestroy unsubscribes. Bars are animated with iTween.ValueTo, which calls the OnUpdate
 * handlers by name, only when animation is requested and the value changed. The m_lastUpdate
 * fields remember the last number shown, so unchanged values are not animated again.
 */
using PELDETRO;
using UnityEngine;
using System.Collections;

public class View_MissionScreenInfo : MCView
{
	// Constants.
	private const string FORMAT_AP = "{0} (-{1})";
	private const string FORMAT_EXP = "{0} (+{1})";

	// Members.
	public UISlider ActionPointBar;
	public UISlider ExpBar;
	public UISlider RaidPtBar;
	public GameObject RaidInfoObject;
	public GameObject OwnerVsInfoObject;
	public GameObject AutoSellObject;

	private int m_lastUpdateAp;
	private int m_lastUpdateExp;
	private int m_lastUpdateRaidPt;
	private bool m_isOpenRaidInfo;	// レイド情報が表示されているかどうか
	private bool m_bInitOwnerBtn;
	private Vector3 m_posBaseOwnerVsBtn;

	public bool UpdateRepeating = true;

	void Awake()
	{
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		RaidInfoObject.SetActive(false);
		PELDETRO.Net.RocMissionRaidInfo.DidChangeEvent += DidUpdateRocMissionRaidInfo;
		
		// The as cast yields null both when no entry is cached and when the entry is another type,
		// and the null check covers both cases.
		PELDETRO.Net.RocMissionRaidInfo raidinfo = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocMissionRaidInfo] as PELDETRO.Net.RocMissionRaidInfo;
		if(raidinfo != null)
		{
			// This sets m_isOpenRaidInfo when an own raid exists, and OpenRaidInfoButton then
			// plays the open animation.
			this.DidUpdateRocMissionRaidInfo(raidinfo);
			if(raidinfo.IsExistOwnRaid)
			{
				OpenRaidInfoButton();
			}
		}

		// AutoSell が実装されるまでは非表示.
		AutoSellObject.SetActive(false);

		// オーナー対戦ボタンの調整.
		m_posBaseOwnerVsBtn = OwnerVsInfoObject.transform.localPosition;
		// The button is parked far off-screen until WaitForInitOwnerBtn puts it back at the saved
		// position.
		OwnerVsInfoObject.transform.localPosition = new Vector3(3000, 3000, 0);
	}
	
	// OnDestroy
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		PELDETRO.Net.RocMissionRaidInfo.DidChangeEvent -= DidUpdateRocMissionRaidInfo;
	}
	
	/**
	 * 外部から呼び出されるメソッド.
	 */
	
	// 情報を一括更新.
	public void UpdateDispAll(bool bAnim = false, bool bPastGame = false)
	{
		PELDETRO.Net.RocPlayerSync re = YTSApp.SharedInstance.MyUser.Info.Static;
		
		// Action / Exp.
		UpdateDispApExp(bAnim, bPastGame);
		
		// カード数.
		UpdateDispCardNum(re.NowNumCard, re.MaxNumCard);
		
		// レイドボタン.
		UpdateDispRaidButton();

		// オーナーボタン.
		UpdateDispOwnerVsButton();
	}

	// 経験値とスタミナを一括更新(チュートリアル用).						
	public void UpdateDispApExpForTutorial(int nowAp, int nowExp, bool bAnim = false)
	{
		PELDETRO.Net.Tm_team_list team = PELDETRO.Net.YTSParams.GetTeamInfo(YTSApp.SharedInstance.MyUser.Info.Static.Level);

		// スタミナ.
		UpdateDispActionPoint(bAnim, false, nowAp, team.action_point_max);
		// 経験値.
		UpdateDispExp(bAnim, false, nowExp);
	}

	// 経験値とスタミナを一括更新.
	public void UpdateDispApExp(bool bAnim = false, bool bPastGame = false)
	{
		// スタミナ.
		if(YTSApp.SharedInstance.MyUser.Info.Static.IsNowStartDashSpan)
		{
			// スターダッシュ実施中.
			UpdateDispActionPointForStartDash();
		}
		else
		{
			UpdateDispActionPoint(bAnim, bPastGame);
		}
		// 経験値.
		UpdateDispExp(bAnim, bPastGame);
	}
	// スタミナを更新.
	public void UpdateDispActionPoint(bool bAnim = false, bool bNineTimes = false, int nowAp = int.MinValue, int maxAp = int.MinValue)
	{
		PELDETRO.Net.RocPlayerSync local = YTSApp.SharedInstance.MyUser.Info.Static;
		
		if(nowAp == int.MinValue)
		{
			// int.MinValue marks "not supplied", so normal calls read the player's live values and
			// the tutorial can pass its own.
			nowAp = local.ActionPointWithRecovery;
		}
		
		if(maxAp == int.MinValue)
		{
			maxAp = local.MaxActionPoint;
		}
		
		// 使用予定スタミナ値.
		int usePoint = (bNineTimes == true) ? (local.UseAp * 9) : local.UseAp;
		
		// For example, 30 of 60 gives a bar value of 0.5.
		float value = (float)nowAp / (float)(maxAp);
		
		Labels["PGM_NumAction"].text = string.Format(FORMAT_AP, nowAp, usePoint);
		ChangeAPlabelColor(Color.white);

		// Animation needs bAnim, a stamina number that differs from the last one shown, and a bar
		// not already at the target; otherwise the bar jumps straight to the value.
		if(bAnim && m_lastUpdateAp != nowAp && ActionPointBar.sliderValue != value)
		{
			Hashtable args = iTween.Hash(
				"from", ActionPointBar.sliderValue,
				"to", value,
				"speed", 0.4f,
				"onupdate", "OnUpdateAP",
				"easetype", iTween.EaseType.easeOutQuart);
			iTween.ValueTo(gameObject, args);
		}
		else
		{
			ActionPointBar.sliderValue = value;
		}
		
		m_lastUpdateAp = nowAp;
	}
	// スタミナ iTween更新.
	private void OnUpdateAP(float value)
	{
		ActionPointBar.sliderValue = value;
	}
	// スタミナラベルの色更新.
	private void ChangeAPlabelColor(Color color)
	{
		// 色変更.
		Labels["TextAction"].color = color;
		Labels["PGM_NumAction"].color = color;
	}

	// スタミナ更新(スターダッシュ用)
	public void UpdateDispActionPointForStartDash()
	{
		Labels["PGM_NumAction"].text = Localization.instance["MISSION_STARTDASH_AP"];
		ChangeAPlabelColor(new Color(1.0f, 0.6f, 0.0f));
		ActionPointBar.sliderValue = 1.0f;
	}

	// 経験値を更新.
	public void UpdateDispExp(bool bAnim = false, bool bNineTimes = false, int nowExp = int.MinValue)
	{
		PELDETRO.Net.RocPlayerSync local = YTSApp.SharedInstance.MyUser.Info.Static;
		PELDETRO.Net.Tm_team_list team = PELDETRO.Net.YTSParams.GetTeamInfo(local.Level);
		
		if(nowExp == int.MinValue)
		{
			nowExp = local.Exp;
		}
		
		// 獲得予定経験値.
		int gainExp = (bNineTimes == true) ? team.get_exp * 9 : team.get_exp;
		// At max level the gain shown is 0, whatever team.get_exp is.
		gainExp = (local.IsLevelMax == true) ? 0 : gainExp;
		
		// 次のレベルまでの経験値.
		int nextTotalExp = local.NextExp;
		
		// 現在のレベルの総経験値.
		float value = (float)(nowExp - team.total_exp) / (float)(nextTotalExp - team.total_exp);
		
		Labels["PGM_NumExp"].text = string.Format(FORMAT_EXP, nextTotalExp - nowExp, gainExp);
		if(bAnim && m_lastUpdateExp != nowExp && ExpBar.sliderValue != value)
		{
			Hashtable args = iTween.Hash(
				"from", ExpBar.sliderValue,
				"to", value,
				"speed", 0.4f,
				"onupdate", "OnUpdateEXP",
				"easetype", iTween.EaseType.easeOutQuart);
			iTween.ValueTo(gameObject, args);
		}
		else
		{
			ExpBar.sliderValue = value;
		}
		
		m_lastUpdateExp = nowExp;
	}
	
	// 経験値iTween更新.
	private void OnUpdateEXP(float value)
	{
		ExpBar.sliderValue = value;
	}

	// Player3 の上限値と現在のプレイヤー数の表示を更新.
	public void UpdateDispCardNum(int nowNum, int maxNum)
	{
		Labels["PGM_NumPlayerNow"].text = nowNum.ToString();
		Labels["PGM_NumPlayerMax"].text = maxNum.ToString();
	}

	// オーナーバトル関連表示を更新.
	public void UpdateDispOwnerVsButton()
	{
		// The object stays inactive until DidEndStartDash activates it.
		if(OwnerVsInfoObject.activeSelf == false)
		{
			return;
		}

		PELDETRO.Net.RocPlayerSync local = YTSApp.SharedInstance.MyUser.Info.Static;

		// コスト最大値のマーク更新.
		Sprites["OwnerPointMax"].gameObject.SetActive(local.IsFullRecoveryOfOwnerVsPoint);

		// コスト最大なら文字を黒に.
		Labels["PGM_OwnerPower"].color = ((local.IsFullRecoveryOfOwnerVsPoint)? Color.black : Color.white);

		// コスト更新.
		Labels["PGM_OwnerPower"].text = string.Format("{0}/{1}", local.OwnerVsPointForDisplay, local.MaxOwnerVsPointForDisplay);

		// ファンボーナス更新.
		PELDETRO.Net.RocMissionRaidInfo ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocMissionRaidInfo] as PELDETRO.Net.RocMissionRaidInfo;
		Sprites["FunBonusOn"].gameObject.SetActive(ro != null && ro.IsEnableBonusFan);

		// 初回実行.
		if(m_bInitOwnerBtn == false)
		{
			// The flag is set only after the half-second wait, so calls made within that window
			// each start another copy; every copy restores the same saved position.
			StartCoroutine("WaitForInitOwnerBtn");
		}
	}
	
	// 対戦ボタン初期配置処理.
	private IEnumerator WaitForInitOwnerBtn()
	{
		yield return new WaitForSeconds(0.5f);
		m_bInitOwnerBtn = true;

		// ボタン表示.
		OwnerVsInfoObject.transform.localPosition = m_posBaseOwnerVsBtn;
	}
	
	// レイド関連表示を更新.
	public void UpdateDispRaidButton()
	{
		PELDETRO.Net.RocPlayerSync local = YTSApp.SharedInstance.MyUser.Info.Static;
		
		// ゲームポイント数の表示を更新.
		Labels["PGM_Points"].text = local.GamePointForDisplay + "/" + local.MaxGamePointForDisplay;
		Sprites["PointPanel"].spriteName = local.IsFullRecoveryOfGamePoint ? "Mission_RaidBtn01" : "Mission_RaidBtn00";

		// ゲームポイントのメッセージ更新.
		if(local.IsFullRecoveryOfGamePoint == true)
		{
			Labels["PGM_TimeMsg"].text = Localization.instance["MISSION_GAMEPOINT_MAX"];
		}
		else
		{
			// The full-recovery Unix time is converted to a time string and placed into the
			// localized template.
			Labels["PGM_TimeMsg"].text = string.Format(Localization.instance["MISSION_GAMEPOINT_TIME"], PELDETRO.UnixTimeHelper.UnixTimeToTimeString(local.FullRecoveryTimeOfGamePoint));
		}

		PELDETRO.Net.RocMissionRaidInfo ro = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocMissionRaidInfo] as PELDETRO.Net.RocMissionRaidInfo;
		// With no cached raid info, the raid sub-button sprites and bonus colors keep their
		// previous state.
		if(ro == null)
		{
			return;
		}

		// レイドサブボタンの表示.
		Sprites["Rival_Signal"].spriteName = ro.IsExistOwnRaid ? "Mission_Rival_On" : "Mission_Rival_Off";
		Sprites["CoinIcon0"].color = ro.IsEnableBonusContribution ? Color.white : Color.gray;
		Sprites["CoinIcon1"].color = ro.IsEnableBonusSPEP		  ? Color.white : Color.gray;
		// During a raid event the second coin shows the EP icon, otherwise the SP icon.
		Sprites["CoinIcon1"].spriteName = (PELDETRO.Raid.RaidScreen.IsRaidEventTime) ? "Item_EP_mini" : "Item_SP_mini";
		// The bonus label is gray only when both bonuses are off.
		Labels["Label_Bonus"].color = (ro.IsEnableBonusContribution || ro.IsEnableBonusSPEP) ? Color.white : Color.gray;
	}

	// レイド情報開くボタン.
	public void OpenRaidInfoButton()
	{
		StartCoroutine(ActivateRaidInfo("View_MissionRaidData_Open"));
	}

	// レイド情報受信.
	private void DidUpdateRocMissionRaidInfo(PELDETRO.Net.RocMissionRaidInfo ro)
	{
		// Opening only sets the flag, because the open animation is played by OpenRaidInfoButton;
		// closing plays the close animation here.
		if(ro.IsExistOwnRaid)
		{
			UpdateRaidInfo(ro);
		}

		if(ro.IsExistOwnRaid && !m_isOpenRaidInfo)
		{
			// オープン.
			m_isOpenRaidInfo = true;
		}
		else if(!ro.IsExistOwnRaid && m_isOpenRaidInfo)
		{
			// クローズ.
			StartCoroutine(ActivateRaidInfo("View_MissionRaidData_Close"));
			m_isOpenRaidInfo = false;
		}
	}

	// レイド情報活性化.
	private IEnumerator ActivateRaidInfo(string animName)
	{
		// 終了まではレイドボタン反応しない.
		UIButtonExtension.SetEnable(Buttons["RaidSubButton"], false);

		// Activation is needed because Awake hides the panel; the sub-button is re-enabled only
		// after the clip stops playing.
		RaidInfoObject.SetActive(true);
		RaidInfoObject.animation.Play(animName);

		// 終了待ち.
		while(RaidInfoObject.animation.IsPlaying(animName))
		{
			yield return null;
		}

		// 終了.
		UIButtonExtension.SetEnable(Buttons["RaidSubButton"], true);
	}

	// レイド情報の更新.
	private void UpdateRaidInfo(PELDETRO.Net.RocMissionRaidInfo ro)
	{
		// オーナーチーム名更新.
		PELDETRO.Net.Tm_npc_team_name_list param = PELDETRO.Net.YTSParams.GetNpcTeamName(ro.RivalTemplateId);
		Labels["PGM_Teamname"].text = (param != null) ? param.npc_team_name : string.Empty;
		
		// チームポイントバー更新.
		float value = (float)ro.RivalPointNow / (float)ro.RivalPointMax;
		// 0の時は1%だけ出しておく.
		if(value <= 0.01f)
		{
			// For example, 0 of 500 would leave the bar empty, so it is raised to 0.01 and a
			// sliver stays visible.
			value = 0.01f;
		}
		
		// There is no direct assignment here: when the point count is unchanged or the bar already
		// shows the value, the bar is left as it is.
		if(m_lastUpdateRaidPt != ro.RivalPointNow && RaidPtBar.sliderValue != value)
		{
			Hashtable args = iTween.Hash(
				"from", RaidPtBar.sliderValue,
				"to", value,
				"speed", 0.4f,
				"onupdate", "OnUpdateRaidPt",
				"easetype", iTween.EaseType.easeOutQuart);
			iTween.ValueTo(gameObject, args);
		}
		
		m_lastUpdateRaidPt = ro.RivalPointNow;
	}
	
	// レイドポイント iTween更新.
	private void OnUpdateRaidPt(float value)
	{
		RaidPtBar.sliderValue = value;
	}

	// レイドボタンのマスク操作.
	public void UpdateRaidButtonsEnable(bool enable)
	{
		UIButtonExtension.SetEnable(Buttons["RaidButton"],    enable);
		UIButtonExtension.SetEnable(Buttons["RaidSubButton"], enable);
	}

	// オーナー対戦ボタンのマスク操作.
	public void UpdateOwnerVsButtonEnable(bool enable)
	{
		UIButtonExtension.SetEnable(Buttons["OwnerBtnBase"], enable);
	}

	// AutoSellボタンのマスク操作.
	public void UpdateAutoSellButtonEnable(bool enable)
	{
		UIButtonExtension.SetEnable(Buttons["AutoSellBtn"], enable);
	}

	// AutoSellの実行不可画像のマスク操作.
	public void SetEnableAutoSellImpossibleSprite(bool enable)
	{
		Sprites["AutoSell_BtnFail"].gameObject.SetActive(enable);
	}

	// ゲームタイトルのキャプション表示(本戦ステージ-2戦目)
	public void UpdateDispCaptionPlayGame(int paragraph, int numGame)
	{
		Labels["PGM_Caption1"].text = paragraph.ToString();
		Labels["PGM_Caption2"].text = Localization.instance["MISSION_CAPTION_TOP_2"];	// パラグラフ
		Labels["PGM_Caption3"].text = numGame.ToString();
		Labels["PGM_Caption4"].text = Localization.instance["MISSION_CAPTION_TOP_3"];	// 戦目
	}
	
	// ゲームタイトルのキャプション表示(パラグラフ選択-1戦目)
	public void UpdateDispCaptionStageSelect(int stage, int paragraph)
	{
		// For example, stage 3 displays as "3rd".
		Labels["PGM_Caption1"].text = stage.ToString() + GetOrdinalStr(stage);
		Labels["PGM_Caption2"].text = Localization.instance["MISSION_CAPTION_TOP_0"];	// ステージ
		Labels["PGM_Caption3"].text = paragraph.ToString();
		Labels["PGM_Caption4"].text = Localization.instance["MISSION_CAPTION_TOP_1"];	// パラグラフ
	}
	
	// サフィックスを取得する.
	private static string GetOrdinalStr(int number)
	{
		// number % 10 is the last digit and (number / 10) % 10 the one before it. For example, 12
		// gives 2 and 1 and returns "th", while 22 gives 2 and 2 and returns "nd".
		int tenDigit 		= number % 10;
		int hundredDigit 	= ((number / 10) % 10);
		if(hundredDigit == 1)
		{
			return "th";
		}
		
		switch (tenDigit)
		{
			case 1:
				return "st";
			case 2:
				return "nd";
			case 3:
				return "rd";
			default:
				return "th";
		}
	}


	// 経験値、スタミナをクリアする.
	public void Clear()
	{
		Labels["PGM_NumAction"].text = string.Empty;
		Labels["PGM_NumExp"].text = string.Empty;
		// Only the stamina and experience texts and bars are cleared; the other labels keep their
		// content.
		ActionPointBar.sliderValue = 0;
		ExpBar.sliderValue = 0;
	}

	// スターダッシュ終了.
	public void DidEndStartDash()
	{
		OwnerVsInfoObject.SetActive(true);
		UpdateDispOwnerVsButton();

		// AutoSellObject was hidden in Awake and is shown again here.
		AutoSellObject.SetActive(true);
	}
}
