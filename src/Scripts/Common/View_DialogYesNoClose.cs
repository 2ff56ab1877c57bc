/*
 * Adds a third close event to the yes/no dialog, and its Dispose override also clears that event.
 */
using System;
using UnityEngine;

public class View_DialogYesNoClose : View_DialogYesNo
{
	public event Action DidTapCloseEvent;
	
	public override void Dispose()
	{
		DidTapCloseEvent = null;
		base.Dispose();
	}

	private void DidTapClose()
	{
		if (DidTapCloseEvent != null)
		{
			DidTapCloseEvent();
		}
	}
}
