/*
 * Fills one daily game row in the pennant results list from a GameScheduleData: game number,
 * opponent league, stadium, team name, rank, both scores and the result symbol. InitDisp must run
 * first, because it builds the label, button and SFLabel lookups and keeps the shared screen data
 * together with the opponent's ID, type, game number and league. The two tap handlers read only
 * these stored values. The scoreboard tap passes the game number and league to the screen's detail
 * delegate, and the user-page tap passes the opponent's ID and type.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Pennant;
using PELDETRO.PennantResult;

public class ListItem_Pennant_DailyGameDetail : PennantListItemView
{
    #region Public\Private

    private PennantResultScreenData screenData;
    private int gameNum;
    private PennantLeague league;

    private int playerID;
    private UserType playerType;

    #endregion

    #region Unity Function

    override protected void OnDestroy()
    {
        base.OnDestroy();        
    }

    #endregion

    public void InitDisp(PennantResultScreenData screenData, GameScheduleData gameInfo)
    {

        InitInternalLabel();
        InitInternalButton();
        InitInternalSFLabel();

        this.screenData = screenData;
        playerID = gameInfo.OpponentPlayerID;
        playerType = gameInfo.OpponentPlayerType;
        gameNum = gameInfo.GameNum;
        league = gameInfo.OpponentLeague;

        // ゲーム情報 NO
        Labels["PGM_GameNum"].text = gameInfo.GameNum.ToString();

        // リーグ
        Labels["PGM_League"].text = PennantLocalizeText.GetLeagueShortName((int)league);

        // 場所
        Labels["PGM_Stadium"].text = PennantLocalizeText.GetStadiumName((int)gameInfo.Stadium);

        // チーム名
        SFLabels["PGM_TeamName"].Text = gameInfo.OpponentTeamName;

        // 順位
        Labels["PGM_Rank"].text = PennantLocalizeText.GetRankString(gameInfo.OpponentRank);

        // スコア 
        Labels["PGM_ScoreTop"].text = gameInfo.MyScore.ToString();
        Labels["PGM_ScoreBottom"].text = gameInfo.OpponentScore.ToString();
        
        // 勝者は色を変える
        if(gameInfo.MyScore > gameInfo.OpponentScore)
        {
            // The user's score is in the top label and the opponent's in the bottom one. Only the
            // higher score is recolored, so a tie such as 3-3 leaves both labels in their default
            // color.
            Labels["PGM_ScoreTop"].color = PennantDefine.WINNERS_SCORE_COLOR;
        }
        else if(gameInfo.MyScore < gameInfo.OpponentScore)
        {
            Labels["PGM_ScoreBottom"].color = PennantDefine.WINNERS_SCORE_COLOR;
        }

        // 勝敗
        Labels["PGM_VOD"].text = PennantLocalizeText.GetVODSymbolString((int)gameInfo.GameResult);

    }

    /// <summary>
    /// スコアボードを開く
    /// </summary>
    void DidTapScoreBoard()
    {
        // A tap that arrives before InitDisp finds screenData null and does nothing.
        if (screenData == null)
        {
            return;
        }

        screenData.DispGameDetailDelegate(gameNum, league);
    }

    private void DidTapGoUserPage()
    {
        if (screenData == null)
        {
            return;
        }

        // GoUserPage reports its outcome through the callback, and only a false result calls the
        // base view's CancelUserPageButton.
        screenData.GoUserPage(playerID, playerType, (bSuccess) =>
        {
            if (bSuccess == false)
            {
                CancelUserPageButton();
            }
        });
    }
}
