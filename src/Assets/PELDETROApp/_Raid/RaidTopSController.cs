/*
 * Builds and runs the raid top screen. Create makes a bare "RaidTop" GameObject that holds the
 * boot mode and the shared raid data. OnInit asks the server for the active list or the result
 * list, depending on that mode, and reports success through didEnd. OnDispStart then attaches the
 * object under the "ScreenAnchor"-tagged object, instantiates the Screen_RaidTop prefab as its
 * child and passes it the shared data. Reload forwards to that screen's view once it exists.
 */
using UnityEngine;
using PELDETRO.Raid;

public class RaidTopSController : MCScreenController, PELDETRO.IViewReloadable
{
    private RaidScreen.Mode m_bootMode;
    private GameObject m_screen;
    private RaidScreen m_commonData;

    public static RaidTopSController Create(RaidScreen.Mode mode, RaidScreen data)
    {
        var go = new GameObject("RaidTop");
        var ctrlr = go.AddComponent<RaidTopSController>();
        ctrlr.m_bootMode = mode;
        ctrlr.m_commonData = data;
        return ctrlr;
    }

    public override void Dispose()
    {
        base.Dispose();
    }
    
    public override void OnInit(System.Action<bool> didEnd)
    {
        switch (m_bootMode) {
        case RaidScreen.Mode.NowList:
            RaidHelper.InfoListRequestActiveToServer((bool bSuccess) => {
                didEnd(bSuccess);
            });
            break;
        case RaidScreen.Mode.ResultList:
            RaidHelper.InfoListRequestResultToServer((bool bSuccess) => {
                didEnd(bSuccess);
            });
            break;
        // A mode other than NowList or ResultList reports failure at once and sends no server
        // request.
        default:
            didEnd(false);
            break;
        }
    }

    public override void OnDispStart()
    {
        var parent = GameObject.FindWithTag("ScreenAnchor");
        MCUIManager.AddChild(parent, gameObject);

        var prefab = Resources.Load("_Raid/_Top/Screen_RaidTop") as GameObject;
        m_screen = MCUIManager.CreateChild(this.gameObject, prefab);

        var screen = m_screen.GetComponent<Screen_RaidTop>();
        screen.Init(m_commonData);
    }
    
    public void Reload()
    {
        // m_screen is set only in OnDispStart, so a Reload before display does nothing.
        if (m_screen != null) {
            (m_screen.GetComponent<MCView>() as PELDETRO.IViewReloadable).Reload();
        }
    }
}
