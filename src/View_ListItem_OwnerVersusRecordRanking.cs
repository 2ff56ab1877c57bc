/*
 * Fills the ranking item at the top of the record screen with the player's current rank, rank icon
 * and win count. Tapping it switches the shared owner-versus screen to ranking mode. Init stores
 * both inputs and draws straight away.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.OwnerVersus;

public class View_ListItem_OwnerVersusRecordRanking : YTSView
{
    private OwnerVersusScreen m_commonData;
    private OwnerVersusSimpleRankingData m_rankingData;

    // - - -

    public static GameObject Prefab
    {
        get {
            return Resources.Load("_OwnerVersus/_Record/ListItem_OwnerVersusRecordRanking") as GameObject;
        }
    }

    // - - -

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(OwnerVersusScreen data, OwnerVersusSimpleRankingData rankingData)
    {
        m_commonData = data;
        m_rankingData = rankingData;
        InitDisp();
    }

    private void InitDisp()
    {
        InitInternalLabel();
        InitInternalSprite();
        // A rank of 0 means unranked: "-" is shown and the icon is hidden.
        var flag = m_rankingData.NowRank != 0;
        if (flag) {
            Labels["PGM_PlayerRank"].text = m_rankingData.NowRank.ToString();
            Sprites["RankIcon"].spriteName = m_rankingData.GetRankState().ToSpriteName();
        } else {
            Labels["PGM_PlayerRank"].text = "-";
            Sprites["RankIcon"].enabled = false;
        }
        // The "PGM_FanNum" label is filled with WinCount.
        Labels["PGM_FanNum"].text = m_rankingData.WinCount.ToString();
    }

    private void DidTapRanking()
    {
        // The success flag passed to the callback is not used.
        m_commonData.ChangeMode(OwnerVersusScreen.Mode.Ranking, bSuccess => {});
    }
}
