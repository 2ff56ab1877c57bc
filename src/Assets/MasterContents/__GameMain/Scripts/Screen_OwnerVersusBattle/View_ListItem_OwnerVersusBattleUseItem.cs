/*
 * A recover-menu button for one recovery item ID. It counts how many entries with that ID sit in
 * the shared battle data's planned list and shows the owned count before and after those uses. The
 * button is enabled only if one more use passes the daily-limit, stock, point-cap and Value0
 * checks. A tap re-checks and then adds the item to the plan.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.OwnerVersus;

public class View_ListItem_OwnerVersusBattleUseItem : MCView
{
	public Vector3 LabelPositionUse;
	public Vector3 LabelPositionNoUse;

	private OwnerVersusBattleData m_battleData;
	private OwnerVersusRecoverItem m_item;
	private int m_useCount;

	protected override void OnDestroy()
	{
		if (m_battleData != null)
		{
			m_battleData.DidChangeWillUseItemsEvent -= DidChangeWillUseItems;
		}
		base.OnDestroy();
	}

	public void Init(OwnerVersusBattleData data, int itemId)
	{
		m_battleData = data;
		m_item = new OwnerVersusRecoverItem(itemId);
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		m_battleData.DidChangeWillUseItemsEvent += DidChangeWillUseItems;
		
		UpdateDisp();
	}

	private void DidChangeWillUseItems(OwnerVersusBattleItemList itemList)
	{
		// Counts duplicate entries too: two queued entries with this ID give 2.
		m_useCount = itemList.ItemList.FindAll(i => i.ID == m_item.ID).Count;

		UpdateDisp();
	}

	private void UpdateDisp()
	{
		// リカバリーアイテム情報取得
		var itemHaveCount = YTSApp.SharedInstance.MyUser.ItemList.GetHaveCount(m_item.ID);
		Labels["PGM_ItemName"].text = m_item.Name;
		Sprites["ItemIcon"].spriteName = m_item.SpriteName;
		Labels["PGM_ItemBefore"].text = string.Format(Localization.instance["COMMON_NUM"], itemHaveCount);
		Labels["PGM_ItemAfter"].text = string.Format(Localization.instance["COMMON_NUM"], itemHaveCount - m_useCount);

		var enable = (m_useCount != 0);
		Sprites["UseItemAllow"].enabled = enable;
		Labels["PGM_ItemAfter"].enabled = enable;
		Labels["PGM_ItemBefore"].transform.localPosition = enable ? LabelPositionUse : LabelPositionNoUse;

		bool bButtonEnable = CheckButtonEnable();
		Buttons["UseButton"].SetEnable(bButtonEnable);
		Color color = bButtonEnable ? Color.black : Color.white;
		Labels["PGM_ItemBefore"].color = color;
		Labels["PGM_ItemAfter"].color = color;
	}

	private bool CheckButtonEnable()
	{
		var user = YTSApp.SharedInstance.MyUser;

		int will = m_battleData.ItemList.GetWillRecoveryOwnerVsPoint();
		int nowValue = user.Info.Static.OwnerVsPointForDisplay + will;
		if (nowValue > user.Info.Static.MaxOwnerVsPointForDisplay)
		{
			nowValue = user.Info.Static.MaxOwnerVsPointForDisplay;
		}

		// 1日の使用制限
		Item item = System.Array.Find(user.ItemList.List, i => i.ID == m_item.ID);
		// Applies only to an owned item with a daily limit: a limit of 3, 2 uses today and 1
		// planned gives 3 < 4, so the button is blocked.
		if (item != null &&
			item.IsHaveOneDayLimit &&
			item.OneDayLimitCount < item.TodayUseCount + m_useCount + 1)
		{
			Sprites["UseLimitIcon"].enabled = true;
			return false;
		}
		else
		{
			Sprites["UseLimitIcon"].enabled = false;
		}

		// One more must be owned beyond those planned: 2 owned with 2 planned blocks the button.
		if (user.ItemList.GetHaveCount(m_item.ID) < m_useCount + 1)
		{
			return false;
		}

		// Blocked once planned recovery already fills the points to the displayed maximum.
		if (nowValue == user.Info.Static.MaxOwnerVsPointForDisplay)
		{
			return false;
		}
		if (m_item.Value0 == 300 && will > 0)
		{
			return false;
		}

		return true;
	}

	private void DidTap()
	{
		var result = CheckButtonEnable();
		if (!result)
		{
			Buttons["UseButton"].SetEnable(result);
			return;
		}

		m_battleData.AddWillUseItem(m_item);
	}
}
