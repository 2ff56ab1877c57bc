/*
 * Lists only owned coach-kind items or only supervisor cards, sorted by ViewPriority and with no
 * caution row. Which of the two it shows depends on the mode copied in Init.
 */
using UnityEngine;
using System.Linq;
using PELDETRO;
using PELDETRO.Net;

public class Screen_ItemList_Supervisor : Screen_ItemList {
	private ItemListData.Mode m_mode;

	public Screen_ItemList_Supervisor() {
	}

	/// <summary>
	/// Init must run before Start builds the list. The mode is copied once, so later ChangeMode
	/// calls do not affect this screen.
	/// </summary>
	public void Init(ItemListData listData) {
		m_mode = listData.NowMode;
	}

	protected override PELDETRO.Item[] CreateList() {
		var listItems = from i in YTSApp.SharedInstance.MyUser.ItemList.List where
			(m_mode == ItemListData.Mode.Coach && i.Category.IsKindCoach()) ||
			(m_mode == ItemListData.Mode.Supervisor && i.Category == ItemCategory.SupervisorCard)
				orderby i.ViewPriority select i;

		return listItems.ToArray();
	}

	protected override void InitListItem(GameObject listItem, PELDETRO.Item item) {
		var itemView = listItem.AddComponent<View_ListItem_ItemInfo>();
		itemView.InitForSupervisor(item);

		listItem.AddComponent<View_ListItem_SupervisorUse>().Init(item);
	}

	void DialogOpen(bool bOpened) {
		gameObject.SetActive(!bOpened);
	}

	protected override GameObject ListItemCautionPrefab {
		get { return null; }
	}
}
