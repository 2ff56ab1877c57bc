/*
 * Fills one post-season scoreboard row: the round label, both scores and team names, a highlight
 * on the winner's score, and the ids behind the user-page buttons. When isHomeDispLeft is set, the
 * home team takes the left (visitor) labels and ids, so each tap opens the team shown on that
 * side. A null game gets a mask and disabled buttons. Scoreboard and user-page taps then do
 * nothing, because screenData is never set.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.PennantResult;

public class View_ListItem_PennantChampion : PennantListItemView
{
    public GameObject notPlayedGameMask;
    public GameObject maskAnchor;

    private PennantResultScreenData screenData;
    private Action<int, int> didTapScoreBoard;
    private int gameNum;

    /// <summary>
    /// Two slots indexed by DispScoreSide, where Left is 0 and Right is 1.
    /// </summary>
    private int[] userIDArray = new int[2];
    private UserType[] userTypeArray = new UserType[2];

    protected override void OnDestroy()
    {
		base.OnDestroy();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="screenData">Screen data.</param>
    /// <param name="gameInfo">Game info.</param>
    /// <param name="isHomeDispLeft">ホーム表示を左に表示するかどうか</param>
    public int InitDisp(PennantResultScreenData screenData, PostSeasonGameScheduleData gameInfo, bool isHomeDispLeft)
    {
        InitInternalLabel();
        InitInternalButton();
        InitInternalSFLabel();

        // 日程が空の場合はマスクを表示してボタンを無効にする
        if (gameInfo == null)
        {
            MCUIManager.CreateChild(maskAnchor, notPlayedGameMask);

            IsEnableButton = false;
            DisableUserPageButton();

            // The empty case returns 0, the same value as a tie.
            return 0;
        }

        this.screenData = screenData;

        // 日程の初期化
        gameNum = gameInfo.GameNum;
        // Rounds count from gameNum 154 as round 1, so gameNum 156 gives round 3.
        int round = gameNum - 154 + 1;
        Labels["PGM_GameNum"].text = PennantLocalizeText.GetRoundNumString(round);

        // スコアとチーム名を設定
        int visitorScore;
        int homeScore;
        string visitorTeamName;
        string homeTeamName;

        if (isHomeDispLeft)
        {
            visitorScore = gameInfo.HomeTeamScore;
            visitorTeamName = gameInfo.HomeTeamName;
            homeScore = gameInfo.VisitorTeamScore;
            homeTeamName = gameInfo.VisitorTeamName;

            SetUserIDAndUserType(gameInfo.HomeTeamPlayerID, gameInfo.HomeTeamUserType, gameInfo.VisitorTeamPlayerID, gameInfo.VisitorTeamUserType);
        }
        else
        {
            visitorScore = gameInfo.VisitorTeamScore;
            visitorTeamName = gameInfo.VisitorTeamName;
            homeScore = gameInfo.HomeTeamScore;
            homeTeamName = gameInfo.HomeTeamName;

            SetUserIDAndUserType(gameInfo.VisitorTeamPlayerID, gameInfo.VisitorTeamUserType, gameInfo.HomeTeamPlayerID, gameInfo.HomeTeamUserType);
        }

        Labels["PGM_VisitorScore"].text = visitorScore.ToString();
        SFLabels["PGM_VisitorTeamName"].Text = visitorTeamName;
        Labels["PGM_HomeScore"].text = homeScore.ToString();
        SFLabels["PGM_HomeTeamName"].Text = homeTeamName;

        // 試合に勝った方のスコアは青色とする
        int result = 0;
        // Returns 1 when the left side scored more, -1 when the right side did, and 0 on a tie;
        // only the winner's label is recoloured.
        if (visitorScore > homeScore)
        {
            Labels["PGM_VisitorScore"].color = PennantDefine.WINNERS_SCORE_COLOR;
            result = 1;
        }
        else if(visitorScore < homeScore)
        {
            Labels["PGM_HomeScore"].color = PennantDefine.WINNERS_SCORE_COLOR;
            result = -1;
        }

        return result;
    }

    /// <summary>
    /// スコアボードをタップしたときの処理
    /// </summary>
    private void DidTapScoreBoard()
    {
        if (screenData != null)
        {
            // Opens the detail for this row's game number in the user's current league.
            screenData.DispGameDetailDelegate(gameNum, screenData.CurrentPennantLeague);
        }
    }

    /// <summary>
    /// ホームチームのユーザーページに飛ぶ
    /// </summary>
    private void DidTapGoHomeUserPage()
    {
        // Reads the right-hand slot, which holds the home team only when isHomeDispLeft was false.
        int idx = (int)DispScoreSide.Right;
        GoUserPage(idx);
    }

    /// <summary>
    /// ビジターチームのユーザーページに飛ぶ
    /// </summary>
    private void DidTapGoVisitorUserPage()
    {
        // Reads the left-hand slot, which holds the visitor only when isHomeDispLeft was false.
        int idx = (int)DispScoreSide.Left;
        GoUserPage(idx);
    }

    private void GoUserPage(int idx)
    {
        if (screenData == null)
        {
            return;
        }

        screenData.GoUserPage(userIDArray[idx],  userTypeArray[idx],
            /*遷移失敗時*/(bSuccess) =>
                {
                    // Only a failed page move touches the button; on success the callback does
                    // nothing.
                    if(!bSuccess)
                    {
                        CancelUserPageButton();
                    }
                });
    }

    private void SetUserIDAndUserType(int idLeft, UserType typeLeft, int idRight, UserType typeRight)
    {
        userIDArray[(int)DispScoreSide.Left] = idLeft;
        userTypeArray[(int)DispScoreSide.Left] = typeLeft;

        userIDArray[(int)DispScoreSide.Right] = idRight;
        userTypeArray[(int)DispScoreSide.Right] = typeRight;
    }

    private enum DispScoreSide
    {
        Left,
        Right,
        Length
    }
}
