/*
 * Sends the REQ_API_GET_AB_EXP_INFO request during init and reports to the caller whether it
 * succeeded. On display, it attaches its own object under the object tagged "ScreenAnchor" and
 * loads the top-screen prefab as a child. It then passes that prefab the BurstMainScreen data
 * stored by Create, so Create has to be used to build this controller before OnDispStart runs.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;
using PELDETRO.Burst;

public class BurstMainTopSController : MCScreenController
{
	private BurstMainScreen m_commonData;

	public static BurstMainTopSController Create(PELDETRO.Burst.BurstMainScreen data)
	{
		var go = new GameObject("BurstMainTop");
		var controller = go.AddComponent<BurstMainTopSController>();
		controller.m_commonData = data;
		
		return controller;
	}

	public override void Dispose ()
	{
		base.Dispose ();
	}

	public override void OnInit(System.Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_GET_AB_EXP_INFO.ToRequest();
		req.ConnectToServer(res => {
			if( IsDestroyed ){ return; }
			// didEnd gets true only when the response is not an error; if the controller was
			// destroyed while waiting, didEnd is never called.
			didEnd(!res.IsError);
		});
	}

	public override void OnDispStart ()
	{
		MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), this.gameObject);
		var screenGO = MCUIManager.CreateChildFromResources(this.gameObject,
		                                                    "_BurstMain/_Top/Screen_BurstMainTop",
		                                                    typeof(GameObject)
		                                                   );
		var screenView = screenGO.GetComponent<Screen_BurstMainTop>();
		screenView.Init(m_commonData);
	}
}
