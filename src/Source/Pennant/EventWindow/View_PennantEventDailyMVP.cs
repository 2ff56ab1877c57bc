/*
 * Shows the daily batter and pitcher MVP window in two modes. The one-argument InitDisp, which the
 * event window factory calls, takes the player's own league from the result data and picks that
 * league's two MVPs. It highlights and attaches a prize icon to any MVP who is the player, and
 * sets IsPlayProduction and SE for the factory to copy. The five-argument InitDisp fills the same
 * labels from screenData and the MVPs it is given. It shows a pending state instead when either
 * MVP is missing or results have not arrived, and it keeps the player IDs for the user-page tap
 * handlers.
 */
using PELDETRO;
using System;
using System.Collections.Generic;
using UnityEngine;

public class View_PennantEventDailyMVP : PennantListItemView
{
    // カード
    public GameObject cardAnchorBatter;
    public GameObject cardAnchorPitcher;
    // メダル
    public UISprite medalBatter;
    public UISprite medalPitcher;

    public GameObject BatterPrizeIconAnchor;
    public GameObject PitcherPrizeIconAnchor;

    public GameObject notMVPMask;

    public View_PennantEventSecretary secretary;

    /// <summary>
    /// Created only by HighlightBatter or HighlightPitcher when that MVP is the player; otherwise
    /// it stays null, which PlayPrizeIconAnimation checks for.
    /// </summary>
    private View_PrizeGetIcon batterPrizeIcon;
    private View_PrizeGetIcon pitcherPrizeIcon;

    /// <summary>
    /// Set only by the five-argument InitDisp. The tap handlers return early while it is null.
    /// </summary>
    private PELDETRO.PennantResult.PennantResultScreenData screenData;
    private PELDETRO.UserType batterPlayerType;
    private PELDETRO.UserType pitcherPlayerType;

    /// <summary>
    /// -1 means no MVP has been stored. The IDs are set only when both MVPs are present and results
    /// have arrived, and the tap handlers ignore taps while an ID is below zero.
    /// </summary>
    private int batterPlayerID = -1;
    private int pitcherPlayerID = -1;

    /// <summary>
    /// Both properties are reset in the one-argument InitDisp, and the factory reads them right
    /// after that call.
    /// </summary>
    public bool IsPlayProduction { get; private set; }
    public YTSSoundClip SE { get; private set; }

    protected override void OnDestroy()
    {
        base.OnDestroy ();
    }

    /// <summary>
    ///  画面表示 場外用
    /// </summary>
    /// <param name="dispSrc"></param>
    public void InitDisp(MatchListEventResultWork dispSrc)
    {
        // Label, sprite and SF label setup run first, because every later step indexes Labels,
        // Sprites or SFLabels.
        InitInternalLabel ();
        InitInternalSprite ();
        InitInternalSFLabel ();

        // Reset so the factory reads false and None unless this call finds the player among the
        // MVPs; SE is only changed later, in InitSecretary.
        IsPlayProduction = false;
        SE = YTSSoundClip.None;

        int pennantID = dispSrc.ResultInfo.PennantID;
        int pennantClass = PennantHelper.GetMyPennantClassFromID (pennantID);
        int seasonNum = dispSrc.ResultInfo.SeasonNum;
        string pennantClassName = PennantLocalizeText.GetPennantClassName (pennantClass);
        int day = PennantHelper.GetDayInSeasonFromEventType (dispSrc.ResultInfo.EventType);

        // 何日目かの表示.
        Labels["PGM_TextSeasonTitle"].text = string.Format(Localization.instance["PENNANT_SITUATION"], seasonNum, pennantClassName, day);

        // The league of the player's team, read from the cache, decides which league's MVP pair is
        // shown.
        int league = PennantHelper.GetMyTeamLeagueFromCache (dispSrc.ResultInfo.PennantID);

        List<PELDETRO.Net.RocMvp> roMvpList = GetSuitableMVPList (league, dispSrc.RoMVP);

        // After GetSuitableMVPList orders the entries, index 0 is the batter and index 1 the
        // pitcher. The league must have at least two entries here.
        PELDETRO.Net.RocMvp batterMVP  = roMvpList [0];
        PELDETRO.Net.RocMvp pitcherMVP = roMvpList [1];

        // ペナントシーズンのmvpの中に自分がいるか.
        bool isMyBatter = PennantHelper.IsMyself (batterMVP.PlayerId, batterMVP.NpcFlag);
        bool isMyPitcher = PennantHelper.IsMyself (pitcherMVP.PlayerId, pitcherMVP.NpcFlag);
        // True when either MVP is the player. This value drives the prize icons, the secretary
        // comment and the SE.
        IsPlayProduction = (isMyBatter || isMyPitcher);

        // 野手.
        PELDETRO.Net.RocPennantTeamInfo teamInfo = PennantHelper.GetTeamInfoFromCache (pennantID, batterMVP.PlayerId, batterMVP.NpcFlag);
        // When the team is not in the cache, the method returns with only the header and MVP flags
        // set. The pitcher, the secretary and DisableUserPageButton are then skipped.
        if (teamInfo == null) {
            return;
        }
        // Award entry 0 is paired with the batter and entry 1 with the pitcher, matching the order
        // of the MVP list.
        InitBatter (batterMVP, (PELDETRO.Pennant.PennantClass)pennantClass, teamInfo.TeamName, dispSrc.RoAwardList[0]);
        HighlightBatter (isMyBatter);

        // 投手.
        teamInfo = PennantHelper.GetTeamInfoFromCache (pennantID, pitcherMVP.PlayerId, pitcherMVP.NpcFlag);
        if (teamInfo == null) {
            return;
        }
        InitPitcher (pitcherMVP, (PELDETRO.Pennant.PennantClass)pennantClass, teamInfo.TeamName, dispSrc.RoAwardList[1]);
        HighlightPitcher (isMyPitcher);

        // 事務局アイコン.
        InitSecretary ();

        // User-page buttons are turned off; this overload never sets screenData, which the tap
        // handlers require.
        DisableUserPageButton ();
    }

