/*
 * Shows a comment-entry dialog in two steps and hands the result to a caller's callback. In input
 * mode the user types text. OnSubmit enables OK only for text that is non-empty, within the length
 * limit and different from the starting text. The first OK sends the text to YTSStringChecker. If
 * that check succeeds, the dialog shows the returned text and locks it for confirmation. A second
 * OK reports true with that text and destroys the dialog. Cancel leaves confirmation and returns
 * to input mode, or from input mode reports false with an empty string and closes.
 */
using PELDETRO;
using System;
using UnityEngine;

public class Dialog_CommentInput : MCView
{
	/// <summary>
	/// Loads the prefab from Resources, instantiates it and initializes its component; didClose
	/// fires at most once, just before the dialog destroys itself.
	/// </summary>
	public static Dialog_CommentInput Open(string defaultText, int inputTextLengthMax, Action<bool, string> didClose)
	{
		GameObject original = Resources.Load("_Common/Dialog_CommentInput", typeof(GameObject)) as GameObject;
		Dialog_CommentInput component = (UnityEngine.Object.Instantiate(original) as GameObject).GetComponent<Dialog_CommentInput>();
		component.Init(defaultText, inputTextLengthMax, didClose);
		return component;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void Init(string defaultText, int maxLength, Action<bool, string> didClose)
	{
		this.m_defaultText = defaultText;
		this.m_LengthMax = maxLength;
		this.m_didClose = didClose;
		this.InitInternalLabel();
		this.InitInternalButton();
		// DidTapOk and DidTapCancel branch on this flag, so it must start true for the first OK to
		// run the text check.
		this.m_nowModeInput = true;
		this.MessageInput.text = defaultText;
		this.MessageInput.maxChars = maxLength;
		this.Labels["PGM_WindowTitle"].text = Localization.instance["USERPAGE_COMMENT_TITLE_0"];
		this.Labels["PGM_WindowSubTitle"].enabled = false;
		this.Labels["PGM_LengthNote"].text = string.Format(Localization.instance["USERPAGE_COMMENT_NOTE_2"], maxLength);
		// OK starts disabled because the field holds the default text, which OnSubmit never
		// accepts.
		this.Buttons["OkButton"].SetEnable(false);
	}

	private void DidOk(string text)
	{
		if (this.m_didClose != null)
		{
			this.m_didClose(true, text);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void DidCancel()
	{
		if (this.m_didClose != null)
		{
			this.m_didClose(false, string.Empty);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// With a limit of 10, a 12-character text shows the over-limit note and disables OK. An empty
	/// text, or one equal to the default, also disables OK and hides the note. Any other text
	/// enables OK.
	/// </summary>
	private void OnSubmit()
	{
		int length = this.MessageInput.text.Length;
		if (length > this.m_LengthMax)
		{
			this.Labels["PGM_WindowSubTitle"].text = string.Format(Localization.instance["USERPAGE_COMMENT_NOTE_1"], this.m_LengthMax);
			this.Labels["PGM_WindowSubTitle"].enabled = true;
			this.Buttons["OkButton"].SetEnable(false);
		}
		else if (length == 0)
		{
			this.Labels["PGM_WindowSubTitle"].enabled = false;
			this.Buttons["OkButton"].SetEnable(false);
		}
		else if (this.MessageInput.text == this.m_defaultText)
		{
			this.Labels["PGM_WindowSubTitle"].enabled = false;
			this.Buttons["OkButton"].SetEnable(false);
		}
		else
		{
			this.Labels["PGM_WindowSubTitle"].enabled = false;
			this.Buttons["OkButton"].SetEnable(true);
		}
	}

	private void DidTapOk()
	{
		if (this.m_nowModeInput)
		{
			PELDETRO.YTSStringChecker.RequestCheckInputText(this.MessageInput.text, delegate(bool bSuccess, string newText)
			{
				// The check replies later, and the dialog may already be gone, for example after
				// Cancel, so the callback stops before touching destroyed widgets.
				if (this.IsDestroyed)
				{
					return;
				}
				if (!bSuccess)
				{
					return;
				}
				// The checked text replaces the typed text, so the confirm view and the second OK
				// both use the checked version.
				this.MessageInput.text = newText;
				this.Labels["PGM_WindowTitle"].text = Localization.instance["USERPAGE_COMMENT_TITLE_1"];
				this.Labels["PGM_WindowSubTitle"].text = Localization.instance["USERPAGE_COMMENT_NOTE_0"];
				this.Labels["PGM_WindowSubTitle"].enabled = true;
				this.Labels["PGM_CancelButtonLabel"].text = Localization.instance["USERPAGE_COMMENT_BUTTON_0"];
				// Input is disabled while confirming, so the text passed to DidOk is exactly the
				// text that was checked.
				this.MessageInput.enabled = false;
				this.m_nowModeInput = false;
			});
		}
		else
		{
			this.DidOk(this.MessageInput.text);
		}
	}

	private void DidTapCancel()
	{
		if (this.m_nowModeInput)
		{
			this.DidCancel();
		}
		else
		{
			// Undoes the changes the check callback made to the labels and input, putting the
			// dialog back into editable input mode.
			this.Labels["PGM_WindowTitle"].text = Localization.instance["USERPAGE_COMMENT_TITLE_0"];
			this.Labels["PGM_WindowSubTitle"].enabled = false;
			this.Labels["PGM_CancelButtonLabel"].text = Localization.instance["USERPAGE_COMMENT_BUTTON_1"];
			this.MessageInput.enabled = true;
			this.m_nowModeInput = true;
		}
	}

	public UISysFontInput MessageInput;

	private bool m_nowModeInput;

	private string m_defaultText;

	private int m_LengthMax;

	private Action<bool, string> m_didClose;
}
