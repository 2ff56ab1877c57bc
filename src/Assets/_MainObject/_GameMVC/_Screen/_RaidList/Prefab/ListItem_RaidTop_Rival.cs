/*
 * List row for an active raid, showing the time left and two timed boosters. Init stores the raid
 * info and the start callback, then InvokeRepeating refreshes the display every 0.5 s, starting at
 * once. Each refresh compares the booster end times with the server time from YTSNetManager and
 * hides any booster that has ended. Team taps disable the buttons and open the rival (NPC) or
 * owner (PC) profile, and the return route goes back to the raid scene. A failed navigation
 * re-enables the buttons if the row still exists. The prefab is cached statically.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.Raid;

public class ListItem_RaidTop_Rival : MCView
{
    public GameObject BoosterPanel1;
    public GameObject BoosterPanel2;

    private static UnityEngine.GameObject s_prefab;

    private RaidInfo m_info;
    private System.Action<RaidInfo> m_didTap;

    public static UnityEngine.GameObject Prefab
    {
        get
        {
            if (s_prefab == null)
            {
                s_prefab = UnityEngine.Resources.Load("_Raid/_Top/ListItem_RaidTop_Rival") as UnityEngine.GameObject;
            }
            return s_prefab;
        }
    }

    protected override void OnDestroy()
    {
        s_prefab = null;
        // The start callback is dropped on destruction along with the prefab cache.
        m_didTap = null;

        base.OnDestroy();
    }

    public void Init(RaidInfo info, System.Action<RaidInfo> didTapStart)
    {
        m_info = info;
        m_didTap = didTapStart;

        InitInternalLabel();

        InvokeRepeating("UpdateDispRemainingTime", 0.0f, 0.5f);
    }

    void UpdateDispRemainingTime()
    {
        // More than 60 seconds shows as a TimeSpan, for example 3725 gives "01:02:05". At 60 or
        // less the label shows a localized text in red.
        if (m_info.RemainingTime > 60ul)
        {
            var ts = new System.TimeSpan(0, 0, (int)m_info.RemainingTime);
            Labels["PGM_TimeLeft"].text = ts.ToString();
        }
        else
        {
            Labels["PGM_TimeLeft"].text = Localization.instance["RAID_TOP_BOOST_TIME_1"];
            Labels["PGM_TimeLeft"].color = Color.red;
        }

        ulong now = YTSNetManager.SharedInstance.ServerTime;

        // A booster whose end time is before the server time hides its panel; at equal times it
        // still shows a zero remainder.
        if (m_info.ContributionTime < now)
        {
            BoosterPanel1.SetActive(false);
        }
        else
        {
            Labels["PGM_BoosterRate1"].text =
                string.Format(Localization.instance["RAID_TOP_BOOST_EFFECT_0"], m_info.ContributionRate);
            // The subtraction cannot wrap because this branch runs only when the end time is not
            // before now. For example, 125 seconds shows as 2 minutes and 5 seconds, in red below
            // 60.
            ulong time1 = m_info.ContributionTime - now;
            Labels["PGM_BoosterTime1"].text =
                string.Format(Localization.instance["RAID_TOP_BOOST_TIME_0"], time1 / 60, time1 % 60);
            Labels["PGM_BoosterTime1"].color =
                (time1 < 60) ? Color.red : Color.white;
        }
        if (m_info.SPBoostTime < now)
        {
            BoosterPanel2.SetActive(false);
        }
        else
        {
            // The rate label names EP during raid event time and SP otherwise.
            string spstr = PELDETRO.Raid.RaidScreen.IsRaidEventTime ? "EP" : "SP";
            Labels["PGM_BoosterRate2"].text =
                string.Format(Localization.instance["RAID_TOP_BOOST_EFFECT_1"], spstr, m_info.SPBoostRate);
            ulong time2 = m_info.SPBoostTime - now;
            Labels["PGM_BoosterTime2"].text =
                string.Format(Localization.instance["RAID_TOP_BOOST_TIME_0"], time2 / 60, time2 % 60);
            Labels["PGM_BoosterTime2"].color =
                (time2 < 60) ? Color.red : Color.white;
        }
    }

    private void DidTapStart()
    {
        if (m_didTap != null)
        {
            m_didTap(m_info);
        }
    }

    private void DidTapRivalTeam()
    {
        IsEnableButton = false;

        YTSScreenNavigator.SharedInstance.GoToSceneUserPage(
            m_info.RivalID, PELDETRO.UserType.NPC, UserPageData.Mode.Profile,
            (callBack) =>
            {
                // The return route passes only the callback, with no controller set to ResultList
                // mode.
                YTSScreenNavigator.SharedInstance.GoToSceneRaid(callBack);
            },
            (bool bSuccess) =>
            {
                // Buttons come back only when navigation failed and this row still exists.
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
                YTSScreenNavigator.SharedInstance.GoToSceneRaid(callBack);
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
