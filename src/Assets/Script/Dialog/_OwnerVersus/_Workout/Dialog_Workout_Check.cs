/*
 * Shows, before a workout, the player as they are now beside the same player after it: name,
 * level, total power, rarity and ability sprite. Init fills both sides from one WorkoutPlayerData.
 * When the workout is not allowed, it shows a different message and disables the OK button. Button
 * taps are passed on as the OK and Cancel events.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.OwnerVersus.Workout;

/// <summary>
/// ワークアウト実行前の確認ダイアログ(選手の今と、ワークアウト後のレベル・総合力を並べて見せる)
/// </summary>
public class Dialog_Workout_Check : MCView {
	
	public event Action DidTapOkEvent;
	public event Action DidTapCancelEvent;
	
	public static Dialog_Workout_Check Create(){
		GameObject obj = UnityEngine.Object.Instantiate( Resources.Load("_OwnerVersus/_Workout/Dialog_Workout_Check") as GameObject ) as GameObject;
		return obj.GetComponent<Dialog_Workout_Check>();
	}
	
	protected override void OnDestroy(){
		// The handlers are dropped on destroy, so subscribers are not held by a dead dialog.
		DidTapOkEvent = null;
		DidTapCancelEvent = null;
		base.OnDestroy();
	}
	
	/// <param name="playerData">ワークアウトする選手</param>
	/// <param name="bExecWorkout">ワークアウトできる状況か(できなければ実行ボタンを無効にする)</param>
	public void Init( WorkoutPlayerData playerData, bool bExecWorkout ){
		// The label, sprite and button lookups must be built before the dictionaries below are
		// used.
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();
		
		var now = playerData.Player;
		var after = playerData.AfterPlayer;
		
		// 今
		Labels[ "PGM_NameBefore" ].text = now.FullName;
		Labels[ "PGM_LvBefore" ].text = now.Level.ToString();
		Labels[ "PGM_PowBefore" ].text = now.TotalPower.ToString();
		Sprites[ "RarityIconBefore" ].spriteName = WorkoutHelper.RarityToIconName( now.RarityRaw );
		Sprites[ "LevelBgBefore" ].spriteName = playerData.GetNowAbilitySpriteName();
		
		// ワークアウト後
		Labels[ "PGM_NameAfter" ].text = after.FullName;
		// The level and power after the workout come from the player data itself, not from the
		// after-card.
		Labels[ "PGM_LvAfter" ].text = playerData.AfterLevel.ToString();
		Labels[ "PGM_PowAfter" ].text = playerData.AfterPower.ToString();
		Sprites[ "RarityIconAfter" ].spriteName = WorkoutHelper.RarityToIconName( after.RarityRaw );
		Sprites[ "LevelBgAfter" ].spriteName = playerData.GetAfterAbilitySpriteName();
		
		Labels[ "PGM_Message" ].text = bExecWorkout
			? string.Format( Localization.instance[ "OWNERVS_WORKOUT_CHECK_MESSAGE" ], now.FullName )
			: Localization.instance[ "OWNERVS_WORKOUT_CHECK_DISABLE" ];
		// When the workout is not allowed, the message and the disabled OK button explain why
		// nothing can be done.
		Buttons[ "OkButton" ].SetEnable( bExecWorkout );
	}
	
	private void DidTapOk(){
		if( DidTapOkEvent != null ){
			DidTapOkEvent();
		}
	}
	
	private void DidTapCancel(){
		if( DidTapCancelEvent != null ){
			DidTapCancelEvent();
		}
	}
}