    /// <summary>
    /// Keeps the MVP entries whose League matches, in input order. If the first kept entry has Flag
    /// 2, the list is reversed, so a matched pair [Flag 2, Flag 1] becomes [Flag 1, Flag 2]. At
    /// least one entry must match, or resultList[0] throws ArgumentOutOfRangeException.
    /// </summary>
    private List<PELDETRO.Net.RocMvp> GetSuitableMVPList(int league, PELDETRO.Net.RocPennantMvp mvp)
    {
        List<PELDETRO.Net.RocMvp> resultList = new List<PELDETRO.Net.RocMvp> ();

        foreach (PELDETRO.Net.RocMvp mvpInfo in mvp.PennantMvplist) {
            if (league == mvpInfo.League) {
                resultList.Add(mvpInfo);
            }
        }

        if (resultList [0].Flag == 2) {
            resultList.Reverse ();
        }

        return resultList;
    }

    /// <summary>
    /// Used as the window's screen-in delegate. It plays only the icons that were created for the
    /// player's own MVP rows.
    /// </summary>
    public void PlayPrizeIconAnimation()
    {
        if (batterPrizeIcon != null) {
            batterPrizeIcon.Play ();
        }
        if (pitcherPrizeIcon != null) {
            pitcherPrizeIcon.Play ();
        }
    }

