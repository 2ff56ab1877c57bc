/*
 * Builds and drives the top screen of a step-up gacha: a scrolling list of rows for the current
 * gacha data, plus a banner strip. Init must run once. It subscribes to screenData's
 * ChangeGachaEvent and to the net manager's connect event, and OnDestroy removes both
 * subscriptions. Each gacha change clears the list, plays a start effect, and then rebuilds every
 * row. The screen is hidden by moving it off-screen (ScreenOut) and shown by restoring the
 * position captured in Awake (ScreenIn). For box gachas, the stock rows are kept in stockList so
 * they can be collapsed and expanded together, and a supply row starts the restock flow.
 */
using System.Collections.Generic;
using UnityEngine;
using PELDETRO.Net;


namespace PELDETRO.StepUpGacha
{
	public class Screen_StepUpGacha_Top : MCView
	{
		public UIList BodyList;
		public View_StepUpGacha_Banner ViewBanner;
		public GameObject GoStockButton;

		public void Init(StepUpGachaScreen screenData)
		{
			// Keeps the screen hidden until the first ChangeGachaEvent has rebuilt the list and
			// called ScreenIn.
			ScreenOut();
			InitInternalButton();
			InitInternalSprite();

			this.screenData = screenData;
			// The list is only rebuilt from this event, so the body stays empty until screenData
			// raises it.
			this.screenData.ChangeGachaEvent += UpdateBodyList;

			stockList = new List<GameObject>();

			// Whenever any net command starts, banner downloads tagged by View_Banner are
			// cancelled.
			YTSNetManager.SharedInstance.WillConnectStartNetCommandEvent += WillConnectStartNetCommand;

			// The HUD may be absent, so this can be null; SetActiveHUD checks for that.
			viewHUD = GameObject.FindObjectOfType(typeof(View_StepUpGacha_HUD)) as View_StepUpGacha_HUD;

			ViewBanner.Init(this.screenData);
			ViewBanner.DidTapLineUpDelegate = OpenLineUp;
		}

		protected override void OnDestroy()
		{
			if (YTSNetManager.SharedInstance != null)
			{
				YTSNetManager.SharedInstance.WillConnectStartNetCommandEvent -= WillConnectStartNetCommand;
			}
			if (screenData != null)
			{
				screenData.ChangeGachaEvent -= UpdateBodyList;
			}
			
			base.OnDestroy();
		}

		private void WillConnectStartNetCommand(PELDETRO.Net.NetRequest req)
		{
			View_Banner.StopLoadAll();
		}

		private void UpdateBodyList(StepUpGachaData data)
		{
			// Hides the screen before clearing so the empty list is never shown. The rebuild
			// happens in the effect's callback, with input locked while rows are created.
			ScreenOut();

			ClearBody(data);

			View_StepUpGacha_EffectStart.Open(data, () => {
				MCUIManager.SharedInstance.LockInput = true;

				InitBody(data);
				ScreenIn();

				MCUIManager.SharedInstance.LockInput = false;
			});
		}

		private void UpdateBodyListSimple(StepUpGachaData data)
		{
			// Same rebuild as UpdateBodyList, but with no start effect and no hide/show. It is
			// used after a restock, where the screen is already visible.
			MCUIManager.SharedInstance.LockInput = true;

			ClearBody(data);

			InitBody(data);

			MCUIManager.SharedInstance.LockInput = false;
		}

		private void ClearBody(StepUpGachaData data)
		{
			// stockList is cleared along with the list items so it holds none of the removed rows;
			// the stock section then starts collapsed.
			BodyList.ClearItems(true);
			stockList.Clear();

			SetActiveStockButton(data);

			bOpenStockFlag = false;
			ChangeStockArrow(bOpenStockFlag);
		}

		private void InitBody(StepUpGachaData data)
		{
			// The call order sets the row order: stock, limit, price, exec, rate, log, notes.
			// Reposition runs once after all rows exist.
			InitListItemStock(data);
			InitListItemLimit(data);
			InitListItemPrice(data);
			InitListItemExec(data);
			InitListItemRate(data);
			InitListItemLog(data);
			InitListItemNote(data);

			BodyList.Reposition(true);
		}

		private void SetActiveStockButton(StepUpGachaData data)
		{
			GoStockButton.SetActive(data.IsBoxGacha);
		}

		private void ChangeStockArrow(bool bOpen)
		{
			// Skipped when the stock button is hidden, that is, for non-box gachas. The sprite
			// follows the bOpenStockFlag field, and every caller passes that same field.
			if (!Buttons["StockButton"].gameObject.activeSelf)
			{
				return;
			}

			Sprites["arrow"].spriteName = (bOpenStockFlag ? "arrow1" : "arrow0");
		}

