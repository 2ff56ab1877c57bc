/*
 * Screen controller that the main controller creates for Detail mode. Create makes a host
 * GameObject holding the shared OwnerVersusScreen. OnInit runs the daily reset check and reports
 * through didEnd. OnDispStart parents the host under the ScreenAnchor object and instantiates the
 * battle screen prefab with the shared data. Reload forwards to that screen's view, which lets the
 * main controller's reload button reach it.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Raid;
using PELDETRO.OwnerVersus;

public class OwnerVersusBattleSController : MCScreenController, PELDETRO.IViewReloadable
{
    private GameObject m_screen;
    private OwnerVersusScreen m_commonData;
    
    public static OwnerVersusBattleSController Create(OwnerVersusScreen data)
    {
        GameObject gameObj = new GameObject("OwnerVersusBattle");
        var ret = gameObj.AddComponent<OwnerVersusBattleSController>();
        ret.m_commonData = data;

        return ret;
    }
	
    public override void Dispose()
    {
        base.Dispose();
    }
	
    public override void OnInit(Action<bool> didEnd)
    {
        // デイリーリセットの確認
        RaidHelper.RequestUpdateCacheDailyReset(didEnd);
    }

    public override void OnDispStart()
    {
        GameObject screenAnchor = GameObject.FindWithTag("ScreenAnchor");
        MCUIManager.AddChild(screenAnchor, gameObject);

        m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_OwnerVersus/_Battle/Screen_OwnerVersusBattle") as GameObject);
        var sc = m_screen.GetComponent<Screen_OwnerVersusBattle>();
        sc.Init(m_commonData);
    }
 
    /**
     * @brief   リロードを行います。
     */
    public void Reload()
    {
        if (m_screen != null)
        {
            // Before OnDispStart there is no screen, and the call does nothing. The MCView on the
            // screen prefab is expected to implement IViewReloadable.
            var view = m_screen.GetComponent<MCView>() as IViewReloadable;
            view.Reload();
        }
    }
}