    /// <summary>
    ///  画面表示(ペナント場内最大2日前の表示）
    /// </summary>
    /// <param name="screenData"> ペナントイベント場内の初期化時作成データ</param>
    /// <param name="batterMVP">デイリー野手ＭＶＰ：Roc_Pennant_Mvp_Up.Body.PennantMvplist[0]</param>
    /// <param name="pitcherMVP">デイリー投手ＭＶＰ：Roc_Pennant_Mvp_Up.Body.PennantMvplist[1]</param>
    /// <param name="day">何日目</param>
    /// <param name="bPreinitiation">試合結果が来る前か</param>
    public void InitDisp(PELDETRO.PennantResult.PennantResultScreenData screenData,
                         PELDETRO.Net.RocMvp batterMVP, PELDETRO.Net.RocMvp pitcherMVP, int day, bool bPreinitiation)
    {
        // Unlike the one-argument overload, this one skips InitInternalSprite; the highlight
        // methods that use Sprites are not called on this path.
        InitInternalLabel ();
        InitInternalSFLabel ();

        this.screenData = screenData;

        // The stored day is shown one higher, so day 0 shows the text for day 1.
        Labels["PGM_TextTitle"].text = PennantLocalizeText.GetDayString(day + 1);

        PELDETRO.Pennant.PennantClass pntClass = this.screenData.CurrentPennantClass;

        // 前回結果がない、もしくは結果受信前ならば、まだ決まってない状態で表示.
        if (batterMVP == null || pitcherMVP == null || bPreinitiation == true) {
            // A missing MVP, or bPreinitiation true, shows the pending display. The stored player
            // IDs are left unchanged, at -1 on a fresh view, so taps stay inert.
            UndecidedDailyMVP (pntClass);
            return;
        }

        // Kept for the user-page tap handlers; NpcFlag is cast directly to UserType.
        batterPlayerID = batterMVP.PlayerId;
        batterPlayerType = (PELDETRO.UserType)batterMVP.NpcFlag;
        pitcherPlayerID = pitcherMVP.PlayerId;
        pitcherPlayerType = (PELDETRO.UserType)pitcherMVP.NpcFlag;

        // The pending mask is hidden only on this path, where both MVPs are known.
        notMVPMask.SetActive (false);

        // 野手.
        PELDETRO.Pennant.TeamBaseInfo teamInfo = this.screenData.CurrentTeamList.GetTeamInfo(batterMVP.PlayerId, (PELDETRO.UserType)batterMVP.NpcFlag);
        // No award is passed, so the prize YP and medal labels, where the prefab has them, are set
        // to empty strings.
        InitBatter (batterMVP, pntClass, teamInfo.TeamName);
        InitBatterTeamInfo (teamInfo);

        // 投手.
        teamInfo = this.screenData.CurrentTeamList.GetTeamInfo(pitcherMVP.PlayerId, (PELDETRO.UserType)pitcherMVP.NpcFlag);
        InitPitcher (pitcherMVP, pntClass, teamInfo.TeamName);
        InitPitcherTeamInfo (teamInfo);
    }

    /// <summary>
    /// 野手情報の初期化.
    /// </summary>
    /// <param name="mvpInfo"> MVP情報.</param>
    /// <param name="pntClass"> ペナントクラス.</param>
    /// <param name="teamName"> チーム名.</param>
    private void InitBatter(PELDETRO.Net.RocMvp mvpInfo, PELDETRO.Pennant.PennantClass pntClass, string teamName,  PELDETRO.Net.RocPennantAward award = null)
    {
        // A null MVP, or CardId 0, leaves every batter label unchanged and creates no card.
        if (mvpInfo == null || mvpInfo.CardId == 0u) {
            return;
        }

        // パフォーマンス(主力)
        Labels["PGM_Data01_1"].text = PennantHelper.ConvRealNumResultString (mvpInfo.Value00);
        // Value01 to Value04 are shown as plain integers; only Value00 above goes through a
        // formatting helper.
        Labels["PGM_Data02_1"].text = mvpInfo.Value01.ToString();    // 打数
        Labels["PGM_Data03_1"].text = mvpInfo.Value02.ToString();    // 安打数
        Labels["PGM_Data04_1"].text = mvpInfo.Value03.ToString();    // 本塁打数
        Labels["PGM_Data05_1"].text = mvpInfo.Value04.ToString();    // 打点

        // 名前.
        Labels["PGM_NameBatter"].text = PennantHelper.GetPlayerFullName(mvpInfo.CardId);

        // チーム名.
        SFLabels["PGM_TeamBatter"].Text = teamName;

        // カードレベル.
        if (Labels.ContainsKey("PGM_LevelBatter")) {
            // Optional labels are written only if the prefab defines them, so one method serves
            // layouts with or without these fields.
            Labels["PGM_LevelBatter"].text = string.Format(Localization.instance["CARD_LEVEL"], mvpInfo.CardLevel);
        }

        // カードレアリティ.
        if (Labels.ContainsKey("PGM_RarityBatter")) {
            Labels["PGM_RarityBatter"].text = new PELDETRO.PlayerCard(mvpInfo.CardId).Rarity.GetFullName();
        }

        // 獲得YP.
        if (Labels.ContainsKey("PGM_PrizeYP1")) {
            string val = string.Empty;
            // YP text is shown only when an award exists and GetAwardYp is positive; zero or no
            // award clears the label. For example, GetAwardYp 30 gives the GAIN_YP_VAL format
            // filled with 30, followed by the GAIN text.
            if (award != null && award.GetAwardYp > 0) {
                val = string.Format(Localization.instance["GAIN_YP_VAL"], award.GetAwardYp) + Localization.instance["GAIN"];
            }
            Labels ["PGM_PrizeYP1"].text = val;
        }

        // 獲得アイテム.
        if (Labels.ContainsKey("PGM_PrizeMedal1")) {
            string val = string.Empty;
            // Only the first award item is shown and any further items are ignored. A null or
            // empty item array clears the label.
            if ((award != null) && (award.GetAwardItems != null) && (0 < award.GetAwardItems.Length)) {
                
                PELDETRO.Item item = new PELDETRO.Item (award.GetAwardItems [0].ItemId, award.GetAwardItems [0].ItemCount);
                val = string.Format (Localization.instance ["PENNANT_DAILY_MVP_MEDAL"], item.NameWithCount);
            }
            Labels ["PGM_PrizeMedal1"].text = val;
        }
        
        // カード.
        CreateCaptainIcon (mvpInfo.CardId, cardAnchorBatter);

        // メダル.
        medalBatter.spriteName = GetMedalSpriteName (pntClass);
    }
    private void InitBatterTeamInfo(PELDETRO.Pennant.TeamBaseInfo teamInfo)
    {
        // チームのレベル.
        if (Labels.ContainsKey ("PGM_TeamLvBatter")) {
            // teamInfo must be non-null here, as both properties are read without a check.
            Labels["PGM_TeamLvBatter"].text = teamInfo.TeamLevelStr;
        }
        // リーグのレベル.
        if (Labels.ContainsKey ("PGM_LeagueLvBatter")) {
            Labels["PGM_LeagueLvBatter"].text = teamInfo.LeagueLevelStr;
        }
    }

