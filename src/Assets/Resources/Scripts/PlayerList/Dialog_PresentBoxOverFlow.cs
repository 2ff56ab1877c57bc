/*
 * Warns that a present item could not be received because its limit was reached. It shows the
 * item's CountMax and a message chosen by the item's category, and OK runs the callback and
 * closes.
 */
using UnityEngine;
using System;
using PELDETRO;

/// <summary>
/// 受け取れなかったアイテムの枠に対する警告。
/// </summary>
public class Dialog_PresentBoxOverFlow : MCView
{
	// static objects

	// common datas
	private Action m_didEnd;



	public static Dialog_PresentBoxOverFlow Create()
	{
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxOverFlow")) as GameObject;

		Dialog_PresentBoxOverFlow dialog = clone.GetComponent<Dialog_PresentBoxOverFlow>();

		return dialog;
	}
	
	
	
	protected override void OnDestroy()
	{
		m_didEnd = null;
		
		base.OnDestroy();
	}

	public void Init(PresentItem item, Action didEnd)
	{
		m_didEnd = didEnd;

		InitInternalLabel();

		Labels["PGM_Limit"].text = item.GetItemInfo().CountMax.ToString();

		// Point items insert PRESENTBOX_ERR_1_1 into the PRESENTBOX_ERR_1 template, and every
		// other category inserts PRESENTBOX_ERR_1_2.
		string keyWord = item.GetItemInfo().Category == ItemCategory.Point ? "PRESENTBOX_ERR_1_1" : "PRESENTBOX_ERR_1_2";
		Labels["PGM_Message"].text =  string.Format(Localization.instance["PRESENTBOX_ERR_1"] , Localization.instance[keyWord]);

	}

	private void DidTapOK()
	{
		m_didEnd();
		Destroy(this.gameObject);
	}
}
