/*
 * Shows a one-message result dialog under a given parent. Init must follow Create, and closing
 * runs the stored callback before destroying the dialog.
 */
using UnityEngine;

public class Dialog_PurchaseResult : MCView
{
	private System.Action didTapClose;

    /// <summary>
    /// 渡された親階層の下にダイアログを生成.
    /// </summary>
    /// <param name="parent">親階層.</param>
    /// <returns>生成したGameObject.</returns>
    public static Dialog_PurchaseResult Create(GameObject parent)
    {
        var obj = MCUIManager.CreateChild(parent, Resources.Load("_Common/_Purchase/Dialog_PurchaseResult") as GameObject);
        return obj.GetComponent<Dialog_PurchaseResult>();
    }

    protected override void OnDestroy()
    {
		didTapClose = null;
        base.OnDestroy();
    }

    public void Init(string msg, System.Action _didTapClose)
    {
        // ラベル.
        InitInternalLabel();
		didTapClose = _didTapClose;

        // Labels is filled by InitInternalLabel above, so this lookup must come after it.
        Labels["PGM_Message"].text = msg;
    }
	
	private void DidTapClose()
	{
		if(didTapClose != null)
		{
			didTapClose();
		}
        Destroy(gameObject);
	}
}