    private void HighlightBatter(bool bMyTeam)
    {
        if (bMyTeam == false) {
            return;
        }

        // The icon is attached only for the player's own MVP. Its animation waits until
        // PlayPrizeIconAnimation runs.
        batterPrizeIcon = View_PrizeGetIcon.Create (BatterPrizeIconAnchor);

        // The batter row background switches to the self style.
        Sprites["LineBg_Batter"].spriteName =  global::PELDETRO.PennantDefine.BG_NAME_MYSELF;
    }

    /// <summary>
    /// 投手情報の初期化.
    /// </summary>
    /// <param name="mvpInfo">MVPデータ.</param>
    /// <param name="pntClass">ペナントクラス.</param>
    /// <param name="teamName">チーム名.</param>
    private void InitPitcher(PELDETRO.Net.RocMvp mvpInfo, PELDETRO.Pennant.PennantClass pntClass, string teamName, PELDETRO.Net.RocPennantAward award = null)
    {
        // Mirrors InitBatter using the _2 labels and the pitcher anchor and medal. Value00 goes
        // through ConvERAToDispString instead of ConvRealNumResultString.
        if (mvpInfo == null || mvpInfo.CardId == 0u) {
            return;
        }

        // パフォーマンス(主力).
        Labels ["PGM_Data01_2"].text = PennantHelper.ConvERAToDispString (mvpInfo.Value00);
        Labels ["PGM_Data02_2"].text = mvpInfo.Value01.ToString ();	// 対戦回数
        Labels ["PGM_Data03_2"].text = mvpInfo.Value02.ToString ();	// 奪三振数
        Labels ["PGM_Data04_2"].text = mvpInfo.Value03.ToString ();	// 与四球
        Labels ["PGM_Data05_2"].text = mvpInfo.Value04.ToString ();	// 与本塁打

        // 名前.
        Labels["PGM_NamePitcher"].text = PennantHelper.GetPlayerFullName(mvpInfo.CardId);

        // チーム名.
        SFLabels["PGM_TeamPitcher"].Text = teamName;

        // カードレベル.
        if (Labels.ContainsKey("PGM_LevelPitcher")) {
            Labels["PGM_LevelPitcher"].text = string.Format(Localization.instance["CARD_LEVEL"], mvpInfo.CardLevel);
        }

        // カードレアリティ.
        if (Labels.ContainsKey("PGM_RarityPitcher")) {
            Labels["PGM_RarityPitcher"].text = new PELDETRO.PlayerCard(mvpInfo.CardId).Rarity.GetFullName();
        }

        // 獲得YP.
        if (Labels.ContainsKey("PGM_PrizeYP2")) {
            string val = string.Empty;
            if (award != null && award.GetAwardYp > 0) {
                val = string.Format(Localization.instance["GAIN_YP_VAL"], award.GetAwardYp) + Localization.instance["GAIN"];
            }
            Labels ["PGM_PrizeYP2"].text = val;
        }

        // 獲得アイテム.
        if (Labels.ContainsKey("PGM_PrizeMedal2")) {
            string val = string.Empty;
            if ((award != null) && (award.GetAwardItems != null) && (0 < award.GetAwardItems.Length)) {

                PELDETRO.Item item = new PELDETRO.Item (award.GetAwardItems [0].ItemId, award.GetAwardItems [0].ItemCount);
                val = string.Format (Localization.instance ["PENNANT_DAILY_MVP_MEDAL"], item.NameWithCount);
            }
            Labels ["PGM_PrizeMedal2"].text = val;
        }

        // カード.
        CreateCaptainIcon (mvpInfo.CardId, cardAnchorPitcher);

        // メダル.
        medalPitcher.spriteName = GetMedalSpriteName (pntClass);
    }
    private void InitPitcherTeamInfo(PELDETRO.Pennant.TeamBaseInfo teamInfo)
    {
        // チームのレベル.
        if(Labels.ContainsKey("PGM_TeamLvPitcher")){
            Labels["PGM_TeamLvPitcher"].text = teamInfo.TeamLevelStr;
        }
        // リーグのレベル.
        if(Labels.ContainsKey("PGM_LeagueLvPitcher")){
            Labels["PGM_LeagueLvPitcher"].text = teamInfo.LeagueLevelStr;
        }
    }

