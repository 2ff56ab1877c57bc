/*
 * Switches between two views of player stats, the league individual rankings and the own team's
 * player records, each for fielders or pitchers. Init builds the data once. After that every
 * button goes through ChangeMode, which stores mode, position and league and redraws through
 * UpdateView only when one of them changed. UpdateView shows one view, sets the league and
 * position labels, and hides the league buttons when they do not apply. The team record lists are
 * sorted in place, both to the default order on each redraw and by DidTapSort from the tapped sort
 * button's state.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

/// <summary>
/// 個人成績 : 個人ランキング(リーグ・野手/投手)と自チームの選手成績.
/// </summary>
public class Screen_Pennant_RankingDetails : MCView
{
    /// <summary>表示の種類</summary>
    enum DispMode
    {
        IndivRank,  // 個人ランキング
        TeamScore,  // 自チームの選手成績
    }

    public View_PennantRankingDetails_IndivRank indivRankView;
    public View_PennantRankingDetails_TeamScore teamScoreView;

    private PennantResultScreenData screenData;
    private IndivRankData indivRankData;
    private List<RocFielderRecord> fielderRecordList;
    private List<RocPitcherRecord> pitcherRecordList;
    private bool bPreinitiation;

    /// <summary>
    /// Opens on fielder individual rankings; the league is set to the own team's league in Init.
    /// </summary>
    private DispMode dispMode = DispMode.IndivRank;
    private DeffencePosition defPos = DeffencePosition.Fielder;
    private PennantLeague league;

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="screenData">画面データ</param>
    /// <param name="roIndivTitle">個人ランキング</param>
    /// <param name="roPlayerScore">自チームの選手成績</param>
    /// <param name="isPreinitiation">開幕前か</param>
    public void Init(PennantResultScreenData screenData, RocPennantIndividualRanking roIndivTitle, RocPennantPlayerRecord roPlayerScore, bool isPreinitiation)
    {
        InitInternalLabel();
        InitInternalButton();

        this.screenData = screenData;
        this.bPreinitiation = isPreinitiation;
        this.league = screenData.CurrentPennantLeague;

        // Built once per Init from the shown season's team list.
        indivRankData = new IndivRankData(roIndivTitle, screenData.CurrentTeamList);
        // Missing player records become empty lists, so sorting and drawing still work.
        fielderRecordList = new List<RocFielderRecord>((roPlayerScore != null) ? roPlayerScore.FielderRecord : new RocFielderRecord[0]);
        pitcherRecordList = new List<RocPitcherRecord>((roPlayerScore != null) ? roPlayerScore.PitcherRecord : new RocPitcherRecord[0]);

        // The sort callback is registered once here; it only re-sorts the team record list.
        teamScoreView.Init(DidTapSort);

        UpdateView();
    }

    /// <summary>
    /// 現在のモードで表示し直す
    /// </summary>
    private void UpdateView()
    {
        bool bIndivRank = (dispMode == DispMode.IndivRank);
        indivRankView.gameObject.SetActive(bIndivRank);
        teamScoreView.gameObject.SetActive(!bIndivRank);

        Labels["PGM_League"].text = PennantLocalizeText.GetLeagueName((int)league);
        Labels["PGM_DefensePos"].text = Localization.instance[(defPos == DeffencePosition.Fielder) ? "INDIVIDUAL_TITLE_FIELDER" : "INDIVIDUAL_TITLE_PITCHER"];

        // 新人シーズンは自リーグのみ. 選手成績は自チームのみなのでリーグ切替なし
        bool bLeagueSelectable = bIndivRank && !screenData.IsCurrentSeasonRookie;
        Buttons["LeagueAButton"].gameObject.SetActive(bLeagueSelectable);
        Buttons["LeagueBButton"].gameObject.SetActive(bLeagueSelectable);

        if (bIndivRank)
        {
            // The preinitiation flag is passed on to the view; the league stays as chosen even
            // while its buttons are hidden.
            indivRankView.UpdateDisp(screenData, indivRankData, defPos, league, bPreinitiation);
            return;
        }

        if (defPos == DeffencePosition.Fielder)
        {
            // Each redraw of team records resets them to the Low arrangement by defensive position
            // and marks that sort button, dropping any order chosen before; pitchers do the same
            // by pitcher type.
            fielderRecordList.Sort(FielderRecordSort.ComparisonTbl[(int)SortArrangement.Low][(int)SortTypeFielderRecord.DefensePos]);
            teamScoreView.InitDisp(fielderRecordList);
            teamScoreView.InitSelectFielderSortBtn(SortTypeFielderRecord.DefensePos);
        }
        else
        {
            pitcherRecordList.Sort(PitcherRecordSort.ComparisonTbl[(int)SortArrangement.Low][(int)SortTypePitcherRecord.PitcherType]);
            teamScoreView.InitDisp(pitcherRecordList);
            teamScoreView.InitSelectPitcherSortBtn(SortTypePitcherRecord.PitcherType);
        }
    }

    /// <summary>
    /// 選手成績のソートボタン
    /// </summary>
    private void DidTapSort(GameObject sender)
    {
        if (defPos == DeffencePosition.Fielder)
        {
            FielderRecordSortButton button = sender.GetComponent<FielderRecordSortButton>();
            // The order comes from the tapped button's arrangement and sort type, looked up in the
            // same comparison table.
            fielderRecordList.Sort(FielderRecordSort.ComparisonTbl[(int)button.CurrentArrangement][(int)button.SortType]);
            teamScoreView.UpdateDisp(fielderRecordList, sender);
        }
        else
        {
            PitcherRecordSortButton button = sender.GetComponent<PitcherRecordSortButton>();
            pitcherRecordList.Sort(PitcherRecordSort.ComparisonTbl[(int)button.CurrentArrangement][(int)button.SortType]);
            teamScoreView.UpdateDisp(pitcherRecordList, sender);
        }
    }

    #region ボタン
    private void DidTapIndivRank()
    {
        // Keeps position and league; only the mode changes.
        ChangeMode(DispMode.IndivRank, defPos, league);
    }

    private void DidTapTeamScore()
    {
        ChangeMode(DispMode.TeamScore, defPos, league);
    }

    private void DidTapFielder()
    {
        ChangeMode(dispMode, DeffencePosition.Fielder, league);
    }

    private void DidTapPitcher()
    {
        ChangeMode(dispMode, DeffencePosition.Pitcher, league);
    }

    private void DidTapLeagueA()
    {
        // League buttons pick a league directly while the mode and position are kept.
        ChangeMode(dispMode, defPos, PennantLeague.A);
    }

    private void DidTapLeagueB()
    {
        ChangeMode(dispMode, defPos, PennantLeague.B);
    }

    private void ChangeMode(DispMode mode, DeffencePosition pos, PennantLeague lg)
    {
        // Repeated taps on the active choice do nothing, which also avoids resetting the team
        // record sort.
        if (mode == dispMode && pos == defPos && lg == league)
        {
            return;
        }
        dispMode = mode;
        defPos = pos;
        league = lg;
        UpdateView();
    }
    #endregion
}
