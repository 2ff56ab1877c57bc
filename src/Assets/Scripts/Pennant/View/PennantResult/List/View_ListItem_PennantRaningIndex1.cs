/*
 * Fills the ranking summary row with the current day label and the number of games left in the
 * season.
 */
using UnityEngine;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class View_ListItem_PennantRaningIndex1 : MCView
{
	private PennantResultScreenData screenData;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(PennantResultScreenData data, int gamesPlayed, bool bInterleague)
	{
		InitInternalLabel();
		this.screenData = data;
		bool bRookie = data.IsCurrentSeasonRookie;
		// The date label is optional on this row, so it is set only when the prefab has one.
		if (Labels.ContainsKey("PGM_Date_01"))
		{
			int day = PennantHelper.GetDayInSeasonFromGameNum(gamesPlayed, bRookie);
			Labels["PGM_Date_01"].text = PennantLocalizeText.GetDayString(day);
		}
		int curOffset = data.CurrentDayOffset;
		int diffNum = 0;
		if (bRookie)
		{
			diffNum = PennantHelper.GetStartGameNumOffsetRookie(curOffset + 1) - 1;
		}
		else
		{
			diffNum = PennantHelper.GetStartGameNumOffset(curOffset + 1) - 1;
		}

		// Rookie seasons use 145 minus the games before the current day's start; for example, a
		// start game number of 11 gives diffNum 10 and a total of 135, so 30 played shows 105.
		// Other seasons use 144, or 24 for interleague.
		int totalNum;
		if (bRookie)
		{
			totalNum = 145 - diffNum;
		}
		else
		{
			totalNum = bInterleague ? 24 : 144;
		}

		Labels["PGM_RestGameNum"].text = (totalNum - gamesPlayed).ToString();
	}

	private void DidTapGoToRankingDetail()
	{
		if (this.screenData == null)
		{
			return;
		}
		this.screenData.ChangeDetailMode(ViewDetailMode.Ranking);
	}
}
