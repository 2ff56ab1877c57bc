/*
 * Builds the combined award screen: season and game titles, the MVP of the player's league, and
 * the first-place individual title winners from that league. The winners are split into a batter
 * section and a pitcher section, each under its own header row in the UIList. InitDisp fills
 * titleListArray through InitIndivTitle before InitSecretary reads it, so that order matters.
 * IsPlayProduction and SE are reset on every call but set only when an MVP entry is found.
 * PlayPrizeIconAnimation plays the MVP icon and then asks both header rows to play theirs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 表彰演出の個人タイトル/MVP獲得部分
/// </summary>
public class View_PennantEventPersonalTitle : MCView
{
    /// <summary>
    /// Container for the header and winner rows that InitIndividualTitle creates.
    /// </summary>
    public UIList list;                         /// <summary>表示内容のリスト</summary>
    public GameObject mvp;                      /// <summary>タイトル表彰</summary>
    public GameObject batterTitleIndex;         /// <summary>野手個人タイトル部分の指標</summary>
    public GameObject pitcherTitleIndex;        /// <summary>投手個人タイトル部分の指標</summary>
    /// <summary>
    /// Template for each winner row; one copy is made for every displayed first-place player.
    /// </summary>
    public GameObject indivTitleContents;       /// <summary>個人タイトル部分の内容</summary>
    public View_PennantEventSecretary secretary;/// <summary>監督演出</summary>
    public GameObject PrizeIconAnchor;
    /// <summary>
    /// Exists only when the MVP shown belongs to the player.
    /// </summary>
    private View_PrizeGetIcon prizeIcon;

    /// <summary>
    /// Ten slots; InitIndividualTitle makes ten InitIndivTitle calls, and each stores its shown
    /// winners under its type's int value.
    /// </summary>
    private System.Collections.Generic.List<RocIndividualRanking>[] titleListArray = new List<RocIndividualRanking>[10];
    /// <summary>
    /// Header rows created by InitIndividualTitle; PlayPrizeIconAnimation calls into both, so
    /// InitDisp must have run first.
    /// </summary>
    private View_ListItem_PennantRankingIndex batterIndivIndex;
    private View_ListItem_PennantRankingIndex pitcherIndivIndex;

    /// <summary>
    /// 演出内容が自チームに影響を与えるか
    /// </summary>
    public bool IsPlayProduction
    {
        get;
        private set;
    }

    /// <summary>
    /// プレイする音
    /// </summary>
    public YTSSoundClip SE
    {
        get;
        private set;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 表示内容の設定
    /// </summary>
    /// <param name="dispSrc">表示情報</param>
    public void InitDisp(MatchListEventResultWork dispSrc)
    {
        InitInternalLabel();
        InitInternalSprite();

        IsPlayProduction = false;		// 演出演出フラグの初期化
        SE = YTSSoundClip.None;			// 再生する音の初期化

        // League used to filter both the MVP and the individual title winners.
        int myLeague = PennantHelper.GetMyTeamLeagueFromCache(dispSrc.ResultInfo.PennantID);

        // タイトル部
        InitTitle(dispSrc.ResultInfo);

        // MVP部
        View_ListItem_PennantMVP script = mvp.GetComponentInChildren<View_ListItem_PennantMVP>();
        // Stays null when the MVP component is missing or no entry has the player's league; in
        // that case the secretary is not set up.
        RocMvp roMvp = null;
        if (script != null)
        {
            roMvp = GetSuitableMVPInfo(myLeague, dispSrc.RoMVP);
            if (roMvp != null)
            {
                script.InitDisp(roMvp, dispSrc.ResultInfo.PennantID);
                // The prize icon and highlighted background appear only for the player's own MVP.
                if (IsMyTeamAffectFromMVP(roMvp))
                {
                    prizeIcon = View_PrizeGetIcon.Create(PrizeIconAnchor);
                    Sprites["Linebg"].spriteName = PennantDefine.BG_NAME_MYSELF;
                }
            }
        }

        // 個人タイトル部
        InitIndividualTitle(dispSrc.RoIndivTitle, myLeague, dispSrc.ResultInfo.PennantID);

        // Runs after InitIndividualTitle, so IsMyTeamAffectFromTitle sees lists that are already
        // filled.
        if (roMvp != null)
        {
            InitSecretary(roMvp, dispSrc.ResultInfo.EventType);
        }
    }

    /// <summary>
    /// The MVP icon plays only if it was created; the two header calls run regardless.
    /// </summary>
    public void PlayPrizeIconAnimation()
    {
        if (prizeIcon != null)
        {
            prizeIcon.Play();
        }
        batterIndivIndex.PlayPrizeIconAnimation();
        pitcherIndivIndex.PlayPrizeIconAnimation();
    }

    /// <summary>
    /// Returns the first entry whose League equals myLeague, or null for an empty or unmatched
    /// list.
    /// </summary>
    private RocMvp GetSuitableMVPInfo(int myLeague, RocPennantMvp mvp)
    {
        foreach (var e in mvp.PennantMvplist)
        {
            if (myLeague == e.League)
            {
                return e;
            }
        }

        return null;
    }

    /// <summary>
    /// 上部タイトル設定
    /// </summary>
    /// <param name="info">表示情報</param>
    private void InitTitle(MatchInfo info)
    {
        // The season number here comes from the pennant ID, not from info.SeasonNum.
        int seasonNum = PennantHelper.GetSeasonNumFromID((int)info.PennantID);
        OfficialGame officialGame = PennantHelper.ConvEventTypeToOffcialGame((int)info.PennantID, (int)info.EventType);

        // Both labels come from the localize helpers; the game name is looked up by the
        // OfficialGame value.
        Labels["PGM_SeasonTitle"].text = PennantLocalizeText.GetSeasonNumString(seasonNum);
        Labels["PGM_GameTitle"].text = PennantLocalizeText.GetOfficialGameName((int)officialGame);
    }

    /// <summary>
    /// 個人タイトルの初期化
    /// </summary>
    /// <param name="roIndivTitle">情報</param>
    /// <param name="myLeague">自分のリーグ</param>
    private void InitIndividualTitle(RocPennantIndividualRanking roIndivTitle, int myLeague, int pennantID)
    {
        // The header row is created before its five title rows, so the list reads: batter header,
        // batter winners, pitcher header, pitcher winners.
        var batterIndex = list.CreateItem(batterTitleIndex);
        // The true argument also finds ChangeSpriteWhenPremiere components on inactive children;
        // all of them are removed from the new header.
        ChangeSpriteWhenPremiere[] components = batterIndex.gameObject.GetComponentsInChildren<ChangeSpriteWhenPremiere>(true);
        foreach (ChangeSpriteWhenPremiere component in components) {
            GameObject.Destroy(component);
        }

        batterIndivIndex = batterIndex.gameObject.GetComponent<View_ListItem_PennantRankingIndex>();
        InitIndivTitle((int)RocIndividualRankingType.BattingAverage, roIndivTitle.BattingAverage, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.Homeruns, roIndivTitle.Homeruns, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.RunsBatted, roIndivTitle.RunsBatted, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.StolenBases, roIndivTitle.StolenBases, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.Hits, roIndivTitle.Hits, myLeague, pennantID);

        var pitcherIndex = list.CreateItem(pitcherTitleIndex);
        components = pitcherIndex.gameObject.GetComponentsInChildren<ChangeSpriteWhenPremiere>(true);
        foreach (ChangeSpriteWhenPremiere component in components) {
            GameObject.Destroy(component);
        }
        pitcherIndivIndex = pitcherIndex.gameObject.GetComponent<View_ListItem_PennantRankingIndex>();
        InitIndivTitle((int)RocIndividualRankingType.EarnedRunAverage, roIndivTitle.EarnedRunAverage, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.Wins, roIndivTitle.Wins, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.Strikeouts, roIndivTitle.Strikeouts, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.Hold, roIndivTitle.Hold, myLeague, pennantID);
        InitIndivTitle((int)RocIndividualRankingType.Saves, roIndivTitle.Saves, myLeague, pennantID);

        // Each header gets an own-team flag taken only from its half of titleListArray; the first
        // argument is passed as false for both.
        bool isPlayProduction = IsMyTeamAffectFromFielderTitle();
        batterIndivIndex.InitDispMatchList(false, isPlayProduction);

        isPlayProduction = IsMyTeamAffectFromPitcherTitle();
        pitcherIndivIndex.InitDispMatchList(false, isPlayProduction);

        // Lays out all rows once every header and winner row exists.
        list.Reposition(true);
    }

    /// <summary>
    /// 個人タイトル部に項目を作成し、データを表示する
    /// </summary>
    /// <param name="titleType">タイトルの種類</param>
    /// <param name="infoArray">タイトル種類ごとのデータ配列</param>
    /// <param name="myLeague">自分のリーグ</param>
    private void InitIndivTitle(int titleType, RocIndividualRanking[] infoArray, int myLeague, int pennantID)
    {
        // 順位が1位の配列を取得
        var rank1List = Array.FindAll(infoArray, (i) => {
                // Ties give several first-place entries, and each one can be shown.
                return i.Rank == 1;
            });
        // Collects only the winners that pass the league filter, for the own-team checks that run
        // later.
        List<RocIndividualRanking> disprankList = new List<RocIndividualRanking>();
        foreach (RocIndividualRanking e in rank1List)
        {
            // 自チームのリーグの選手のみセット
            if (myLeague != PennantHelper.GetLeagueFromCache(pennantID, e.PlayerId, e.NpcFlag))
            {
                // Players whose cached league differs from myLeague are neither shown nor stored.
                continue;
            }

            disprankList.Add(e);
            // Each accepted winner gets a row right after the previous one, so it lands under the
            // current header.
            var item = list.CreateItem(indivTitleContents).gameObject.GetComponent<ListItem_Pennant_RankingList3>();
            item.InitDisp(titleType, e, pennantID);
        }
        // Stores an empty list when no first-place entry is in the player's league.
        titleListArray[titleType] = disprankList;
	}
    
    /// <summary>
    /// 監督演出の設定
    /// </summary>
    /// <param name="mvp">MVP情報</param>
    /// <param name="eventType">イベントタイプ</param>
    private void InitSecretary(RocMvp mvp, int eventType)
    {
        PennantEventCommentType type;

        // Either the player's own MVP or any own title stored in titleListArray makes the
        // production play.
        IsPlayProduction = IsMyTeamAffectFromMVP(mvp) || IsMyTeamAffectFromTitle();

        if (IsPlayProduction == true)
        {
            // 自チームがMVPor個人タイトル受賞したときの監督演出
            type = PennantEventCommentType.AwardWinningPennant;
            // Only the award case sets a sound; otherwise SE stays None from InitDisp.
            SE = YTSSoundClip.SE_LevelUp;
        }
        else 
        {
            // 自チームがMVPも個人タイトル受賞していないときの監督演出
            type = PennantEventCommentType.NotAwardPennant;
        }

        secretary.InitDisp(Localization.instance[type.ToLocalizeKey()], type.ToSecretaryLookType());
    }

    /// <summary>
    /// 自チームのMVP表彰かを確認する
    /// </summary>
    /// <param name="mvp">MVP情報</param>
    /// <returns>True : 自分のチームのMVP表彰 / False : 自分のチームの表彰出ない</returns>
    private bool IsMyTeamAffectFromMVP(RocMvp mvp)
    {
        return PennantHelper.IsMyself(mvp.PlayerId, mvp.NpcFlag);
    }

    /// <summary>
    /// 自チームの個人タイトル受賞者が自分達のチームかを確認する
    /// </summary>
    /// <returns>True : 自分のチーム受賞 / False : 自分のチームの表彰出ない</returns>
    private bool IsMyTeamAffectFromTitle()
    {
        // Scans every slot and returns at the first winner who belongs to the player.
        for (int i = 0; i < titleListArray.Length; ++i)
        {
            foreach (var roIndivTitle in titleListArray[i])
            {
                if (PennantHelper.IsMyself(roIndivTitle.PlayerId, roIndivTitle.NpcFlag))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsMyTeamAffectFromFielderTitle()
    {
        // Treats slots 0 through (int)Hits as the batting titles.
        for (int i = 0; i <= (int)RocIndividualRankingType.Hits; ++i)
        {
            foreach (var roIndivTitle in titleListArray[i])
            {
                if (PennantHelper.IsMyself(roIndivTitle.PlayerId, roIndivTitle.NpcFlag))
                {
                    return true;
                }
            }
        }
        return false;
    }

    private bool IsMyTeamAffectFromPitcherTitle()
    {
        // Treats slots from (int)EarnedRunAverage to the end of the array as the pitching titles.
        for (int i = (int)RocIndividualRankingType.EarnedRunAverage; i < titleListArray.Length; ++i)
        {
            foreach (var roIndivTitle in titleListArray[i])
            {
                if (PennantHelper.IsMyself(roIndivTitle.PlayerId, roIndivTitle.NpcFlag))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
