/*
 * Opens the owner-versus record screen. Create stores the shared screen data on a new GameObject.
 * OnInit asks the server for the player's owner-versus info and reports success when the response
 * has no error. OnDispStart then builds the record screen prefab, whose Init reads that player
 * info from the network cache, so this request has to finish before display starts.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;

public class OwnerVersusRecordSController : MCScreenController, IViewReloadable
{
    private GameObject m_screen = null;
    private OwnerVersusScreen m_commonData = null;

    public OwnerVersusRecordSController() : base() { }
    public static OwnerVersusRecordSController Create(OwnerVersusScreen data)
    {
        var go = new GameObject("OwnerVersusRecord");
        var controller = go.AddComponent<OwnerVersusRecordSController>();
        controller.m_commonData = data;
        return controller; 
    }
    public override void Dispose() { base.Dispose(); }

    public override void OnInit(System.Action<bool> didEnd)
    {
        // The request carries no parameters; it always fetches the current player's info.
        var req = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_OWNER_VS_PLAYER_INFO) as ReqApiGetOwnerVsPlayerInfo;
        req.ConnectToServer(res => { didEnd(!res.IsError); });
        return;

    }

    public override void OnDispStart()
    {
        MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
        m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_OwnerVersus/_Record/Screen_OwnerVersusRecord") as GameObject);
        m_screen.GetComponent<Screen_OwnerVersusRecord>().Init(m_commonData);
    }

    public void Reload()
    {
        // A reload is forwarded only after OnDispStart has created the screen.
        if (m_screen != null) {
            (m_screen.GetComponent<MCView>() as IViewReloadable).Reload();
        }
    }
}
