/*
 * Displays one medal shop row and hands the chosen exchange count to a callback. Init stores the
 * shared shop data, the item and the callback, then subscribes to player changes. Start waits
 * until Init has run and then fills the row once through InitDisp. InitDisp decides the buy
 * button's state through a chain of checks in which later checks overwrite earlier captions. Items
 * matching IsUtilSupervisor are judged by the shop's supervisor lists rather than their own
 * counters. DidTapChangeNum edits the count label, and DidTapBuy reads that label back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// メダルショップリストアイイテム
/// </summary>
public class ListItem_MedalShopItem : MCView 
{

#region メンバー
	// 価格
	public UIPanel				HaveNumPanel;
	// 1日y個数
	public UIPanel				Count1DayPanel;
	// 購入個数
	public UIPanel				BuyNumPanel;

	// アイテム表示
	public View_ShopItemIcon	ItemIcon;

	private ShopData			m_commonData;

	// 表示対象
	private PELDETRO.MedalShopItem	m_itemData = null;
	// 交換したときの動作
	private System.Action<ListItem_MedalShopItem, PELDETRO.MedalShopItem, int>	m_didTapExchange = null;

	//定数
	private const int DIALOG_ENUM_MAX = 10;
	/// <summary>
	/// Compared with the first gained item's Value1 in the supervisor properties below.
	/// </summary>
	private const int ITEM_VALUE1_UTIL_SV = 99;
#endregion

#region 属性
#endregion

#region Unity Methods
	protected override void OnDestroy()
	{
		// Pairs with the subscription in Init so the static event stops calling into this row.
		RocPlayerSync.DidChangeEvent -= this.DidChangePlayerSync;

		base.OnDestroy();
	}
	

	// 一度だけ呼ばれる
	private IEnumerator Start()
	{
		// Polls once per frame, so Init may come before or after Start; if Init never runs, the
		// row is never filled.
		while (this.m_commonData == null)
		{
			yield return null;
		}

		this.InitDisp();
	}
#endregion

#region メソッド
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init(ShopData commonData, PELDETRO.MedalShopItem shopItem, System.Action<ListItem_MedalShopItem, PELDETRO.MedalShopItem, int> didTap) {

		m_commonData = commonData;

		// 共通メンバーを設定
		m_itemData = shopItem;
		m_didTapExchange = didTap;

		this.InitInternalLabel();
		this.InitInternalSprite();
		this.InitInternalButton();

		RocPlayerSync.DidChangeEvent += this.DidChangePlayerSync;
	}

	//================== private 総合的な処理 =====================
	/// <summary>
	/// 表示処理
	/// </summary>
	private void InitDisp() {
		Labels["PGM_NameText"].text							= m_itemData.Name;
		Labels["PGM_Description"].text						= m_itemData.Description;
		Labels["PGM_Price"].text							= m_itemData.Price.ToString();

		// お勧め
		Sprites["Sale"].enabled								= m_itemData.IsSale;
		Sprites["New"].enabled								= m_itemData.IsNew;

		ItemIcon.Init(m_commonData, m_itemData);

		// カゴに入れるを有効無効
		if (IsUtilSupervisor == true)
		{
			this.BuyNumPanel.gameObject.SetActive(false);
		}
		else if (m_itemData.CanBuyMaxNum() <= 1)
		{
			// Rows whose maximum is 0 or 1 lose the count button's collider; DidChangePlayerSync
			// later recomputes it from CanBuyMaxNum.
			Buttons["ChangeNumButton"].collider.enabled = false;
		}

		// 購入ボタン
		Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_7"];
		// None of the checks re-enable the button, and the last failing check sets the caption. An
		// item outside its league level that is also over its daily limit ends up showing
		// SHOP_BUTTON_3.
		if ((IsUtilSupervisor == true && IsCantHaveSupervisor == false) || m_itemData.CanHaveMaxNum() == 0)
		{
			Buttons["BuyButton"].SetEnable(false);
			Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_1"];
		}
		if (m_itemData.IsDuringLeagueLv == false)
		{
			Buttons["BuyButton"].SetEnable(false);
			Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_5"];
		}

		if (IsUtilSupervisor == true)
		{
			// Supervisor items hide the per-day panel and show "-" for notes. They are disabled
			// only when every entry in the matching supervisor list is over its limit.
			this.Count1DayPanel.enabled = false;
			Labels["PGM_NotesText0"].text						= "-";
			if (IsOver1DaySupervisor == true)
			{
				Buttons["BuyButton"].SetEnable(false);
				Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_3"];
			}
			else if (IsOverLimitSupervisor == true)
			{
				Buttons["BuyButton"].SetEnable(false);
				Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_4"];
			}
		}
		else if (m_itemData.IsCount1Day == true)
		{
			// A daily limit takes precedence, so an item with both a daily and a total limit shows
			// only the daily one.
			Labels["PGM_NotesText0"].text						= string.Format(Localization.instance["SHOP_NOTE_0"], m_itemData.Count1DayMax);
			Labels["PGM_ItemLeft"].text							= m_itemData.Count1DayNow.ToString();
			if (m_itemData.IsOver1Day == true)
			{
				Buttons["BuyButton"].SetEnable(false);
				Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_3"];
			}
		}
		else if (m_itemData.IsCountLimit == true)
		{
			Labels["PGM_NotesText0"].text						= string.Format(Localization.instance["SHOP_NOTE_1"], m_itemData.CountLimitMax);
			Labels["PGM_ItemLeft"].text							= m_itemData.CountLimitNow.ToString();
			if (m_itemData.IsOverLimit == true)
			{
				Buttons["BuyButton"].SetEnable(false);
				Labels["PGM_BuyButtonLabel"].text = Localization.instance["SHOP_BUTTON_4"];
			}
		}
		else
		{
			// 両方無い場合はパネルごと無効化する
			this.Count1DayPanel.enabled = false;
		}

		// 持ってる数
		if (IsUtilSupervisor == true)
		{
			Labels["PGM_HaveNum"].text = "-";
		}
		else if (m_itemData.IsVarietyItem == false)
		{
			// For a single-item product, gacha tickets are counted through the ticket count;
			// anything else is counted by item ID.
			PELDETRO.Item item = m_itemData.GainItemList[0];
			if (item.UseType.IsGachaTicket())
			{
				Labels["PGM_HaveNum"].text = YTSApp.SharedInstance.MyUser.GetNowTicketCount(item.UseType.ToGachaChicket()).ToString();
			}
			else
			{
				Labels["PGM_HaveNum"].text = YTSApp.SharedInstance.MyUser.ItemList.GetHaveCount(item.ID).ToString();
			}
		}
		else
		{
			// 存在しない場合は無効化する
			this.HaveNumPanel.enabled = false;
		}

		// 終了時間付きの警告文
		string warningMessage = string.Empty;
		if (m_itemData.IsLimitedTimeItem == true)
		{
			// Items without an end time get an empty string, which clears any previous warning.
			warningMessage = string.Format(Localization.instance["SHOP_NOTE_2"], m_itemData.EndTime.UnixTimeToDateTimeString());
		}
		Labels["PGM_NotesText1"].text						= warningMessage;
		
	}
	
	void DidChangePlayerSync(RocPlayerSync ro)
	{
		// カゴに入れるボタンの有効化
		Buttons["ChangeNumButton"].collider.enabled = m_itemData.CanBuyMaxNum() > 1;
	}


	// ========================= 公開処理 =========================

	private void DidTapChangeNum()
	{
		int maxNum = m_itemData.CanBuyMaxNum();
		if (maxNum == 0)
			return;
	
		// With maxNum 4 the list is "1" to "4". With 25 it is "1" to "10" followed by "25", so
		// large maxima offer ten small counts plus the maximum.
		int length = maxNum > DIALOG_ENUM_MAX ? DIALOG_ENUM_MAX + 1 : maxNum;
		string[] numList = new string[length];
		for (int i = 0; i < length - 1; i++)
		{
			numList[i] = (i + 1).ToString();
		}
		numList[length - 1] = maxNum.ToString();
		

		// The label must hold an integer for Convert.ToInt32. Its text is preselected if it
		// appears in the list, otherwise the first entry is.
		var	defaultNum = Convert.ToInt32( Labels["PGM_BuyNum"].text);
		var defaultIndex = Array.FindIndex( numList, (i) => i == defaultNum.ToString());
		defaultIndex = defaultIndex < 0 ? 0 : defaultIndex;
		

		View_DialogStringSelector.Open(numList, Localization.instance["SHOP_SELECT_DIALOG_TITLE_1"], (index) =>
		{
			// A negative index means the selector was dismissed, and the label keeps its value.
			if (index < 0)
			{
				return;
			}

			Labels["PGM_BuyNum"].text = numList[index];
		}, defaultIndex);
	}
	
	/// <summary>
	/// 交換
	/// </summary>
	private void DidTapBuy()
	{
		int num = Convert.ToInt32(Labels["PGM_BuyNum"].text);
		
		if(IsUtilSupervisor == true)
		{
			// Supervisor items ignore the count label and always exchange one.
			num = 1;
		}

		if(m_didTapExchange != null)
		{
			m_didTapExchange(this, m_itemData, num);
		}
	}



	//================== private 秘書に関する処理 =====================
	public bool IsUtilSupervisor
	{
		get
		{
			var item = m_itemData.GainItemList[0];

			// True when the first gained item is CardNormalEve or CardSpEvo and its Value1 equals
			// ITEM_VALUE1_UTIL_SV.
			bool isUtilSupervisorN = (item.UseType == ItemUseType.CardNormalEve)
				&& (item.Value1 == ITEM_VALUE1_UTIL_SV );
			bool isUtilSupervisorR = (item.UseType == ItemUseType.CardSpEvo)
				&& (item.Value1 == ITEM_VALUE1_UTIL_SV );
			return isUtilSupervisorN || isUtilSupervisorR;
		}


	}
	bool IsCantHaveSupervisor
	{
		get
		{
			var item = m_itemData.GainItemList[0];

			// The N list is used only for a matching CardNormalEve; every other item uses the R
			// list. The result is true if any entry can still be held, and false for an empty
			// list.
			bool isN = (item.UseType == ItemUseType.CardNormalEve);
			bool isUtilSupervisor = isN && (item.Value1 == ITEM_VALUE1_UTIL_SV );
			if (isUtilSupervisor)
			{
				foreach (var val in m_commonData.SupervisorListN)
				{
					if (val.CanHaveMaxNum() != 0)
					{
						return true;
					}
				}
			}
			else
			{
				foreach (var val in m_commonData.SupervisorListR)
				{
					if (val.CanHaveMaxNum() != 0)
					{
						return true;
					}
				}
			}
			return false;
		}
	}

	bool IsOver1DaySupervisor
	{
		get
		{
			var item = m_itemData.GainItemList[0];
			bool isN = (item.UseType == ItemUseType.CardNormalEve);
			bool isUtilSupervisor = isN && (item.Value1 == ITEM_VALUE1_UTIL_SV );

			// True only when every entry in the chosen list is over its daily limit; an empty list
			// also yields true.
			if (isUtilSupervisor)
			{
				foreach (var val in m_commonData.SupervisorListN)
				{
					if (val.IsOver1Day == false)
					{
						return false;
					}
				}
			}
			else
			{
				foreach (var val in m_commonData.SupervisorListR)
				{
					if (val.IsOver1Day == false)
					{
						return false;
					}
				}
			}

			return true;

		}
	}
	bool IsOverLimitSupervisor
	{
		get
		{
			var item = m_itemData.GainItemList[0];
			bool isN = (item.UseType == ItemUseType.CardNormalEve);
			bool isUtilSupervisor = isN && (item.Value1 == ITEM_VALUE1_UTIL_SV );

			// Same rule as IsOver1DaySupervisor, applied to the total limit.
			if (isUtilSupervisor)
			{
				foreach (var val in m_commonData.SupervisorListN)
				{
					if (val.IsOverLimit == false)
					{
						return false;
					}
				}
			}
			else
			{
				foreach (var val in m_commonData.SupervisorListR)
				{
					if (val.IsOverLimit == false)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
#endregion
}
