/*
 * Top-screen list item that holds a league switch. Init sets the switch's starting side from the
 * current league and adds the caller's handler to the switch's change event. OnDestroy removes
 * that same handler again.
 */
using System;
using UnityEngine;

using PELDETRO.Pennant;

/// <summary>
/// ペナントトップ画面で使用するリストアイテム
/// </summary>
public class ListItem_Pennant_TournamentTop : MCView
{
	public UISwitch			leagueSwitch;

	private	Action<UISwitch>	didSwitch;

	protected override void OnDestroy()
	{
		this.leagueSwitch.DidChangeEvent -= this.didSwitch;
		
		base.OnDestroy();
	}
	
	public void Init(PennantLeague nowLeague, Action<UISwitch> didSwitch)
	{
		this.InitInternalLabel();
		this.InitInternalButton();
		this.InitInternalSprite();
		
		// For league A the switch is moved at once to its first UISwitchObject child; any other
		// league leaves the prefab's starting position.
		if (nowLeague == PennantLeague.A)
			this.leagueSwitch.SwitchImmediately(
				this.leagueSwitch.GetComponentInChildren<UISwitchObject>().gameObject);
		
		// 切り替え時のイベント追加
		this.didSwitch	= didSwitch;
		// The handler is kept in didSwitch so that OnDestroy can remove exactly this delegate.
		this.leagueSwitch.DidChangeEvent += this.didSwitch;
	}
}
