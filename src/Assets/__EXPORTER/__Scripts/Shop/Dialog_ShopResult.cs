/*
 * Shows the result after a shop exchange, with two ways to fill it. Init works from the server's
 * purchase response, rebuilding the old balance as now plus used. InitNotUsedResultObject works
 * from the local user state and price times count. Both set up an optional return button whose
 * target scene (raid, owner versus or item list) depends on the UseType of the first gained item.
 * When no target applies, the return button is hidden and the close button is moved instead.
 * DidTapReturn runs whichever navigation delegate was stored, and a successful navigation closes
 * the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;
/// <summary>
/// キフ交換結果ダイアログ
/// </summary>
public class Dialog_ShopResult : MCView 
{
#region メンバー
	// YC 演出用
	public GameObject					YCEffectRootObj;
	// メダル 演出用
	public GameObject					MedalEffectRootObj;

	private System.Action				m_didTapReturnDelegate = null;
#endregion

#region 属性
#endregion

#region Unity Methods
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
#endregion

#region メソッド
	/// <summary>
	/// レアリティアップ交換使用後の表示
	/// </summary>
	public void Init(ShopItemBase item, IRocBuyShop ro, ShopData.Mode mode) {
		this.InitInternalLabel();
		this.InitInternalButton();
		this.InitInternalSprite();

		// socialYCの数
		int socialYCNum = ro.NowPointFromInterface + ro.UsePointFromInterface;

		Sprites["CostIcon_mini"].spriteName = (mode == ShopData.Mode.YCShop) ? "Item_YC_mini" : "Item_MD_mini";

		// 演出
		YCEffectRootObj.SetActive(mode == ShopData.Mode.YCShop);
		MedalEffectRootObj.SetActive(mode == ShopData.Mode.MedalShop);

		string strPriceSuffix	= (mode == ShopData.Mode.YCShop) ? "SHOP_YCPRICE_SUFFIX" : "SHOP_MEDALPRICE_SUFFIX";
		// 表示内容
		Labels["PGM_ItemName"].text = item.Name;
		Labels["PGM_Price_Befor"].text = string.Format(Localization.instance[strPriceSuffix], socialYCNum.ToString());
		Labels["PGM_Price_After"].text = string.Format(Localization.instance[strPriceSuffix], ro.NowPointFromInterface.ToString());

		strPriceSuffix = (mode == ShopData.Mode.YCShop) ? "SHOP_DIALOG_LABEL_YC" : "SHOP_DIALOG_LABEL_MEDAL";
		Labels["PGM_Label_Price"].text = Localization.instance[strPriceSuffix];
		strPriceSuffix = (mode == ShopData.Mode.YCShop) ? "SHOP_DIALOG_RESULT_YC" : "SHOP_DIALOG_RESULT_MEDAL";
		Labels["PGM_Label_Result"].text = Localization.instance[strPriceSuffix];

		// ダイアログ
		strPriceSuffix = (mode == ShopData.Mode.YCShop) ? "SHOP_DIALOG_TITLE_YC" : "SHOP_DIALOG_TITLE_MEDAL";
		Labels["PGM_WindowTitle"].text = Localization.instance[strPriceSuffix];


		// 移動系
		PELDETRO.Item furusatoItem = item.GainItemList[0];
		// A return button appears only for a non-variety item whose first gain recovers one of
		// three point types. Each branch sets the caption and the delegate DidTapReturn will run.
		if (!item.IsVarietyItem && furusatoItem.UseType == ItemUseType.RecoveryGamePt)
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(true);
			this.Labels["PGM_Return"].text = Localization.instance["ITEMUSE_BUTTON_RAID"];
			this.m_didTapReturnDelegate = this.DidTapRaid;
		}
		else if (!item.IsVarietyItem && furusatoItem.UseType == ItemUseType.RecoveryOwnerVSPt)
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(true);
			this.Labels["PGM_Return"].text = Localization.instance["ITEMUSE_BUTTON_OWNERVS"];
			this.m_didTapReturnDelegate = this.DidTapOwnerVS;
		}
		else if (!item.IsVarietyItem && furusatoItem.UseType == ItemUseType.RecoveryActionPt)
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(true);
			this.Labels["PGM_Return"].text = Localization.instance["ITEMUSE_BUTTON_ITEMLIST"];
			this.m_didTapReturnDelegate = this.DidTapItemList;
		}
		else
		{
			// With no return target, the close button is shifted to x = 12. localPosition is a
			// struct copy, so it must be written back for the move to take effect; y and z are
			// kept.
			this.Buttons["ReturnButton"].gameObject.SetActive(false);
			var pos = this.Buttons["CloseButton"].transform.localPosition;
			pos.x = 12;
			this.Buttons["CloseButton"].transform.localPosition = pos;
		}
	}
	
	/// <summary>
	/// 交換可能回数を使い切った場合の表示
	/// </summary>
	public void InitNotUsedResultObject(PELDETRO.Item[] items, string productName, int price, int count, ShopData.Mode mode) {
		this.InitInternalLabel();
		this.InitInternalButton();
		this.InitInternalSprite();

		string strPriceSuffix;

		// items must be non-empty, since its first element decides the return target.
		PELDETRO.Item furusatoItem = items[0];

		// ダイアログ
		strPriceSuffix = (mode == ShopData.Mode.YCShop) ? "SHOP_DIALOG_TITLE_YC" : "SHOP_DIALOG_TITLE_MEDAL";
		Labels["PGM_WindowTitle"].text = Localization.instance[strPriceSuffix];


		Labels["PGM_ItemName"].text = productName;
		Sprites["CostIcon_mini"].spriteName = (mode == ShopData.Mode.YCShop) ? "Item_YC_mini" : "Item_MD_mini";


		// 演出
		YCEffectRootObj.SetActive(mode == ShopData.Mode.YCShop);
		MedalEffectRootObj.SetActive(mode == ShopData.Mode.MedalShop);

		// 表示内容
		strPriceSuffix = (mode == ShopData.Mode.YCShop) ? "SHOP_DIALOG_LABEL_YC" : "SHOP_DIALOG_LABEL_MEDAL";
		Labels["PGM_Label_Price"].text = Localization.instance[strPriceSuffix];
		strPriceSuffix = (mode == ShopData.Mode.YCShop) ? "SHOP_YCPRICE_SUFFIX" : "SHOP_MEDALPRICE_SUFFIX";

		MyUserInfo user = YTSApp.SharedInstance.MyUser;
		var docItem = Array.Find(user.ItemList.List, i => i.UseType == ItemUseType.GainMedal);
		// Same balance source as the check dialog: YC from the user's static info, otherwise the
		// Count of the first GainMedal item.
		int before = (mode == ShopData.Mode.YCShop) ? user.Info.Static.Yc : docItem.Count;

		Labels["PGM_Before"].text = string.Format(Localization.instance[strPriceSuffix], before.ToString());
		// Computed locally, not from a server response: before 500, price 50 and count 3 show 350.
		Labels["PGM_After"].text = string.Format(Localization.instance[strPriceSuffix], (before - price * count).ToString());

		// Here a purchase granting two or more items hides the return button, standing in for the
		// IsVarietyItem test used in Init.
		var isMulti = items.Length >= 2;

		// 移動系
		if (!isMulti && furusatoItem.UseType == ItemUseType.RecoveryGamePt)
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(true);
			this.Labels["PGM_Return"].text = Localization.instance["ITEMUSE_BUTTON_RAID"];
			this.m_didTapReturnDelegate = this.DidTapRaid;
		}
		else if (!isMulti && furusatoItem.UseType == ItemUseType.RecoveryOwnerVSPt)
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(true);
			this.Labels["PGM_Return"].text = Localization.instance["ITEMUSE_BUTTON_OWNERVS"];
			this.m_didTapReturnDelegate = this.DidTapOwnerVS;
		}
		else if (!isMulti && furusatoItem.UseType == ItemUseType.RecoveryActionPt)
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(true);
			this.Labels["PGM_Return"].text = Localization.instance["ITEMUSE_BUTTON_ITEMLIST"];
			this.m_didTapReturnDelegate = this.DidTapItemList;
		}
		else
		{
			this.Buttons["ReturnButton"].gameObject.SetActive(false);
			var pos = this.Buttons["CloseButton"].transform.localPosition;
			pos.x = 12;
			this.Buttons["CloseButton"].transform.localPosition = pos;
		}
	}

	/// <summary>
	/// 閉じる処理
	/// </summary>
	private void CloseProc()
	{
		Destroy(gameObject);
	}
	
	/// <summary>
	/// 閉じるボタン
	/// </summary>
	private void DidTapClose()
	{
		CloseProc();
	}

	/// <summary>
	/// 移動ボタン
	/// </summary>
	private void DidTapReturn()
	{
		// The delegate is null when the fallback branch ran, so a tap then does nothing.
		if (this.m_didTapReturnDelegate == null)
		{
			return;
		}
		this.m_didTapReturnDelegate();
	}
	
	private void DidTapRaid()
	{
		// Buttons are disabled during scene navigation to block repeated taps. The callback may
		// arrive after the dialog is gone, hence the IsDestroyed check. On failure the buttons
		// come back and the dialog stays open; on success it closes.
		this.IsEnableButton = false;
		YTSScreenNavigator.SharedInstance.GoToSceneRaid((bSuccess) =>
		{
			if (this.IsDestroyed) { return; }
			if (bSuccess == false)
			{
				this.IsEnableButton = true;
				return;
			}
			
			// 閉じる
			this.CloseProc();
		});
	}
	
	private void DidTapOwnerVS()
	{
		this.IsEnableButton = false;
		// Same pattern as the raid navigation, opening Owner Versus at its Top mode.
		YTSScreenNavigator.SharedInstance.GoToSceneOwnerVersus((bSuccess) =>
		{
			if (this.IsDestroyed) { return; }
			if (bSuccess == false)
			{
				this.IsEnableButton = true;
				return;
			}
			
			// 閉じる
			this.CloseProc();
		}, PELDETRO.OwnerVersus.OwnerVersusScreen.Mode.Top);
	}
	
	private void DidTapItemList()
	{
		this.IsEnableButton = false;
		// Same pattern again, navigating to the item list scene.
		YTSScreenNavigator.SharedInstance.GoToSceneItemList((bSuccess) =>
		{
			if (this.IsDestroyed) { return; }
			if (bSuccess == false)
			{
				this.IsEnableButton = true;
				return;
			}
			
			// 閉じる
			this.CloseProc();
		});
	}
#endregion
}
