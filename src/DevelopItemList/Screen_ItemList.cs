/*
 * Base for the item list screens. UpdateDisp asks the subclass for items, clears the UIList, adds
 * an optional caution row first and then one prefab row per item, and hands each row to the
 * subclass to fill. A null or empty array shows the panel holding NoItemText instead. The row
 * prefab is loaded from Resources once and cached.
 */
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

public abstract class Screen_ItemList : MCView {
	protected GameObject m_listItemPrefab = null;
	protected GameObject ListItemPrefab {
		get {
			if (m_listItemPrefab == null) {
				m_listItemPrefab = Resources.Load("_ItemList/ListItem_Item") as GameObject;
			}
			return m_listItemPrefab;
		}
	}

	abstract protected GameObject ListItemCautionPrefab { get; }

	protected Item[] m_items;

	protected UIList List;

	protected Screen_ItemList() {
	}

	protected virtual void Awake() {
		List = gameObject.GetComponentInChildren<UIList>();
	}

	protected override void OnDestroy() {
		m_listItemPrefab = null;

		base.OnDestroy();
	}

	void Start() {
		UpdateDisp();
	}

	protected void UpdateDisp() {
		InitInternalLabel();

		// The panel is hidden first so it only reappears when the result is empty.
		UIPanel undisp = NGUITools.FindInParents<UIPanel>(Labels["NoItemText"].gameObject);
		undisp.enabled = false;

		m_items = CreateList();

		if( (m_items == null) || (m_items.Length < 1) ) {
			List.ClearItems(true);
			undisp.enabled = true;
			return;
		}

		List.ClearItems(true);

		if (ListItemCautionPrefab != null) {
			List.CreateItem(ListItemCautionPrefab);
		}

		foreach (var item in m_items) {

			var listItem = List.CreateItem(ListItemPrefab);

			InitListItem(listItem.gameObject, item);
		}

		List.Reposition(true);
	}

	abstract protected Item[] CreateList();

	abstract protected void InitListItem(GameObject listItem, Item item);
}
