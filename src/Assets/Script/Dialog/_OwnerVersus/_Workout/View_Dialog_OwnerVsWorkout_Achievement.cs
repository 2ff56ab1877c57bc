/*
 * Loads an achievement dialog prefab, fills its title and message labels and plays the level-up
 * sound. It keeps a close callback that DidTapClose runs before the dialog destroys itself.
 */
using UnityEngine;
using System;

public class View_Dialog_OwnerVsWorkout_Achievement : MCView {
	
	private Action didTapCloseDelegate;
	
	public static void Open( string title, string msg, Action didTapClose ){
		GameObject obj = UnityEngine.Object.Instantiate( Resources.Load("_OwnerVersus/_Workout/Dialog_OwnerVsWorkout_Achievement") as GameObject ) as GameObject;
		obj.GetComponent<View_Dialog_OwnerVsWorkout_Achievement>().Init( title, msg, didTapClose );
	}
	
	protected override void OnDestroy(){
		base.OnDestroy();
	}
	
	public void Init( string title, string msg, Action didTapClose ){
		InitInternalLabel();
		Labels["PGM_Label_Title"].text = title;
		Labels["PGM_Label_Message"].text = msg;
		didTapCloseDelegate = didTapClose;
		
		YTSSoundControl.SharedInstance.PlaySE( YTSSoundClip.SE_LevelUp, false );
	}
	
	/// <summary>
	/// A null callback is skipped. The callback runs before Destroy, so the caller is told of the
	/// close while the dialog object still exists.
	/// </summary>
	private void DidTapClose(){
		if( didTapCloseDelegate != null ){
			didTapCloseDelegate();
		}
		Destroy( gameObject );
	}
	
}
