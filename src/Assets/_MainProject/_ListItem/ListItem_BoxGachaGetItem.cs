/*
 * A result entry for a non-card gain. It wires Back and Retry to the shared View_BoxGachaResult
 * and greys the Retry image when the EX gacha cannot be played; the passed item list is not read.
 */
using UnityEngine;

/// <summary>
/// コーチを獲得リスト
/// </summary>
public class ListItem_BoxGachaGetItem : MCView
{
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init (PELDETRO.Net.RocGachaGainItemList ro)
	{
		InitInternalLabel ();
		InitInternalSprite ();
		InitInternalButton ();
	
		Buttons ["Retry"].target = View_BoxGachaResult.SharedInstance.gameObject;
		Buttons ["Retry"].functionName = "DidTapRetry";
		
		Buttons ["Back"].target = View_BoxGachaResult.SharedInstance.gameObject;
		Buttons ["Back"].functionName = "DidTapBack";

		//Exガチャができない場合は、同じガチャをするボタンを暗くする
		if (!Screen_BoxGacha.SharedInstance.IsPlayGachaEX ()) {
			Sprites["RetryImage"].spriteName = "cmn_Btn_2_disable";
		}
	}
}
