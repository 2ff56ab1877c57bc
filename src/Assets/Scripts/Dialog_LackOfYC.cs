/*
 * Asks a yes/no question when the user lacks enough YC, and on yes starts the purchase flow
 * through Dialog_Purchase.Open. Init must follow Create. The single didEnd callback is the one
 * exit: it runs directly on no, and on yes it runs after the purchase either completes or is
 * cancelled.
 */
using UnityEngine;

public class Dialog_LackOfYC : MCView
{
    /// <summary>
    /// May be null; it is run on no and on both outcomes of the purchase flow.
    /// </summary>
    private System.Action m_didEnd;

    public static Dialog_LackOfYC Create()
    {
        var obj = Object.Instantiate(Resources.Load("_Common/_Purchase/Dialog_LackOfYC")) as GameObject;
        return obj.GetComponent<Dialog_LackOfYC>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    public void Init(string message, System.Action didEnd = null)
    {
        m_didEnd = didEnd;
        InitInternalButton();
        
        // The yes-no view is added to this dialog's own GameObject, so destroying
        // dialog.gameObject in either handler also removes this dialog.
        var dialog = gameObject.AddComponent<View_DialogYesNo>();
        dialog.Init(message);
        dialog.DidTapYesEvent += () =>				// 「はい」を選択した.
        {
			IsEnableButton = false;
            OpenYCDialog();
			Destroy(dialog.gameObject);
			return;
		};
        dialog.DidTapNoEvent += () =>       // 「いいえ」を選択した.
        {
			if(m_didEnd != null)
			{
				m_didEnd();
			}
			Destroy(dialog.gameObject);
		};
    }

    private void OpenYCDialog()
    {
        // Copied to a local because the yes handler destroys this dialog right after this call,
        // while the purchase callbacks run later.
        var buyCompleteCallback = m_didEnd;
        
        Dialog_Purchase.Open(
            // 購入が完了した時の処理.
            () => {
                if (buyCompleteCallback != null) buyCompleteCallback();
            },
        
            // 購入をやめた時の処理.
            () => {
                if (buyCompleteCallback != null) buyCompleteCallback();
            }
        );
    }
}
