/*
 * Builds and drives the step-up gacha result screen, a scrolling list of messages, stock changes,
 * drawn cards, button rows and notes, all taken from the shared StepUpGachaScreen state passed to
 * Init. Init hides the dock and HUD, then either builds the list at once or first plays the card
 * reveal in DispEffect, which calls UpdateList when the reveal ends. Button rows route taps back
 * into StepUpGachaScreen: ending the session, moving to the retry layout, or redrawing with the
 * chosen holds. A successful redraw replays the reveal with the new result. The screen is hidden
 * by moving it off-screen rather than deactivating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.StepUpGacha;

namespace PELDETRO.StepUpGacha
{
	/// <summary>
	/// ステップアップガチャのリザルト画面.
	/// </summary>
	public class Screen_StepUpGacha_Result : MCView
	{
		/// <summary>
		/// Receives every row created by the Init* methods, appended in call order; rows only take
		/// their positions when Reposition is called.
		/// </summary>
		public UIList ResultList;
		
		// 表示に必要な情報.
		private StepUpGachaScreen screenData;
		// 下ボタン系アイテムの格納用.
		private List<UIListItem> bottomButtonItems;
		// HOLD解除ボタンを有効にしていない場合の文言.
		private GameObject goHoldNote;
		// HUD.
		private View_StepUpGacha_HUD viewHUD;
		// 元の座標.
		private Vector3 originPos;

		/// <summary>
		/// 削除.
		/// </summary>
		protected override void OnDestroy()
		{
			// Clears the cached redraw response so a later visit does not reuse it, and shows the
			// dock again, since Init hid it.
			if (YTSNetManager.SharedInstance != null) {
				YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocStepGachaRedrawDraw);
			}
			if (Dock.SharedInstance != null) {
				Dock.SharedInstance.IsVisible = true;
			}
			base.OnDestroy();
		}
		
		/// <summary>
		/// 元の座標を保持しておく.
		/// </summary>
		private void Awake()
		{
			// Kept so that ScreenIn can put the screen back after ScreenOut has moved it away.
			originPos = transform.localPosition;
		}

		/// <summary>
		/// 画面内へ.
		/// </summary>
		private void ScreenIn()
		{
			transform.localPosition = originPos;
		}
		
		/// <summary>
		/// 画面外へ.
		/// </summary>
		private void ScreenOut()
		{
			// Moving the screen off-screen leaves the GameObject active, so coroutines started on
			// it, such as DispEffect, keep running while it is out of view.
			transform.localPosition = new Vector3(-5000.0f, 5000.0f, 0.0f);
		}
		
		//--------------------------------------
		// パブリック.
			
		/// <summary>
		/// 初期化.
		/// </summary>
		public void Init(StepUpGachaScreen screenData)
		{
			// ドックを無効化.
			if (Dock.SharedInstance != null) {
				Dock.SharedInstance.IsVisible = false;
			}
		
			this.screenData = screenData;
			bottomButtonItems = new List<UIListItem>();
			// May stay null if no HUD exists in the scene; SetActiveHUD checks for that.
			viewHUD = FindObjectOfType(typeof(View_StepUpGacha_HUD)) as View_StepUpGacha_HUD;
			SetActiveHUD(false);
			
			// リトライ権を使用している時は演出付にしない.
			if (this.screenData.CurrentGachaData.IsHaveRetryRight) {
				// A gacha that still holds a retry right shows its list directly, with no reveal;
				// every other result goes through the reveal first.
				UpdateList();
			} else {
				UpdateDisp();
			}
		}
		
		private void UpdateDisp()
		{
			// Empties the list and the tracked button rows before the reveal, because UpdateList
			// only appends rows.
			ScreenOut();
			
			bottomButtonItems.Clear();
			ResultList.ClearItems(true);
			StartCoroutine(DispEffect());
		}
		
		private IEnumerator DispEffect()
		{
			// キャッシュをクリア.
			YTSApp.SharedInstance.CardAssets.ClearMemCache(false);
			// Card memory is freed and collected, and one frame passes, before the reveal is
			// created, so that it loads into as much free memory as possible.
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
			yield return null;
			
			SetActiveHUD(false);
			StepUpGachaResultData result = this.screenData.ResultGachaData;
			Screen_ScoutRareUp_Top effect = Screen_ScoutRareUp_Top.Create();
			// Only cards that were not held are revealed, so the reveal shows just the newly drawn
			// cards.
			StepUpGachaGainCardData[] effectPlayers = result.GainCardList.Where(a => !a.IsHold).Select(b => b).ToArray();
			PlayerCard[] players = effectPlayers.Select(c => c.Player).ToArray();
			List<int> rareIndexList = new List<int>(players.Length);
			// Rare indexes count positions in the filtered array, not in GainCardList. For
			// example, with [held, rare, normal], effectPlayers is [rare, normal] and
			// rareIndexList is [0].
			for (int i = 0; i < effectPlayers.Length; i++) {
				if (effectPlayers[i].IsInsureRare) {
					rareIndexList.Add(i);
				}
			}
			effect.InitForStepGacha(result.ID, result.Step, players, rareIndexList.ToArray());
			// Runs when the reveal finishes. The item gacha popup follows only when the gacha runs
			// one and this result is the first draw.
			effect.Play(() => {
				UpdateList();
				if (screenData.CurrentGachaData.IsExecItemGacha && screenData.ResultGachaData.IsFirst) {
					DispItemGacha();
				}
			});
		}
		
		private void UpdateList()
		{
			ScreenOut();
			// Input stays locked while rows are created, and the screen stays off-screen until the
			// layout is finished.
			MCUIManager.SharedInstance.LockInput = true;
			SetActiveHUD(true);
			InitListitemToPresent();
			InitListitemExistBonus();
			InitListitemSelectHold();
			// Called twice, before and after the card rows, so one button row sits above the cards
			// and one below. Both are tracked in bottomButtonItems.
			InitListItemResultButtons();
			InitListItemStockChange();
			InitListItemGainCard();
			InitListItemResultButtons();
			InitListItemNotes();
			ResultList.Reposition(true);
			// Retry buttons start enabled only when retries remain. For example, RemainingRetryNum
			// 0 disables both rows.
			bool bEnable = this.screenData.ResultGachaData.RemainingRetryNum > 0;
			SetEnableRetryButtons(bEnable);
			MCUIManager.SharedInstance.LockInput = false;
			ScreenIn();
		}
		
		/// <summary>
		/// トロフィーへ保存する旨のメッセージ.
		/// </summary>
		private void InitListitemToPresent()
		{
			// リトライの場合は無し.
			if (this.screenData.ResultGachaData.IsRetryGacha) { return; }

			// 配布情報が無いなら終了.
			if (!this.screenData.ResultGachaData.IsCardToPresent) { return; }
			
			// メッセージの表示.
			string message = Localization.instance["STEPUP_GACHA_RESULT_NOTE_TO_PRESENT"];
			InitListItemMessage(message);
		}
		
		/// <summary>
		/// ボーナスの旨のメッセージ.
		/// </summary>
		private void InitListitemExistBonus()
		{
			// ガチャ実行が初回では無い場合は無し.
			if (!this.screenData.ResultGachaData.IsFirst) { return; }
			// ボーナスが無いなら終了.
			if (!this.screenData.ResultGachaData.IsHaveBonus) { return; }
			
			// メッセージの表示.
			string message = Localization.instance["STEPUP_GACHA_RESULT_NOTE_EXIST_BONUS"];
			InitListItemMessage(message);
		}
		
		/// <summary>
		/// HOLDの旨のメッセージ.
		/// </summary>
		private void InitListitemSelectHold()
		{
			// HOLDを選択できないなら終了.
			if (!this.screenData.CurrentGachaData.IsHold) { return; }
			
			// メッセージの表示.
			string message = Localization.instance["STEPUP_GACHA_RESULT_NOTE_SELECT_HOLD"];
			// The hold note is created hidden and kept, so that UpdateListToRetry can show it when
			// hold checkboxes become usable.
			GameObject go = InitListItemMessage(message);
			goHoldNote = go;
			SetActiveHoldNote(false);
		}
		
		/// <summary>
		/// メッセージを表示.
		/// </summary>
		private GameObject InitListItemMessage(string message)
		{
			// Shared by all message rows. It loads the message prefab and returns the row's
			// GameObject so a caller can toggle that row later.
			UIListItem item = ResultList.CreateItem(MCSceneAssets.Load("_StepUpGacha/ListItem_ScoutMessage") as GameObject);
			MCSimpleView view = item.GetComponent<MCSimpleView>();
			view.InitLabel();
			view.Labels["PGM_message"].text = message;
			return item.gameObject;
		}
		
		/// <summary>
		/// ボックスガチャストック更新.
		/// </summary>
		private void InitListItemStockChange()
		{
			StepUpGachaResultData data = this.screenData.ResultGachaData;

			if (!data.IsBoxGacha) { return; }
			
			List<RocBoxGachaStockInfoItem> stockChangeList = data.StockChangeList;
			// No title is added when there are no stock changes. Otherwise the title row comes
			// first, then one body row for each entry.
			if (stockChangeList.Count <= 0) { return; }
			
			GameObject titlePrefab = MCSceneAssets.Load("_StepUpGacha/ListItem_BoxGachaStockListTitle") as GameObject;
			ResultList.CreateItem(titlePrefab);
			foreach (RocBoxGachaStockInfoItem item in stockChangeList) {
				GameObject prefab = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_StockBody") as GameObject;
				var scr = ResultList.CreateItem(prefab).GetComponent<View_ListItem_StepUpGacha_StockBody>();

				scr.Init(item);
			}
		}
		
		/// <summary>
		/// 排出.
		/// </summary>
		private void InitListItemGainCard()
		{
			// Adds one row per drawn card, held cards included, in GainCardList order; the prefab
			// is loaded once for every row.
			List<StepUpGachaGainCardData> gainCardList = this.screenData.ResultGachaData.GainCardList;
			GameObject prefab = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_GainCard") as GameObject;
			foreach (StepUpGachaGainCardData gainCard in gainCardList) {
				View_ListItem_StepUpGacha_GainCard item = ResultList.CreateItem(prefab).GetComponent<View_ListItem_StepUpGacha_GainCard>();
				item.Init(gainCard);
			}
		}
		
		/// <summary>
		/// ボタン系.
		/// </summary>
		private void InitListItemResultButtons()
		{
			StepUpGachaResultData data = this.screenData.ResultGachaData;
			// A result of a retry gacha gets the Next layout, which leads to the retry dialog. Any
			// other result gets the Return layout.
			string prefabPath = data.IsRetryGacha ? "_StepUpGacha/ListItem_StepUpGacha_ResultNext" : "_StepUpGacha/ListItem_StepUpGacha_ResultReturn";
			UIListItem item = ResultList.CreateItem(MCSceneAssets.Load(prefabPath) as GameObject);
			// Tracking the row lets SetEnableRetryButtons reach it and lets UpdateListToRetry
			// replace it.
			bottomButtonItems.Add(item);
			View_ListItem_StepUpGacha_ResultButton view = item.gameObject.GetComponentInChildren<View_ListItem_StepUpGacha_ResultButton>();
			InitResultButton(view);
		}
		
		/// <summary>
		/// ボタンの初期化.
		/// </summary>
		private void InitResultButton(View_ListItem_StepUpGacha_ResultButton bottomButton)
		{
			// All four handlers are set whatever the layout; which of them can fire depends on the
			// buttons the loaded prefab contains.
			bottomButton.Init();
			bottomButton.DidTapReturnDelegate = DidTapReturn;
			bottomButton.DidTapNextDelegate = DidTapNext;
			bottomButton.DidTapFinishDelegate = DidTapFinish;
			bottomButton.DidTapRetryDelegate = DidTapRetry;
		}
		
		/// <summary>
		/// 備考.
		/// </summary>
		private void InitListItemNotes()
		{
			StepUpGachaResultData data = this.screenData.ResultGachaData;
			GameObject prefab = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_Notes") as GameObject;
			MCSimpleView view = ResultList.CreateItem(prefab).GetComponent<MCSimpleView>();
			view.InitLabel();
			view.Labels["PGM_Notes"].text = data.Notes;
		}
		
		/// <summary>
		/// アイテムガチャの表示.
		/// </summary>
		private void DispItemGacha()
		{
			StepUpGachaData currentData = this.screenData.CurrentGachaData;
			ItemGachaData.GachaCategory gachaCategory = ItemGachaData.GachaCategory.StepUpGacha;
			// A box gacha uses the plain item gacha command; any other gacha uses the step-up
			// variant.
			NetCommand command = currentData.IsBoxGacha ? NetCommand.REQ_API_ITEMGACHA_EXEC : NetCommand.REQ_API_ITEMGACHA_EXEC_STEP_UP;
			MissionHelper.DispItemGacha(gameObject, command, gachaCategory, false, delegate(bool bExecItemGacha) {
				if (YTSNetManager.SharedInstance != null) {
					// Clears the cached item gacha draw response once the item gacha flow reports
					// back.
					YTSNetManager.SharedInstance.NetCaches.Clear(ServerClassCode.RocItemGachaExecDrawLots);
				}
			});
		}
		
		/// <summary>
		/// 戻るが押された.
		/// </summary>
		private void DidTapReturn()
		{
			StepUpGachaData currentData = this.screenData.CurrentGachaData;

			// A gacha without retries only reloads the list. A retry gacha must first commit its
			// pending result through DecideAndGoToTop.
			if(!currentData.IsRetryGacha)
			{
				// ガチャリストを更新してトップ画面に戻す.
				this.screenData.UpdateGachaList(currentData.ID, (bool bSuccess) => {
					// An empty gacha list is checked before the success flag, because
					// UpdateGachaList reports success in that case. The user is sent to the my
					// page after closing the error.
					if (this.screenData.IsNothingGachaData) {
						CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["STEPUP_GACHA_ERROR_INVALID_ALL"], () => {
							YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool bSuccess2) {});
						});
						return;
					} else if (!bSuccess) {
						return;
					}

					// Switches the shared state to the top mode before moving this screen away; on
					// failure the screen stays in place.
					this.screenData.ChangeMode(DispMode.Top);
					ScreenOut();
				});
			}
			else
			{
				this.screenData.DecideAndGoToTop((bool bSuccess) => {
					if (!bSuccess) { return; }
					ScreenOut();
				});
			}
		}
		
		/// <summary>
		/// 次へボタンが押された.
		/// </summary>
		private void DidTapNext()
		{
			StepUpGachaResultData data = this.screenData.ResultGachaData;
			View_Dialog_StepUpGacha_Retry retryDlg = View_Dialog_StepUpGacha_Retry.Open(data);
			// Retry closes the dialog and changes this screen to the retry layout without any
			// server call.
			Action didTapRetry = () => {
				Destroy(retryDlg.gameObject);
				UpdateListToRetry();
			};
			Action didTapDecided = () => {
				// The dialog is hidden, not destroyed, while the decision request runs, and is
				// destroyed once the request answers, whether or not it succeeded.
				retryDlg.gameObject.SetActive(false);
				this.screenData.DecideAndGoToTop((bool bSuccess) => {
					Destroy(retryDlg.gameObject);
					if (!bSuccess) { return; }
					ScreenOut();
				});
			};
			retryDlg.DidTapRetryDelegate = didTapRetry;
			retryDlg.DidTapDecidedDelegate = didTapDecided;
		}
		
		/// <summary>
		/// もう一回が押された表示.
		/// </summary>
		private void UpdateListToRetry()
		{
			MCUIManager.SharedInstance.LockInput = true;
			SetActiveHoldNote(true);
			
			// 文言、戻る、次へ変更.
			UIListItem[] removeArry = new UIListItem[bottomButtonItems.Count];
			// The rows are copied first because the loop adds the new rows back into
			// bottomButtonItems.
			bottomButtonItems.CopyTo(removeArry);
			bottomButtonItems.Clear();
			foreach (UIListItem item in removeArry) {
				// Each old button row is replaced at its own index by a retry row, so the top and
				// bottom positions stay the same.
				int index = ResultList.Items.FindIndex((UIListItem i) => { return i == item; });
				ResultList.RemoveAt(index, true);
				
				GameObject prefab = MCSceneAssets.Load("_StepUpGacha/ListItem_StepUpGacha_ResultRetry") as GameObject;
				GameObject go = MCUIManager.CreateChild(ResultList.gameObject, prefab);
				UIListItem insertItem = go.GetComponent<UIListItem>();
				ResultList.InsertItem(index, insertItem);
				bottomButtonItems.Add(insertItem);
				View_ListItem_StepUpGacha_ResultButton view = insertItem.gameObject.GetComponentInChildren<View_ListItem_StepUpGacha_ResultButton>();
				InitResultButton(view);
			}
			ResultList.Reposition(true);
			
			// Hold checkboxes on every card row are enabled only when this gacha allows holds.
			// Each change then rechecks whether retry is still possible.
			if (this.screenData.CurrentGachaData.IsHold) {
				View_ListItem_StepUpGacha_GainCard[] cardList = GetComponentsInChildren<View_ListItem_StepUpGacha_GainCard>();
				foreach (View_ListItem_StepUpGacha_GainCard item in cardList) {
					item.SetEnableCheckBox(true);
					item.DidTapCheckDelegate = DidTapCheckBox;
				}
			}
			
			// Recomputed after the swap, because the new retry rows start from their own prefab
			// state.
			bool bEnable = this.screenData.ResultGachaData.RemainingRetryNum > 0;
			SetEnableRetryButtons(bEnable);
			MCUIManager.SharedInstance.LockInput = false;
		}
		
		/// <summary>
		/// 完了が押された.
		/// </summary>
		private void DidTapFinish()
		{
			// Does the same as the Return path for a gacha without retries: reload the list, then
			// go to the top, or to the my page if no gachas remain.
			StepUpGachaData currentData = this.screenData.CurrentGachaData;
			
			// ガチャリストを更新してトップ画面に戻す.
			this.screenData.UpdateGachaList(currentData.ID, (bool bSuccess) => {
				if (this.screenData.IsNothingGachaData) {
					CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["STEPUP_GACHA_ERROR_INVALID_ALL"], () => {
						YTSScreenNavigator.SharedInstance.GoToSceneMypage(delegate(bool bSuccess2) {});
					});
					return;
				} else if (!bSuccess) {
					return;
				}

				this.screenData.ChangeMode(DispMode.Top);
				ScreenOut();
			});
		}
		
		/// <summary>
		/// もう一回が押された.
		/// </summary>
		private void DidTapRetry()
		{
			// Sends the hold states of the current result. On success AgainGoToResult has already
			// replaced ResultGachaData, so UpdateDisp clears the list and reveals the new draw.
			this.screenData.AgainGoToResult(this.screenData.ResultGachaData.GainCardStateArray, (bool bSuccess) => {
				if (!bSuccess) { return; }
				UpdateDisp();
			});
		}
		
		/// <summary>
		/// チェックボックスが押された.
		/// </summary>
		private void DidTapCheckBox()
		{
			bool bRetry = this.screenData.ResultGachaData.RemainingRetryNum > 0;
			// Retry stays disabled when no retries remain or every card is held. For example, 3
			// cards all with IsHold set disable it even with retries left.
			bool bHoldAllOn = this.screenData.ResultGachaData.GainCardList.All(i => i.IsHold);
			SetEnableRetryButtons(bRetry && !bHoldAllOn);
		}
		
		private void SetEnableRetryButtons(bool bEnabled)
		{
			// Every tracked row, top and bottom, gets the same state.
			foreach (UIListItem item in bottomButtonItems) {
				item.gameObject.GetComponentInChildren<View_ListItem_StepUpGacha_ResultButton>().SetEnableRetryButton(bEnabled);
			}
		}
		
		private void SetActiveHUD(bool bActive)
		{
			// FindObjectOfType may have found no HUD, so a null HUD is skipped.
			if (viewHUD == null) { return; }
			viewHUD.gameObject.SetActive(bActive);
		}
		
		private void SetActiveHoldNote(bool bActive)
		{
			if (goHoldNote == null) {
				return;
			}
			goHoldNote.SetActive(bActive);
		}
	}
}
