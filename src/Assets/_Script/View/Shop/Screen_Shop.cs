/*
 * Hosts the shop screen, switching between the YC shop and the medal shop and showing one page of
 * rows at a time. Init supplies the ShopData, and Start waits for it before creating the page-skip
 * control sized to the current mode's list and building the first page. Each rebuild moves the
 * list aside and locks input. It then fills the list with item rows, the page-skip row and a notes
 * row, and slides it back after a short delay. Buy taps are checked locally against balance and
 * the buy flag, then confirmed in a dialog. They are then sent to the server and followed by a
 * result dialog and another rebuild.
 */
using UnityEngine;
using System.Collections;
using PELDETRO;
using PELDETRO.Net;
using MeldavelMC.Unity.IO;

public class Screen_Shop : MCView
{	
	public UIList List;
	public GameObject YCShopListPrefab;
	public GameObject MedalShopListPrefab;
	public GameObject NotesPrefab;
	
	private ShopData m_commonData;
	private View_ListItem_PageSkip m_pageSkip;
	private Vector3 m_originalPos;
	private View_DialogSupervisorSelector m_svBuySelectDlg;
	private View_DialogSupervisorSelectorQuantity m_svBuyQuantityDlg;
	
	
	protected override void OnDestroy()
	{
		// The page-skip control is a separate object, so it is unsubscribed and destroyed together
		// with the screen.
		if(m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= this.DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		
		base.OnDestroy();
	}
	
	// Use this for initialization
	IEnumerator Start ()
	{
		Dock.SharedInstance.IsVisible = true;
		
		while(m_commonData == null)
		{
			yield return null;
		}
		
		m_pageSkip = View_ListItem_PageSkip.Create();
		// The page control is sized to whichever list the current mode shows and starts at page 0.
		int len = m_commonData.NowMode == ShopData.Mode.YCShop ? m_commonData.ShopList.Length : m_commonData.MedalShopList.Length;
		m_pageSkip.Init(len, 0);
		m_pageSkip.DidChangeEvent += this.DidChangePage;
		
		this.UpdatePage();
		Screen_Banner.Open (this.transform.Find ("_Banner"), Screen_Banner.Category.Shop, 96);

		//	はじめて時用説明表示チェック
		FirstDescriptHelper.CheckDisp( FirstDescriptType.Shop, gameObject );
	}
	
	public void Init(ShopData data)
	{
		this.InitInternalLabel();
		this.InitInternalButton();
		m_commonData = data;
	}

	private void DidChangePage(View_ListItem_PageSkip sender)
	{
		this.UpdatePage();
	}

	
	private void UpdatePage()
	{
		//画面アニメーション
		m_originalPos = List.transform.localPosition;
		// Moves the list 1000 units right while it is rebuilt; ScreenIn restores the saved
		// position and unlocks input after 0.4 seconds.
		List.transform.localPosition = new Vector3(m_originalPos.x + 1000.0f, m_originalPos.y, m_originalPos.z);
		MCUIManager.SharedInstance.LockInput = true;
		
		// The page-skip row is taken out of the list's items before clearing, so ClearItems does
		// not include it; AddListItem puts it back after the new rows.
		List.Items.Remove(m_pageSkip.GetComponent<UIListItem>());
		List.ClearItems(true);
		List.Reposition();
		// The tab for the mode already shown is disabled, leaving only the other tab active.
		Buttons ["ButtonYCShop"].SetEnable(!(m_commonData.NowMode == ShopData.Mode.YCShop));
		Buttons ["ButtonMedalShop"].SetEnable(!(m_commonData.NowMode == ShopData.Mode.MedalShop));
		
		if(m_commonData.NowMode == ShopData.Mode.YCShop)
		{
			this.CreateListYCShop();
		}
		else
		{
			this.CreateListMedalShop();
		}
		
		StartCoroutine (ScreenIn ());
	}

	IEnumerator ScreenIn()
	{
		yield return new WaitForSeconds (0.4f);

		List.transform.localPosition = m_originalPos;
		List.Reposition();
		MCUIManager.SharedInstance.LockInput = false;
	}
	
	private void CreateListYCShop()
	{
		if(YTSApp.SharedInstance.LocalData.Login.IsDummy == true)
		{
			Labels["PGM_LabelTitle"].text = Localization.instance["SHOP_TITLE_1"];
		}
		else
		{
			Labels["PGM_LabelTitle"].text = Localization.instance["SHOP_TITLE_0"];
		}

		// Rows start at the page's top index. For example, top index 10 with 10 rows on the page
		// uses ShopList[10] to ShopList[19].
		int topIndex = m_pageSkip.GetNowPageTopIndex();
		for(int i=0; i<m_pageSkip.GetNowPageItemLength(); i++)
		{
			ListItem_ShopItem item = List.CreateItem(YCShopListPrefab).gameObject.GetComponent<ListItem_ShopItem>();
			item.Init(m_commonData, m_commonData.ShopList[topIndex + i] as ShopItem, this.DidTapBuyYCShop);
		}
		m_pageSkip.AddListItem(List);
		
		
		// The note text is written on the prefab's own view before CreateItem receives it, so the
		// created row starts with that text.
		MCSimpleView noteView = NotesPrefab.GetComponent<MCSimpleView>();
		noteView.InitLabel();
		noteView.Labels["PGM_Notes"].text = Localization.instance["SHOP_NOTES_YC"];
		List.CreateItem(NotesPrefab);
	}
	
	private void CreateListMedalShop()
	{
		Labels["PGM_LabelTitle"].text = Localization.instance["SHOP_TITLE_2"];
		
		int topIndex = m_pageSkip.GetNowPageTopIndex();
		for(int i=0; i<m_pageSkip.GetNowPageItemLength(); i++)
		{
			ListItem_MedalShopItem item = List.CreateItem(MedalShopListPrefab).gameObject.GetComponent<ListItem_MedalShopItem>();
			item.Init(m_commonData, m_commonData.MedalShopList[topIndex + i] as MedalShopItem, this.DidTapBuyMedalShop);
		}
		m_pageSkip.AddListItem(List);
		
		
		
		MCSimpleView noteView = NotesPrefab.GetComponent<MCSimpleView>();
		noteView.InitLabel();
		noteView.Labels["PGM_Notes"].text = Localization.instance["SHOP_NOTES_MEDAL"];
		List.CreateItem(NotesPrefab);
	}
	
	private void DidTapBuyYCShop(ShopItem item, int count)
	{
		// The total cost is price times quantity, for example 150 × 3 = 450 YC. A balance below
		// that opens the shortage dialog and nothing is sent.
		int buyYC = item.Price * count;
		if(YTSApp.SharedInstance.MyUser.Info.Static.Yc < buyYC)
		{
			Dialog_LackOfYC dlg = Dialog_LackOfYC.Create();
			dlg.Init(Localization.instance["SHOP_DIALOG_0"], () =>
			{
			});
			return;
		}
		
		// The buy flag is checked only after the balance, so a user short of YC sees the shortage
		// message first.
		if(item.IsCanBuy == false)
		{
			View_DialogClose dlg = CommonDialogFactory.CreateSystemWithClose();
			dlg.Init(Localization.instance["SHOP_DIALOG_1"], () =>
			{
			});
			return;
		}
		
		GameObject prefab = Resources.Load("_shop/Dialog_ShopCheck") as GameObject;
		Dialog_ShopCheck checkDlg = MCUIManager.CreateChild(this.gameObject, prefab).GetComponent<Dialog_ShopCheck>();
		// Only a confirmed dialog leads to the purchase request; cancelling ends the flow.
		checkDlg.Init(m_commonData, item, count, (bool isOk) =>
		{
			if(isOk == false)
			{
				return;
			}
			
			this.CallApiBuyYCShopItem(item, count);
		});
	}

	private void CallApiBuyYCShopItem(ShopItem item, int count)
	{
		MCUIManager.SharedInstance.LockInput = true;
		
		ReqApiBuyItem req = NetCommandExtension.ToRequest(NetCommand.REQ_API_BUY_ITEM) as ReqApiBuyItem;
		req.item_template_id = item.ID;
		req.item_count = count;
		req.ConnectToServer(res =>
		{
			// Input is unlocked before any other check, so an error response or a destroyed screen
			// still releases it.
			MCUIManager.SharedInstance.LockInput = false;
			
			if(this.IsDestroyed == true || res.IsError == true)
			{
				return;
			}
			
			// If no result object has the RocBuyShop key, ro is null and the invalid-result dialog
			// is shown instead.
			RocBuyShop ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocBuyShop).Value as RocBuyShop;
			if(ro == null)
			{
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}
			
			this.PopupResultDialog(item, ro);

			// Rebuilding recreates the rows, so each one computes its labels and limits again.
			this.UpdatePage();
		});
	}

