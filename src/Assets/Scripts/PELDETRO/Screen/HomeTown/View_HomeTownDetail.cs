/*
 * Marks a hometown detail view; its Init sets nothing up.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_HomeTownDetail : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init()
	{
	}
}
