/*
 * Fills the expandable detail panel for one owner-versus record. For both the local user and the
 * opponent it shows team name, owner name, team level and league level, plus per-game scores and
 * outcomes for five games. Init stores the data and fills the labels, leaving the panel at zero
 * scale until something scales it up. Tapping either side opens that player's profile.
 */
using UnityEngine;

public class View_ListItem_OwnerVersusRecordResultScore : YTSView
{
    #region class method

    private static GameObject InnerPrefab;
    public static GameObject Prefab
    {
        get
        {
            if (InnerPrefab == null)
            {
                InnerPrefab = Resources.Load("_OwnerVersus/_Record/ListItem_OwnerVersusRecordResultScore") as GameObject;
            }
            return InnerPrefab;
        }
    }

    protected override void OnDestroy()
    {
        // Destroying any instance clears the shared cache, so the next Prefab access reloads it.
        InnerPrefab = null;
        base.OnDestroy();
    }

    #endregion

    /**
     * 表示データ.
     * */
    private PELDETRO.OwnerVersus.OwnerVersusRecordResultData m_resultData;

    // Update is called once per frame
    void Update()
    {
        // SFTextが先に表示されてしまう為に
        // 2回目のレンダリングでフォントが入るように明示的に参照を更新
        foreach (UIWidget item in GetComponentsInChildren<UIWidget>())
        {
            // Marks every child widget changed on every frame, not only once after the first
            // render.
            item.MarkAsChanged();
        }
    }

    /**
     * 初期化.
     * @param resultData    対戦結果データ
     * */
    public void Init(PELDETRO.OwnerVersus.OwnerVersusRecordResultData resultData)
    {
        m_resultData = resultData;

        InitInternalLabel();
        // InitDisp writes both SFLabels for names and Labels for numbers, so both are set up
        // first.
        InitInternalSFLabel();

        InitDisp();
    }

    /**
     * 表示処理.
     * */
    private void InitDisp()
    {
        PELDETRO.Net.RocPlayerSync playerSync = YTSApp.SharedInstance.MyUser.Info.Static;
        // 自分の情報
        SFLabels["PGM_TeamName1"].Text = playerSync.TeamName;
        SFLabels["PGM_OwnerName1"].Text = playerSync.OwnerName;
        Labels["PGM_TeamLevel1"].text = m_resultData.OwnTeamLevel.ToString();
        // A league level of 0 or below shows "-"; for example 0 gives "-" and 12 gives "12". The
        // opponent's text comes from GetStrTargetLeagueLv instead.
        Labels["PGM_LeagueLevel1"].text = (m_resultData.OwnLeagueLevel > 0)
            ? m_resultData.OwnLeagueLevel.ToString()
            : "-";

        // 相手の情報
        SFLabels["PGM_TeamName2"].Text = m_resultData.TargetTeamName;
        SFLabels["PGM_OwnerName2"].Text = m_resultData.TargetOwnerName;
        Labels["PGM_TeamLevel2"].text = m_resultData.TargetTeamLevel.ToString();
        Labels["PGM_LeagueLevel2"].text = m_resultData.GetStrTargetLeagueLv();

        // 各試合の結果.
        for (int i = 0; i < 5; i++)
        {
            // The loop reads indexes 0 to 4, so both score lists need at least five entries.
            Labels["PGM_Score1_"+ i].text = m_resultData.OwnScoreList[i].ToString();
            Labels["PGM_Score2_" + i].text = m_resultData.TargetScoreList[i].ToString();
            Labels["PGM_Issue" + i].text = m_resultData.GetGameIssue(i).ToString();
        }

        // The panel starts at zero scale, so nothing shows until something scales it up, such as
        // the list row's open tween toward Vector3.one.
        transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Opens the local user's profile with a return path to Record mode; DidTapUser2 does the same
    /// for the opponent.
    /// </summary>
    private void DidTapUser1()
    {
        PELDETRO.Net.RocPlayerSync itemStatic = YTSApp.SharedInstance.MyUser.Info.Static;
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            itemStatic.PlayerId,
            PELDETRO.UserType.PC,
            UserPageData.Mode.Profile,
            callback =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(
                    callback, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Record);
            },
            bSuccess => { });
    }

    private void DidTapUser2()
    {
        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            m_resultData.TargetPlayerId,
            PELDETRO.UserType.PC,
            UserPageData.Mode.Profile,
            callback =>
            {
                YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus(
                    callback, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Record);
            },
            bSuccess => { });
    }
}
