/*
 * Builds the recover menu from three item buttons for fixed item IDs plus one cheer-point button,
 * all sharing the screen's battle data. The menu starts collapsed to zero height. Cancel and the
 * cancel button both clear the planned items and request closing.
 */
using PELDETRO;
using PELDETRO.OwnerVersus;
using UnityEngine;

public class View_ListItem_OwnerVersusBattleRecover : MCView
{
	public UIGrid ItemButtonGrid;
	public UnityEngine.GameObject ItemButtonPrefab;
	public UnityEngine.GameObject CheerItemButtonPrefab;

	private OwnerVersusBattleData m_battleData;

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	private void Update()
	{
		// Marks every child widget as changed on each frame so NGUI rebuilds them while the menu's
		// scale is animating.
		foreach(var elem in GetComponentsInChildren<UIWidget>())
		{
			elem.MarkAsChanged();
		}
	}

	public void Init(OwnerVersusBattleData data)
	{
		m_battleData = data;
		InitInternalLabel();
		InitInternalButton();
		InitDisp();

		transform.localScale = new UnityEngine.Vector3(1, 0, 1);
	}

	private void InitDisp()
	{
		// リカバリーボタン生成
		int[] ids = new int[]{
			536870921,
			536870920,
			536870919,
		};
		for (int i = 0; i < ids.Length; ++i)
		{
			var button = MCUIManager.CreateChild(ItemButtonGrid.gameObject, ItemButtonPrefab).GetComponent<View_ListItem_OwnerVersusBattleUseItem>();
			button.gameObject.name = "ListItemUseItem" + i;
			button.Init(m_battleData, ids[i]);
		}

		{
			var button = MCUIManager.CreateChild(ItemButtonGrid.gameObject, CheerItemButtonPrefab).GetComponent<View_ListItem_OwnerVersusBattleCheerItem>();
			button.Init(m_battleData);
			// Uses index ids.Length, so its name continues the ListItemUseItem numbering after the
			// item buttons.
			button.gameObject.name = "ListItemUseItem" + ids.Length;
		}

		ItemButtonGrid.Reposition();
	}

	public void Cancel()
	{
		// Unlike the cancel button, Cancel sets the collapsed scale at once before requesting
		// close.
		transform.localScale = new UnityEngine.Vector3(1, 0, 1);
		m_battleData.ClearWillUseItems();
		m_battleData.OpenCloseRecoverMenu(false);
	}

	private void DidTapShop()
	{
		YTSScreenNavigator.SharedInstance.GoToSceneShop(null, ShopData.Mode.YCShop);
	}

	private void DidTapCancel()
	{
		m_battleData.ClearWillUseItems();
		m_battleData.OpenCloseRecoverMenu(false);
	}
}
