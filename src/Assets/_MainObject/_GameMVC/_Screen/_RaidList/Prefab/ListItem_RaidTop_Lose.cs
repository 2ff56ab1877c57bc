/*
 * List row for a lost raid. Init stores the raid info and two callbacks, and the check and finish
 * tap handlers pass that info to them. Tapping a team disables the row's buttons and opens that
 * team's profile page: the rival as NPC, the owner as PC. The navigator's return route builds
 * RaidMainSController in ResultList mode. Its result callback turns the buttons back on if
 * navigation failed and the row still exists. The prefab loads from Resources on first use and
 * stays cached in a static field.
 */
using PELDETRO.Raid;

public class ListItem_RaidTop_Lose : MCView
{
    private static UnityEngine.GameObject s_prefab;
    private RaidInfo m_info;
    private System.Action<RaidInfo> m_didTapCheck;
    private System.Action<RaidInfo> m_didTapFinish;

    public static UnityEngine.GameObject Prefab
    {
        get
        {
            if (s_prefab == null)
            {
                s_prefab = UnityEngine.Resources.Load("_Raid/_Top/ListItem_RaidTop_Lose") as UnityEngine.GameObject;
            }
            return s_prefab;
        }
    }

    protected override void OnDestroy()
    {
        // Any row's destruction clears the shared cache, so the next Prefab read loads from
        // Resources again.
        s_prefab = null;
        base.OnDestroy();
    }

    public void Init(RaidInfo info, System.Action<RaidInfo> didTapCheck, System.Action<RaidInfo> didTapFinish)
    {
        m_info = info;
        m_didTapCheck = didTapCheck;
        m_didTapFinish = didTapFinish;
    }

    /// <summary>
    /// Does nothing if no callback was given.
    /// </summary>
    private void DidTapCheck()
    {
        if (m_didTapCheck != null)
        {
            m_didTapCheck(m_info);
        }
    }

    private void DidTapFinish()
    {
        if (m_didTapFinish != null)
        {
            m_didTapFinish(m_info);
        }
    }

    private void DidTapRivalTeam()
    {
        IsEnableButton = false;

        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            m_info.RivalID, PELDETRO.UserType.NPC, UserPageData.Mode.Profile,
            (callBack) =>
            {
                var controller = MCScreenController.Create<RaidMainSController>();
                controller.BootMode = PELDETRO.Raid.RaidScreen.Mode.ResultList;
                YTSScreenNavigator.SharedInstance.GoToSceneRaid(controller, callBack);
            },
            (bool bSuccess) =>
            {
                // The result can arrive after this row is gone, so buttons come back only for a
                // live row after a failure.
                if (!IsDestroyed && !bSuccess)
                {
                   IsEnableButton = true;
                }
            }
        );
    }

    private void DidTapOwnerTeam()
    {
        IsEnableButton = false;

        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            m_info.OwnerID, PELDETRO.UserType.PC, UserPageData.Mode.Profile,
            (callBack) =>
            {
                var controller = MCScreenController.Create<RaidMainSController>();
                controller.BootMode = PELDETRO.Raid.RaidScreen.Mode.ResultList;
                YTSScreenNavigator.SharedInstance.GoToSceneRaid(controller, callBack);
            },
            (bool bSuccess) =>
            {
                if (!IsDestroyed && !bSuccess)
                {
                    IsEnableButton = true;
                }
            }
        );
    }
}
