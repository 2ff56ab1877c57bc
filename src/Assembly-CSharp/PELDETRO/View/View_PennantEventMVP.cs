/*
 * Fills the MVP part of the award sequence from a MatchListEventResultWork. It sets the season and
 * official-game labels, picks one MVP entry, and hands that entry to the mvp list item and to the
 * secretary view. InitDisp first resets IsPlayProduction and SE. InitSecretary then sets them
 * according to whether the chosen MVP belongs to the player, as PennantHelper.IsMyself decides. In
 * that case a prize icon is also created under PrizeIconAnchor and the line background changes,
 * and PlayPrizeIconAnimation later plays that icon. Callers read IsPlayProduction and SE only
 * after InitDisp has run.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 表彰演出のMVP部分
/// </summary>
public class View_PennantEventMVP : MCView
{
    /// <summary>
    /// Event type values compared with dispSrc.ResultInfo.EventType; they decide both whether the
    /// league filter applies and which secretary comment is used.
    /// </summary>
    private const int EVENT_RESULT_INTERLEAGUE = 5;
    private const int EVENT_RESULT_CLIMAX_SERIES_FINAL = 12;
    private const int EVENT_RESULT_CHAMPION_SERIES = 14;

    public View_ListItem_PennantMVP mvp;        /// <summary>MVP標準</summary>
    public UILabel seasonTitle;                 /// <summary>シーズン表記</summary>
    public UILabel officialTitle;               /// <summary>公式戦表記</summary>
    public View_PennantEventSecretary secretary;/// <summary>監督演出</summary>
    public GameObject PrizeIconAnchor;
    /// <summary>
    /// Created only when the chosen MVP is the player's own, and null otherwise, which
    /// PlayPrizeIconAnimation checks before playing.
    /// </summary>
    private View_PrizeGetIcon prizeIcon;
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
    /// 表示情報の設定
    /// </summary>
    /// <param name="dispSrc">表示内容</param>
    public void InitDisp(MatchListEventResultWork dispSrc = null)
    {
        // Fills the label and sprite dictionaries; the Sprites["LineBg"] lookup below depends on
        // this.
        InitInternalLabel();
        InitInternalSprite();

        IsPlayProduction = false;		// 演出演出フラグの初期化
        SE = YTSSoundClip.None;			// 再生する音の初期化

        // League of the player's team, used by GetSuitableMVPInfo to take the MVP of that same
        // league.
        int myLeague = PennantHelper.GetMyTeamLeagueFromCache((int)dispSrc.ResultInfo.PennantID);

        seasonTitle.text = PennantLocalizeText.GetSeasonNumString(dispSrc.ResultInfo.SeasonNum);
        officialTitle.text = PennantHelper.GetOfficialGameName(
                                    dispSrc.ResultInfo.PennantID, dispSrc.ResultInfo.EventType);

        // When true, the first MVP entry is taken without comparing leagues. Example: EventType 14
        // gives true in any class, while EventType 5 in the rookie class gives false, so the
        // league match applies.
        bool isUnnecessaryLeagueCheck = ((dispSrc.ResultInfo.EventType == EVENT_RESULT_INTERLEAGUE &&
                                        !PennantHelper.IsMyPennantClassRookieFromID((int)dispSrc.ResultInfo.PennantID)) ||
                                        dispSrc.ResultInfo.EventType == EVENT_RESULT_CHAMPION_SERIES);

        RocMvp roMvp = GetSuitableMVPInfo(myLeague, dispSrc.RoMVP, isUnnecessaryLeagueCheck);

        // If no entry matched, nothing below runs: no MVP row, no secretary, and IsPlayProduction
        // stays false.
        if (roMvp != null)
        {
            if (IsMyTeamAffect(roMvp))
            {
                prizeIcon = View_PrizeGetIcon.Create(PrizeIconAnchor);
                Sprites["LineBg"].spriteName = PennantDefine.BG_NAME_MYSELF;
            }

            mvp.InitDisp(roMvp, (int)dispSrc.ResultInfo.PennantID);
            InitSecretary(roMvp, dispSrc.ResultInfo.EventType);
        }
    }
    
    /// <summary>
    /// Picks the comment type from the own-team test and the event type. An event type matching
    /// none of the three constants keeps the AwardWinningPennant default in both branches.
    /// </summary>
    private void InitSecretary(RocMvp mvp, int eventType)
    {
        PennantEventCommentType type = PennantEventCommentType.AwardWinningPennant;
                                  
        // Uses the same test that decided whether InitDisp created the prize icon, so the flag and
        // the icon agree.
        IsPlayProduction = IsMyTeamAffect(mvp);

        if (IsPlayProduction == true)
        {
            // 自チームがMVP受賞したときの監督演出
            if (eventType == EVENT_RESULT_INTERLEAGUE)
            {
                type = PennantEventCommentType.AwardWinningInterleague;
            }
            else if (eventType == EVENT_RESULT_CLIMAX_SERIES_FINAL)
            {
                type = PennantEventCommentType.AwardWinningClimax;
            }
            else if (eventType == EVENT_RESULT_CHAMPION_SERIES)
            {
                type = PennantEventCommentType.AwardWinningChampion;
            }

            // Only an own-team award sets a sound; the other branch leaves the None set in
            // InitDisp.
            SE = YTSSoundClip.SE_LevelUp;
        }
        else
        {
            // 自チームがMVP受賞していないときの監督演出
            if (eventType == EVENT_RESULT_INTERLEAGUE)
            {
                type = PennantEventCommentType.NotAwardInterleague;
            }
            else if (eventType == EVENT_RESULT_CLIMAX_SERIES_FINAL)
            {
                type = PennantEventCommentType.NotAwardClimax;
            }
            else if (eventType == EVENT_RESULT_CHAMPION_SERIES)
            {
                type = PennantEventCommentType.NotAwardChampion;
            }
        }
        
        // The text comes from the type's localize key, and the look type picks the secretary's
        // sprite.
        secretary.InitDisp(Localization.instance[type.ToLocalizeKey()], type.ToSecretaryLookType());
    }

    /// <summary>
    /// Does nothing when no icon was created, that is, when the MVP was not the player's or
    /// InitDisp found no entry.
    /// </summary>
    public void PlayPrizeIconAnimation()
    {
        if (prizeIcon != null)
        {
            prizeIcon.Play();
        }
    }

    /// <summary>
    /// 自チームの表彰かを確認する
    /// </summary>
    /// <param name="mvp">MVP情報</param>
    /// <returns>True : 自分のチームの表彰 / False : 自分のチームの表彰出ない</returns>
    private bool IsMyTeamAffect(RocMvp mvp)
    {
        return PennantHelper.IsMyself(mvp.PlayerId, mvp.NpcFlag);
    }

    /// <summary>
    /// Returns the first entry when the league check is skipped, otherwise the first entry whose
    /// League equals league, and null for an empty or unmatched list. Example: with league 2 and
    /// entries of leagues [1, 2], the second entry is returned.
    /// </summary>
    private RocMvp GetSuitableMVPInfo(int league, RocPennantMvp mvp, bool isUnnecessaryLeagueCheck)
    {
        foreach (var e in mvp.PennantMvplist)
        {
            if (isUnnecessaryLeagueCheck == true)
            {
                return e;
            }

            if (league == e.League)
            {
                return e;
            }
        }

        return null;
    }
}
