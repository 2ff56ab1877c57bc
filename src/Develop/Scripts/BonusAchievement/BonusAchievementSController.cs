/*
 * Opens the bonus achievement screen under its own UIRoot object and reports closing through a
 * callback. Open builds the root, then InitInternal stores the callback and data and calls
 * OnDispStart, which either loads the screen or, outside the event period, shows an error dialog
 * leading to My Page and disposes itself.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus;
using PELDETRO.RankBonus;

public class BonusAchievementSController : MCScreenController
{
	private Action m_didClose;
	private BonusAchievementData m_data;

	protected override void OnDestroy()
	{
		// Runs the close callback on every destruction, including the early disposal outside the
		// event period.
		m_didClose();
		Resources.UnloadUnusedAssets();
		base.OnDestroy();
	}

	public static BonusAchievementSController Open(Action didClose, RocOwnerTrainingCardList ro)
	{
		var go = new GameObject("BonusAchivement");
		var root = go.AddComponent<UIRoot>();
		root.automatic = false;
		// Fixed 960-unit height so the screen layout does not scale with the device resolution.
		root.manualHeight = 960;
		go.AddComponent<DestroyWhenSceneWillLoad>();

		var top = go.AddComponent<BonusAchievementSController>();
		top.InitInternal(didClose, ro);
		return top;
	}

	private void InitInternal(Action didClose, RocOwnerTrainingCardList ro)
	{
		m_didClose = didClose;   
		m_data = new BonusAchievementData(ro);

		OnDispStart();
	}

	public override void OnDispStart()
	{
		if(OwnerVersusScreen.IsEventTerm == false)
		{
			CommonDialogFactory.CreateSystemErrorWithClose()
			           .Init(Localization.instance["BONUS_ACHIVEMENT_ERROR"], delegate
			{
				YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool obj) {});
			});

			Dispose();
			return;
		}

		var go = MCUIManager.CreateChildFromResources(gameObject, "_BonusAchievement/Screen_BonusAchievement", typeof(GameObject)) as GameObject;
		var Screen = go.GetComponent<Screen_BonusAchievement>();
		Screen.Init(delegate
		{
			// The event period is checked again on close, since it may have ended while the screen
			// was open.
			if(OwnerVersusScreen.IsEventTerm == false)
			{
				CommonDialogFactory.CreateSystemErrorWithClose()
				           .Init(Localization.instance["BONUS_ACHIVEMENT_ERROR"], delegate
				{
					YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool obj) {});
				});
			}
			Dispose();
		}, m_data);
	}
}
