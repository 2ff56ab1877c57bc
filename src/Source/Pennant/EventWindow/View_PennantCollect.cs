/*
 * Fills a results summary window's labels and secretary comment in one of two ways.
 * InitDispPackedEvent takes one MatchInfo that already holds totals for a range of games.
 * InitDispPackageInspection instead sums an array of MatchInfo entries, skipping Dummy ones. Both
 * entry points call InitInternal before any Labels lookup.
 */
using PELDETRO;
using UnityEngine;

public class View_PennantCollect : MCView
{
    public View_PennantEventSecretary secretary;

    void Awake()
    {
    }

    void Start () {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy ();
    }

    /// <summary>
    /// Runs the base view's label setup and then its sprite setup; each InitDisp entry point calls
    /// this first.
    /// </summary>
    private void InitInternal()
    {
        InitInternalLabel ();
        InitInternalSprite ();
    }

    /// <summary>
    /// Shows the totals already stored on info. The game count is inclusive: BeginGameNum 3 and
    /// EndGameNum 7 show 7 - 3 + 1 = 5.
    /// </summary>
    public void InitDispPackedEvent(PELDETRO.MatchInfo info)
    {
        InitInternal ();

        Labels ["PGM_WindowTitle"].text = Localization.instance ["PACKED_RESULT_TITLE_0"];

        // シーズン
        Labels["PGM_TitleSeason"].text = PennantLocalizeText.GetSeasonNumString(info.SeasonNum);
        // ○戦目
        Labels["PGM_GameNum"].text = string.Format(Localization.instance["PACKED_GAME_NUM"], (info.EndGameNum - info.BeginGameNum + 1));
        // VOD
        Labels["PGM_VOD"].text = PennantLocalizeText.GetGameRecordStr(info.MyTeamWinNum, info.MyTeamLoseNum, info.MyTeamDrawNum);
        // 勝ち点
        Labels["PGM_GainYP"].text = string.Format(Localization.instance["GAIN_YP_VAL"], info.GainYP);
        // The item count label is cleared in both modes.
        Labels["PGM_GainItemNum"].text = string.Empty;
        
        // 事務局アイコン.
        PennantEventCommentType commentType = PennantEventCommentType.BundleUnconfirmedResult;
        // The comment type is fixed. Its text key and secretary face both come from extension
        // methods on that type.
        secretary.InitDisp(Localization.instance[commentType.ToLocalizeKey()], commentType.ToSecretaryLookType());
    }

    /// <summary>
    /// The season is read from infoArray[0] alone, even when that entry is Dummy, so the array
    /// needs at least one element. Game count, record and YP are summed by the helpers below.
    /// </summary>
    public void InitDispPackageInspection(PELDETRO.MatchInfo[] infoArray)
    {
        InitInternal ();

        Labels["PGM_WindowTitle"].text = Localization.instance["PACKED_RESULT_TITLE_1"];

        // シーズン
        Labels["PGM_TitleSeason"].text = PennantLocalizeText.GetSeasonNumString(infoArray[0].SeasonNum);
        // ○戦目
        Labels["PGM_GameNum"].text = string.Format(Localization.instance["PACKED_GAME_NUM"], GetTotalGameNum(infoArray));
        // VOD
        int win, lose, draw;
        // Win, lose and draw are totalled over non-Dummy entries only.
        CalcTotalRecord(infoArray, out win, out lose, out draw);
        Labels["PGM_VOD"].text = PennantLocalizeText.GetGameRecordStr(win, lose, draw);
        // 勝ち点
        Labels["PGM_GainYP"].text = string.Format(Localization.instance["GAIN_YP_VAL"], GetTotalYP(infoArray));
        Labels["PGM_GainItemNum"].text = string.Empty;

        // 事務局.
        PennantEventCommentType commentType = PennantEventCommentType.ViewsCollectively;
        secretary.InitDisp(Localization.instance[commentType.ToLocalizeKey()], commentType.ToSecretaryLookType());
    }

    /// <summary>
    /// Counts the non-Dummy entries. For example, {normal, Dummy, normal} gives 2, and an empty
    /// array gives 0.
    /// </summary>
    private int GetTotalGameNum(PELDETRO.MatchInfo[] infoArray)
    {
        int gameNum = 0;

        foreach (PELDETRO.MatchInfo info in infoArray) {
            if (info.InfoType == PELDETRO.MatchInfoType.Dummy) {
                continue;
            }
            ++gameNum;
        }

        return gameNum;
    }

    /// <summary>
    /// Any GameResult other than Win or Lose counts as a draw. Results Win, Lose, Draw, Win give
    /// win 2, lose 1, draw 1.
    /// </summary>
    private void CalcTotalRecord(PELDETRO.MatchInfo[] infoArray, out int win, out int lose, out int draw)
    {
        win = lose = draw = 0;

        foreach (PELDETRO.MatchInfo info in infoArray) {
            if (info.InfoType == PELDETRO.MatchInfoType.Dummy) {
                continue;
            }

            if (info.GameResult == VOD.Win) {
                ++win;
            } else if (info.GameResult == VOD.Lose) {
                ++lose;
            } else {
                ++draw;
            }
        }
    }

    /// <summary>
    /// Sums GainYP over non-Dummy entries only. For example, 10, a Dummy entry with 50, and 5 give
    /// 15.
    /// </summary>
    private int GetTotalYP(PELDETRO.MatchInfo[] infoArray)
    {
        int yp = 0;

        foreach (PELDETRO.MatchInfo info in infoArray) {
            if (info.InfoType == PELDETRO.MatchInfoType.Dummy) {
                continue;
            }
            yp += info.GainYP;
        }
        
        return yp;
    }

}
