/*
 * Shows the card gained from a box gacha draw with its number, name, rarity and a card detail
 * view. Its Back and Retry buttons call methods on the shared View_BoxGachaResult.
 */
using UnityEngine;
using PELDETRO;

/// <summary>
/// 獲得カードを表示
/// </summary>
public class ListItem_BoxGachaGetCard : MCView
{

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="ro">獲得アイテム一覧.</param>
	public void Init (PELDETRO.Net.RocGachaGainItemList ro)
	{
		InitInternalLabel ();
		InitInternalSprite ();
		InitInternalButton ();
		
		//現状獲得できるカードの数は１枚だけなのでTotalCardList[0]で固定
		var own = ro.TotalCardList [0];
		Labels ["PGM_BackNo"].text = own.PlayerNumber;
		Labels ["PGM_PlayerName"].text = own.FullName;
		Labels["PGM_GetRarity"].text = string.Format ("({0})", own.Rarity.GetFullName ());
		
		Buttons["Back"].target = View_BoxGachaResult.SharedInstance.gameObject;
		Buttons["Back"].functionName = "DidTapBack";
		
		Buttons ["Retry"].target = View_BoxGachaResult.SharedInstance.gameObject;
		Buttons ["Retry"].functionName = "DidTapRetry";

		// Only the Retry image is greyed out; the button's target and method stay set.
		if (!Screen_BoxGacha.SharedInstance.IsPlayGachaEX ()) {
			Sprites["RetryImage"].spriteName = "cmn_Btn_2_disable";
		}
		InitListItemCard (ro.TotalCardList [0]);
	}
	
	/// <summary>
	/// カードの更新
	/// </summary>
	/// <param name="card">Card.</param>
	private void InitListItemCard (PELDETRO.OwnPlayerCard card)
	{
		var obj = View_CardDetail.Create (card);
		// The detail view is parented under the CardSet child, which the prefab must contain.
		transform.Find ("CardSet").gameObject.AddChild (obj.gameObject);
	}
}
