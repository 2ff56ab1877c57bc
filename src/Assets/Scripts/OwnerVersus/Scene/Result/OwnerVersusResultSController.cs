/*
 * Controls the owner-versus result screen. Create attaches the controller to a new GameObject and
 * stores the shared screen data. OnInit records the view type and, for detail views, fetches the
 * first game's data. OnDispStart then places the controller under the ScreenAnchor-tagged object
 * and builds the result screen prefab with that data and view type.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;
using PELDETRO.OwnerVersus.Result;

public class OwnerVersusResultSController : MCScreenController
{
    private GameObject m_screen;
    private OwnerVersusScreen m_commonData;
    private PELDETRO.OwnerVersus.OwnerVersusBattleData.BattleViewType m_viewType;

    public OwnerVersusResultSController()
    {
    }

    public static OwnerVersusResultSController Create(OwnerVersusScreen commonData)
    {
        GameObject go = new GameObject("OwnerVersusResult");
        OwnerVersusResultSController ctrl = go.AddComponent<OwnerVersusResultSController>();
        ctrl.m_commonData = commonData;
        return ctrl;
    }

    public override void Dispose()
    {
        base.Dispose();
    }

    public override void OnInit(System.Action<bool> didEnd)
    {
        RocOwnerVsGame game = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocOwnerVsGame] as RocOwnerVsGame;
        m_viewType = m_commonData.ViewType;
        // The Result view needs no request and reports success at once; Digest and ScoreBoard
        // first fetch game 1's detail.
        if (m_viewType == PELDETRO.OwnerVersus.OwnerVersusBattleData.BattleViewType.Result)
        {
            didEnd(true);
        }
        else
        {
            OwnerVersusResultHelper.RequestOwnerVersusGameInfo(1, (isError) =>
            {
                // The helper's flag means error, while didEnd here takes success, so the value is
                // inverted. A controller destroyed while waiting also reports failure.
                bool bSuccess = !isError && !this.IsDestroyed;
                didEnd(bSuccess);
            });
        }
    }

    public override void OnDispStart()
    {
        MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
        m_screen = MCUIManager.CreateChild(
            gameObject,
            Resources.Load("_OwnerVersus/_Result/Screen_OwnerVersusResult") as GameObject);
        m_screen.GetComponent<Screen_OwnerVersusResult>().Init(m_commonData, m_viewType);
    }
}
