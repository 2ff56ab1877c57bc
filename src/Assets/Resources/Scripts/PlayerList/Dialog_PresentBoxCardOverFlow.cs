using UnityEngine;
using System;
using PELDETRO;

/// <summary>
/// カードが上限に達していて配置保管BOXへのカード配置が不可能であることを警告するダイアログです。
/// x							OK.
/// </summary>
public class Dialog_PresentBoxCardOverFlow : MCView
{
	// static objects

	// common datas
	private Action m_didEnd;



	/// <summary>
	/// Class functions.
	/// </summary>
	public static Dialog_PresentBoxCardOverFlow Create()
	{
		// The prefab path must match an asset under a Resources folder, or Instantiate receives
		// null.
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxCardOverFlow")) as GameObject;

		Dialog_PresentBoxCardOverFlow dialog = clone.GetComponent<Dialog_PresentBoxCardOverFlow>();

		return dialog;
	}
	
	
	
	/// <summary>
	/// Constructor/Destructor
	/// </summary>
	protected override void OnDestroy()
	{
		m_didEnd = null;
		
		base.OnDestroy();
	}
	

	/// <summary>
	/// Data intialization.
	/// </summary>
	public void Init(Action didEnd)
	{
		// didEnd is called on OK without a null check, so callers must pass a non-null action.
		m_didEnd = didEnd;

		InitInternalLabel();

		// Shows the card limit from the synced user data, not a count passed in.
		Labels["PGM_HaveNum"].text = YTSApp.SharedInstance.MyUser.Info.Static.MaxNumCard.ToString();

	}

	private void DidTapOK()
	{
		m_didEnd();
		Destroy(this.gameObject);
	}

}
