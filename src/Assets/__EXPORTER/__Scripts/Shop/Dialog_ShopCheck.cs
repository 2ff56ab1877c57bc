/*
 * Builds the confirmation dialog shown before a shop exchange and reports the player's answer.
 * Init fills the item name, count, current balance and balance after paying, plus icons, effects
 * and localized captions. Each of these is chosen by whether the shop mode is YCShop; any other
 * mode gets the medal variants. Yes and No both destroy the dialog and pass true or false to the
 * callback given to Init.
 */
using UnityEngine;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// キフ交換確認ダイアログ
/// </summary>
public class Dialog_ShopCheck : MCView 
{

#region メンバー
	// アイテム表示
	public View_ShopItemIcon			ItemIcon;

	// YC 演出用
	public GameObject					YCEffectRootObj;
	// メダル 演出用
	public GameObject					MedalEffectRootObj;

	// 閉じた時の動作
	private System.Action<bool>			m_didClose = null;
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
	/// 初期化
	/// </summary>
	public void Init(ShopData commonData, ShopItemBase item, int num, System.Action<bool> didClose) {

		m_didClose = didClose;

		this.InitInternalLabel();
		this.InitInternalSprite();
		this.InitInternalSprite();

		// ソーシャルYC
		RocPlayerSync rock = (YTSApp.SharedInstance.MyUser.Info.Static);
		// メダルの個数
		var docItem = Array.Find(YTSApp.SharedInstance.MyUser.ItemList.List, i => i.UseType == ItemUseType.GainMedal);
		// Outside YC mode the balance is the Count of the first item whose UseType is GainMedal.
		// Such an item must be in the list, because Array.Find returns null when none matches.
		int Before = (commonData.NowMode == ShopData.Mode.YCShop) ? rock.Yc : docItem.Count;

		// Example: Price 30 and num 3 give 90; with Before 100, PGM_After shows 10. The result is
		// not clamped, so a shortfall would show a negative number.
		int price = item.Price * num;
		// 表示内容
		Labels["PGM_ItemName"].text		= item.Name;
		Labels["PGM_Count"].text		= num.ToString();
		Labels["PGM_Before"].text		= Before.ToString();
		Labels["PGM_After"].text		= (Before - price).ToString();
		ItemIcon.Init(commonData, item);

		// 画像
		string strIconName = (commonData.NowMode == ShopData.Mode.YCShop) ? "Item_YC_mini" : "Item_MD_mini";
		Sprites["CostIcon_mini1"].spriteName = strIconName;
		Sprites["CostIcon_mini2"].spriteName = strIconName;
		Sprites["CostIcon_mini3"].spriteName = strIconName;

		// 演出
		YCEffectRootObj.SetActive(commonData.NowMode == ShopData.Mode.YCShop);
		// Each effect root is active only for its own mode, so a mode that is neither YCShop nor
		// MedalShop shows no effect while the captions still use medal keys.
		MedalEffectRootObj.SetActive(commonData.NowMode == ShopData.Mode.MedalShop);

		// 個数系ローカライズ
		string strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_YCPRICE_SUFFIX" : "SHOP_MEDALPRICE_SUFFIX";
		// The localized suffix is a format string taking the amount as its argument; the unit
		// price and the total share the same key.
		Labels["PGM_Price"].text		= string.Format(Localization.instance[strPriceSuffix], item.Price.ToString());
		Labels["PGM_TotalPrice"].text	= string.Format(Localization.instance[strPriceSuffix], price.ToString());

		// 表示内容
		strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_CHECKDIALOG_COUNT_YC" : "SHOP_CHECKDIALOG_COUNT_MEDAL";
		Labels["PGM_LabelCount"].text			= Localization.instance[strPriceSuffix];

		strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_CHECKDIALOG_PRICE_YC" : "SHOP_CHECKDIALOG_PRICE_MEDAL";
		Labels["PGM_LabelPrice"].text			= Localization.instance[strPriceSuffix];

		strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_CHECKDIALOG_TOTALPRICE_YC" : "SHOP_CHECKDIALOG_TOTALPRICE_MEDAL";
		Labels["PGM_LabelTotalPrice"].text		= Localization.instance[strPriceSuffix];

		strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_CHECKDIALOG_USE_YC" : "SHOP_CHECKDIALOG_USE_MEDAL";
		Labels["PGM_LabelUsePt"].text			= Localization.instance[strPriceSuffix];

		// ダイアログ
		strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_CHECKDIALOG_TITLE_YC" : "SHOP_CHECKDIALOG_TITLE_MEDAL";
		Labels["PGM_WindowTitle"].text		= Localization.instance[strPriceSuffix];
		strPriceSuffix = (commonData.NowMode == ShopData.Mode.YCShop) ? "SHOP_CHECKDIALOG_LABEL_YC" : "SHOP_CHECKDIALOG_LABEL_MEDAL";
		Labels["PGM_LabelOK"].text				= Localization.instance[strPriceSuffix];
	}

	private void DidTapYes()
	{
		// Unity's Destroy is deferred until the end of the frame, so the callback below still runs
		// on a live object.
		Destroy(gameObject);
		if(null != m_didClose)
		{
			m_didClose(true);
		}
	}
	
	private void DidTapNo()
	{
		Destroy(gameObject);
		if(null != m_didClose)
		{
			m_didClose(false);
		}
	}
#endregion
}
