/*
 * Shows the result of a card sale. It has no Init, and back only invokes DidTapDelegate, leaving
 * the closing of the dialog to whoever set it.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

public class Dialog_PresentBoxCardSellResult : MCView
{
	/// <summary>
	/// Set by the caller after Create; if it is null, back does nothing.
	/// </summary>
	public Action DidTapDelegate;

	// static objects
	
	/// <summary>
	/// Class functions.
	/// </summary>
	public static Dialog_PresentBoxCardSellResult Create()
	{
		GameObject clone = Instantiate(Resources.Load("_PresentBox/Dialog_PresentBoxCardSellResult")) as GameObject;
		
		Dialog_PresentBoxCardSellResult dialog = clone.GetComponent<Dialog_PresentBoxCardSellResult>();
		
		return dialog;
	}

	/// <summary>
	/// Event.
	/// </summary>
	private void DidTapBack()
	{
		if (DidTapDelegate != null)
		{
			DidTapDelegate();
		}
	}
}
