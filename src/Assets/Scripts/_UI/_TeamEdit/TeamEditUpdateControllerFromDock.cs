/*
 * Decides whether the user may leave team edit from the dock. If the card list has no pending
 * edits, the callback runs at once with true and Result.None. Otherwise a yes/no/close dialog
 * appears. Yes runs the inherited update flow on an instance of this subclass, so the dialogs
 * overridden below are the ones used. No reports true with Success without running the update.
 * Close reports false with Error so editing continues. The callback's bool tells the caller
 * whether it may proceed.
 */
using PELDETRO;
using UnityEngine;
using System;

public class TeamEditUpdateControllerFromDock : TeamEditUpdateController
{
	public static void CheckAndRun(TeamEditData commonData, Action<bool, TeamEditUpdateController.Result> callback)
	{
		if (YTSApp.SharedInstance.MyUser.CardList.IsChanged == false) {
			// Nothing has changed, so the caller may proceed. Result.None marks that no update
			// ran.
			callback (true, TeamEditUpdateController. Result.None);
			return;
		}

		View_DialogYesNoClose dialog = CommonDialogFactory.CreateSystemWithYesNoClose ();
		dialog.Init(Localization.instance["TEAMEDIT_DOCK_ERROR"] );
		dialog.DidTapYesEvent += () => {
			dialog.Dispose();	
			// A new instance of this subclass is created so that Run uses the DispErrorDialog and
			// DispColorDialog overrides below.
			TeamEditUpdateControllerFromDock controller= new TeamEditUpdateControllerFromDock();
			controller.Run(commonData, (TeamEditUpdateController.Result res) => {
				
				switch (res)
				{
				case TeamEditUpdateController.Result.Success:
					callback(true, res);
					break;
				case TeamEditUpdateController.Result.Error:
					callback(false, res);
					break;
				// The caller receives false first, and only then is the shared mode switched to
				// team color.
				case TeamEditUpdateController.Result.GoToTeamColor:
					callback(false, res);
					commonData.ChangeMode(TeamEditData.Mode.TeamColor); 
					break;
				// Any other result, such as None, is reported to the caller as Error with false.
				default:
					callback(false, TeamEditUpdateController.Result.Error);
					break;

				}
			});
		};
		dialog. DidTapNoEvent += () => {
			// okをおした状態 採用時はデータの編集は破棄
			callback(true, TeamEditUpdateController. Result.Success);
			dialog.Dispose();
		};
		dialog.DidTapCloseEvent += () => {
			// okをおした状態 采用しないさいはデータの編集機能使えるように
			callback(false, TeamEditUpdateController. Result.Error);
			dialog.Dispose();
	
		};
	}

	// protected----------------------

	// エラーが出たばあいのダイアログ
	protected override void DispErrorDialog(string title, string message, Action<TeamEditUpdateController.Result> didEnd)
	{
		// The dialog is built from a Resources prefab, which must carry a View_ManagerYesNo
		// component.
		GameObject prefab = UnityEngine.Object.Instantiate(Resources.Load("_TeamEdit/Dialog_ManagerYesNo", typeof(GameObject)) ) as GameObject;
		View_ManagerYesNo dialog = prefab.GetComponent<View_ManagerYesNo>();
		dialog. Init( title + Localization.instance["TEAMEDIT_UPDATE_ERROR_Title_Append"], message);
		// Yes accepts the error and continues as Success. No returns Error so the edit stays open.
		dialog.DidTapYesEvent += () => {
			
			dialog.Dispose ();
			// 続行扱い
			didEnd(TeamEditUpdateController.Result.Success);
		};
		dialog.DidTapNoEvent += () => {
			
			dialog.Dispose ();
			
			// 編集はおわらない
			didEnd(TeamEditUpdateController.Result.Error);
		};
	}
	
	/// <summary>
	/// Asks whether to confirm with the current team color. Yes maps to Success. No maps to
	/// GoToTeamColor, which CheckAndRun turns into a mode change. Close maps to Error.
	/// </summary>
	protected override void DispColorDialog(Action<TeamEditUpdateController.Result> didEnd)
	{
		GameObject prefab = UnityEngine.Object.Instantiate(Resources.Load("_TeamEdit/_TeamColor/Dialog_Invoke_TeamColor", typeof(GameObject)) ) as GameObject;
		View_DialogYesNoClose dialog = prefab.GetComponent<View_DialogYesNoClose>();
		dialog.Init(  Localization.instance["TEAMEDIT_CHANGE_TEAMCOLOR_DOCK"] );
		dialog.DidTapYesEvent += () => {
			
			dialog.Dispose ();
			
			// 確定する
			didEnd(TeamEditUpdateController.Result.Success);
		};
		dialog.DidTapNoEvent += () => {
			dialog.Dispose ();
			// 色変更画面に移動
			didEnd(TeamEditUpdateController.Result.GoToTeamColor);
		};
		dialog. DidTapCloseEvent += () => {
			dialog.Dispose ();
			// 編集はおわらない
			didEnd(TeamEditUpdateController.Result.Error);
		};
	}
}
