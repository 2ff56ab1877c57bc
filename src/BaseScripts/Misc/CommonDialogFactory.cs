/*
 * Each factory instantiates a dialog prefab from Resources and returns its component without
 * initializing it, so the caller must call the dialog's Init.
 */
using UnityEngine;

public static class CommonDialogFactory {

	public static View_DialogClose CreateSystemWithClose()
	{
		GameObject dlgObj = (GameObject)Object.Instantiate( Resources.Load("_Common/Dialog_SystemClose") );
		return dlgObj.GetComponent<View_DialogClose>();
	}

	public static View_DialogYesNo CreateSystemWithYesNo()
	{
		GameObject dlgObj = (GameObject)Object.Instantiate( Resources.Load("_Common/Dialog_SystemYesNo") );
		return dlgObj.GetComponent<View_DialogYesNo>();
	}

	public static View_DialogYesNoClose CreateSystemWithYesNoClose()
	{
		GameObject dlgObj = (GameObject)Object.Instantiate( Resources.Load("_Common/Dialog_SystemYesNoClose") );
		return dlgObj.GetComponent<View_DialogYesNoClose>();
	}

	public static View_DialogClose CreateSystemErrorWithClose()
	{
		// The error dialog prefab uses the same View_DialogClose component as the plain close
		// dialog.
		GameObject dlgObj = (GameObject)Object.Instantiate( Resources.Load("_Common/Dialog_SystemError") );
		return dlgObj.GetComponent<View_DialogClose>();
	}
}
