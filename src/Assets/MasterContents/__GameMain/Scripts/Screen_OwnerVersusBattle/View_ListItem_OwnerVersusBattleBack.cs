/*
 * Empty list-item view: Init does nothing and OnDestroy only calls the base.
 */
using UnityEngine;

public class View_ListItem_OwnerVersusBattleBack : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void Init()
	{

	}
}
