// The start of the program: Unity's part and no more. It builds what the app's first scene ("boot") and the
// "reboot" scene would hold (the scene files are not in the repo), maps the game's server host names to the
// game-server stand-in on this machine, and runs the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using PELDETRO.Net;
using UnityEngine;

public static class BootScene
{
	/// <summary>Sends every host that the code names (YTSServerHelper's URLs) to the stand-in at hostAndPort.</summary>
	public static void MapHosts(string hostAndPort)
	{
		HostMap.Clear();
		foreach (YTSServer s in Enum.GetValues(typeof(YTSServer)))
		{
			HostMap.Set(new Uri(s.ToURL()).Host, hostAndPort);
		}
	}

	/// <summary>Creates the GameObjects of the first scene: the app, its managers and the screen anchors.</summary>
	public static GameObject Build()
	{
		Application.RegisterScene("reboot", () => new GameObject("RebootController").AddComponent<RebootController>());

		var camera = new GameObject("UICamera");
		camera.AddComponent<Camera>();
		camera.AddComponent<UICamera>();
		GameObject.DontDestroyOnLoad(camera);
		var anchor = new GameObject("ScreenAnchor") { tag = "ScreenAnchor" };
		anchor.transform.parent = camera.transform;
		var cardAnchor = new GameObject("CardCameraAnchor") { tag = "CardCameraAnchor" };
		cardAnchor.transform.parent = camera.transform;

		// The scene's objects that came from prefabs (not in the repo): blank placeholders holding their scripts.
		Resources.RegisterPrefabScript("_Common/Screen_Loading", typeof(View_NowLoading));
		var dock = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("_Common/Dock"));
		dock.transform.parent = anchor.transform;

		var app = new GameObject("YTSApp");
		app.AddComponent<YTSScreenNavigator>();
		app.AddComponent<YTSNetManager>();
		app.AddComponent<YTSSoundControl>();
		app.AddComponent<YTSNotification>();
		var cards = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("CardAssetManager"));
		cards.transform.parent = app.transform;
		app.AddComponent<YTSApp>().IsLaunchFromBoot = true;

		new GameObject("BootController").AddComponent<BootController>();
		return app;
	}
}
