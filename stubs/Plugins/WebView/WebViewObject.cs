// Stand-in for the unity-webview plug-in's WebViewObject (a native web view of the device): written from the calls in
// src/ (Screen_WebView, TitleWebView, TitleFullScreenWebView); not the plug-in's code. It shows no page: it keeps the URL,
// visibility, margins and scripts it was given, and prints "webview <url>" on the screen dump while visible.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour, IScreenText
{
	/// <summary>Pages the device's web view would have cached; ClearCache empties it.</summary>
	static readonly List<string> cachedUrls = new List<string>();

	Action<string> callback;
	readonly List<string> evaluatedScripts = new List<string>();

	public string ErrorMessage { get; private set; }
	public string UserAgent { get; private set; }
	public string Url { get; private set; }
	public bool IsVisible { get; private set; }
	public bool IsButtonVisible { get; private set; } = true;
	public int MarginLeft { get; private set; }
	public int MarginTop { get; private set; }
	public int MarginRight { get; private set; }
	public int MarginBottom { get; private set; }
	public IList<string> EvaluatedScripts { get { return evaluatedScripts.AsReadOnly(); } }

	public static void ClearCache() { cachedUrls.Clear(); }

	public void Init(string errorMessage, string userAgent, Action<string> cb)
	{
		ErrorMessage = errorMessage;
		UserAgent = userAgent;
		callback = cb;
	}

	public void LoadURL(string url)
	{
		Url = url;
		if (!cachedUrls.Contains(url)) cachedUrls.Add(url);
	}

	/// <summary>
	/// Scripts are only recorded here; the plug-in's web view runs them in the page.
	/// </summary>
	public void EvaluateJS(string js) { evaluatedScripts.Add(js); }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		MarginLeft = left; MarginTop = top; MarginRight = right; MarginBottom = bottom;
	}

	public void SetVisibility(bool v) { IsVisible = v; }

	public void SetVisibilityButton(bool v) { IsButtonVisible = v; }

	/// <summary>A message from the page (window.Unity.call(msg)), delivered to the Init callback.</summary>
	public void CallFromJS(string message) { if (callback != null) callback(message); }

	public string ScreenText { get { return IsVisible && enabled ? "webview " + Url : null; } }
}
