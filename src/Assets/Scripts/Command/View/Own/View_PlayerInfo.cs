/*
 * Shows one owned player card's details. InitDisp subscribes to the card's DidChangeEvent, caches
 * the exp slider and the level-max panel, and fills in the basic info and ability values. Later
 * change events pass through DidChangeInfo to UpdateDisp, which moves the subscription to the
 * given card and refreshes only the protect and leader icons. Most widgets are written only when
 * their key is present in Labels or Sprites, so the same class serves prefabs that carry different
 * sets of widgets.
 */
using System;
using UnityEngine;
using PELDETRO;

/// <summary>
/// 所持選手詳細情報画面
/// </summary>
public class View_PlayerInfo : MCView
{
	// ################################ >> Public Fields

	// ################################ >> Private Fields
	
	private OwnPlayerCard		m_player;
	private UISlider			m_expSlider;
	private UIPanel				m_levelMaxPanel;

	// ################################ >> Protected Fields

	// ################################ >> Public Consts

	// ################################ >> Private Consts

	// ################################ >> Protected Consts

	// ################################ >> Constructor / Destructor / etc...

	// ################################ >> MonoBehaviour methods
	
	// ################################ >> Public methods

	protected override void OnDestroy()
	{
		// The handler is removed before the base teardown, so card events stop reaching this view.
		DisposePlayer();

		base.OnDestroy();
	}

	void DisposePlayer()
	{
		// The null check covers a view that is destroyed before any card was set.
		if (null != m_player) {
			m_player.DidChangeEvent -= DidChangeInfo;
			m_player = null;
		}
	}

	public void InitDisp(PELDETRO.OwnPlayerCard player)
	{
		m_player = player;
		m_player.DidChangeEvent += DidChangeInfo;

		InitInternalLabel();
		InitInternalSprite();

		m_expSlider = GetComponentInChildren<UISlider>();
		// The panel is matched by object name among the child panels; if none matches, the
		// level-max toggle is skipped.
		m_levelMaxPanel = Array.Find(gameObject.GetComponentsInChildren<UIPanel>(), (i) => i.name == "LevelMaxIcon" );
		if(null != m_levelMaxPanel) m_levelMaxPanel.enabled = m_player.IsLevelMax;
		
		InitBasis();
		InitAbility();
	}

	public void UpdateDisp(PELDETRO.OwnPlayerCard player)
	{
		// Unity上でデータを更新するとここを通る

		DisposePlayer();

		m_player = player;
		m_player.DidChangeEvent += DidChangeInfo;

		InitInternalLabel();
		InitInternalSprite();

		// Only these two icons are refreshed here; level, exp and ability widgets keep the values
		// that InitDisp gave them.
		if (Sprites.ContainsKey("Protect"))  Sprites["Protect"].enabled  = m_player.IsProtected;
		if (Sprites.ContainsKey("Leader"))   Sprites["Leader"].enabled   = m_player.IsLeader;
	}

