/*
 * Opens the gacha lineup screen. Open creates a root object with a fixed 960-high UI root that is
 * destroyed when a scene loads, locks the loading indicator visible, and starts a coroutine. That
 * coroutine builds GachaLineupData and waits for IsSet before calling OnDispStart. OnDispStart
 * either reports an out-of-term gacha with a dialog leading to the my-page scene, or attaches the
 * lineup screen under the screen anchor. Closing the screen checks the term again, calls didClose
 * and disposes the controller.
 */
using PELDETRO;
using System;
using UnityEngine;
using System.Collections;

using PELDETRO.GachaLineup;

public class GachaLineupSController : MCScreenController
{
	private Action m_didClose;
	private GachaLineupData m_data;

	protected override void OnDestroy()
	{
		// Frees assets the closed lineup screen no longer references.
		Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}

	public static GachaLineupSController Open(int gachaID, Action didClose, GachaLineupType type = GachaLineupType.Normal, int step = 0)
	{
		View_NowLoading.SharedInstance.IsVisibleLock = true;
		
		var go = new GameObject("GachaLineup");
		var root = go.AddComponent<UIRoot>();
		root.automatic = false;
		root.manualHeight = 960;
		go.AddComponent<DestroyWhenSceneWillLoad>();
		var controller = go.AddComponent<GachaLineupSController>();
		controller.StartCoroutine(controller.InitIniternal(gachaID, didClose, type, step));
		return controller;
	}

	private IEnumerator InitIniternal(int gachaID, Action didClose, GachaLineupType type, int step)
	{
		m_didClose = didClose;
		m_data = new GachaLineupData(type, gachaID, step);
		// Polls once per frame; the data's coroutines set the flags.
		while (false == m_data.IsSet)
			yield return null;
		
		OnDispStart();
	}

	public override void OnDispStart()
	{
		// Outside the event term, the loading lock is released and the callback fires. The
		// controller then disposes without building the screen.
		if (false == m_data.IsEventTerm) {
			if (View_NowLoading.SharedInstance.IsVisibleLock) {
				View_NowLoading.SharedInstance.IsVisibleLock = false;
			}

			CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["GACHA_LINEUP_ERROR"], () => {
				YTSScreenNavigator.SharedInstance.GoToSceneMypage (bSuccess => {
				});
			});

			if (null != m_didClose)
				m_didClose();
			Dispose();
			return;
		}
		
		MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
		GameObject screenGo = MCUIManager.CreateChildFromResources(gameObject, "_Scout/Screen_GachaLineup", typeof(GameObject));
		screenGo.GetComponent<Screen_GachaLineup>().Init(() =>
			{
				// The term is checked again on close, since it can end while the screen is open.
				if (false == m_data.IsEventTerm) {
					if (View_NowLoading.SharedInstance.IsVisibleLock) {
						View_NowLoading.SharedInstance.IsVisibleLock = false;
					}

					CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["GACHA_LINEUP_ERROR"], () => {
						YTSScreenNavigator.SharedInstance.GoToSceneMypage (bSuccess => {
						});
					});
				}

				if (null != m_didClose)
					m_didClose();
				Dispose();
			}, m_data);
	}
}
