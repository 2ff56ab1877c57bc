/*
 * Two-button confirmation dialog that only forwards taps to its yes and no events and leaves
 * closing to the caller's Dispose.
 */
using System;
using UnityEngine;


public class View_DialogYesNo : MCView, IDisposable
{
	public event Action DidTapYesEvent;
	public event Action DidTapNoEvent;

	/// <summary>
	/// Clears both event lists before destroying, so no handler outlives the dialog.
	/// </summary>
	public virtual void Dispose()
	{
		DidTapYesEvent = null;
		DidTapNoEvent = null;
		Destroy(gameObject);
	}

	public void Init(string message="")
	{
		InitInternalLabel();
		// The message label is optional in the prefab, so a missing one is skipped.
		if(Labels.ContainsKey("PGM_Message")){
			Labels["PGM_Message"].text = message;
		}
	}

	void DidTapYes()
	{
		if (DidTapYesEvent != null)
		{
			DidTapYesEvent();
		}
	}

	void DidTapNo()
	{
		if (DidTapNoEvent != null)
		{
			DidTapNoEvent();
		}
	}
}
