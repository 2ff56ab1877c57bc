/*
 * A list cell that stores an item and a callback in Init. When DidTap runs it passes that item to
 * the callback, or does nothing if none was given.
 */
using System;
using UnityEngine;

public class ListItem_CardMixCoachUse : MCView
{
	private Action<PELDETRO.Item> m_didTap;
	private PELDETRO.Item m_item;

	public ListItem_CardMixCoachUse()
	{
		
	}
	
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	public void Init(PELDETRO.Item item, Action<PELDETRO.Item> didTap) {
		m_item = item;
		m_didTap = didTap;
	}

	private void DidTap()
	{
		if(m_didTap != null){
			m_didTap(m_item);
		}
	}
}
