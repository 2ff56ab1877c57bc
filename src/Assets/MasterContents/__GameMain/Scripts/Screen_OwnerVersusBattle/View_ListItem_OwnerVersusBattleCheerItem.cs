/*
 * A recover-menu button that spends cheer points for owner-versus points, one use per tap. It
 * takes its cost from the cheer-point item parameter table and listens to the shared battle data
 * for changes to the planned items. It redraws the before and after cheer points and the button
 * state from the planned cheer-use count.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.OwnerVersus;
using PELDETRO.Net;

public class View_ListItem_OwnerVersusBattleCheerItem : MCView
{
	public Vector3 LabelPositionUse;
	public Vector3 LabelPositionNoUse;

	private PELDETRO.OwnerVersus.OwnerVersusBattleData m_battleData;
	private PELDETRO.Item m_item;
	private Tm_cheer_point_use_item_list_list m_param;
	private int m_useCount;

	protected override void OnDestroy()
	{
		if (m_battleData != null)
		{
			m_battleData.DidChangeWillUseItemsEvent -= DidChangeWillUseItems;
		}
		base.OnDestroy();
	}

	public void Init(PELDETRO.OwnerVersus.OwnerVersusBattleData data)
	{
		m_battleData = data;
		InitInternalLabel();
		InitInternalSprite();
		InitInternalButton();

		m_battleData.DidChangeWillUseItemsEvent += DidChangeWillUseItems;

		var list = YTSApp.SharedInstance.ParamManager.GetParam<Tm_cheer_point_use_item_list>().items;
		// Picks the first parameter entry whose item template is a RecoveryOwnerVSPt item;
		// UpdateDisp reads its cost, so Init must run first.
		m_param = System.Array.Find(list, obj =>
		{
			var item = new PELDETRO.Item(obj.item_template_id);
			return item.UseType == PELDETRO.ItemUseType.RecoveryOwnerVSPt;
		});
		m_item = new PELDETRO.Item(m_param.item_template_id);

		UpdateDisp();
	}

	private void DidChangeWillUseItems(OwnerVersusBattleItemList itemList)
	{
		// m_useCount stays 0 until the first change event arrives.
		m_useCount = m_battleData.ItemList.UseCheerCount;

		UpdateDisp();
	}

	private void UpdateDisp()
	{
		var user = YTSApp.SharedInstance.MyUser;
		Labels["PGM_ItemBefore"].text = string.Format("{0}Pt", user.Info.Static.CheerPoint);
		// For example, 500 points with a cost of 100 and 2 planned uses show "500Pt" and "300Pt".
		Labels["PGM_ItemAfter"].text = string.Format("{0}Pt", user.Info.Static.CheerPoint - m_useCount * m_param.use_cheer_point);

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
		if (user.Info.Static.NumUsesCheerPoint - m_useCount <= 0)
		{
			Sprites["UseLimitIcon"].enabled = true;
			return false;
		}
		else
		{
			Sprites["UseLimitIcon"].enabled = false;
		}

        // There must be enough cheer points for one more use on top of those already planned.
        if (user.Info.Static.CheerPoint < m_param.use_cheer_point * (m_useCount + 1))
		{
			return false;
		}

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
		// Re-checked at tap time because the plan may have changed since the last redraw; on
		// failure only the button is disabled.
		var result = CheckButtonEnable();
		if (!result)
		{
			Buttons["UseButton"].SetEnable(result);
			return;
		}

		m_battleData.AddWillUseCheerPoint();
	}

}
