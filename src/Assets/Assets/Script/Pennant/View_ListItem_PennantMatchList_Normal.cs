/*
 * Shows one regular match entry in the pennant schedule and result list: both scores, YP gained,
 * opponent team, game number, start time, league, rank, a home or visitor icon and the opponent
 * captain's card. InitDispNormal picks the mode. A confirmed entry shows its result at once.
 * Otherwise the result is hidden and, for post-season games, the game name is written onto the
 * post-season panel. In both cases a coroutine fills the texts one frame later. PlaySimpleAnim
 * later reveals a hidden result: it counts up both scores, shows YP, scales in the win/lose icon
 * and calls the stored callback from DidScaleFinished once that tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PELDETRO;

using PELDETRO.Pennant;

/// <summary>
/// ペナント試合予定・試合結果リストのひとつの表示アイテムビュー
/// </summary>
public class View_ListItem_PennantMatchList_Normal : YTSView
{
    #region スプライト名関連定数
    /// <summary>
    /// AdjustmentSpriteName appends this to a background sprite name or strips it, so the selected
    /// and unselected looks are separate sprites named X and X_Select.
    /// </summary>
    private const string SELECT_SUFFIX = "_Select";             //選択時のスプライト名の接尾辞
    #endregion

    #region 子Viewアクセス用プロパティ

    /// <summary> タイトルBGのスプライトのウィジェット</summary>
    public UISprite TitleBg;

    /// <summary>ボディBGのスプライトのウィジェット</summary>
    public UISprite BodyBg;

    /// <summary>選手カードのウィジェットが置かれているアンカー</summary>
    public GameObject CardAnchor;

    /// <summary>
    /// DidChangeLockState shows or hides this panel; InitDispNormal hides it for confirmed matches.
    /// </summary>
    public GameObject LockPanel;

    // ポストシーズン系アイコンを表示するパネル
    public GameObject PostSeasonPanel;
    #endregion

    //試合終了演出終了時に呼ぶデリゲート
    private System.Action didPlayAnim;
    //互角・勝利・敗北のデータ
    private VOD vod;
    /// <summary>
    /// Cached from Sprites["WinLoseIcon"] in InitDispNormal only. InvisibleResult, DispNextIcon,
    /// PlaySimpleAnim and DispResultImmediately all read it, so InitDispNormal must run before
    /// them; InitDispDummy never sets it.
    /// </summary>
    private UISprite winLoseIcon;

    //勝利敗北アイコン演出の始まりの大きさ
    Vector3 ICON_MIN_SCALE = new Vector3( 0f, 0f, 1f );

    //勝利敗北アイコン演出の終わりの大きさ
    Vector3 ICON_ORIGIN_SCALE = new Vector3( 200f, 120f, 1f );


    //--------------------------------------------------
    #region 解放・終了処理

    protected override void OnDestroy()
    {
        // Drops the caller's callback so this view no longer holds it once destroyed.
        this.didPlayAnim = null;

        base.OnDestroy();
    }

    #endregion

    #region 初期化処理

    /// <summary>
    /// 表示情報の初期化[通常試合の場合]
    /// </summary>
    /// <param name="info">試合情報</param>
    public void InitDispNormal( MatchInfo info )
    {
        // These run before the WinLoseIcon lookup below and before SetResultData reads Labels and
        // SFLabels, which depend on the collections they set up.
        this.InitInternalLabel();       //ラベルの初期化対象の設定
        this.InitInternalSprite();      //スプライトの初期化対象の設定
        this.InitInternalSFLabel();     //SFラベルの初期化対象の設定

        winLoseIcon = this.Sprites["WinLoseIcon"];

        // Kept for GetWinLoseIconSpriteName, which both the immediate display and the animated
        // display use.
        this.vod = info.GameResult;

        //大会を確認済み
        if( info.IsConfirm )
        {
            // Confirmed entries hide the lock panel, show score, YP and icon at full size without
            // animation, and drop the post-season panel.
            DidChangeLockState( false );    //ロックパネルの表示切替
            DispResultImmediately();        //結果は演出なしで表示
            RemovePostSeasonPanel();        //ポストシーズン系パネルを外す
        }
        else
        {
            // OfficialGame values of 3 or more take the post-season branch: the panel stays and
            // its label shows the game name for that value. Values below 3 turn the panel off.
            OfficialGame beginOfficialGame = PennantHelper.GetOfficialGame( info.PennantID, info.BeginGameNum );
            if( ( int )beginOfficialGame >= 3 ) //ポストシーズン系
            {
                this.InitPostSeasonLabel( PennantLocalizeText.GetOfficialGameName( ( int )beginOfficialGame ) );
            }
            else
            {
                RemovePostSeasonPanel();
            }

            // SetResultData still writes the texts while they are hidden, so PlaySimpleAnim or
            // DispResultImmediately can reveal them later.
            this.InvisibleResult();         //試合結果をとりあえず隠しておく
        }

        //試合結果データの初期化
        StartCoroutine( this.InitDispNormal_2( info ) );
    }

    /// <summary>
    /// 表示情報の初期化(通常試合)_コルーチン
    /// </summary>
    /// <param name="info">試合情報</param>
    private IEnumerator InitDispNormal_2( MatchInfo info )
    {
        // Resumes on the next frame, so the result texts and captain card are set one frame after
        // InitDispNormal returns. PlaySimpleAnim parses the score labels, so it should start only
        // after this frame.
        yield return null;

        //勝敗や得点などの情報をセット
        this.SetResultData( info );

        //対戦相手のキャプテンのカードを表示する
        this.InitCaptainIcon( info.OpponentCaptainID, info.IsBurstOpponentLeader );
    }
    #endregion

    /// <summary>
    /// 表示情報の初期化[ダミー試合の場合]
    /// </summary>
    /// <param name="info">試合情報</param>
    public void InitDispDummy( MatchInfo info )
    {
        this.InitInternalLabel();       //ラベルの初期化対象の設定
        this.InitInternalSprite();      //スプライトの初期化対象の設定

        //大会を確認済み
        if( info.IsConfirm )
        {
            DidChangeLockState( false );    //ロックパネルの表示切替
        }

        if( ( int )PennantHelper.GetOfficialGame( info.PennantID, info.BeginGameNum ) < 3 ) //ポストシーズン前
        {
            return;
        }

        //大会を確認済み
        if( info.IsConfirm )
        {
            UnmaskDummyDisp();
            return;
        }

        OfficialGame beginOfficialGame = PennantHelper.GetOfficialGame( info.PennantID, info.BeginGameNum );
        this.InitPostSeasonLabel( PennantLocalizeText.GetOfficialGameName( ( int )beginOfficialGame ) );
    }

    public void UnmaskDummyDisp()
    {
        InitPostSeasonLabel( Localization.instance["PENNANT_DUMMY_TITLE_0"] );
    }

    //ポストシーズン系のラベル表記(条件を満たしているビュー向け)
    private void InitPostSeasonLabel( string msg )
    {
        this.Labels["PGM_PostSeason"].text = msg;
    }

    //ポストシーズン系のパネルを外す(条件を満たしていないビュー向け)
    public void RemovePostSeasonPanel()
    {
        this.PostSeasonPanel.SetActive( false );
    }

    /// <summary>
    /// 試合結果を非表示ステートに切り替える
    /// </summary>
    private void InvisibleResult()
    {
        this.winLoseIcon.enabled = false;
        this.Sprites["Pennant_BonusIcon"].enabled = false;
        this.Labels["PGM_ScoreVisitor"].enabled = false;
        this.Labels["PGM_ScoreHome"].enabled = false;
        this.Labels["PGM_YP"].enabled = false;
    }

    /// <summary>
    /// 試合結果情報をセット
    /// </summary>
    /// <param name="info">試合情報</param>
    private void SetResultData( MatchInfo info )
    {
        //スコア状況
        int bottomScore = info.IsMyTeamTop ? info.BottomScore : info.TopScore;
        // When IsMyTeamTop is false the two scores swap sides. For example, with TopScore 5 and
        // BottomScore 2, topScore becomes 2 in the visitor label and bottomScore becomes 5 in the
        // home label.
        int topScore    = info.IsMyTeamTop ? info.TopScore : info.BottomScore;

        //勝敗状況
        if( topScore > bottomScore ) //先攻（ビジター側）の勝利
        {
            // Only the winning side's label is recoloured. On a tie neither colour changes, and
            // whatever colour the label already had stays.
            this.Labels["PGM_ScoreVisitor"].color = PennantDefine.WINNERS_SCORE_COLOR;
        }
        else if( topScore < bottomScore ) //後攻（ホーム側）の勝利
        {
            this.Labels["PGM_ScoreHome"].color = PennantDefine.WINNERS_SCORE_COLOR;
        }

        // PlaySimpleAnim later parses these texts back into integers as the count-up targets.
        this.Labels["PGM_ScoreVisitor"].text = topScore.ToString();  //先攻のスコア
        this.Labels["PGM_ScoreHome"].text    = bottomScore.ToString();//後攻のスコア


        //獲得YP
        this.Labels["PGM_YP"].text = string.Format( Localization.instance["GAIN_YP_VAL"], info.GainYP );

        //対戦相手情報
        this.SFLabels["PGM_TeamName"].Text = info.OpponentTeamName;

        //ゲーム番号
        int gameNum = PennantHelper.ToOfficialGameNum( info.PennantID, info.BeginGameNum );
        // The list stores BeginGameNum; ToOfficialGameNum converts it into the number that is
        // shown.
        this.Labels["PGM_NumberOfGames"].text = PennantLocalizeText.GetGameNumString( gameNum );

        //開始時刻
        int curPntClass = PennantHelper.GetPennantClassFromID( info.PennantID );
        int curSection  = PennantHelper.GetSectionNum( info.PennantID, info.BeginGameNum );
        // The start-time text depends on the pennant class and the section number, both derived
        // from the pennant ID and BeginGameNum.
        this.Labels["PGM_Time"].text = PennantLocalizeText.GetGameStartTimeStr( curPntClass, curSection );

        //リーグ名
        this.Labels["PGM_League"].text = PennantLocalizeText.GetLeagueName( info.OpponentLeague );

        //順位
        this.Labels["PGM_Rank"].text = PennantLocalizeText.GetRankString( info.OpponentRanking );

        //ホーム・ビジター表記
        this.Sprites["HomeVisitorIcon"].spriteName = info.IsMyTeamTop ? "Pennant_VisitorIcon" : "Pennant_HomeIcon";
    }

    /// <summary>
    /// 対戦相手のキャプテンのカードを表示
    /// </summary>
    /// <param name="id">キャプテンのID</param>
    /// <param name="bBurst">バースト状態か</param>
    private void InitCaptainIcon( ulong id, bool bBurst )
    {
        // With no anchor, no captain card is created at all.
        if( this.CardAnchor == null )
        {
            return;
        }
        
        //既存のCardSmallを破棄
        CardSmall existCard = this.CardAnchor.GetComponentInChildren<CardSmall>();
        if( existCard != null )
        {
            // Removes any card left from an earlier initialisation so re-initialising does not
            // stack two cards under the anchor.
            GameObject.Destroy( existCard.gameObject );
        }

        // The card is delivered through a callback. If this view has been destroyed by then, the
        // new card is destroyed too instead of being attached.
        CardSmall.CreateForSprite(
            new PlayerCard( id ),
            bBurst,
            ( CardSmall card ) =>
            {
                if( this.IsDestroyed )
                {
                    GameObject.Destroy( card.gameObject );
                    return;
                }

                // The card copies the anchor's own active flag before it is parented, so it starts
                // in the same state as the anchor.
                card.gameObject.SetActive( this.CardAnchor.activeSelf );
                MCUIManager.AddChild( this.CardAnchor, card.gameObject ); //アンカーに追加する

                return;
            }
        );
    }

    /// <summary>
    /// 試合結果アイコン(仮置き)
    /// </summary>
    public void DispNextIcon()
    {
        // The icon is shrunk to zero and hidden, switched to the next-game sprite, then grown to
        // full size over 0.4 seconds; the post-season panel is removed first.
        this.winLoseIcon.gameObject.transform.localScale = this.ICON_MIN_SCALE;
        this.winLoseIcon.enabled = false;

        RemovePostSeasonPanel();
        this.winLoseIcon.spriteName = "Pennant_NextIcon";
        this.winLoseIcon.enabled = true;
        TweenScale.Begin( this.winLoseIcon.gameObject, 0.4f, ICON_ORIGIN_SCALE );
    }

    /// <summary>
    /// Both backgrounds are switched together, so title and body always agree on the selected look.
    /// </summary>
    public void DidSelected( bool bSelected )
    {
        this.TitleBg.spriteName = AdjustmentSpriteName( this.TitleBg.spriteName, bSelected );
        this.BodyBg.spriteName = AdjustmentSpriteName( this.BodyBg.spriteName, bSelected );
    }

    /// <summary>
    /// Returns the name unchanged when it already matches the requested state. For example, "Bg"
    /// with true gives "Bg_Select", and "Bg_Select" with false gives "Bg". A name holding the
    /// suffix anywhere after its first character counts as selected, and deselecting cuts the last
    /// seven characters.
    /// </summary>
    private string AdjustmentSpriteName( string baseName, bool bSelected )
    {
        //既に末尾に「選択中」という文字列が入っている場合
        if( baseName.IndexOf( SELECT_SUFFIX ) > 0 )
        {
            //既に選択中だが選択を解除するぞ、な状態だったら
            if( !bSelected )
            {
                baseName = baseName.Substring( 0, baseName.Length - SELECT_SUFFIX.Length );
            }
        }
        else //「選択中」の文字がスプライト名に入っていないな時
        {
            //選択しているのだったら、末尾に「選択中」を入れる
            if( bSelected )
            {
                baseName += SELECT_SUFFIX;
            }
        }
        return baseName;
    }

    /// <summary>
    /// True shows the lock panel and false hides it.
    /// </summary>
    public void DidChangeLockState( bool isLock )
    {
        this.LockPanel.SetActive( isLock );
    }

    /// <summary>
    /// 試合結果の演出を再生
    /// </summary>
    public IEnumerator PlaySimpleAnim( System.Action didPlay )
    {
        // Stored until DidScaleFinished fires at the end of the icon tween.
        this.didPlayAnim = didPlay;

        // The icon starts hidden at zero scale so the later tween grows it from nothing to
        // ICON_ORIGIN_SCALE.
        this.winLoseIcon.gameObject.transform.localScale = ICON_MIN_SCALE;
        this.winLoseIcon.enabled = false;

        UILabel visitorLabel = this.Labels["PGM_ScoreVisitor"];
        // Saves the colour SetResultData may have set for a winner. The count-up runs in the
        // default colour, and the saved colour is put back at the end.
        Color visitorColor = visitorLabel.color;
        visitorLabel.color = PennantDefine.DEFAULT_SCORE_COLOR;
        
        int myScore;
        // Text that does not parse, such as an empty label, counts up to 0.
        if( !int.TryParse( visitorLabel.text, out myScore ) )
        {
            myScore = 0;
        }

        // The label restarts at "0" before counting. The label's object must carry a
        // View_Pennant_CountUp component, because the result of GetComponent is used without a
        // null check.
        visitorLabel.text = "0";
        View_Pennant_CountUp cntUp = visitorLabel.gameObject.GetComponent<View_Pennant_CountUp>();
        cntUp.Play( myScore );

        // Polls once per frame until the count-up reports it has stopped.
        while( cntUp.IsPlay )
        {
            yield return null;
        }

        //カウントアップの端切れを防ぐ
        yield return new WaitForSeconds( 0.25f );

        // Same sequence for the home score, which starts only after the visitor count and its
        // 0.25-second pause.
        UILabel homeLabel = this.Labels["PGM_ScoreHome"];
        Color homeColor = homeLabel.color;
        homeLabel.color = PennantDefine.DEFAULT_SCORE_COLOR;

        int opponentScore;
        if( !int.TryParse( homeLabel.text, out opponentScore ) )
        {
            opponentScore = 0;
        }

        homeLabel.text = "0";
        cntUp = homeLabel.gameObject.GetComponent<View_Pennant_CountUp>();
        cntUp.Play( opponentScore );

        while( cntUp.IsPlay )
        {
            yield return null;
        }

        //獲得YPの表示
        yield return new WaitForSeconds( 0.5f );
        // YP appears 0.5 seconds after the home count finishes.
        this.Labels["PGM_YP"].enabled = true;

        //結果アイコン表示
        this.winLoseIcon.spriteName = this.GetWinLoseIconSpriteName();
        this.winLoseIcon.enabled = true;
        // NGUI sends "DidScaleFinished" to this object when the 0.4-second scale tween ends, which
        // is what runs the stored callback.
        TweenScale tween = TweenScale.Begin( this.Sprites["WinLoseIcon"].gameObject, 0.4f, ICON_ORIGIN_SCALE );
        tween.eventReceiver = this.gameObject;
        tween.callWhenFinished = "DidScaleFinished";

        //アニメーション前の色味に戻す
        this.Labels["PGM_ScoreVisitor"].color = visitorColor;
        // Colours are restored right after the tween starts, not when it ends.
        this.Labels["PGM_ScoreHome"].color = homeColor;
    }

    //拡大アニメーション後にデリゲートを呼ぶように
    private void DidScaleFinished( UITweener tween )
    {
        // The callback is optional; a null one is skipped.
        if( this.didPlayAnim != null )
        {
            this.didPlayAnim();
        }
    }

    /// <summary>
    /// 結果のスコア・勝敗を演出なしで表示
    /// </summary>
    public void DispResultImmediately()
    {
        // Jumps straight to full scale, with no tween and no callback.
        this.winLoseIcon.gameObject.transform.localScale = ICON_ORIGIN_SCALE;
        this.winLoseIcon.spriteName = this.GetWinLoseIconSpriteName();
        this.winLoseIcon.enabled = true;

        this.Labels["PGM_ScoreVisitor"].enabled = true;
        this.Labels["PGM_ScoreHome"].enabled = true;
        this.Labels["PGM_YP"].enabled = true;
    }

    //試合状態に応じて結果アイコンのスプライト名を取得する
    private string GetWinLoseIconSpriteName()
    {
        // Victory maps to the win icon and Lose to the lose icon; every other VOD value falls
        // through to the draw icon.
        if( this.vod == VOD.Victory )
        {
            return "Pennant_WinIcon";
        }

        if( this.vod == VOD.Lose )
        {
            return "Pennant_LoseIcon";
        }

        return "Pennant_DrawIcon";
    }
}
