/*
 * Runs the pennant results header: title, help ticker, term tabs, season arrows, back button, team
 * levels and a small banner. Init stores the shared screen data, subscribes to its term, season
 * and detail-mode change events, builds the name lookups and draws everything once. After that,
 * each event handler redraws only the parts that depend on it, and OnDestroy removes the same
 * three handlers. Season-arrow and back taps only call the screen data's ChangeSeason and
 * ChangeTerm.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.PennantResult;
using PELDETRO.Pennant;

public class View_Pennant_InfoHUD : YTSView
{
    #region Public\Private

    public GameObject GoMenuNormal;
    public GameObject GoMenuRookie;

    public GameObject BannerAnchor;

    public GameObject ScreenAnchor;

    public View_Pennant_TermButton[] TermButtons;
    public View_Pennant_TermButton[] TermButtonsRookie;

    private PennantResultScreenData screenData;

    #endregion

    #region Unity Function

    override protected void OnDestroy()
    {
        // The null check covers a view destroyed before Init. Removing the handlers stops the
        // screen data's events from calling into a destroyed view.
        if (screenData != null)
        {
            screenData.DidChangeTermEvent -= UpdateFromTerm;
            screenData.DidChangeSeasonEvent -= UpdateFromSeason;
            screenData.DidChangeDetailModeEvent -= UpdateFromMode;
        }
        base.OnDestroy();
    }

    #endregion

    public void Init(PennantResultScreenData screenData)
    {

        this.screenData = screenData;
        this.screenData.DidChangeTermEvent += UpdateFromTerm;
        this.screenData.DidChangeSeasonEvent += UpdateFromSeason;
        this.screenData.DidChangeDetailModeEvent += UpdateFromMode;

        // The lookups must be built before the drawing calls below index Labels, Buttons and
        // Sprites by name.
        InitInternalLabel();
        InitInternalSFLabel();
        InitInternalSprite();
        InitInternalButton();

        InitSmallGachaBanner();

        // InitTermButton must come before UpdateTermButtons, because UpdateTerm needs the
        // screenData that each button receives in its own Init.
        InitTermButton();
        UpdateTermButtons();
        UpdateSeasonButton();

        UpdateTitle();
        UpdateHelpMessage();
        UpdateReturnButton();

        // Team levels are drawn only here, always from the current season's team list, so a season
        // change does not redraw them.
        UpdateTeamInfo();
    }

    /// <summary>
    /// ゲームの期間切り替え用ボタン群を画面から取得して初期化
    /// </summary>
    public void InitTermButton()
    {
        // Passing true includes inactive children, so the tabs of whichever menu is hidden at the
        // moment are also initialized and can be updated after a switch between normal and rookie
        // seasons.
        View_Pennant_TermButton[] termButtons = this.gameObject.GetComponentsInChildren<View_Pennant_TermButton>(true);
        foreach (View_Pennant_TermButton termButton in termButtons)
        {
            termButton.Init(screenData);
        }
    }

    #region 再描画処理

    /// <summary>
    /// 期間切替があったか? ( 例)レギュラー側にいたがイレギュラー側に置き換えている )
    /// </summary>
    /// <param name="term"></param>
    private void UpdateFromTerm(TermType term)
    {
        // A term change leaves the season arrows and team levels as they are.
        UpdateTitle();
        UpdateHelpMessage();
        UpdateTermButtons();
        UpdateReturnButton();
    }

    /// <summary>
    /// 年度の切替があったか？
    /// </summary>
    /// <param name="season"></param>
    private void UpdateFromSeason(PennantSeason season)
    {
        UpdateTermButtons();
        UpdateSeasonButton();
        UpdateTitle();

        //シーズン中年度出力オブジェクトのスプライトを書き換え
        PennantResultSpriteSwitcher[] switchers = this.gameObject.GetComponentsInChildren<PennantResultSpriteSwitcher>(true);
        // Inactive switchers are included too, so hidden parts of the header also get the new
        // season's sprites.
        foreach (PennantResultSpriteSwitcher switcher in switchers)
        {
            switcher.ChangeSprite();
        }
    }

    /// <summary>
    /// 表示モードの変更があったか？
    /// </summary>
    /// <param name="mode"></param>
    private void UpdateFromMode(ViewDetailMode mode)
    {
        // Only the ticker and the back button depend on the detail mode.
        UpdateHelpMessage();
        UpdateReturnButton();
    }

    /// <summary>
    /// 下部のTICKERを書き直し
    /// </summary>
    private void UpdateHelpMessage()
    {
        TermType term = this.screenData.CurrentTerm;
        ViewDetailMode detailMode = this.screenData.CurrentDetailMode;

        string message = string.Empty;

        // The term chooses the ticker only while no detail mode is open, and any open mode
        // overrides it. For example, DailyResult shows PENNANT_TICKER_5 whatever the term.
        // LeagueLvRanking and the Ranking mode share PENNANT_TICKER_4.
        if (detailMode == ViewDetailMode.None)
        {
            switch (term)
            {
                case TermType.Normal:       message = "PENNANT_TICKER_0";    break;
                case TermType.Interleague:  message = "PENNANT_TICKER_1";   break;
                case TermType.Climax:       message = "PENNANT_TICKER_2";    break;
                case TermType.Champion:     message = "PENNANT_TICKER_3";    break;
                case TermType.LeagueLvRanking:message = "PENNANT_TICKER_4";break;
                default: break;
            }
        }
        else
        {
            switch (detailMode)
            {
                case ViewDetailMode.Ranking: message = "PENNANT_TICKER_4"; break;
                case ViewDetailMode.DailyResult: message = "PENNANT_TICKER_5"; break;
                case ViewDetailMode.IndividualRanking: message = "PENNANT_TICKER_6"; break;
                case ViewDetailMode.IndividualAward: message = "PENNANT_TICKER_7"; break;
                default: break;
            }
        }

        Labels["PGM_HelpMessage"].text = Localization.instance[message];
    }


    /// <summary>
    /// レギュラーシーズン XX と年度を書き直し
    /// </summary>
    private void UpdateTitle()
    {
        var title = PennantHelper.GetTitleStr(screenData.CurrentSeasonNum, (int)screenData.CurrentPennantClass);

        Labels["PGM_MenuTitleText"].text = title;
    }

    /// <summary>
    /// リーグLVと、チームLVを書き直し
    /// </summary>
    private void UpdateTeamInfo()
    {
        TeamBaseInfo teamInfo = this.screenData.GetTeamList(PennantSeason.Now).MyTeamInfo;
        Labels["PGM_LeagueLv"].text = teamInfo.LeagueLevelStr;
        Labels["PGM_TeamLv"].text = teamInfo.TeamLevelStr;
    }

    private void UpdateSeasonButton()
    {
        // Each arrow is enabled only when screenData reports a season on that side.
        Buttons["BeforeSeason"].SetEnable(this.screenData.IsExistBeforeSeason);
        Buttons["NextSeason"].SetEnable(this.screenData.IsExistNextSeason);
    }

    /// <summary>
    /// ボタン網の書き直し(選択中のタブ表現)
    /// </summary>
    private void UpdateTermButtons()
    {
        bool isRookieSeason = this.screenData.IsCurrentSeasonRookie;

        // Exactly one of the two menus is active. Only that menu's button array is refreshed, and
        // the other keeps its last drawn state until the season kind changes again.
        GoMenuNormal.SetActive(!isRookieSeason);
        GoMenuRookie.SetActive(isRookieSeason);

        if (!isRookieSeason)
        {
            foreach (View_Pennant_TermButton termButton in TermButtons)
            {
                termButton.UpdateTerm();
            }
        }
        else
        {
            foreach (View_Pennant_TermButton termButton in TermButtonsRookie)
            {
                termButton.UpdateTerm();
            }
        }
    }

    /// <summary>
    /// もどるボタンの書き直し(表示／非表示)
    /// </summary>
    private void UpdateReturnButton()
    {
        // The back button is visible only while a detail mode other than None is open.
        Buttons["BackButton"].gameObject.SetActive(this.screenData.CurrentDetailMode != ViewDetailMode.None);
    }

    #endregion

    #region 外部入力

    /// <summary>
    /// 次の年度に切り替える
    /// </summary>
    private void GoNextSeason()
    {
        // The next arrow switches to PennantSeason.Now and the previous arrow to
        // PennantSeason.Before; these are the only two values the arrows use.
        this.screenData.ChangeSeason(PennantSeason.Now);
    }

    /// <summary>
    /// 前の年度に切り替える
    /// </summary>
    private void GoBeforeSeason()
    {
        this.screenData.ChangeSeason(PennantSeason.Before);
    }


    /// <summary>
    /// モード(OnlyTerm,個人ランキング etc)を最初期化する（戻る）
    /// </summary>
    private void ReturnTop()
    {
        // Going back uses the parameterless ChangeTerm. Selecting a tab goes through
        // View_Pennant_TermButton, which passes its own Term.
        this.screenData.ChangeTerm();
    }

    #endregion

    #region 広告

    private void InitSmallGachaBanner()
    {
        // The banner list is read from YTSNetManager's cache under RocGetAdBannerList. If it is
        // absent, an error dialog with an empty callback is shown and no banner is made.
        RocGetAdBannerList banners = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocGetAdBannerList] as RocGetAdBannerList;

        if (banners == null)
        {
            // 広告データが無くてもエラー画面で後から復帰
            YTSNetManager.DispInvalidROErrorDialog(() =>
            {

            });

            return;
        }

        // A banner qualifies when its category is 9, IsImpossible is not 1 and the server time
        // falls inside its window, where a StartTime or EndTime of 0 leaves that side open. For
        // example, StartTime 0 with an EndTime after now passes.
        IEnumerable<RocAdBannerList> bannerList = banners.AdBannerList.Where(i => i.Category == 9 &&
                                                                             i.IsImpossible != 1 &&
                                                                             (i.StartTime == 0 || i.StartTime <= YTSNetManager.SharedInstance.ServerTime) &&
                                                                             (i.EndTime == 0 || i.EndTime >= YTSNetManager.SharedInstance.ServerTime));
        if (bannerList.Count() <= 0) return;

        // The lowest ViewPriority is chosen. Ties keep list order, because LINQ OrderBy is a
        // stable sort.
        RocAdBannerList info = bannerList.OrderBy(i => i.ViewPriority).FirstOrDefault();
        // The container prefab is loaded from Resources and placed under BannerAnchor, and then
        // the banner component is added and filled from the chosen entry.
        GameObject bannerContainer = MCUIManager.CreateChild(this.BannerAnchor, Resources.Load("_Pennant/Banner/PennantBannerContainer")as GameObject);
        ListItem_Banner banner = bannerContainer.AddComponent<ListItem_Banner>();
        banner.InitForPennant(info,0.1f);
    }
    #endregion
}
