/*
 * List row for a won raid. Init stores the raid info and a callback that DidTapStart calls with
 * that info. Tapping a team disables the buttons and opens the rival (NPC) or owner (PC) profile.
 * The return route builds RaidMainSController in ResultList mode. The buttons are turned back on
 * when navigation fails while the row is alive. The prefab is cached in a static field that the
 * destruction of any row clears.
 */
using PELDETRO.Raid;

public class ListItem_RaidTop_Win : MCView
{
    private static UnityEngine.GameObject s_prefab;
    private RaidInfo m_info;
    private System.Action<RaidInfo> m_didTapTake;

    public static UnityEngine.GameObject Prefab
    {
        get
        {
            if (s_prefab == null)
            {
                s_prefab = UnityEngine.Resources.Load("_Raid/_Top/ListItem_RaidTop_Win") as UnityEngine.GameObject;
            }
            return s_prefab;
        }
    }

    protected override void OnDestroy()
    {
        s_prefab = null;
        base.OnDestroy();
    }

    public void Init(RaidInfo info, System.Action<RaidInfo> didTap)
    {
        m_info = info;
        m_didTapTake = didTap;
    }

    /// <summary>
    /// Does nothing when no callback was given.
    /// </summary>
    private void DidTapStart()
    {
        if (m_didTapTake != null)
        {
            m_didTapTake(m_info);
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
                // The result may arrive after the row is destroyed, hence the IsDestroyed check
                // before turning buttons back on.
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
