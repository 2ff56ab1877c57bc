/*
 * Score popup driven by Screen_Digest.ScorePlay: Init binds the widgets, SetTeamIcon picks sprites
 * named Logo_ plus each team id, and SetScore writes both counts.
 */
using UnityEngine;
using PELDETRO;

public class View_DigestScore : MCView
{
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init()
    {
        InitInternalLabel();
        InitInternalSprite();
        InitInternalButton();
    }

    public void SetTeamIcon(int iconA, int iconB)
    {
        Sprites["Logo_v"].spriteName = "Logo_" + iconA;
        Sprites["Logo_h"].spriteName = "Logo_" + iconB;
    }

    public void SetScore(int scoreA, int scoreB)
    {
        // D1 pads to at least one digit, so 0 shows as "0" and 12 as "12".
        Labels["PGM_Score_v"].text = scoreA.ToString("D1");
        Labels["PGM_Score_h"].text = scoreB.ToString("D1");
    }

}
