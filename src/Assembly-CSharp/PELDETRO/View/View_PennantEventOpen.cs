/*
 * Shows the opening screen of an official game: a title, a subtitle, a logo sprite and a secretary
 * comment chosen from the event type and the team's rank. InitDisp resets IsPlayProduction and SE.
 * CheckJoinMyTeam then returns the participation flag and the comment, and the flag is kept in
 * isJoinMyTeam. PlayAnimation must follow InitDisp, because it reads that flag to decide whether
 * to spawn GoEffect under AnchorEffect. It then starts the Play coroutine, which keeps UI input
 * locked until the Animation component stops playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;

/// <summary>
/// 公式戦開催演出
/// </summary>
public class View_PennantEventOpen : MCView
{
    /// <summary>
    /// Event type values checked by CheckJoinMyTeam; each picks its own opening comment.
    /// </summary>
    private const int EVENT_OPEN_PENNANT = 1;
    private const int EVENT_OPEN_INTERLEAGUE = 4;
    private const int EVENT_OPEN_CLIMAX_SERIES_1ST = 9;
    private const int EVENT_OPEN_CLIMAX_SERIES_FINAL = 11;
    private const int EVENT_OPEN_CHAMPION_SERIES = 13;

	public View_PennantEventSecretary Secretary;    /// <summary>監督演出</summary>
    public GameObject AnchorEffect;                 /// <summary>エフェクトをインスタンス化する親</summary>
    public GameObject GoEffect;                     /// <summary>エフェクトのオブジェクト</summary>
    
    /// <summary>
    /// Written by InitDisp and read by PlayAnimation; false until InitDisp runs.
    /// </summary>
    private bool isJoinMyTeam;
    /// <summary>
    /// Indexed in InitDisp by the OfficialGame value cast to int; the first slot holds an empty
    /// name.
    /// </summary>
    private readonly string[] LOGO_SPRITE_NAME = new string[]{
	    string.Empty,
	    "PennantLogo_4",
	    "PennantLogo_1",
	    "PennantLogo_3",
	    "PennantLogo_3",
	    "PennantLogo_2",};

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
		// Fills the Labels and Sprites dictionaries that the keyed lookups below rely on.
		InitInternalLabel();
		InitInternalSprite();
        
		IsPlayProduction = false;		// 演出演出フラグの初期化
        SE = YTSSoundClip.None;			// 再生する音の初期化

		// ペナントID
		int pennantID = dispSrc.ResultInfo.PennantID;

		// ペナントタイプ
		int pennantClass = PennantHelper.GetMyPennantClassFromID(pennantID);

		// 左上のタイトル
		Labels["PGM_WindowTitle"].text = PennantHelper.GetTitleStr((int)dispSrc.ResultInfo.SeasonNum, pennantClass);

		// 公式戦開催タイトル表記の設定
		Labels["PGM_WindowSubTitle"].text = string.Format(
                                    Localization.instance["OFFICIAL_GAME_OPEN_TITLE"],
                                    PennantHelper.GetOfficialGameName(pennantID, dispSrc.ResultInfo.EventType));

		// ロゴ設定
		OfficialGame offcialGame = PennantHelper.ConvEventTypeToOffcialGame(pennantID, dispSrc.ResultInfo.EventType);
		// A game type that maps to no official game hides the logo instead of indexing the name
		// table.
		if(offcialGame == OfficialGame.NotExist) 
		{
			Sprites["Logo"].enabled = false;
		} 
		else 
		{
			Sprites["Logo"].spriteName = LOGO_SPRITE_NAME[(int)offcialGame];
		}

        // 監督演出の設定
        string secretaryComment = string.Empty;
        // Placeholders only; CheckJoinMyTeam overwrites both through its out parameters.
        SecretaryLookType secretaryLookType = SecretaryLookType.Normal;
        // The return value is stored so that PlayAnimation can later decide whether to spawn the
        // effect.
        isJoinMyTeam = CheckJoinMyTeam(dispSrc.ResultInfo, out secretaryComment, out secretaryLookType);
        // Passes the comment and look straight to the secretary view.
        InitSecretary(secretaryComment, secretaryLookType);
    }

    /// <summary>
    /// 監督演出設定
    /// </summary>
    /// <param name="comment">コメント</param>
    /// <param name="lookType">監督の見た目</param>
    private void InitSecretary(string comment, SecretaryLookType lookType)
    {
        // The secretary only stores the comment here; the text is shown later, when its DispStart
        // is called.
        Secretary.InitDisp(comment, lookType);
    }

    /// <summary>
    /// 公式戦に自チームが参戦するかのチェック
    /// </summary>
    /// <param name="info">表示するデータ</param>
    /// <param name="comment">参戦or不参戦のコメント受け取る</param>
    /// <param name="lookType">演出する監督の見た目を受け取る</param>
    /// <returns>自チームが参戦するか
    /// True : 参戦 / False : 不参戦
    /// </returns>
    private bool CheckJoinMyTeam(MatchInfo info, out string comment, out SecretaryLookType lookType)
    {
        // 自チームの参戦チェック
        bool isJoinMyTeam = false;
        // These defaults remain for an event type not handled below: an OpenPennant look, an empty
        // comment and no participation.
        PennantEventCommentType commentType = PennantEventCommentType.OpenPennant;
        string tmpComment = string.Empty;
        // Every opening handled below except Climax first stage rank 1 and the not-joining
        // branches sets isJoinMyTeam to true.
        if (info.EventType == EVENT_OPEN_PENNANT)
        {
            isJoinMyTeam = true;

            // リーグ
            commentType = PennantEventCommentType.OpenPennant;
            // Only the pennant opening comment takes a format argument, the season number.
            tmpComment = string.Format(Localization.instance[commentType.ToLocalizeKey()], info.SeasonNum);
        }
        else if (info.EventType == EVENT_OPEN_INTERLEAGUE)
        {
            isJoinMyTeam = true;

            // 交流戦
            commentType = PennantEventCommentType.OpenInterleague;
            tmpComment = Localization.instance[commentType.ToLocalizeKey()];
        }
        else if (info.EventType == EVENT_OPEN_CLIMAX_SERIES_1ST)
        {
            // Climax first stage by MyRank: 1 gives OpenClimax1st_1 without joining, any other
            // value up to 3 gives OpenClimax1st_2 and joins, and above 3 gives OpenClimax1st_0.
            // Example: rank 3 joins, rank 4 does not.
            if (info.EventInfo.MyRank == 1)
            {
                // クライマックスシリーズ ファーストステージ欠場
                commentType = PennantEventCommentType.OpenClimax1st_1;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else if (info.EventInfo.MyRank <= 3)
            {
                isJoinMyTeam = true;

                // クライマックスシリーズ ファーストステージ参戦
                commentType = PennantEventCommentType.OpenClimax1st_2;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else
            {
                // クライマックスシリーズ ファーストステージ不参戦
                commentType = PennantEventCommentType.OpenClimax1st_0;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
        }
        else if (info.EventType == EVENT_OPEN_CLIMAX_SERIES_FINAL)
        {
            // The final stage joins for any MyRank above 0; 0 or less picks the not-joining
            // comment.
            if (info.EventInfo.MyRank > 0)
            {
                isJoinMyTeam = true;

                // クライマックスシリーズ ファイナルステージ参戦
                commentType = PennantEventCommentType.OpenClimaxFinal_1;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else
            {
                // クライマックスシリーズ ファイナルステージ不参戦
                commentType = PennantEventCommentType.OpenClimaxFinal_0;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
        }
        else if (info.EventType == EVENT_OPEN_CHAMPION_SERIES)
        {
            // The champion series uses the same MyRank above 0 test as the final stage.
            if (info.EventInfo.MyRank > 0)
            {
                isJoinMyTeam = true;
                
                // 日本シリーズ参戦
                commentType = PennantEventCommentType.OpenChampion_1;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
            else
            {
                // 日本シリーズ不参戦
                commentType = PennantEventCommentType.OpenChampion_0;
                tmpComment = Localization.instance[commentType.ToLocalizeKey()];
            }
        }

        // The look type follows whichever commentType was chosen last.
        lookType = commentType.ToSecretaryLookType();
        comment = tmpComment;

        return isJoinMyTeam;
    }

    /// <summary>
    /// エフェクトを含むアニメーションを再生する
    /// </summary>
    public void PlayAnimation()
    {
        // Without an Animation component, neither the effect nor the clip plays.
        Animation anim = gameObject.GetComponent<Animation>();
        if (anim == null)
        {
            return;
        }

        // The effect is spawned only when the player's team takes part.
        if (isJoinMyTeam == true)
        {
            // エフェクト再生
            MCUIManager.CreateChild(AnchorEffect, GoEffect);
        }

        // アニメーションを再生する
        StartCoroutine(Play(anim));
    }

    /// <summary>
    /// アニメーションの再生が終了するまで待つコルーチン
    /// </summary>
    /// <param name="anim">アニメーション</param>
    private IEnumerator Play(Animation anim)
    {
        // Input stays locked from here until the loop below ends.
        MCUIManager.SharedInstance.LockInput = true;

        anim.Play();
        // Checks once per frame, because yield return null resumes on the next frame.
        while (anim.isPlaying == true)
        {
            yield return null;
        }

        // Unlocks only after the clip reports it is no longer playing.
        MCUIManager.SharedInstance.LockInput = false;
    }
}
