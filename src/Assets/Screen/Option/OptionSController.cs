/*
 * Controls the options screen: OnInit reports success at once, and OnDispStart hides the dock,
 * starts the title BGM and creates the Screen_Option prefab as a child.
 */
using UnityEngine;

public class OptionSController : MCScreenController
{
	#region ScreenController
	public override void Dispose()
	{
		base.Dispose ();
	}

	public override void OnInit(System.Action<bool> didEnd)
	{
		didEnd (true);
	}

	public override void OnDispStart()
	{
		Dock.SharedInstance.IsVisible = false;
		YTSSoundControl.SharedInstance.PlayBGM (YTSSoundClip.BGM_Title);
		// シーンの作成
		MCUIManager.CreateChild (this.gameObject, Resources.Load("_OptionConfig/Screen_Option", typeof(GameObject)) as GameObject);
	}

	#endregion
}
