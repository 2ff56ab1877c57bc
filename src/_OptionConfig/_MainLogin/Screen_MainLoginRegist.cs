/*
 * Hosts the registration list. Init stores the EULA text and the end callback. The Start coroutine
 * builds the single list item once the text is set, and hands it the callback and a getter for the
 * text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//=========================
/// <summary>
/// Screen_MainLoginRegist
/// </summary>
public class Screen_MainLoginRegist : MCView
{
	public UIList List;

	/// <summary>
	/// 規約テキスト
	/// </summary>
	private string m_agreementStr;
	/// <summary>
	/// 画面遷移コールバック
	/// </summary>
	private Action<bool> m_didEnd;

	protected override void OnDestroy ()
	{
		m_agreementStr = null;
		m_didEnd = null;

		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="agreementStr">確認用のeula text</param>
	/// <param name="didEnd">画面遷移コールバック</param>
	public void Init(string agreementStr, Action<bool> didEnd)
	{
		m_agreementStr = agreementStr;
		m_didEnd = didEnd;
	}

	IEnumerator Start()
	{
		// Start may run before Init, so it checks again each frame. If Init never gets non-null
		// text, no item is ever created.
		while (m_agreementStr == null) { yield return null; }

		UIListItem go = List.CreateItem(Resources.Load("_OptionConfig/_MainLogin/ListItem_MainLoginRegist") as GameObject);
		var view = go.GetComponent<View_ListItem_MainLoginRegist>();
		view.DidEndDelegate = m_didEnd;

		// A getter is passed rather than the string, so the item reads the text stored on this
		// screen each time.
		view.GetAgreementStrDelegate = () =>
		{
			return m_agreementStr;
		};
	}
}
