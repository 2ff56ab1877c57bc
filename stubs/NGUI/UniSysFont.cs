// Stand-in for the UniSysFont add-on of NGUI (UISysFontLabel, UISysFontInput and its Validator): written from the calls in
// src/; not UniSysFont's code. The label prints its text on the renderer stand-in's screen print.
using System;
using UnityEngine;

/// <summary>A label drawn with the device's system font.</summary>
public class UISysFontLabel : UIWidget, IUILabel, IScreenText
{
	[SerializeField] string mText = "";

	public string Text { get { return mText; } set { mText = value ?? ""; MarkAsChanged(); } }

	public override Vector2 relativeSize
	{
		get
		{
			var size = UIFont.MeasureText(mText, false);
			return new Vector2(Mathf.Max(size.x, 1f), Mathf.Max(size.y, 1f));
		}
	}

	public string ScreenText { get { return Printed(mText); } }
}

/// <summary>A text input drawn by a system-font label. Typed characters arrive as the OnInput message ('\b' deletes)
/// while it is selected; each goes through validator and maxChars. Selecting it passes the text through startValidator.</summary>
public class UISysFontInput : MonoBehaviour
{
	/// <summary>Answers the character to add after currentText, or '\0' to refuse it.</summary>
	public delegate char Validator(string currentText, char nextChar);

	public UISysFontLabel label;
	public int maxChars;
	public Validator validator;
	public Func<string, string> startValidator;

	string mText = "";
	bool mSelected;

	public string text
	{
		get { return label != null ? label.Text : mText; }
		set { mText = value ?? ""; if (label != null) label.Text = mText; }
	}

	public bool selected
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value && enabled;
			if (mSelected && startValidator != null) text = startValidator(text);
		}
	}

	/// <summary>Without a label set, the input draws with the system-font label on its object or below it.</summary>
	void Awake()
	{
		if (label == null) label = GetComponentInChildren<UISysFontLabel>();
		if (label != null && mText.Length > 0) label.Text = mText;
	}

	void OnClick()
	{
		if (enabled && UICamera.IsTouchable(this)) selected = true;
	}

	void OnInput(string input)
	{
		if (!enabled || !mSelected || string.IsNullOrEmpty(input)) return;
		var s = text;
		foreach (char c in input)
		{
			if (c == '\b') { if (s.Length > 0) s = s.Substring(0, s.Length - 1); continue; }
			if (maxChars > 0 && s.Length >= maxChars) break;
			char add = validator != null ? validator(s, c) : c;
			if (add != '\0') s += add;
		}
		text = s;
	}
}
