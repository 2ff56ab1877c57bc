/*
 * Init prepares the Labels and Buttons lookups that Screen_HomeTown then fills.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public class View_HomeTownMain : MCView
{
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
	
	public void Init()
	{
		InitInternalLabel();
		InitInternalButton();
	}
}