		private void InitListItemStock(StepUpGachaData data)
		{
			if (!data.IsBoxGacha)
			{
				return;
			}

			// One row per stock entry, followed by the supply row. All of them go into stockList
			// so they hide and show as one block, collapsed at first.
			foreach (var stock in data.StockInfoList)
			{
				stockList.Add(AddListItemStock(stock));
			}

			GameObject res = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_StockSupply") as GameObject;
			var replenishView = BodyList.CreateItem(res).GetComponent<MCSimpleView>();
			replenishView.InitButton();
			// The supply button calls ReplenishStock on this object by method name, so renaming
			// that method breaks the button.
			replenishView.Buttons["SupplyButton"].target = gameObject;
			replenishView.Buttons["SupplyButton"].functionName = "ReplenishStock";

			stockList.Add(replenishView.gameObject);

			ListItemStockActive(false);
		}

		private GameObject AddListItemStock(PELDETRO.Net.RocBoxGachaStockInfoItem stock)
		{
			GameObject res = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_StockBody") as GameObject;
			var stockView = BodyList.CreateItem(res).GetComponent<View_ListItem_StepUpGacha_StockBody>();
			stockView.Init(stock);

			return stockView.gameObject;
		}

		private void ListItemStockActive(bool bOpen)
		{
			foreach (var stock in stockList)
			{
				stock.SetActive(bOpen);
			}
		}

		private void InitListItemLimit(StepUpGachaData data)
		{
			// Both prefabs must carry View_ListItem_StepUpGacha_Limit, because the component is
			// fetched the same way whichever prefab is chosen.
			string resPath = (data.IsLimitedExecGacha ? "_StepUpGacha/ListItem_StepUpGacha_LimitNumber" : "_StepUpGacha/ListItem_StepUpGacha_Limit");
			GameObject res = MCSceneAssets.Load(resPath) as GameObject;
			var limitView = BodyList.CreateItem(res).GetComponent<View_ListItem_StepUpGacha_Limit>();
			limitView.Init(data);
		}

		private void InitListItemPrice(StepUpGachaData data)
		{
			// The PriceFirst prefab is the one that has the PGM_YC_Price2 label that
			// View_ListItem_StepUpGacha_Price fills in.
			string resPath = (data.IsExecFirstUseYC ? "_StepUpGacha/ListItem_StepUpGacha_PriceFirst" : "_StepUpGacha/ListItem_StepUpGacha_Price");
			GameObject res = MCSceneAssets.Load(resPath) as GameObject;
			var priceView = BodyList.CreateItem(res).GetComponent<View_ListItem_StepUpGacha_Price>();
			priceView.Init(data);
		}

		private void InitListItemExec(StepUpGachaData data)
		{
			GameObject res = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_Exec") as GameObject;
			var execView = BodyList.CreateItem(res).GetComponent<View_ListItem_StepUpGacha_Exec>();
			execView.Init(data);
			execView.DidTapExecDelegate = ExecStepUpGacha;
		}

