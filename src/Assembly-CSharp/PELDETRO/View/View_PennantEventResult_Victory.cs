/*
 * Result screen for a win. After the base setup it sets the result title sprite, shows the top
 * team's info, picks a trophy sprite and creates a medal prize icon. DidScreenIn then plays that
 * icon and spawns the confetti object under AnchorConfetti.
 */
using UnityEngine;
using PELDETRO.Net;

/// <summary>
/// 公式戦リザルト演出/優勝の場合
/// </summary>
public class View_PennantEventResult_Victory : View_PennantEventResult
{
    /// <summary>
    /// Compared with GetMyPennantClassFromID to choose the trophy column.
    /// </summary>
    private const int PENNANT_CLASS_ROOKIE = 3;

    public UISprite trophy;         /// <summary>優勝者用トロフィー画像</summary>
    public GameObject AnchorMedal;  /// <summary>メダルをインスタンス化する親</summary>
    public GameObject AnchorConfetti;
    public GameObject GoConfetti;
    /// <summary>
    /// Created in InitDispTopTeamInfo, so DidScreenIn only plays it after InitDisp.
    /// </summary>
    private View_PrizeGetIcon prizeIcon;

    // 公式戦ごとのトロフィー名
    private readonly string[,] TROPHY_NAME = new string[,]{
	    {string.Empty, string.Empty},
	    {"trophy_pennant_00", "trophy_pennant_01"},
	    {"trophy_kouryu_00", "trophy_kouryu_01"},
	    {"trophy_CT_02", "trophy_CT_03"},
	    {"trophy_CT_00", "trophy_CT_01"},
	    {"trophy_CS_00", "trophy_CS_01"},};

    // 優勝チームの色
    private readonly Color TopTeamColor = new Color(1.0f, 0.3137f, 0.0f);

    public override void InitDisp(MatchListEventResultWork dispSrc)
    {
        base.InitDisp(dispSrc);

        InitVictorySprite();
        InitDispTopTeamInfo();
    }
    
    /// <summary>
    /// 表示内容の設定
    /// </summary>
    private void InitVictorySprite()
    {
        UISprite title = Sprites["ResultTitle"];
        // The climax first stage uses the final title instead of the victory title.
        title.spriteName = isCT1st ? "ResultTitle_Final" : "ResultTitle_Victory";
        // Resizes the sprite to fit the newly assigned image.
        title.MakePixelPerfect();
    }
    
    private void InitDispTopTeamInfo()
    {
        RocPennantTeamInfo teamInfo = PennantHelper.GetTeamInfoFromCache(pennantID, eventInfo.TopPlayerId, eventInfo.NpcFlag);
        SFLabels["PGM_TeamName"].Text = (teamInfo != null) ? teamInfo.TeamName : "-";
        Labels["PGM_LeagueLevel1"].text = (teamInfo != null) ? teamInfo.LeagueLevelStr : "-";
        Labels["PGM_TeamLevel1"].text = (teamInfo != null) ? teamInfo.TeamLevelStr : "-";

        // トロフィー画像
        int trophyIdx = (PennantHelper.GetMyPennantClassFromID(pennantID) == PENNANT_CLASS_ROOKIE) ? 0 : 1;
        // Row by the OfficialGame int value, column 0 for the rookie class and 1 otherwise; for
        // example, a rookie pennant win takes column 0.
        trophy.spriteName = TROPHY_NAME[(int)officialGame, trophyIdx];

        // Colours the top team's name with TopTeamColor.
        SFLabels["PGM_TeamName"].color = TopTeamColor;
        prizeIcon = View_PrizeGetIcon.Create(AnchorMedal);
    }

    public override void DidScreenIn()
    {
        if (prizeIcon != null)
        {
            prizeIcon.Play();
        }
        MCUIManager.CreateChild(AnchorConfetti, GoConfetti);
    }
}
