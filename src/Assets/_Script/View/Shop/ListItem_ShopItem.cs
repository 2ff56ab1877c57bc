/*
 * Shows one row of the YC shop and passes a buy request, with its quantity, back to the owner's
 * callback. The owner calls Init with the shared shop data, the item and the callback, and Init
 * also subscribes to player sync changes. Start waits until Init has run, then fills labels,
 * badges and button states. The buy limit is the smallest of what the balance affords, what
 * inventory caps allow and any daily or total limit. It is recomputed on each player sync, and it
 * caps the quantities offered in the number selector.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;

public class ListItem_ShopItem : MCView
{
	private const int DIALOG_ENUM_MAX = 10;
	
	public UIPanel HaveNumPanel;
	public UIPanel Count1DayPanel;
	public View_ShopItemIcon ItemIcon;
	
	private ShopData m_commonData;
	private ShopItem m_itemData;
	private int m_canBuyMaxNum;
	private System.Action<ShopItem, int> m_didTapBuy;
	
	
	protected override void OnDestroy()
	{
		// Removes the handler Init added to this static event, so a destroyed row is not called
		// back.
		RocPlayerSync.DidChangeEvent -= this.DidChangePlayerSync;

		base.OnDestroy();
	}
	
	IEnumerator Start()
	{
		// Init may run after Start begins, so the display waits until the shop data is assigned.
		while(m_commonData == null)
		{
			yield return null;
		}
		
		this.InitDisp();
	}

	public void Init(ShopData commonData, ShopItem shopItem, System.Action<ShopItem, int> didTap)
	{
		m_commonData = commonData;
		m_itemData = shopItem;
		m_didTapBuy = didTap;
		
		this.InitInternalLabel();
		this.InitInternalSprite();
		this.InitInternalButton();
		
		RocPlayerSync.DidChangeEvent += this.DidChangePlayerSync;
	}
	
	private void InitDisp()
	{
		Labels ["PGM_NameText"].text = m_itemData.Name;
		Labels ["PGM_Description"].text = m_itemData.Description;
		Labels ["PGM_Description2"].text = m_itemData.Description2;
		Labels ["PGM_Price"].text = m_itemData.Price.ToString();
		Sprites ["Sale"].enabled = m_itemData.IsSale;
		Sprites ["New"].enabled = m_itemData.IsNew;
		
		ItemIcon.Init(m_commonData, m_itemData);
		
		m_canBuyMaxNum = this.CanBuyMaxNum();
		
		// With a limit of 0 or 1 there is nothing to choose, so the quantity button stops taking
		// taps.
		if(m_canBuyMaxNum <= 1)
		{
			Buttons ["ChangeNumButton"].collider.enabled = false;
		}
		
		Labels ["PGM_BuyButtonLabel"].text = Localization.instance ["SHOP_BUTTON_6"];
		// The default label is replaced when inventory caps leave no room, and a daily or total
		// limit below can replace it again, so the last matching message wins.
		if(this.CanHaveMaxNum() == 0)
		{
			Buttons ["BuyButton"].SetEnable(false);
			Labels ["PGM_BuyButtonLabel"].text = Localization.instance ["SHOP_BUTTON_1"];
		}
		
		if(m_itemData.IsCount1Day == true)
		{
			Labels ["PGM_NotesText0"].text = string.Format(Localization.instance ["SHOP_NOTE_0"], m_itemData.Count1DayMax);
			Labels ["PGM_ItemLeft"].text = m_itemData.Count1DayNow.ToString();
			if(m_itemData.IsOver1Day  == true)
			{
				Buttons ["BuyButton"].SetEnable(false);
				Labels ["PGM_BuyButtonLabel"].text = Localization.instance ["SHOP_BUTTON_0"];
			}
		}
		else if(m_itemData.IsCountLimit == true)
		{
			Labels ["PGM_NotesText0"].text = string.Format(Localization.instance ["SHOP_NOTE_1"], m_itemData.CountLimitMax);
			Labels ["PGM_ItemLeft"].text = m_itemData.CountLimitNow.ToString();
			if(m_itemData.IsOverLimit  == true)
			{
				Buttons ["BuyButton"].SetEnable(false);
				Labels ["PGM_BuyButtonLabel"].text = Localization.instance ["SHOP_BUTTON_2"];
			}
		}
		else
		{
			Count1DayPanel.enabled = false;
		}
		
		if(m_itemData.IsVarietyItem  == true)
		{
			this.HaveNumPanel.enabled = false;
		}
		else
		{
			// Only the first gained item's held count is shown, so a non-variety item needs at
			// least one GainItemList entry.
			Labels["PGM_HaveNum"].text = YTSApp.SharedInstance.MyUser.ItemList.GetHaveCount(m_itemData.GainItemList[0].ID).ToString();
		}
		
		string limitTimeText = string.Empty;
		if(m_itemData.IsLimitedTimeItem  == true)
		{
			limitTimeText = string.Format(Localization.instance ["SHOP_NOTE_2"], PELDETRO.UnixTimeHelper.UnixTimeToDateTimeString(m_itemData.EndTime));
		}
		
		Labels ["PGM_NotesText1"].text = limitTimeText;
	}
	
	
	/// <summary>
	/// Balance divided by price gives the affordable count; for example, balance 250 and price 100
	/// give 2. A price of 0 leaves it at int.MaxValue. The count is then lowered to the inventory
	/// room and to the remaining daily and total counts.
	/// </summary>
	private int CanBuyMaxNum()
	{
		MyUserInfo user = YTSApp.SharedInstance.MyUser;
		int canBuyMaxNum = int.MaxValue;
		if(m_itemData.Price != 0)
		{
			canBuyMaxNum = user.Info.Static.Yc / m_itemData.Price;
		}
	
		int canHaveMaxNum =	this.CanHaveMaxNum();
		if(canHaveMaxNum < canBuyMaxNum)
		{
			canBuyMaxNum = canHaveMaxNum;
		}
		
		if(m_itemData.IsCount1Day == true && m_itemData.Count1DayNow < canBuyMaxNum)
		{
			canBuyMaxNum = m_itemData.Count1DayNow;
		}
		if(m_itemData.IsCountLimit == true && m_itemData.CountLimitNow < canBuyMaxNum)
		{
			canBuyMaxNum = m_itemData.CountLimitNow;
		}
		
		return canBuyMaxNum;
	}
	
	/// <summary>
	/// For each gained item, the free room is CountMax minus the held count (0 held if absent),
	/// divided by the units per purchase; the smallest result wins. For example, cap 99, 90 held
	/// and 5 per purchase give 9 / 5 = 1. An empty gain list returns int.MaxValue.
	/// </summary>
	private int CanHaveMaxNum()
	{
		int canBuyMaxNum = int.MaxValue;
		foreach(Item item in m_itemData.GainItemList)
		{
			Item findItem = System.Array.Find(YTSApp.SharedInstance.MyUser.ItemList.List, i => i.ID ==item.ID);
			int nowNum = findItem != null? findItem.Count: 0;
			int nowMax = (item.CountMax - nowNum) / item.Count;
			if(nowMax < canBuyMaxNum)
			{
				canBuyMaxNum = nowMax;
			}
		}
		
		return canBuyMaxNum;
	}
	
	
	private void DidChangePlayerSync(RocPlayerSync ro)
	{
		m_canBuyMaxNum = this.CanBuyMaxNum();
		
		bool isEventBuyButton = m_canBuyMaxNum > 1;
		Buttons ["ChangeNumButton"].collider.enabled = isEventBuyButton;
	}

	
	private void DidTapChangeNum()
	{
		int maxNum = m_canBuyMaxNum;
		if(maxNum == 0)
		{
			return;
		}
		
		// Offers 1 up to maxNum, and above ten the list becomes 1 to 10 plus maxNum itself. For
		// example, maxNum 25 gives 1, …, 10, 25, and maxNum 3 gives 1, 2, 3.
		int enumMax = maxNum > DIALOG_ENUM_MAX ? DIALOG_ENUM_MAX + 1 : maxNum;
		string[] numList = new string[enumMax];
		for(int i=0; i<enumMax-1; i++)
		{
			numList[i] = (i+1).ToString();
		}
		numList[enumMax-1] = maxNum.ToString();
		
		// The current quantity preselects its entry, or the first entry if it is absent. A
		// negative index from the selector leaves the quantity unchanged.
		int defaultNum = System.Convert.ToInt32(Labels["PGM_BuyNum"].text);
		int defaultIndex = System.Array.FindIndex(numList, i => i == defaultNum.ToString());
		defaultIndex = defaultIndex < 0 ? 0 : defaultIndex;
		string titleKey = m_commonData.NowMode == ShopData.Mode.YCShop ? "SHOP_SELECT_DIALOG_TITLE_0" : "SHOP_SELECT_DIALOG_TITLE_1";
		View_DialogStringSelector.Open(numList, Localization.instance [titleKey], (int index) =>
		{
			if(index < 0)
			{
				return;
			}
			
			Labels["PGM_BuyNum"].text = numList[index];
		}, defaultIndex);
	}
	
	private void DidTapBuy()
	{
		// The quantity is read back from the label the selector writes; Convert.ToInt32 throws if
		// that text is not a number.
		int useNum = System.Convert.ToInt32(Labels["PGM_BuyNum"].text);
		
		if(m_didTapBuy != null)
		{
			m_didTapBuy(m_itemData, useNum);
		}
	}
}
