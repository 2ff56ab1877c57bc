/*
 * Dialog that raises DidTapEvent on a tap and then destroys itself.
 */
using System;
using UnityEngine;


public class View_DialogTapClose : MCView
{
	public event Action DidTapEvent;

	void DidTap()
	{
		if (DidTapEvent != null)
		{
			DidTapEvent();
		}

		Destroy(gameObject);
	}
}
