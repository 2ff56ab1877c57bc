/*
 * Labels the leagues above the two score columns. When the user's team plays, its league goes on
 * the left and the other league on the right, matching the scoreboard's sides. Otherwise leagues 0
 * and 1 are shown left to right.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class View_ListItem_PennantChampionIndex : MCView
{
    protected override void OnDestroy()
    {
		base.OnDestroy();
    }

    /// <summary>
    /// それぞれスコアが表示される側にリーグ名を表示する
    /// ただし、試合が行われていないリーグは英名で表示する
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="bMyTeamPlay">自分が試合している場合はtrue</param>
    public void InitDisp(PennantResultScreenData data, bool bMyTeamPlay)
    {
        InitInternalLabel();

        string leftLeagueName, rightLeagueName;

        if (bMyTeamPlay)
        {
            PennantLeague first = data.CurrentPennantLeague;
            // Any league other than A maps to A, so with A and B this picks the league that is not
            // the user's.
            PennantLeague second = first == PennantLeague.A ? PennantLeague.B : PennantLeague.A;

            leftLeagueName = PennantLocalizeText.GetLeagueName((int)first);
            rightLeagueName = PennantLocalizeText.GetLeagueName((int)second);
        }
        else
        {
            leftLeagueName = PennantLocalizeText.GetLeagueName(0);
            rightLeagueName = PennantLocalizeText.GetLeagueName(1);
        }

        Labels["PGM_LeagueName_Left"].text = leftLeagueName;
        Labels["PGM_LeagueName_Right"].text = rightLeagueName;
    }
}