	private void DidTapBuyMedalShop(ListItem_MedalShopItem listItem, MedalShopItem item, int count)
	{
		// The medal balance is the held count of the item whose use type is GainMedal. Holding
		// none and holding too few both show the same message.
		Item medal = System.Array.Find(YTSApp.SharedInstance.MyUser.ItemList.List, i => i.UseType == ItemUseType.GainMedal);
		if(medal == null)
		{
			View_DialogClose dlg = CommonDialogFactory.CreateSystemWithClose();
			dlg.Init(Localization.instance["SHOP_DIALOG_2"], null);
			return;
		}
		
		int useMedal = item.Price * count;
		if(medal.Count < useMedal)
		{
			View_DialogClose dlg = CommonDialogFactory.CreateSystemWithClose();
			dlg.Init(Localization.instance["SHOP_DIALOG_2"], null);
			return;
		}
		
		if(item.IsCanBuy == false)
		{
			View_DialogClose dlg = CommonDialogFactory.CreateSystemWithClose();
			dlg.Init(Localization.instance["SHOP_DIALOG_3"], null);
			return;
		}
		
		Item gainItem = item.GainItemList[0];
		
		// Rows flagged IsUtilSupervisor go through three dialogs: pick the item, pick a quantity,
		// then confirm. Other rows use the ordinary confirmation dialog.
		if(listItem.IsUtilSupervisor == true)
		{
			// The first two dialogs are kept in fields so the final confirmation can destroy them
			// after the purchase request starts.
			m_svBuySelectDlg =
				View_DialogSupervisorSelector.Open(gainItem.UseType,m_commonData,
				                                   (selectItem ) => 
				{
					if(item == null || selectItem == null)
					{
						return;
					}
					// A picked item with no room left or a false buy flag ends the flow without a
					// message.
					if(selectItem.CanBuyMaxNum() == 0 || selectItem.IsCanBuy == false)
					{
						return;
					}

					m_svBuyQuantityDlg = 	View_DialogSupervisorSelectorQuantity.Open(selectItem, (choseCnt)=>
					{
							if(count < 0)
							{
								return;
							}
							// The confirmation passes back the item and count to buy, which come
							// from the picker dialogs rather than from the tapped row.
							View_DialogSuperVisorSelectorCheck.Open(selectItem, choseCnt, (decideItem , buyCnt)=>{
								//OKボタン
								//購入API
								CallApiBuyMedalShopItem(decideItem, buyCnt);
								
								//ダイアログ終了
								if(m_svBuySelectDlg != null)
								{
									Destroy(m_svBuySelectDlg.gameObject);
								}
								
								if(m_svBuyQuantityDlg != null)
								{
									Destroy(m_svBuyQuantityDlg.gameObject);
								}
								
							});
					}); 
				});
		}
		else
		{
			GameObject prefab = Resources.Load("_shop/Dialog_ShopCheck") as GameObject;
			Dialog_ShopCheck checkDlg = MCUIManager.CreateChild(this.gameObject, prefab).GetComponent<Dialog_ShopCheck>();
			checkDlg.Init(m_commonData, item, count, (bool isOk) =>
			{
				if(isOk == false)
				{
					return;
				}
				
				this.CallApiBuyMedalShopItem(item, count);
			});
		}
	}