	void InitBasis()
	{
		InitBasisCommon(m_player);
		
		// "{0,2}" right-aligns to a width of two, e.g. 5 becomes " 5" and 12 stays "12".
		if (Labels.ContainsKey("PGM_Level"))		Labels["PGM_Level"].text = string.Format("{0,2}", m_player.Level);
		if (Labels.ContainsKey("PGM_MaxLevel"))
		{
			Labels["PGM_MaxLevel"].text = string.Format("{0,2}", m_player.LevelMax);
			if (m_player.IsLevelEvo)
			{
				// The colour is set only when IsLevelEvo is true and is not set back on any other
				// path.
				Labels["PGM_MaxLevel"].color = new Color(1.0f, 0.5f, 0f);
			}
		}
		if (null != m_expSlider) m_expSlider.sliderValue = m_player.ExpPercent;
		if (Sprites.ContainsKey("ExpBar_FG") && m_player.IsLevelMax)
		{
			Sprites["ExpBar_FG"].spriteName = "ExpBarMax";
		}

		var myUser = YTSApp.SharedInstance.MyUser;
		// This main-set source index drives both the batting number and the position label below.
		var battingSetIndex = myUser.OrderSetInfo.GetSourceTyoeOf(OrderSetInfo.SetType.Main).ToSourceIndex();
		if (Labels.ContainsKey("PGM_BattingNo"))	Labels["PGM_BattingNo"].text = GetBattingOrderDispStr(battingSetIndex);
		if (Labels.ContainsKey("PGM_Position"))		Labels["PGM_Position"].text  = m_player.GetPositionOf(battingSetIndex).ToShortStr();
		if (Sprites.ContainsKey("Leader"))			Sprites["Leader"].enabled    = m_player.IsLeader;
		if (Sprites.ContainsKey("Condition"))		Sprites["Condition"].spriteName   = m_player.GetConditionSpriteName();
		if (Sprites.ContainsKey("Protect"))			Sprites["Protect"].enabled   = m_player.IsProtected;
		if (Sprites.ContainsKey("PosLock")) {
			Sprites["PosLock"].enabled = m_player.IsRegularInAnySetSource;
			// A position-locked card gets "Roster_MemberList_Lock_normal2" and any other card gets
			// the name with no suffix; the icon is shown only when the card is a regular in some
			// set source.
			Sprites["PosLock"].spriteName = "Roster_MemberList_Lock_normal" + (m_player.IsPosLockInAnySetSource ? "2" : string.Empty);
		}
		if (Sprites.ContainsKey("SkillMark"))		Sprites["SkillMark"].enabled    = m_player.SkillList.IsHaveSkillOneOrMore;
		if (Sprites.ContainsKey("TokkouIcon"))		Sprites["TokkouIcon"].enabled    = m_player.IsEnableSpecialEffect;
	}
	
	void InitBasisCommon(PELDETRO.PlayerCard card)
	{
		if (Labels.ContainsKey("PGM_Name"))			Labels["PGM_Name"].text = card.FullName;
		if (Labels.ContainsKey("PGM_Rarity"))		Labels["PGM_Rarity"].text = card.Rarity.GetFullName();
		if (Labels.ContainsKey("PGM_RarityShort"))  Labels["PGM_RarityShort"].text = card.Rarity.GetShortName();
		if (Sprites.ContainsKey("RarityIcon"))		Sprites["RarityIcon"].spriteName = card.Rarity.ToIconSpriteName();
		if (Sprites.ContainsKey("TeamMark")) 		Sprites["TeamMark"].spriteName = card.OfficialTeam.ToSpriteNameOfLogoS();
		if (Labels.ContainsKey("PGM_Hand"))			Labels["PGM_Hand"].text = card.ThrowHand.ToDispStr() + card.BattingSide.ToDispStr();
		if (Labels.ContainsKey("PGM_Prm_Cost"))		Labels["PGM_Prm_Cost"].text = card.Cost.ToString();
		if (Labels.ContainsKey("PGM_MainPosition")) {
			// Pitchers show the long name of Proper cast to ProperPitcher, and fielders show their
			// main position.
			Labels["PGM_MainPosition"].text = card.IsTypePitcher
				? ((ProperPitcher)card.Proper).GetLongName() // 投手
				: card.MainPosition.ToDispStr(); // 野手
		}
		if (Labels.ContainsKey("PGM_CardVerText"))	Labels["PGM_CardVerText"].text = card.GetSeasonName();
	}

