/*
 * Info window row for ranking bonus screens. Both Init overloads copy the period timestamps, game
 * mode and event flag into fields. Rank data supplies its own mode and flag, while achievement
 * data is fixed to an OwnerVS event. InitInternal then fills the date labels and a note chosen by
 * screen mode.
 */
using UnityEngine;
using PELDETRO;

[AddComponentMenu("YTS/YangBoard/View_ListItem_InfoWindow")]
public class View_ListItem_InfoWindow : MCView
{
	PELDETRO.RankBonus.Mode m_mode;
	ulong m_startDay;
	ulong m_endDay;
	ulong m_delayDay;
	bool m_bEvent;

	public void Init(PELDETRO.RankBonus.RankingBonusData data, PELDETRO.RankBonus.ScreenMode sMode)
	{
		this.m_startDay = data.StartDay;
		this.m_endDay = data.EndDay;
		this.m_delayDay = data.DelayDay;
		this.m_mode = data.NowMode;
		this.m_bEvent = data.IsEventMode;

		this.InitInternal(sMode);
	}

	public void Init(PELDETRO.RankBonus.BonusAchievementData data, PELDETRO.RankBonus.ScreenMode sMode)
	{
		this.m_startDay = data.StartDay;
		this.m_endDay = data.EndDay;
		this.m_delayDay = data.DelayDay;
		// Achievement data carries no mode, so it is treated as an OwnerVS event.
		this.m_mode = PELDETRO.RankBonus.Mode.OwnerVS;
		this.m_bEvent = true;

		this.InitInternal(sMode);
	}

	void InitInternal(PELDETRO.RankBonus.ScreenMode sMode)
	{
		this.InitInternalLabel();

		// 期間
		if(sMode != PELDETRO.RankBonus.ScreenMode.BonusList) {
			Labels["PGM_Data1"].text = UnixTimeHelper.UnixTimeToDateTimeString(this.m_startDay);
			Labels["PGM_Data2"].text = UnixTimeHelper.UnixTimeToDateTimeString(this.m_endDay);
			Labels["PGM_Data3"].text = UnixTimeHelper.UnixTimeToDateTimeString(this.m_delayDay);
		}

		// メッセージ
		switch(sMode) {
		case PELDETRO.RankBonus.ScreenMode.MyRank:
			Labels["PGM_Note"].text = this.InfomationMyRankText;
			break;
		case PELDETRO.RankBonus.ScreenMode.BonusList:
			Labels["PGM_Note"].text = this.InfomationBonusListText;
			break;
		case PELDETRO.RankBonus.ScreenMode.BonusAchievement:
			Labels["PGM_Note"].text = this.InfomationBonusAchievementText;
			break;
		}
	}

	string InfomationMyRankText {
		get {
			switch(this.m_mode) {
			case PELDETRO.RankBonus.Mode.OwnerVS:
				return Localization.instance["MY_RANK_OWNERVS_INFO_TEXT"];
				
			case PELDETRO.RankBonus.Mode.Raid:
				return Localization.instance["MY_RANK_RAID_INFO_TEXT"];
				
			case PELDETRO.RankBonus.Mode.Burst:
				return Localization.instance["MY_RANK_BURST_INFO_TEXT"];
			// An unknown game mode yields null, which is then assigned to the note label.
			default:
				return null;
			}
		}
	}

	string InfomationBonusListText {
		get {
			switch(this.m_mode) {
			case PELDETRO.RankBonus.Mode.OwnerVS:
				// In event mode, OwnerVS shows the fan text and Raid the EP text; otherwise they
				// show the win and contribution texts.
				return this.m_bEvent ? Localization.instance["BONUS_LIST_FAN_INFO_TEXT"] : Localization.instance["BONUS_LIST_WIN_INFO_TEXT"];
				
			case PELDETRO.RankBonus.Mode.Raid:
				return this.m_bEvent ? Localization.instance["BONUS_LIST_EP_INFO_TEXT"] : Localization.instance["BONUS_LIST_CONTRIBUTION_INFO_TEXT"];
				
			case PELDETRO.RankBonus.Mode.Burst:
				return Localization.instance["BONUS_LIST_BURST_INFO_TEXT"];
			default:
				return null;
			}
		}
	}

	string InfomationBonusAchievementText {
		get {
			return Localization.instance["BONUS_ACHIEVEMENT_INFO_TEXT"];
		}
	}
}
