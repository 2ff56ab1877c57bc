/*
 * Forwards a tap on a filter list item to DidTapDelegate with the item's GameObject, one frame
 * after the tap.
 */
using System;
using System.Collections;
using UnityEngine;

public class View_ListItem_CardFilter : MonoBehaviour
{
	public object Type;

	public UILabel ItemName;

	public Action<GameObject> DidTapDelegate;

	private void DidTap()
	{
		base.StartCoroutine(this.DidTapFunc());
	}

	private IEnumerator DidTapFunc()
	{
		yield return null;
		if (this.DidTapDelegate != null)
		{
			this.DidTapDelegate(base.gameObject);
		}
		yield break;
	}
}