	void InitAbility()
	{
		if (Labels.ContainsKey("PGM_Prm_Conbo"))	Labels["PGM_Prm_Conbo"].text = m_player.Combination.ToString();
		if (Labels.ContainsKey("PGM_Prm_TotalPower")) Labels["PGM_Prm_TotalPower"].text = m_player.TotalPower.ToString();
		if (Labels.ContainsKey("PGM_Prm_Mental"))	Labels["PGM_Prm_Mental"].text = m_player.GetAbility(PlayerAbility.Mental).ToString();
		if (Sprites.ContainsKey("Icon_Spirit"))
			Sprites["Icon_Spirit"].spriteName = m_player.GetAbilityRank(PlayerAbility.Mental).ToSpriteName();

		// Fielders fill slots 1–5 with bat skill, bat power, run, throw and defence. The other
		// branch keeps bat skill, power and run in slots 1–3, puts ball max and control in slots
		// 4–5, and passes true to GetAbilityShortStr.
		if (m_player.IsTypeFielder)
		{
			// Only the _1 key is checked, and the keys for slots 2–5 are read directly, so they
			// must exist whenever it does.
			if (Sprites.ContainsKey("Icon_Prm_1"))
			{
				Sprites["Icon_Prm_1"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderBatSkill).ToSpriteName();
				Sprites["Icon_Prm_2"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderBatPower).ToSpriteName();
				Sprites["Icon_Prm_3"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderRun).ToSpriteName();
				Sprites["Icon_Prm_4"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderThrow).ToSpriteName();
				Sprites["Icon_Prm_5"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderDefence).ToSpriteName();
			}
			if (Labels.ContainsKey("PGM_Chr_Prm_1"))
			{
				Labels["PGM_Chr_Prm_1"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderBatSkill, false);
				Labels["PGM_Chr_Prm_2"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderBatPower, false);
				Labels["PGM_Chr_Prm_3"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderRun, false);
				Labels["PGM_Chr_Prm_4"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderThrow, false);
				Labels["PGM_Chr_Prm_5"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderDefence, false);
			}
			if (Labels.ContainsKey("PGM_Prm_1"))
			{
				Labels["PGM_Prm_1"].text = m_player.GetAbility(PlayerAbility.FielderBatSkill).ToString();
				Labels["PGM_Prm_2"].text = m_player.GetAbility(PlayerAbility.FielderBatPower).ToString();
				Labels["PGM_Prm_3"].text = m_player.GetAbility(PlayerAbility.FielderRun).ToString();
				Labels["PGM_Prm_4"].text = m_player.GetAbility(PlayerAbility.FielderThrow).ToString();
				Labels["PGM_Prm_5"].text = m_player.GetAbility(PlayerAbility.FielderDefence).ToString();
			}
		}
		else
		{
			if (Sprites.ContainsKey("Icon_Prm_1"))
			{
				Sprites["Icon_Prm_1"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderBatSkill).ToSpriteName();
				Sprites["Icon_Prm_2"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderBatPower).ToSpriteName();
				Sprites["Icon_Prm_3"].spriteName = m_player.GetAbilityRank(PlayerAbility.FielderRun).ToSpriteName();
				Sprites["Icon_Prm_4"].spriteName = m_player.GetAbilityRank(PlayerAbility.PitcherBall_Max).ToSpriteName();
				Sprites["Icon_Prm_5"].spriteName = m_player.GetAbilityRank(PlayerAbility.PitcherControl).ToSpriteName();
			}
			if (Labels.ContainsKey("PGM_Chr_Prm_1"))
			{
				Labels["PGM_Chr_Prm_1"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderBatSkill, true);
				Labels["PGM_Chr_Prm_2"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderBatPower, true);
				Labels["PGM_Chr_Prm_3"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.FielderRun, true);
				Labels["PGM_Chr_Prm_4"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.PitcherBall_Max, true);
				Labels["PGM_Chr_Prm_5"].text = OwnPlayerCard.GetAbilityShortStr(PlayerAbility.PitcherControl, true);
			}
			if (Labels.ContainsKey("PGM_Prm_1"))
			{
				Labels["PGM_Prm_1"].text = m_player.GetAbility(PlayerAbility.FielderBatSkill).ToString();
				Labels["PGM_Prm_2"].text = m_player.GetAbility(PlayerAbility.FielderBatPower).ToString();
				Labels["PGM_Prm_4"].text = m_player.GetAbility(PlayerAbility.PitcherBall_Max).ToString();
				Labels["PGM_Prm_5"].text = m_player.GetAbility(PlayerAbility.PitcherControl).ToString();
				Labels["PGM_Prm_3"].text = m_player.GetAbility(PlayerAbility.FielderRun).ToString();
			}
		}
	}

	/// <summary>
	/// A starting fielder gets a batting order number, a pitcher or reserve gets "-", and any other
	/// position gets an empty string.
	/// </summary>
	public string GetBattingOrderDispStr(int orderSetIndex) {
		var pos = m_player.GetPositionOf(orderSetIndex);
		if (pos.IsStartingFielder())
			return m_player.BattingOrderOf(orderSetIndex).ToString();
		else if (pos.IsPitcher() || pos.IsFielderReserve())
			return "-";
		return string.Empty;
	}

    private void DidChangeInfo(OwnPlayerCard player) {
		// Events that arrive after destruction or while the view is disabled are dropped, not
		// deferred.
		if (IsDestroyed || !enabled) return;
        InitInternalLabel();
        InitInternalSprite();
        // The card passed by the event becomes the subscribed card in place of the current one.
        UpdateDisp(player);
    }
}
