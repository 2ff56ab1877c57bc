/*
 * Shows the start-time heading for a group of daily games. The game number and the current
 * season's rookie flag give a section number, and that number together with the current pennant
 * class selects the localized start-time text.
 */
using UnityEngine;
using PELDETRO.PennantResult;
using PELDETRO.Pennant;

public class ListItem_Pennant_DailyGameDetailIndex : MCView
{
    #region Unity Function

    override protected void OnDestroy()
    {
        base.OnDestroy();
    }

    #endregion

    public void InitDisp(PennantResultScreenData data,int gameNum)
    {

        InitInternalLabel();

        // A rookie season can give a different section for the same game number, so the flag must
        // match the season being shown.
        int section = PennantHelper.GetSectionNum(gameNum, data.IsCurrentSeasonRookie);
        int classNum = (int)data.CurrentPennantClass;
        Labels["PGM_TextStartTime"].text = PennantLocalizeText.GetGameStartTimeStr(classNum, section);

    }
}
