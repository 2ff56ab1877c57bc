/*
 * Shows the next game's start time in the daily-result row, or a none text, with a mask used for
 * the preliminary state.
 */
using UnityEngine;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class View_ListItem_PennantRaningIndex2 : MCView
{

	public GameObject maskNoGame;

	private PennantResultScreenData screenData;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void InitDisp(PennantResultScreenData data, int gameNum)
	{
		// Only this path hides the mask; InitDispPreinitiation fills the mask's pending text and
		// leaves its active state unchanged.
		this.maskNoGame.SetActive(false);
		InitInternalLabel();
		this.screenData = data;
		string timeStr = PennantLocalizeText.GetNoneStr();
		// A game number of zero or less keeps the none text; otherwise the section, worked out
		// from the number and the rookie flag, and the pennant class pick the start time text.
		if (gameNum > 0)
		{
			int section = PennantHelper.GetSectionNum(gameNum, data.IsCurrentSeasonRookie);
			PennantClass pennantClass = data.CurrentPennantClass;
			
			timeStr = PennantLocalizeText.GetGameStartTimeStr((int)pennantClass, section);
		}
		Labels["PGM_Time"].text = timeStr;
	}

	public void InitDispPreinitiation(PennantResultScreenData data)
	{
		InitInternalLabel();
		this.screenData = data;
		Labels["PGM_Time"].text = PennantLocalizeText.GetNoneStr();
		this.maskNoGame.GetComponent<View_PreinitiationPennant>().InitDisp(PennantLocalizeText.GetPennantPendingStr(), string.Empty);
	}

	private void DidTapGoToDailyResultDetail()
	{
		if(this.screenData == null)
		{
			return;
		}
		this.screenData.ChangeDetailMode(ViewDetailMode.DailyResult);
	}

}
