/*
 * Yes/no dialog loaded from a prefab. Yes asks the navigator for the raid scene and disposes the
 * dialog only when that succeeds. No disposes it at once.
 */
using UnityEngine;

using PELDETRO;
using PELDETRO.Net;

public class Dialog_LackOfSP : View_DialogYesNo
{
	public static Dialog_LackOfSP Create()
	{
		var go = Instantiate(Resources.Load("_Scout/Dialog_LackOfSP")) as GameObject;
		return go.GetComponent<Dialog_LackOfSP>();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	void Start()
	{
		Init(Localization.instance["SPECIALSCOUT_SP_ERROR"]);

		DidTapYesEvent += () =>
			{
				YTSScreenNavigator.SharedInstance.GoToSceneRaid((bSuccess) =>
					{
						// The navigation callback can arrive after this dialog has been destroyed.
						if (IsDestroyed)
							return;

						if (bSuccess)
							Dispose();
					});
			};

		DidTapNoEvent += () =>
			{
				Dispose();
			};
	}
}
