/*
 * Lists general items: owned items that are neither supervisor nor coach cards, plus unowned
 * templates flagged by view_fix, all sorted by ViewPriority. The screen subscribes to
 * ItemList.DidChangeEvent in Awake and unsubscribes in OnDestroy, and it redraws on every change.
 * It hides itself while a row's use dialog is open.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;


public class Screen_ItemList_Item : Screen_ItemList {
	protected override GameObject ListItemCautionPrefab {
		get {
			if (m_listItemCautionPrefab == null) {
				m_listItemCautionPrefab =
					Resources.Load("_ItemList/ListItem_ItemNotis", typeof(GameObject)) as GameObject;
			}
			return m_listItemCautionPrefab;
		}
	}

	protected override void Awake() {
		base.Awake();
		ItemList.DidChangeEvent += DidChangeItemList;
	}

	protected override void OnDestroy() {
		ItemList.DidChangeEvent -= DidChangeItemList;
		base.OnDestroy();
	}

	private void DidChangeItemList(ItemList list) {
		UpdateDisp();
	}

	protected override PELDETRO.Item[] CreateList() {
		var ownList = YTSApp.SharedInstance.MyUser.ItemList.List.Where(i => i.Category != ItemCategory.SupervisorCard && !i.Category.IsKindCoach());
		// Templates with view_fix above zero and no owned item of the same ID become placeholder
		// Items, so they show even when none are owned. For example, an owned item with ID 5
		// suppresses the template whose item_template_id is 5.
		var noneOwns = from template in YTSApp.SharedInstance.ParamManager.GetParam<Tm_item_use>().items
			let idList = from i in ownList select i.ID
				where template.view_fix > 0 && !idList.Contains(template.item_template_id)
				select new PELDETRO.Item(template);

		var listItems = from i in ownList.Concat(noneOwns)
			orderby i.ViewPriority
				select i;

		return listItems.ToArray();
	}

	protected override void InitListItem(GameObject listItem, PELDETRO.Item item) {
		var itemView = listItem.AddComponent<View_ListItem_ItemInfo>();
		itemView.InitForItem(item);

		listItem.AddComponent<View_ListItem_ItemUse>().Init(item, DialogOpen);

		if (item.Category == ItemCategory.CoachCard || item.Category == ItemCategory.SupervisorCard) {
			listItem.AddComponent<View_ListItem_SupervisorUse>().Init(item);
		}
	}

	private void DialogOpen(bool bOpened) {
		gameObject.SetActive(!bOpened);
	}

	private GameObject m_listItemCautionPrefab = null;
}
