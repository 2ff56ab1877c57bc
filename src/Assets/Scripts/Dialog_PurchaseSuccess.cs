/*
 * Shows the YC balance before and after a purchase under a given parent and runs a callback when
 * closed. Init must follow Create; closing runs the callback, then destroys the dialog.
 */
using PELDETRO;
using UnityEngine;

public class Dialog_PurchaseSuccess : MCView
{
	private System.Action didTapClose;

    /// <summary>
    /// 渡された親階層の下にダイアログを生成.
    /// </summary>
    /// <param name="parent">親階層.</param>
    /// <returns>生成したGameObject.</returns>
    public static Dialog_PurchaseSuccess Create(GameObject parent)
    {
        var obj = MCUIManager.CreateChild(parent, Resources.Load("_Common/_Purchase/Dialog_PurchaseSuccess") as GameObject);
        return obj.GetComponent<Dialog_PurchaseSuccess>();
    }

    protected override void OnDestroy()
    {
		didTapClose = null;
        base.OnDestroy();
    }

    public void Init(int beforeYC, int afterYC, System.Action _didTapClose)
    {
        // ラベル.
        InitInternalLabel();
		didTapClose = _didTapClose;

        // Both labels use the same IAP_SUCCESS format, filled once with the old balance and once
        // with the new one.
        Labels["PGM_BeforeYC"].text = string.Format(Localization.instance["IAP_SUCCESS"], beforeYC);
        Labels["PGM_AfterYC"].text = string.Format(Localization.instance["IAP_SUCCESS"], afterYC);
    }
	
	private void DidTapClose()
	{
		if(didTapClose != null)
		{
			didTapClose();
		}

        Close();
	}

    private void Close()
    {
        GameObject.Destroy(gameObject);
    }
}