    private void HighlightPitcher(bool isMyTeam)
    {
        if (isMyTeam == false) {
            return;
        }

        // The icon is attached only when the pitcher MVP is the player, and its row background
        // then switches to the self style.
        pitcherPrizeIcon = View_PrizeGetIcon.Create (PitcherPrizeIconAnchor);

        Sprites["LineBg_Pitcher"].spriteName =  global::PELDETRO.PennantDefine.BG_NAME_MYSELF;
    }

    /// <summary>
    /// 事務局アイコンの初期化.
    /// </summary>
    private void InitSecretary()
    {
        PennantEventCommentType commentType;
        // The award comment and SE_LevelUp are chosen only when IsPlayProduction is true, so this
        // method must run after that flag is set. Otherwise SE stays None.
        if (IsPlayProduction) {
            commentType = PennantEventCommentType.DailyMVPAward;
            SE = YTSSoundClip.SE_LevelUp;
        } else {
            commentType = PennantEventCommentType.DailyMVPNotAward;
        }

        string text = Localization.instance[commentType.ToLocalizeKey()];
        PELDETRO.SecretaryLookType faceType = commentType.ToSecretaryLookType();
        secretary.InitDisp (text, faceType);
    }

    /// <summary>
    /// デイリーMVPがまだ決まってない場合の表示.
    /// ○備考： "――"表示。MVP決定マスクを表示。イベント開始日の画面が試合前日、強制ウィンドウ表示に呼ばれた時、サーバのユーザーページ更新タイミングが遅れた時に起こりうる
    /// </summary>
    /// <param name="pntClass"> ペナントクラス.</param>
    private void UndecidedDailyMVP(PELDETRO.Pennant.PennantClass pntClass)
    {
        // 未決定.
        string undecidedText = Localization.instance ["PENNANT_PENDING_MVP"];
        // Both texts passed to the mask are the same pending string. This method does not change
        // the mask's active state; only the decided path turns it off.
        notMVPMask.GetComponent<View_PreinitiationPennant> ().InitDisp (undecidedText, undecidedText);

        // その他はすべて空表示.
        string noneStr =  PennantLocalizeText.GetNoneStr();

        // Every batter and pitcher field becomes the none string. Optional labels are set only if
        // the prefab has them.
        Labels ["PGM_Data01_1"].text = noneStr;
        Labels ["PGM_Data02_1"].text = noneStr;
        Labels ["PGM_Data03_1"].text = noneStr;
        Labels ["PGM_Data04_1"].text = noneStr;
        Labels ["PGM_Data05_1"].text = noneStr;

        // 名前.
        Labels ["PGM_NameBatter"].text = noneStr;

        // チーム名.
        SFLabels ["PGM_TeamBatter"].Text = noneStr;

        // カードレベル.
        if (Labels.ContainsKey ("PGM_LevelBatter")) {
            Labels ["PGM_LevelBatter"].text = noneStr;
        }

        // カードレアリティ.
        if (Labels.ContainsKey ("PGM_RarityBatter")) {
            Labels ["PGM_RarityBatter"].text = noneStr;
        }

        // 獲得YP.
        if (Labels.ContainsKey("PGM_PrizeYP1")) {
            Labels ["PGM_PrizeYP1"].text = noneStr;
        }

        // チームのレベル.
        if (Labels.ContainsKey ("PGM_TeamLvBatter")) {
            Labels ["PGM_TeamLvBatter"].text = noneStr;
        }

        // リーグのレベル.
        if (Labels.ContainsKey ("PGM_LeagueLvBatter")) {
            Labels ["PGM_LeagueLvBatter"].text = noneStr;
        }

        // 投手.
        Labels ["PGM_Data01_2"].text = noneStr;
        Labels ["PGM_Data02_2"].text = noneStr;
        Labels ["PGM_Data03_2"].text = noneStr;
        Labels ["PGM_Data04_2"].text = noneStr;
        Labels ["PGM_Data05_2"].text = noneStr;

        // 名前.
        Labels ["PGM_NamePitcher"].text = noneStr;

        // チーム名.
        SFLabels ["PGM_TeamPitcher"].Text = noneStr;

        // カードレベル.
        if (Labels.ContainsKey ("PGM_LevelPitcher")) {
            Labels ["PGM_LevelPitcher"].text = noneStr;
        }

        // カードレアリティ.
        if (Labels.ContainsKey ("PGM_RarityPitcher")) {
            Labels ["PGM_RarityPitcher"].text = noneStr;
        }

        // 獲得YP.
        if (Labels.ContainsKey ("PGM_PrizeYP2")) {
            Labels ["PGM_PrizeYP2"].text = noneStr;
        }

        // チームのレベル.
        if (Labels.ContainsKey ("PGM_TeamLvPitcher")) {
            Labels ["PGM_TeamLvPitcher"].text = noneStr;
        }

        // リーグのレベル.
        if (Labels.ContainsKey ("PGM_LeagueLvPitcher")) {
            Labels ["PGM_LeagueLvPitcher"].text = noneStr;
        }

        // メダル.
        string medalSprite = GetMedalSpriteName (pntClass);

        // The medal sprite still follows the pennant class, so the pending state keeps the correct
        // medal.
        medalBatter.spriteName = medalSprite;
        medalPitcher.spriteName = medalSprite;

        // Taps are disabled while no MVP is decided.
        DisableUserPageButton ();
    }

