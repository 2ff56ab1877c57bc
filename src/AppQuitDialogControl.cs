/*
 * Each new press of Escape opens a quit confirmation, or closes the one already showing. Yes
 * closes the dialog and quits; No only closes it.
 */
using UnityEngine;

/// <summary>
/// 端末の戻るキーでアプリ終了の確認ダイアログを出す.
/// YTSApp の子に置かれる.
/// </summary>
public class AppQuitDialogControl : MonoBehaviour
{
	/// <summary>表示中の確認ダイアログ</summary>
	View_DialogYesNo m_dialog;

	/// <summary>前のフレームで戻るキーが押されていたか</summary>
	bool m_bKeyPressed;

	void Update()
	{
		bool bPressed = Input.GetKey(KeyCode.Escape);
		// Edge detection means holding the key fires once, not every frame.
		bool bDown = bPressed && !m_bKeyPressed;
		m_bKeyPressed = bPressed;

		if (!bDown)
		{
			return;
		}

		if (m_dialog != null)
		{
			// もう一度押したら閉じる
			CloseDialog();
			return;
		}

		// 入力ロック中(通信中・演出中)は出さない
		if (MCUIManager.SharedInstance != null && MCUIManager.SharedInstance.LockInput)
		{
			return;
		}

		OpenDialog();
	}

	void OnDestroy()
	{
		CloseDialog();
	}

	void OpenDialog()
	{
		m_dialog = CommonDialogFactory.CreateSystemWithYesNo();
		m_dialog.Init(PELDETRO.Localization.instance["APP_QUIT_CONFIRM"]);
		m_dialog.DidTapYesEvent += () =>
		{
			CloseDialog();
			Application.Quit();
		};
		m_dialog.DidTapNoEvent += CloseDialog;
	}

	void CloseDialog()
	{
		if (m_dialog == null)
		{
			return;
		}

		// The field is cleared before Dispose, so a second CloseDialog call during disposal
		// returns early.
		var dialog = m_dialog;
		m_dialog = null;
		dialog.Dispose();
	}
}