		private void InitListItemLog(StepUpGachaData data)
		{
			// A null or empty log adds neither the title row nor any card rows.
			if (data.GetUserLog == null || data.GetUserLog.Length <= 0)
			{
				return;
			}

			BodyList.CreateItem(MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_GetCardTitle") as GameObject);
			
			GameObject res = MCSceneAssets.Load("_StepUpGacha/ListItem_ScoutCard") as GameObject;

			foreach (var winner in data.GetUserLog)
			{
				var logView = BodyList.CreateItem(res).GetComponent<View_ListItem_ScoutCard>();
				// Each card row gets a callback that reloads the step-up gacha scene for this
				// gacha ID and passes on only the success flag; bExpired is dropped.
				logView.Init(winner, (callback) => {
					YTSScreenNavigator.SharedInstance.GoToSceneStepUpGacha(data.ID, (bSuccess, bExpired) => {
						callback(bSuccess);
					});
				});
			}
		}

		private void InitListItemRate(StepUpGachaData data)
		{
			// The rate row is added only when the data asks for it to be displayed.
			if (!data.IsDispGachaRate)
			{
				return;
			}
			GameObject res = MCSceneAssets.Load("_StepUpGacha/ListItem_ScoutCardGetRate1") as GameObject;
			var rateView = BodyList.CreateItem(res).GetComponent<View_ListItem_RaritySpecial>();
			rateView.Init(data);
		}

		private void InitListItemNote(StepUpGachaData data)
		{
			GameObject res = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_Notes") as GameObject;
			var noteView = BodyList.CreateItem(res).GetComponent<MCSimpleView>();
			noteView.InitLabel();
			noteView.Labels["PGM_Notes"].text = data.Notes;
		}

		private void ExecStepUpGacha()
		{
			// Switches screenData into Result mode; the completion result is not used here.
			screenData.ChangeMode(DispMode.Result, (bSuccess) => {
			});
		}

		private void DidTapOpenStock()
		{
			// Flips the stock section and repositions the list so that hidden rows no longer take
			// up space.
			bOpenStockFlag = !bOpenStockFlag;
			ListItemStockActive(bOpenStockFlag);
			BodyList.Reposition(true);

			ChangeStockArrow(bOpenStockFlag);
		}

		private void ReplenishStock()
		{
			// Uses the gacha that is current at tap time, not the one the list was built from.
			StepUpGachaData data = screenData.CurrentGachaData;
			bool bEnabled = data.IsCanReset;
			if (!bEnabled)
			{
				CommonDialogFactory.CreateSystemWithClose()
					.Init(Localization.instance["BOX_GACHA_ERROR2"], () => {});
				return;
			}

			GameObject res = MCSceneAssets.Load("_StepUpGacha/Dialog_StepUpGacha_ResetConfirmation") as GameObject;
			GameObject goDlg = MCUIManager.CreateChild(null, res);
			View_DialogYesNo dlg = goDlg.GetComponent<View_DialogYesNo>();
			// On Yes the request is sent. If it fails, the confirmation dialog stays open. If it
			// succeeds, the dialog is hidden, the stock is refilled locally, and a success dialog
			// is shown; closing that dialog destroys the confirmation and rebuilds the list.
			dlg.DidTapYesEvent += () => {
				RequestReplenish(data.ID, bSuccess => {
					if (!bSuccess)
					{
						return;
					}

					goDlg.SetActive(false);

					data.UpdateStockFullRecover();

					CommonDialogFactory.CreateSystemWithClose()
						.Init(Localization.instance["BOX_GACHA_RESTOCK_SUCCESS"], () => {
							GameObject.Destroy(goDlg);
							goDlg = null;
							UpdateBodyListSimple(data);
						});
				});
			};
			dlg.DidTapNoEvent += () => {
				GameObject.Destroy(goDlg);
			};
		}

		private void RequestReplenish(int id, System.Action<bool> didEnd)
		{
			// The request object is cast to its concrete type so gacha_id can be set; didEnd
			// receives true exactly when the response is not an error.
			var req = PELDETRO.Net.NetCommand.REQ_API_STEP_GACHA_BOX_REPLENISH.ToRequest()
				as PELDETRO.Net.ReqApiStepGachaBoxReplenish;
			req.gacha_id = id;

			req.ConnectToServer(res => {
				didEnd(!res.IsError);
			});
		}

		private void OpenLineUp(StepUpGachaData data)
		{
			// Hides this screen, its whole root hierarchy and the HUD while the lineup is open. On
			// close all three come back, and card icons are reloaded before the screen is shown
			// again.
			ScreenOut();

			transform.root.gameObject.SetActive(false);
			SetActiveHUD(false);

			GachaLineupSController.Open(data.ID, () => {
				transform.root.gameObject.SetActive(true);
				SetActiveHUD(true);
				ReloadSmallCardAll();
				ScreenIn();
			}, PELDETRO.GachaLineup.GachaLineupType.StepUp, data.Step);
		}

		private void SetActiveHUD(bool bActive)
		{
			if (viewHUD == null)
			{
				return;
			}
			viewHUD.gameObject.SetActive(bActive);
		}

		private void ReloadSmallCardAll()
		{
			// The true argument includes inactive children, so card rows inside collapsed sections
			// are reloaded as well.
			View_ListItem_ScoutCard[] cards = BodyList.GetComponentsInChildren<View_ListItem_ScoutCard>(true);
			foreach (var card in cards)
			{
				card.ReloadIcon();
			}
		}

		private void Awake()
		{
			// ScreenIn returns here, so ScreenOut must not run before Awake, or the off-screen
			// position would be captured instead.
			originPos = transform.localPosition;
		}

		private void ScreenIn()
		{
			transform.localPosition = originPos;
		}

		private void ScreenOut()
		{
			// A far-off position hides the screen while it stays active.
			transform.localPosition = new Vector3(-5000, 5000, 0);
		}

		private StepUpGachaScreen screenData;

		private List<GameObject> stockList;

		private View_StepUpGacha_HUD viewHUD;
		private Vector3 originPos;

		/// <summary>
		/// True while the box stock rows are expanded.
		/// </summary>
		private bool bOpenStockFlag;
	}
}