    private string GetMedalSpriteName(PELDETRO.Pennant.PennantClass pntClass)
    {
        // Premiere gets medal_mvp_00; every other class gets medal_mvp_01.
        return pntClass == PELDETRO.Pennant.PennantClass.Premiere ? "medal_mvp_00" : "medal_mvp_01";
    }

    /// <summary>
    /// キャプテンカードを作成する.
    /// </summary>
    /// <param name="id"> プレイヤーID.</param>
    /// <param name="anchor"> カードを貼り付けるアンカー.</param>
    private void CreateCaptainIcon(ulong id, GameObject anchor)
    {
        // A null anchor means no card is shown for that row.
        if (anchor == null) {
            return;
        }

        // Any existing CardSmall under the anchor is destroyed first, so re-initialising the view
        // does not stack cards.
        CardSmall smallCard = anchor.GetComponentInChildren<CardSmall> ();
        if (smallCard != null) {
            GameObject.Destroy(smallCard.gameObject);
        }

        // If the view has been destroyed by the time the callback runs, the new card is destroyed
        // instead of attached. Otherwise the card copies the anchor's active state at that moment
        // and is then parented to the anchor.
        CardSmall.CreateForSprite (new PELDETRO.PlayerCard (id), (CardSmall card) => {
            if (IsDestroyed) {
                GameObject.Destroy(card.gameObject);
                return;
            }
            card.gameObject.SetActive(anchor.activeSelf);
            MCUIManager.AddChild(anchor, card.gameObject);
        });
    }


    private void DidTapGoUserPageBatter()
    {
        // Ignores taps until the five-argument InitDisp has stored a batter ID and screenData.
        if (batterPlayerID < 0 || screenData == null) {
            return;
        }

        GoUserPage (batterPlayerID, batterPlayerType);
    }

    private void DidTapGoUserPagePitcher()
    {
        // The pitcher tap follows the same rule, using the stored pitcher ID.
        if (pitcherPlayerID < 0 || screenData == null) {
            return;
        }

        GoUserPage (pitcherPlayerID, pitcherPlayerType);
    }

    private void GoUserPage(int playerID, PELDETRO.UserType playerType)
    {
        // If navigation fails, the button press is undone through CancelUserPageButton; success
        // needs no further action here.
        screenData.GoUserPage (playerID, playerType, (bool bSuccess) => {
            if (!bSuccess) CancelUserPageButton();
        });
    }
}
