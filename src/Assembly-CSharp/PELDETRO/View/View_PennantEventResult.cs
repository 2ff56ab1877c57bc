/*
 * Abstract base for the official-game result screen. InitDisp runs a fixed sequence: fill the
 * control dictionaries, store the source and derive officialGame and pennantClass, then set the
 * titles, the buttons and the secretary. The protected properties read through dispSourceInfo, so
 * InitVariables must run before anything that uses them. InitSecretary chooses the comment,
 * IsPlayProduction and SE from the event type and MyRank. Subclasses call base.InitDisp before
 * their own setup and implement DidScreenIn, and they can use GetRankStr to turn the rank into a
 * localized result label.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// リザルト演出ベースとなるクラス
/// </summary>
public abstract class View_PennantEventResult : YTSView
{
    /// <summary>
    /// Event type values that InitSecretary uses to pick a comment branch.
    /// </summary>
    private const int EVENT_RESULT_INTERLEAGUE = 5;
    private const int EVENT_RESULT_PENNANT = 8;
    private const int EVENT_RESULT_CLIMAX_SERIES_1ST = 10;
    private const int EVENT_RESULT_CLIMAX_SERIES_FINAL = 12;
    private const int EVENT_RESULT_CHAMPION_SERIES = 14;

    public View_PennantEventSecretary secretary;    /// <summary>監督演出</summary>

    /// <summary>
    /// Set by InitVariables; every property below reads through it, so they can only be used after
    /// InitDisp.
    /// </summary>
    protected MatchListEventResultWork dispSourceInfo;
    protected OfficialGame officialGame;
    protected int pennantClass;

    protected int pennantID { get { return dispSourceInfo.ResultInfo.PennantID; }}
    protected int seasonNum { get { return dispSourceInfo.ResultInfo.SeasonNum; }}
    protected MatchEventInfo eventInfo { get { return dispSourceInfo.ResultInfo.EventInfo; }}
    protected int eventType { get { return dispSourceInfo.ResultInfo.EventType; }}
    /// <summary>
    /// True for the climax first stage; it switches the buttons here and the titles in the
    /// subclasses.
    /// </summary>
    protected bool isCT1st { get { return officialGame == OfficialGame.ClimaxFirst; }}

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

    public abstract void DidScreenIn();

    /// <summary>
    /// 表示情報の設定
    /// </summary>
    /// <param name="dispSrc">表示内容</param>
    public virtual void InitDisp(MatchListEventResultWork dispSrc)
    {
		InitInternalLabel();
		InitInternalSprite();
        // Buttons and SF labels are filled too, because InitButtons and the subclasses look them
        // up by key.
        InitInternalButton();
        InitInternalSFLabel();

        // Must run first, because the steps after it read properties backed by dispSourceInfo and
        // officialGame.
        InitVariables(dispSrc);
        InitTitle();
        InitButtons();
        InitSecretary();
    }

    private void InitVariables(MatchListEventResultWork dispSrc)
    {
        dispSourceInfo = dispSrc;
        IsPlayProduction = false;		// 演出演出フラグの初期化
        SE = YTSSoundClip.None;			// 再生する音の初期化
        // Derived once here; isCT1st, InitTitle and the subclasses all read this value.
        officialGame = PennantHelper.ConvEventTypeToOffcialGame(pennantID, eventType);
        pennantClass = PennantHelper.GetMyPennantClassFromID(pennantID);
	}
    
    /// <summary>
    /// 左上と右上のタイトルを初期化する
    /// </summary>
    private void InitTitle()
    {
		// Left title from the season and pennant class; right title from the official game type.
		Labels["PGM_WindowTitle"].text = PennantHelper.GetTitleStr(seasonNum, pennantClass);
        Labels["PGM_WindowSubTitle"].text = GetOfficialGameTitle(officialGame);
    }

    /// <summary>
    /// 決定ボタン/閉じるボタン の表示/非表示を設定する
    /// </summary>
    private void InitButtons()
    {
        // The climax first stage shows only the close button; every other game type shows only the
        // decide button.
        Buttons["DecideButton"].gameObject.SetActive(!isCT1st);
        Buttons["CloseButton"].gameObject.SetActive(isCT1st);
    }

    /// <summary>
    /// 監督演出を初期化する
    /// </summary>
    private void InitSecretary()
    {
        // A local copy that shadows the property for the branch checks below.
        int eventType = this.eventType;
        int myRank = eventInfo.MyRank;
        // These defaults remain for an event type not listed below: a ResultPennant_0 look, an
        // empty comment, SE None and IsPlayProduction false.
        PennantEventCommentType commentType = PennantEventCommentType.ResultPennant_0;
        string comment = string.Empty;

        if (eventType == EVENT_RESULT_PENNANT) 
        {
            bool isRookie = PennantHelper.IsMyPennantClassRookieFromID(pennantID);

            // Rookie class only tells apart first place from everything else.
            if (isRookie) 
            {
                // 新人の時はリーグ優勝、又は最下位かの判断のみ
                if (myRank == 1) 
                {
                    commentType = PennantEventCommentType.ResultPennantRookie_1;
                    comment = Localization.instance[commentType.ToLocalizeKey()];
                    IsPlayProduction = true;
                    SE = YTSSoundClip.SE_RouletteGet;
                } 
                else 
                {
                    commentType = PennantEventCommentType.ResultPennantRookie_0;
                    comment = Localization.instance[commentType.ToLocalizeKey()];
                    // A rookie team that did not win gets the level-down sound and no production.
                    SE = YTSSoundClip.SE_LevelDown;
                }
            } 
            else 
            {
                if (myRank == 1) 
                {
                    // リーグ優勝
                    commentType = PennantEventCommentType.ResultPennant_2;
                    comment = Localization.instance[commentType.ToLocalizeKey()];
                    IsPlayProduction = true;
                    SE = YTSSoundClip.SE_RouletteGet;
                } 
                else 
                {
                    // Example: rank 3 picks ResultPennant_1 with the level-up sound, while rank 5
                    // picks ResultPennant_0 with the level-down sound.
                    if (myRank <= 3)
                    {
                        // 上位3チーム以内
                        commentType = PennantEventCommentType.ResultPennant_1;
                        SE = YTSSoundClip.SE_LevelUp;
                    }
                    else
                    { 
                        // 中位以下
                        commentType = PennantEventCommentType.ResultPennant_0;
                        SE = YTSSoundClip.SE_LevelDown;
                    }
                    // Both non-winning comments get the rank number as their format argument.
                    comment = string.Format(Localization.instance[commentType.ToLocalizeKey()], myRank);
                }
            }
        } 
        else if (eventType == EVENT_RESULT_INTERLEAGUE) 
        {
            // Any MyRank of 1 or less takes the championship branch. Ranks 2 and 3 lose with the
            // level-up sound, and 4 or more lose with the level-down sound.
            if (myRank > 1)
            {
                // 負け
                commentType = PennantEventCommentType.ResultInterleague_0;
                // The losing comment shows the rank, for example "4".
                comment = string.Format(Localization.instance[commentType.ToLocalizeKey()], myRank);
                
                if (myRank < 4) 
                {
                    // 3位で負けたのか、それ以下
                    SE = YTSSoundClip.SE_LevelUp;
                }
                else
                {
                    SE = YTSSoundClip.SE_LevelDown;
                }
            }
            else
            {
                // 優勝
                commentType = PennantEventCommentType.ResultInterleague_1;
                comment = Localization.instance[commentType.ToLocalizeKey()];
                IsPlayProduction = true;
                SE = YTSSoundClip.SE_RouletteGet;
            }
        } 
        else if (eventType == EVENT_RESULT_CLIMAX_SERIES_1ST) 
        {
            // クライマックスシリーズファーストステージリザルト演出

            if (myRank <= 0)
            {
                // A rank of 0 or less uses the not-qualified comment and plays no sound.
                commentType = PennantEventCommentType.ResultClimax1st_0;
                comment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else if (myRank == 2)
            {
                // wildcardで出場権獲得
                commentType = PennantEventCommentType.ResultClimax1st_3;
                comment = Localization.instance[commentType.ToLocalizeKey()];
                // Only rank 2 sets IsPlayProduction in this stage, and no branch of this stage
                // sets SE.
                IsPlayProduction = true;
            }
            else if (myRank == 3)
            {
                // 3位のチーム
                commentType = PennantEventCommentType.ResultClimax1st_2;
                comment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else
            {
                // 1位
                commentType = PennantEventCommentType.ResultClimax1st_1;
                // Any positive rank other than 2 or 3, such as 1, ends here.
                comment = Localization.instance[commentType.ToLocalizeKey()];
            }
        } 
        else if (eventType == EVENT_RESULT_CLIMAX_SERIES_FINAL) 
        {
            // クライマックスシリーズファイナルステージリザルト演出
            if (myRank <= 0)
            {
                // Final stage, rank 0 or less: comment only, no sound and no production.
                commentType = PennantEventCommentType.ResultClimaxFinal_0;
                comment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else if (myRank == 1)
            {
                // 優勝
                commentType = PennantEventCommentType.ResultClimaxFinal_2;
                comment = Localization.instance[commentType.ToLocalizeKey()];
                // Only first place in the final stage plays the production.
                IsPlayProduction = true;
                SE = YTSSoundClip.SE_RouletteGet;
            }
            else if (myRank == 2)
            {
                // 勝てばよかったのに
                commentType = PennantEventCommentType.ResultClimaxFinal_1;
                comment = Localization.instance[commentType.ToLocalizeKey()];
                // Rank 2 in the final stage gets the level-down sound.
                SE = YTSSoundClip.SE_LevelDown;
            }
            else
            {
                // 3位以下
                commentType = PennantEventCommentType.ResultClimaxFinal_3;
                // Rank 3 or more in the final stage gets a comment but no sound.
                comment = Localization.instance[commentType.ToLocalizeKey()];
            }
        } 
        else if (eventType == EVENT_RESULT_CHAMPION_SERIES) 
        {
            // 日本シリーズリザルト演出

            if (myRank <= 0)
            {
                // リーグ優勝できず
                commentType = PennantEventCommentType.ResultChampion_0;
                // Champion series, rank 0 or less: comment only.
                comment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else if (myRank == 1)
            {
                // 優勝
                commentType = PennantEventCommentType.ResultChampion_2;
                comment = Localization.instance[commentType.ToLocalizeKey()];
                // Only a champion series win plays the production, with the prize sound.
                IsPlayProduction = true;
                SE = YTSSoundClip.SE_RouletteGet;
            }
            else
            {
                // 負け
                commentType = PennantEventCommentType.ResultChampion_1;
                comment = Localization.instance[commentType.ToLocalizeKey()];
                // Any other positive rank counts as a champion series loss.
                SE = YTSSoundClip.SE_LevelDown;
            }

        } 

        // One call covers every branch; the look type follows the chosen commentType.
        secretary.InitDisp(comment, commentType.ToSecretaryLookType());
    }
	
	/// <summary>
    /// 公式戦名のタイトルを取得する
    /// </summary>
    /// <param name="officialGame">公式戦の種類</param>
    /// <returns>公式戦名のタイトル</returns>
	private string GetOfficialGameTitle(OfficialGame officialGame)
    {
        // Maps each official game type to its result subtitle key; any other value yields an empty
        // string.
        switch (officialGame) 
        {
        case OfficialGame.Pennant:
            return Localization.instance["PENNANT_OFFICIAL_GAME_RESULT_TITLE_1"];
            
        case OfficialGame.Interleague:
            return Localization.instance["PENNANT_OFFICIAL_GAME_RESULT_TITLE_2"];
            
        case OfficialGame.ClimaxFirst:
            return Localization.instance["PENNANT_OFFICIAL_GAME_RESULT_TITLE_3"];
            
        case OfficialGame.ClimaxFinal:
            return Localization.instance["PENNANT_OFFICIAL_GAME_RESULT_TITLE_4"];
            
        case OfficialGame.ChampionSeries:
            return Localization.instance["PENNANT_OFFICIAL_GAME_RESULT_TITLE_5"];
            
        default:
            return string.Empty;
        }
    }

    /// <summary>
    /// 取得した公式戦情報から最終順位を算出する
    /// </summary>
    /// <param name="eventInfo">公式戦情報</param>
    /// <param name="officialGame">公式戦の種類</param>
    /// <returns>最終順位</returns>
    protected string GetRankStr(MatchEventInfo eventInfo, OfficialGame officialGame)
    {
        string rankString = string.Empty;
        
        // Pennant and interleague: first place uses OFFICIAL_GAME_RESULT_1, and other ranks use
        // the generic rank text, for example 3.
        if (officialGame == OfficialGame.Pennant || officialGame == OfficialGame.Interleague)
        {
            if (eventInfo.MyRank == 1)
            {
                rankString = Localization.instance["OFFICIAL_GAME_RESULT_1"];
            }
            else
            {
                rankString = PennantLocalizeText.GetRankString((int)eventInfo.MyRank);
            }
        }
        else if (officialGame == OfficialGame.ClimaxFirst)
        {
            // Climax first stage: rank 2 gives OFFICIAL_GAME_RESULT_4 and rank 3 gives
            // OFFICIAL_GAME_RESULT_3; every other value, including 1, gives
            // OFFICIAL_GAME_RESULT_0.
            if (eventInfo.MyRank == 2 || eventInfo.MyRank == 3)
            {
                rankString = eventInfo.MyRank == 2
                    ? Localization.instance["OFFICIAL_GAME_RESULT_4"]
                    : Localization.instance["OFFICIAL_GAME_RESULT_3"];
            }
            else
            {
                rankString = Localization.instance["OFFICIAL_GAME_RESULT_0"];
            }
        }
        else if (officialGame == OfficialGame.ClimaxFinal)
        {
            // Final stage: only ranks 1 and 2 get their own text; everything else gives
            // OFFICIAL_GAME_RESULT_0.
            if (1 <= eventInfo.MyRank && eventInfo.MyRank <= 2)
            {
                rankString = eventInfo.MyRank == 1
                    ? Localization.instance["OFFICIAL_GAME_RESULT_1"]
                    : Localization.instance["OFFICIAL_GAME_RESULT_5"];
            }
            else
            {
                rankString = Localization.instance["OFFICIAL_GAME_RESULT_0"];
            }
        }
        else if (officialGame == OfficialGame.ChampionSeries)
        {
            if (eventInfo.MyRank > 0)
            {
                // For the champion series, a positive rank decides win or loss by comparing the
                // player's ID with TopPlayerId, not by the rank value.
                int myPlayerID = PennantHelper.GetMyPlayerID();
                rankString = myPlayerID == eventInfo.TopPlayerId
                    ? Localization.instance["OFFICIAL_GAME_RESULT_1"]
                    : Localization.instance["OFFICIAL_GAME_RESULT_2"];
            }
            else
            {
                rankString = Localization.instance["OFFICIAL_GAME_RESULT_0"];
            }
        }
        
        // Stays empty for any other official game type.
        return rankString;
	}
}
