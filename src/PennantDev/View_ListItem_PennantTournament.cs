/*
 * Draws one climax tournament bracket item: the advancing teams' names, levels and captain cards,
 * the first-round (semifinal) and final results, win stars, red winner lines, and dark masks over
 * eliminated captains. Init stores its inputs and then runs the semifinal pass, the final pass and
 * the common pass, in that order. Each per-game step adds to the win counters, and the star, line,
 * mask and advantage-star steps read those totals afterwards, so the order has to stay as it is. A
 * home win always counts for the higher side and a visitor win for the lower side, and Rank1
 * begins the final one win ahead. Score-board taps turn button names into fixed game numbers, and
 * user-page taps index the team lists by rank.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.PennantResult;
using PELDETRO.Pennant;
using PELDETRO.Net;

/// <summary>
/// ペナント トナメ画面の1アイテム
/// </summary>
public class View_ListItem_PennantTournament : PennantListItemView
{
    #region Public\Private

    public GameObject[] cardAnchorArray;            // キャプテンカード表示用アンカー
    public GameObject cardMask;                     // 敗退チームのキャプテンカードを暗転


    private PennantResultScreenData screenData;                 // Screenのデータ(ゲーム詳細Viewを開く時に引数として渡す為に必要)
    private List<PostSeasonGameScheduleData> ctFirstGameList;   // クライマックス出場の「1次トーナメント」の対戦リスト
    private List<PostSeasonGameScheduleData> ctFinalGameList;   // クライマックス出場の「日本シリーズ」、「ファーストステージ」、「セカンドステージ」の対戦リスト
    private AdvanceClimaxTeamData advanceTeamData;              // クライマックス出場チーム
    /// <summary>
    /// Ranking values are indexes into advanceTeamData's parallel lists and into cardAnchorArray:
    /// Rank1 is index 0, Rank2 index 1 and Rank3 index 2.
    /// </summary>
    private enum Ranking
    {
        Rank1, Rank2, Rank3
    }
    private int winNumSFRank2 = 0;                      // セミファイナルにおいて、上位側であるRank2チームが勝った総数
    private int winNumSFRank3 = 0;                      // セミファイナルにおいて、下位側であるRank3チームが勝った総数

    private int winNumFRank1 = 1;                       // ファイナルにおいて、1位チームが勝った総数。 1位は必ず1勝しているのでデフォルトで1
    private int winNumFRank2 = 0;                       // ファイナルにおいて、2位チームが勝った総数

    /// <summary>
    /// The league given to Init, which DidTapScoreBoard passes along with the game number when it
    /// opens a score board.
    /// </summary>
    private PennantLeague nowSelectLeague;

    /// <summary>
    /// A winner line is shown by recoloring its sprite to this color, not by enabling it.
    /// </summary>
    private readonly Color winnersLineColor = Color.red;
    private readonly string STAR_HIGHLIGHT_SPRITE_NAME = "PntStats_On";
    private readonly string STAR_DIM_SPRITE_NAME = "PntStats_Off";

    #endregion

    #region Unity Function

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="screenData">Screenのデータ</param>
    /// <param name="ctFirstGameList">クライマックス出場の「1次トーナメント」の対戦リスト</param>
    /// <param name="ctFinalGameList">クライマックス出場の「日本シリーズ」、「ファーストステージ」、「セカンドステージ」の対戦リスト</param>
    /// <param name="advanceTeamData">クライマックス出場チーム</param>
    public void Init(
        PennantResultScreenData screenData, 
        List<PostSeasonGameScheduleData> ctFirstGameList, 
        List<PostSeasonGameScheduleData> ctFinalGameList,
        AdvanceClimaxTeamData advanceTeamData,
        PennantLeague league
    )
    {

        // The label, sprite, button and SFLabel lookups must exist before any drawing step indexes
        // them by name.
        InitInternalLabel();

        InitInternalSprite();
        InitInternalButton();

        InitInternalSFLabel();

        this.screenData = screenData;
        // Either game list may be null; each pass checks for that on its own and then hides its
        // buttons.
        this.ctFirstGameList = ctFirstGameList;
        this.ctFinalGameList = ctFinalGameList;
        this.advanceTeamData = advanceTeamData;
        this.nowSelectLeague = league;

        // The semifinal pass must come before the common pass, because LightUpAdvantageStar in the
        // common pass reads the semifinal win counters that this pass fills.
        InitDispCTFirst();

        // The final pass can dim anchors the semifinal pass already dimmed. The name check in
        // DimDefeatTeamCaptain stops a second mask from being stacked on them.
        InitDispCTFinal();

        InitDispCommon();

    }


    /// <summary>
    /// 敗退チームのキャプテンカードを暗転
    /// </summary>
    /// <param name="anchor"> Mask生成のアンカー GameObject</param>
    private void DimDefeatTeamCaptain(GameObject anchor)
    {
        // マスクを重ねる重複チェック
        {

            // 名前でチェック
            string maskPath = string.Format("{0}/{1}", anchor.name, cardMask.name);
            // GameObject.Find with a slash searches by hierarchy path, so an existing mask under
            // this anchor stops a second copy. For example, when Rank2 wins the semifinal and
            // Rank1 wins the final, both passes dim anchor 2, but it gets only one mask.
            if (GameObject.Find(maskPath) != null)
            {
                return;
            }

        }


        GameObject maskObj = MonoBehaviour.Instantiate(cardMask) as GameObject;

        // Instantiate adds "(Clone)" to the name. Removing it lets the new mask match the path
        // that the duplicate check searches for.
        maskObj.name = maskObj.name.Replace("(Clone)", string.Empty);

        MCUIManager.AddChild(anchor, maskObj);
    }

    /// <summary>
    /// 表示のみの情報を取得して描画
    /// </summary>
    private void InitDispCommon()
    {

        // Team i fills the labels with suffix i + 1 from index i of each team list and anchor. For
        // example, index 0 writes PGM_TeamName_Rank_1 and its captain card goes to
        // cardAnchorArray[0].
        for(int i = 0; i < PennantDefine.ClimaxAdvanceTeamNum; ++i)
        {

            // チーム名 PGM_TeamName_Rank_N
            {
                string labelName = string.Format("PGM_TeamName_Rank_{0}", i + 1);
                SFLabels[labelName].Text = advanceTeamData.TeamNameList[i];
            }

            // チーム LV PGM_TeamLv_Rank_N
            {
                string labelName = string.Format("PGM_TeamLv_Rank_{0}", i + 1);
                Labels[labelName].text = advanceTeamData.TeamLevelStrList[i];
            }

            // リーグ LV PGM_LeagueLv_Rank_N
            {
                string labelName = string.Format("PGM_LeagueLv_Rank_{0}", i + 1);
                Labels[labelName].text = advanceTeamData.LeagueLevelStrList[i];
            }


            // キャプテン画像
            CreateCaptainIcon(advanceTeamData.CaptainIDList[i], advanceTeamData.IsBurstCaptainList[i], cardAnchorArray[i]);
        }

        // Trophy 通常:00 / レジェンド:01
        Sprites["Trophy"].spriteName = (screenData.CurrentPennantClass == PennantClass.Normal) ? "trophy_CT_01" : "trophy_CT_00";

        // 優位性によって星を光らせる
        LightUpAdvantageStar();

    }

    /// <summary>
    /// 優位性によって星を光らせる
    /// </summary>
    private void LightUpAdvantageStar()
    {

        bool bIsMyTeamFinalGame = false;                // 自分のチームがクライマックスに出場している場合
        
        // 自分のチームが出場しているかどうか
        {
        
            for (int i = 0; i < PennantDefine.ClimaxAdvanceTeamNum; ++i)
            {
                // PennantHelper.IsMyself is called for each advancing team's ID and user type, and
                // the first true result ends the scan.
                if (PennantHelper.IsMyself(advanceTeamData.PlayerIDList[i], advanceTeamData.UserTypeList[i]) == true)
                {
                    bIsMyTeamFinalGame = true;
                    break;
                }

            }

        }

        bool bIsMyTeamFirst = false;                    // 1位チームが自分だった場合
        
        // 1位チームが自分かどうか
        {

            if(bIsMyTeamFinalGame == true)
            {

                if(PennantHelper.IsMyself(advanceTeamData.PlayerIDList[(int)Ranking.Rank1], advanceTeamData.UserTypeList[(int)Ranking.Rank1]) == true)
                {
                    bIsMyTeamFirst = true;
                }

            }

        }
  

        bool bIsMyWininig = false;

        // The right star requires three things: the user's team is in the climax, it is not Rank1,
        // and the final list is present. The code then asks whether the user's side won the
        // semifinal, using the rule in IsWinOutLowerRankTeamCTFirst.
        if (bIsMyTeamFinalGame == true && bIsMyTeamFirst == false && ctFinalGameList != null)
        {

            // 自分が2位チームだった場合
            bool bIsMyTeamFinalSecond = PennantHelper.IsMyself(advanceTeamData.PlayerIDList[(int)Ranking.Rank2], advanceTeamData.UserTypeList[(int)Ranking.Rank2]);

            // 自分が3位チームで、セミファイナルで下位チームが勝利した場合
            if ((bIsMyTeamFinalSecond == false && IsWinOutLowerRankTeamCTFirst() == true))
            {
                // Any team that is neither Rank1 nor Rank2 takes this branch. So for a Rank3 user,
                // a semifinal of 2 Rank3 wins against 1 Rank2 win lights the right star.
                bIsMyWininig = true;
            }
            // 自分が2位チームで、セミファイナルで上位チームが勝利した場合
            else if (bIsMyTeamFinalSecond == true && IsWinOutLowerRankTeamCTFirst() == false)
            {
                // A semifinal tie, for example one win each, counts as a Rank2 win, so a Rank2
                // user also gets the right star in that case.
                bIsMyWininig = true;
            }
        }

  
        // Exactly one advantage star is enabled. The right star shows only when all the conditions
        // above hold, and the left star shows in every other case, including a Rank1 user or a
        // user outside the climax.
        if (bIsMyTeamFinalGame == true && bIsMyTeamFirst == false && bIsMyWininig == true)
        {
            // 星を右側に
            Sprites["Star_Advantage_Right"].enabled = true;
            Sprites["Star_Advantage_Left"].enabled = false;
        }
        else
        {
            // 星を左側に
            Sprites["Star_Advantage_Right"].enabled = false;
            Sprites["Star_Advantage_Left"].enabled = true;
        }



    }


    /// <summary>
    /// 選手アイコンを表示
    /// </summary>
    /// <param name="id"></param>
    private void CreateCaptainIcon(UInt64 id, bool bBurst, GameObject anchor)
    {
        if (anchor == null)
        {
            return;
        }

        // すでにＣＡＲＤがある場合はそれを削除する
        {

            // Any CardSmall already under the anchor is destroyed first, so running Init again
            // still leaves one card on the anchor.
            CardSmall card = anchor.GetComponentInChildren<CardSmall>();

            if(card != null)
            {
                MonoBehaviour.Destroy(card.gameObject);
            }

        }


        PlayerCard playerCard = new PlayerCard(id);
        // CreateForSprite passes the finished card to the callback instead of returning it, so
        // parenting happens only inside the callback. The card also takes the anchor's own active
        // flag before it is attached.
        CardSmall.CreateForSprite(playerCard, bBurst, new Action<CardSmall>((card) =>
        {

            if (this.IsDestroyed == true)
            {
                // 遅延カード生成の為、もういなくなっているかもしれないので削除
                MonoBehaviour.Destroy(card.gameObject);
                return;
            }

            // カード表示
            card.gameObject.SetActive(anchor.activeSelf);

            // カードをアタッチ
            MCUIManager.AddChild(anchor, card.gameObject);
        }));

    }

    /// <summary>
    /// クライマックス 1次トーナメント部分の情報を取得して描画
    /// </summary>
    private void InitDispCTFirst()
    {
        // ゲームデータがNULLだった場合は押せないようにしておく
        if (ctFirstGameList == null)
        {
            // Returning here also skips the semifinal stars, winner lines and captain masks, since
            // no semifinal wins were counted.
            DisableCT1stGameResultButtonAll();
            return;
        }

        // Entry i controls the buttons, labels and stars with suffix i + 1. A null entry hides
        // only its own button and adds no wins.
        for (int i = 0; i < ctFirstGameList.Count; ++i)
        {

            // ゲーム情報が無ければ押せないようにしておく
            if(ctFirstGameList[i] == null)
            {
                // Button names are 1-based, so entry 0 hides SemiFinalsButton1.
                string gameBtn = string.Format("SemiFinalsButton{0}", i + 1);
                Buttons[gameBtn].gameObject.SetActive(false);

                continue;
            }

            InitDispCTFirstGame(ctFirstGameList[i], i);

        }

        // The star, line and mask steps below must come after the loop, because they read the win
        // totals it has just counted.
        HighlightSFStarRank2();

        HighlightSFStarRank3();

        HighlightCTFirstWinOutLine();



        // ③ セミファイナルの勝ち組のみ表示で、敗者をマスク
        {

            // Rank3 counts as the winner only with strictly more wins than Rank2, so a tie masks
            // Rank3's card at anchor 2.
            if(IsWinOutLowerRankTeamCTFirst() == true)
            {
                // Rank3が勝っていたらRank2はマスク
                DimDefeatTeamCaptain(cardAnchorArray[1]);
            }
            else
            {
                // Rank2が勝っていたらRank3はマスク
                DimDefeatTeamCaptain(cardAnchorArray[2]);
            }

        }


    }

    private void DisableCT1stGameResultButtonAll()
    {
        // Hides SemiFinalsButton1 up to the count PennantDefine.MAX_GAME_NUM_CT_FIRST.
        for(int i = 0; i < PennantDefine.MAX_GAME_NUM_CT_FIRST; ++i)
        {
            string gameBtn = string.Format("SemiFinalsButton{0}", i + 1);
            Buttons[gameBtn].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ゲーム情報から対戦の情報を取得して描画。ゲーム単位の処理
    /// </summary>
    /// <param name="info">ゲーム情報</param>
    /// <param name="index">配列インデックス</param>
    private void InitDispCTFirstGame(PostSeasonGameScheduleData info, int index)
    {

        // Scores are laid out with the user's team on the left when it plays in the game;
        // otherwise the home team is on the left. The left-side result colors the labels and also
        // goes to CountingVictoryNum, which credits a home win to Rank2 and a visitor win to
        // Rank3. For example, home 4 against visitor 2 with the user not playing adds one to
        // winNumSFRank2.
        int leftScore = 0;
        int rightScore = 0;
        string leftTeamName = string.Empty;
        string rightTeamName = string.Empty;

        // 表示用に左右にに詰める
        ConvHVtoLR(info, ref leftScore, ref rightScore, ref leftTeamName, ref rightTeamName);

        // 左側チームのVOD取得
        VOD left_VOD = GetLeftTeamVOD(leftScore, rightScore);

        // 勝数カウント
        CountingVictoryNum(info, left_VOD, ref winNumSFRank2, ref winNumSFRank3);

        // スコア 左
        {
            string labelObjName = string.Format("PGM_ScoreVisitor_SF_{0}", index + 1);
            Labels[labelObjName].text = leftScore.ToString();

        }

        // スコア 右
        {
            string labelObjName = string.Format("PGM_ScoreHome_SF_{0}", index + 1);
            Labels[labelObjName].text = rightScore.ToString();
        }

        // 勝者チームは色を変える
        {
            string left_labelObjName = string.Format("PGM_ScoreVisitor_SF_{0}", index + 1);
            string right_labelObjName = string.Format("PGM_ScoreHome_SF_{0}", index + 1);

            // A draw such as 3-3 recolors neither score and leaves both stars dim.
            if (left_VOD == VOD.Win)
            {
                Labels[left_labelObjName].color = PennantDefine.WINNERS_SCORE_COLOR;
            }
            else if (left_VOD == VOD.Lose)
            {
                Labels[right_labelObjName].color = PennantDefine.WINNERS_SCORE_COLOR;
            }


        }

        // 左右の星表示切替( しかもtrue,falseではなくスプライトの切替 )
        {

            string leftStarSpriteName = STAR_DIM_SPRITE_NAME;
            string rightStarSpriteName = STAR_DIM_SPRITE_NAME;

            if (left_VOD == VOD.Win)
            {
                leftStarSpriteName = STAR_HIGHLIGHT_SPRITE_NAME;
            }
            else if (left_VOD == VOD.Lose)
            {
                rightStarSpriteName = STAR_HIGHLIGHT_SPRITE_NAME;
            }

            // 左側 星
            {
                string starObjName = string.Format("PntStarsVisitor_SF_{0}", index + 1);
                Sprites[starObjName].spriteName = leftStarSpriteName;
            }

            // 右側 星
            {
                string starObjName = string.Format("PntStarsHome_SF_{0}", index + 1);
                Sprites[starObjName].spriteName = rightStarSpriteName;
            }

        }


    }

    // ② & ③	セミファイナル	星表示の仕様
    private void HighlightSFStarRank2()
    {
        //	どちらの場合も、セミファイナルで1位チームが勝ったゲームの数に応じてセミファイナルの上側にある星を光らせる。
        //	セミファイナルで1位チームが2勝した場合は星マーク2つが光る。セミファイナルで1勝0敗だった場合は光るマークは1つのみとする。

        for (int i = 0; i < winNumSFRank2; ++i)
        {
            // Stars from Rank2_SemiStar_1 up to the win count light in order, so 2 wins lights _1
            // and _2. Stars beyond the count are not touched here.
            string labelObjName = string.Format("Rank2_SemiStar_{0}", i + 1);
            Sprites[labelObjName].spriteName = STAR_HIGHLIGHT_SPRITE_NAME;
        }

    }


    // ③　セミファイナル負け	星表示の仕様
    private void HighlightSFStarRank3()
    {
        //	どちらの場合も、セミファイナルで2位チームが勝ったゲームの数に応じてセミファイナルの下側にある星を光らせる。
        //	セミファイナルで2位チームが2勝した場合は星マーク2つが光る。セミファイナルで1勝0敗だった場合は光るマークは1つのみとする。

        for (int i = 0; i < winNumSFRank3; ++i)
        {
            // Uses the same scheme for Rank3's stars, driven by winNumSFRank3.
            string labelObjName = string.Format("Rank3_SemiStar_{0}", i + 1);
            Sprites[labelObjName].spriteName = STAR_HIGHLIGHT_SPRITE_NAME;
        }
    }


    /// <summary>
    /// クライマックスの「1次ステージ」において対戦の勝者ラインを赤色で表示する
    /// </summary>
    private void HighlightCTFirstWinOutLine()
    {
        // ② セミファイナル勝ち組
        // Rank2が持っているセミファイナルの赤線引く
        if (IsWinOutLowerRankTeamCTFirst() == false)
        {
            // A tie gives Rank2 the line, as in every other place that uses
            // IsWinOutLowerRankTeamCTFirst.
            Sprites["WinOutLine_SemiFinal_Rank_2_1"].color = winnersLineColor;
            Sprites["WinOutLine_SemiFinal_Rank_2_2"].color = winnersLineColor;
        }
        // ③ セミファイナル負け
        //	Rank3が持っているセミファイナルの赤線引く
        else
        {
            Sprites["WinOutLine_SemiFinal_Rank_3_1"].color = winnersLineColor;
            Sprites["WinOutLine_SemiFinal_Rank_3_2"].color = winnersLineColor;
        }



        // ①②③共通
        {

            // These two lines are recolored whatever the semifinal result is.
            Sprites["WinOutLine_SemiFinal_Rank_1"].color = winnersLineColor;
            Sprites["WinOutLine_SemiFinal_Rank_2"].color = winnersLineColor;

        }

    }

    /// <summary>
    /// True only when Rank3 has strictly more semifinal wins. Equal counts, including 0-0 when no
    /// games were counted, are treated as a Rank2 win.
    /// </summary>
    private bool IsWinOutLowerRankTeamCTFirst()
    {
        return winNumSFRank3 > winNumSFRank2;
    }

    /// <summary>
    /// クライマックス 3次ステージ以降の情報を取得して描画
    /// </summary>
    private void InitDispCTFinal()
    {

        // ゲームデータがNULLだった場合は押せないようにしておく
        if (ctFinalGameList == null)
        {
            // Returning here also skips the final stars, winner lines and the captain masks that
            // the final decides.
            DisableCTFinalGameResultButtonAll();
            return;
        }

        for (int i = 0; i < ctFinalGameList.Count; ++i)
        {

            // ゲーム情報が無ければ押せないようにしておく
            if (ctFinalGameList[i] == null)
            {

                string gameBtn = string.Format("FinalsButton{0}", i + 1);
                Buttons[gameBtn].gameObject.SetActive(false);

                continue;
            }

            // Each final game adds a home win to winNumFRank1 and a visitor win to winNumFRank2.
            InitDispCTFinalGame(ctFinalGameList[i], i);


        }

        // Rank1's count begins with its built-in win, so Rank1_FinalStar_1 lights even when no
        // final game has been counted.
        HighlightCTFinalStarRank1();

        HighlightCTFinalStarRank2();

        HighlightCTFinalWinOutLine();


        // ④ 日本シリーズ勝利チームは、1位チーム勝利時は敗退チームを暗転、2位チーム勝利時は1位チームを暗転。
        if (IsWinOutLowerRankTeamCTFinal() == true)
        {
            // Rank2が勝っていたらRank1はマスク
            DimDefeatTeamCaptain(cardAnchorArray[0]);
        }
        else
        {
            // Rank1が勝っていたらRank2とRank3はマスク
            DimDefeatTeamCaptain(cardAnchorArray[1]);
            // When Rank1 wins the final, both the Rank2 and Rank3 anchors are dimmed, and each
            // call checks for its own existing mask.
            DimDefeatTeamCaptain(cardAnchorArray[2]);
        }

    }

    private void DisableCTFinalGameResultButtonAll()
    {
        // Hides FinalsButton1 up to the count PennantDefine.MAX_GAME_NUM_CT_FINAL.
        for (int i = 0; i < PennantDefine.MAX_GAME_NUM_CT_FINAL; ++i)
        {
            string gameBtn = string.Format("FinalsButton{0}", i + 1);
            Buttons[gameBtn].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ゲーム情報から対戦の情報を取得して描画。ゲーム単位の処理
    /// </summary>
    /// <param name="info">ゲーム情報</param>
    /// <param name="index">配列インデックス</param>
    private void InitDispCTFinalGame(PostSeasonGameScheduleData info, int index)
    {

        // Same layout as the semifinal game step, but it uses _F_ control names and the final
        // counters, so home wins go to Rank1 and visitor wins to Rank2.
        int leftScore = 0;
        int rightScore = 0;
        string leftTeamName = string.Empty;
        string rightTeamName = string.Empty;

        // 表示用に左右にに詰める
        ConvHVtoLR(info, ref leftScore, ref rightScore, ref leftTeamName, ref rightTeamName);

        // 左側チームのVOD取得
        VOD left_VOD = GetLeftTeamVOD(leftScore, rightScore);

        // 勝数カウント
        CountingVictoryNum(info, left_VOD, ref winNumFRank1, ref winNumFRank2);

        // スコア 左
        {
            string labelObjName = string.Format("PGM_ScoreVisitor_F_{0}", index + 1);
            Labels[labelObjName].text = leftScore.ToString();

        }

        // スコア 右
        {
            string labelObjName = string.Format("PGM_ScoreHome_F_{0}", index + 1);
            Labels[labelObjName].text = rightScore.ToString();
        }

        // 勝者チームは色を変える
        {
            string left_labelObjName = string.Format("PGM_ScoreVisitor_F_{0}", index + 1);
            string right_labelObjName = string.Format("PGM_ScoreHome_F_{0}", index + 1);

            if (left_VOD == VOD.Win)
            {
                Labels[left_labelObjName].color = PennantDefine.WINNERS_SCORE_COLOR;
            }
            else if (left_VOD == VOD.Lose)
            {
                Labels[right_labelObjName].color = PennantDefine.WINNERS_SCORE_COLOR;
            }


        }

        // 左右の星表示切替( しかもtrue,falseではなくスプライトの切替 )
        {

            string leftStarSpriteName = STAR_DIM_SPRITE_NAME;
            string rightStarSpriteName = STAR_DIM_SPRITE_NAME;

            if (left_VOD == VOD.Win)
            {
                leftStarSpriteName = STAR_HIGHLIGHT_SPRITE_NAME;
            }
            else if (left_VOD == VOD.Lose)
            {
                rightStarSpriteName = STAR_HIGHLIGHT_SPRITE_NAME;
            }

            // 左側 星
            {
                string starObjName = string.Format("PntStarsVisitor_F_{0}", index + 1);
                Sprites[starObjName].spriteName = leftStarSpriteName;
            }

            // 右側 星
            {
                string starObjName = string.Format("PntStarsHome_F_{0}", index + 1);
                Sprites[starObjName].spriteName = rightStarSpriteName;
            }

        }
    }

    // ④　日本シリーズ	星表示の仕様
    private void HighlightCTFinalStarRank1()
    {
        //	どちらの場合も、日本シリーズで1位チームが勝ったゲームの数に応じてWINマーク(王冠マーク右上の星)を光らせる
        //	日本シリーズで1位チームが2勝した場合は星マーク2つが光る。日本シリーズで1勝0敗だった場合は光るマークは1つのみとする。

        for (int i = 0; i < winNumFRank1; ++i)
        {
            // The loop runs winNumFRank1 times. For example, the 1 head-start win plus 1 counted
            // win lights Rank1_FinalStar_1 and _2.
            string labelObjName = string.Format("Rank1_FinalStar_{0}", i + 1);
            Sprites[labelObjName].spriteName = STAR_HIGHLIGHT_SPRITE_NAME;
        }
    }

    // ④　日本シリーズ	星表示の仕様
    private void HighlightCTFinalStarRank2()
    {
        //	どちらの場合も、日本シリーズで2位チームが勝ったゲームの数に応じて星を光らせる
        //	日本シリーズで2位チームが2勝した場合は星マーク2つが光る。日本シリーズで1勝0敗だった場合は光るマークは1つのみとする。

        for (int i = 0; i < winNumFRank2; ++i)
        {
            // Rank2 has no head start, so a Rank2 side with no wins lights none of these stars.
            string labelObjName = string.Format("Rank2_FinalStar_{0}", i + 1);
            Sprites[labelObjName].spriteName = STAR_HIGHLIGHT_SPRITE_NAME;
        }
    }

    /// <summary>
    /// クライマックスの「ファイナル」において対戦の勝者ラインを赤色で表示する
    /// </summary>
    private void HighlightCTFinalWinOutLine()
    {
        // ファイナルの勝者側に赤線引く
        if (IsWinOutLowerRankTeamCTFinal() == false)
        {
            // Rank1 keeps the line on a tie, because the check needs Rank2 to be strictly ahead.
            Sprites["WinOutLine_Final_Rank_1"].color = winnersLineColor;
        }
        else
        {
            Sprites["WinOutLine_Final_Rank_2"].color = winnersLineColor;
        }

        // The central final line is recolored in every case.
        Sprites["WinOutLine_Final"].color = winnersLineColor;

    }

    /// <summary>
    /// Because Rank1 starts at 1, Rank2 has to win one game more than Rank1 in the final. A 2-0
    /// result in games gives 2 against 1 and returns true, while 1-0 gives 1 against 1 and returns
    /// false.
    /// </summary>
    private bool IsWinOutLowerRankTeamCTFinal()
    {
        return winNumFRank2 > winNumFRank1;
    }

    /// <summary>
    /// 明示的にゲーム情報をもとにHome／Visitorから左右にデータを直す
    /// </summary>
    /// <param name="info">ゲーム情報</param>
    /// <param name="leftScore">左スコアー</param>
    /// <param name="rightScore">右スコアー</param>
    /// <param name="leftTeamName">左チーム名</param>
    /// <param name="rightTeamName">右チーム名</param>
    private void ConvHVtoLR(PostSeasonGameScheduleData info, ref int leftScore, ref int rightScore, ref string leftTeamName, ref string rightTeamName)
    {
        // && binds tighter than ||, so the home team goes on the left when the user's team is home
        // or when neither side is the user's. Only a user's team playing as visitor is placed on
        // the left.
        if (IsMyTeamVisitor(info) == false && IsMyTeamHome(info) == false ||
            IsMyTeamHome(info) == true)
        {

            leftScore = info.HomeTeamScore;
            leftTeamName = info.HomeTeamName;

            rightScore = info.VisitorTeamScore;
            rightTeamName = info.VisitorTeamName;
        }
        else
        {
            leftScore = info.VisitorTeamScore;
            leftTeamName = info.VisitorTeamName;

            rightScore = info.HomeTeamScore;
            rightTeamName = info.HomeTeamName;
        }
    }

    /// <summary>
    /// 左側のチームが勝っているか、負けているか、引き分けかを判定して戻す
    /// </summary>
    /// <param name="leftScore">ホームチームスコア</param>
    /// <param name="rightScore">ビジターチームスコア</param>
    /// <returns>VOD</returns>
    private VOD GetLeftTeamVOD(int leftScore, int rightScore)
    {

        // Equal scores keep Draw, which callers treat as a win for neither side.
        VOD result = VOD.Draw;

        if (leftScore > rightScore)
        {
            result = VOD.Win;
        }
        else if (leftScore < rightScore)
        {
            result = VOD.Lose;
        }

        return result;
    }

    /// <summary>
    /// 上位チーム/下位チーム問わず、対戦の結果の勝利数をカウントアップ
    /// </summary>
    /// <param name="info">ゲーム情報</param>
    /// <param name="vod">勝敗</param>
    /// <param name="higherWinNum">アドバンテージを持っているチームの勝利数</param>
    /// <param name="lowerWinNum">アドバンテージを持たないチームの勝利数</param>
    private void CountingVictoryNum(PostSeasonGameScheduleData info, VOD vod, ref int higherWinNum, ref int lowerWinNum)
    {

        // 左側がビジターの場合は数え方を逆にしておく
        if (IsLeftTeamVisitor(info) == true)
        {
            // When the user's team is the visitor it sits on the left, so a left Win is a visitor
            // win and goes to lowerWinNum. For example, the user winning 5-2 as visitor adds one
            // to lowerWinNum.
            if (vod == VOD.Win)
            {
                lowerWinNum++;
            }
            else if (vod == VOD.Lose)
            {
                higherWinNum++;
            }
        }
        else
        {
            // Here the home team is on the left, so a left Win is a home win. In both branches,
            // home wins end in higherWinNum and visitor wins in lowerWinNum.
            if (vod == VOD.Win)
            {
                higherWinNum++;
            }
            else if (vod == VOD.Lose)
            {
                lowerWinNum++;
            }
        }

    }

    /// <summary>
    /// 対戦日程データから左側の（自分が左にくる？　右にくる？）を判別して
    /// ホームチームが左にある場合にtrueを返す
    /// </summary>
    /// <param name="gameInfo">日程データ</param>
    /// <returns>左側チームがホームになる場合はtrue</returns>
    private bool IsHomeTeamLeftSide(PostSeasonGameScheduleData gameInfo)
    {

        // まず自分がホームである場合は左側
        if (IsMyTeamHome(gameInfo) == true)
        {
            return true;
        }

        // おまけ：自分がホームでない場合、ホームチームが上位の場合も左側
        if (gameInfo.HomeTeamRank < gameInfo.VisitorTeamRank)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 自己チーム情報であるかどうかを判定（ホームチーム）
    /// </summary>
    /// <param name="gameInfo">ゲーム情報</param>
    /// <returns>自分のチームだったらtrue</returns>
    private bool IsMyTeamHome(PostSeasonGameScheduleData gameInfo)
    {
        return PennantHelper.IsMyself(gameInfo.HomeTeamPlayerID, gameInfo.HomeTeamUserType);
    }


    /// <summary>
    /// 自己チーム情報であるかどうかを判定（ビジターチーム）
    /// </summary>
    /// <param name="gameInfo">ゲーム情報</param>
    /// <returns>自分のチームだったらtrue</returns>
    private bool IsMyTeamVisitor(PostSeasonGameScheduleData gameInfo)
    {
        return PennantHelper.IsMyself(gameInfo.VisitorTeamPlayerID, gameInfo.VisitorTeamUserType);
    }

    /// <summary>
    /// 対戦結果の時、左側の画面に表示されるチームが自分のチームならtrue
    /// </summary>
    /// <param name="gameInfo">ゲーム情報</param>
    /// <returns>ビジターチームが自分のチームならtrue</returns>
    private bool IsLeftTeamVisitor(PostSeasonGameScheduleData gameInfo)
    {
        // まずビジターが自分のチーム
        if (IsMyTeamVisitor(gameInfo) == true)
        {
            // Matches ConvHVtoLR: the visitor is on the left exactly when it is the user's team.
            return true;
        }

        return false;
    }

    /// <summary>
    /// ボタンタップ：スコアボードを開く
    /// </summary>
    /// <param name="sender"></param>
    private void DidTapScoreBoard(GameObject sender)
    {
        // どのボタンを押したかによって引数を変える

        int gameNum = GetGameNumFromBtnName(sender.name);

        // Init must have set screenData and nowSelectLeague before any score-board tap arrives.
        screenData.DispGameDetailDelegate(gameNum, nowSelectLeague);
    }

    /// <summary>
    /// ゲームページの詳細ボタンの対戦番号変換処理
    /// </summary>
    /// <param name="btnName">ボタン名</param>
    /// <returns>ゲーム番号</returns>
    private int GetGameNumFromBtnName(string btnName)
    {
        // Maps the semifinal and final button names, in button order, to the consecutive game
        // numbers 145 through 153. Any other name gives 1.
        switch (btnName)
        {
            // 1次ステージ　1:1
            case "SemiFinalsButton1":
                return 145;

            // 1次ステージ　1:2
            case "SemiFinalsButton2":
                return 146;

            // 1次ステージ　2:3
            case "SemiFinalsButton3":
                return 147;

            // ファイナル　1:1
            case "FinalsButton1":
                return 148;

            // ファイナル　1:2
            case "FinalsButton2":
                return 149;

            case "FinalsButton3":
                return 150;

            case "FinalsButton4":
                return 151;

            case "FinalsButton5":
                return 152;

            case "FinalsButton6":
                return 153;

            default:
                break;

        }

        return 1;
    }

    /// <summary>
    /// トップ側のエフェクトが終わった後にＵＳＥＲＰＡＧＥへ飛ばす処理
    /// </summary>
    private void DidTapGoUserPage1()
    {

        // The Ranking value is used as the list index, 0 for the first team.
        int idx = (int)Ranking.Rank1;

        GoUserPage(idx);
    }

    /// <summary>
    /// トップ側のエフェクトが終わった後にＵＳＥＲＰＡＧＥへ飛ばす処理
    /// </summary>
    private void DidTapGoUserPage2()
    {
        int idx = (int)Ranking.Rank2;

        GoUserPage(idx);
    }

    /// <summary>
    /// トップ側のエフェクトが終わった後にＵＳＥＲＰＡＧＥへ飛ばす処理
    /// </summary>
    private void DidTapGoUserPage3()
    {
        int idx = (int)Ranking.Rank3;

        GoUserPage(idx);
    }

    /// <summary>
    /// ユーザーページへ飛ぶ
    /// </summary>
    /// <param name="idx"></param>
    private void GoUserPage(int idx)
    {
        // The player ID and user type come from the same index of advanceTeamData. A false
        // callback result calls CancelUserPageButton.
        screenData.GoUserPage(advanceTeamData.PlayerIDList[idx], advanceTeamData.UserTypeList[idx], (bSuccess) =>
        {
            if (bSuccess == false)
            {
                CancelUserPageButton();
            }
        });
    }

}
