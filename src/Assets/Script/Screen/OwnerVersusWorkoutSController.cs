/*
 * Runs the workout screen in two steps. OnInit fetches the training card list and builds the
 * workout data. OnDispStart then places the screen under the screen anchor and hands that data to
 * it, so OnDispStart relies on OnInit having succeeded first.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;
using PELDETRO.OwnerVersus.Workout;

/// <summary>
/// オーナー対戦のワークアウト画面
/// </summary>
public class OwnerVersusWorkoutSController : MCScreenController
{
	private GameObject m_screen;
	private WorkoutData m_data;

	public static OwnerVersusWorkoutSController Create()
	{
		var go = new GameObject("OwnerVersusWorkout");
		return go.AddComponent<OwnerVersusWorkoutSController>();
	}

	public override void Dispose()
	{
		base.Dispose();
	}

	public override void OnInit(Action<bool> didEnd)
	{
		var req = NetCommand.REQ_API_GET_OWNER_TRAINING_CARD_LIST.ToRequest() as ReqApiGetOwnerTrainingCardList;
		req.ConnectToServer((res) =>
		{
			// The reply may arrive after the screen is gone. In that case nothing is done and
			// didEnd is not called.
			if (IsDestroyed)
			{
				return;
			}
			if (res.IsError)
			{
				didEnd(false);
				return;
			}

			var ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocOwnerTrainingCardList).Value as RocOwnerTrainingCardList;
			// A reply without the expected result object shows the invalid-data dialog first, then
			// reports failure.
			if (ro == null)
			{
				YTSNetManager.DispInvalidROErrorDialog(() => { didEnd(false); });
				return;
			}

			m_data = new WorkoutData(ro);
			didEnd(true);
		});
	}

	public override void OnDispStart()
	{
		MCUIManager.AddChild(GameObject.FindWithTag("ScreenAnchor"), gameObject);
		m_screen = MCUIManager.CreateChild(gameObject, Resources.Load("_OwnerVersus/_Workout/Screen_OwnerVersusWorkout") as GameObject);
		m_screen.GetComponent<Screen_OwnerVersusWorkout>().Init(m_data);
	}
}