	private void CallApiBuyMedalShopItem(MedalShopItem item, int count)
	{
		MCUIManager.SharedInstance.LockInput = true;
		
		ReqApiBuyMedalItem req = NetCommandExtension.ToRequest(NetCommand.REQ_API_BUY_MEDAL_ITEM) as ReqApiBuyMedalItem;
		req.item_template_id = item.ID;
		req.item_count = count;
		req.ConnectToServer(res =>
		{
			MCUIManager.SharedInstance.LockInput = false;
			
			if(this.IsDestroyed == true || res.IsError == true)
			{
				return;
			}
			
			// Follows the same steps as the YC purchase, but expects a RocBuyMedalShop result.
			RocBuyMedalShop ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocBuyMedalShop).Value as RocBuyMedalShop;
			if(ro == null)
			{
				YTSNetManager.DispInvalidROErrorDialog(null);
				return;
			}
			
			this.PopupResultDialog(item, ro);
			
			this.UpdatePage();
		});
	}
	
	private void PopupResultDialog(ShopItemBase item, IRocBuyShop ro)
	{
		GameObject prefab = Resources.Load("_shop/Dialog_ShopResult") as GameObject;
		Dialog_ShopResult checkDlg = MCUIManager.CreateChild(this.gameObject, prefab).GetComponent<Dialog_ShopResult>();
		checkDlg.Init(item, ro, m_commonData.NowMode);
	}

	private void DidTapYCShop()
	{
		if(m_commonData.NowMode == ShopData.Mode.YCShop)
		{
			return;
		}
		
		// Builds the new mode's list on first use. The old page control is then replaced by one
		// sized to that list, starting at page 0.
		m_commonData.ChangeShopList(ShopData.Mode.YCShop);
		
		if(m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= this.DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		
		m_pageSkip = View_ListItem_PageSkip.Create();
		m_pageSkip.Init(m_commonData.ShopList.Length, 0);
		m_pageSkip.DidChangeEvent += this.DidChangePage;
		
		this.UpdatePage();
	}

	private void DidTapMedalShop()
	{
		if(m_commonData.NowMode == ShopData.Mode.MedalShop)
		{
			return;
		}

		m_commonData.ChangeShopList(ShopData.Mode.MedalShop);
		
		if(m_pageSkip != null)
		{
			m_pageSkip.DidChangeEvent -= this.DidChangePage;
			Destroy(m_pageSkip.gameObject);
		}
		
		m_pageSkip = View_ListItem_PageSkip.Create();
		m_pageSkip.Init(m_commonData.MedalShopList.Length, 0);
		m_pageSkip.DidChangeEvent += this.DidChangePage;
		
		this.UpdatePage();
	}
}
