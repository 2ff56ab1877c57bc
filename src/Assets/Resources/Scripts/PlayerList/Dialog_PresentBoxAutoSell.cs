/*
 * Shows the result of a present that was sold automatically. Create instantiates the dialog prefab
 * from Resources. Init fills the point totals before and after the sale and the held count of the
 * sold item. Closing runs the optional callback and then destroys the dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_PresentBoxAutoSell : MCView {
	// static objects

	// common datas
	private Action m_didEnd;

	public static Dialog_PresentBoxAutoSell Create() {
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxAutoSell")) as GameObject;

		Dialog_PresentBoxAutoSell dialog = clone.GetComponent<Dialog_PresentBoxAutoSell>();

		return dialog;
	}

	protected override void OnDestroy() {
		m_didEnd = null;

		base.OnDestroy();
	}

	public void Init(PresentItem present, RocGainPresentInfo ro, Action didEnd = null) {

		m_didEnd = didEnd;


		// Only the first entry of DeleteIndex and the first entry of TotalPointList are read, and
		// that Id is looked up in the user's item list by ID.
		int itemID = (int)ro.DeleteIndex[0].Id;
		Item data = Array.Find(YTSApp.SharedInstance.MyUser.ItemList.List, i => { return i.ID == itemID; });

		InitInternalLabel();

		Labels["PGM_YP_Befor"].text = ro.TotalPointList[0].OldPoint.ToString();
		Labels["PGM_YP_After"].text = ro.TotalPointList[0].NowPoint.ToString();
		Labels["PGM_ItemNum"].text = data.Count.ToString();

	}

	private void DidTapClose()
	{

		if (m_didEnd != null)
		{
			m_didEnd();
		}

		Destroy(this.gameObject);
	}
}
