/*
 * Bridges the billing plugin's events to the game's purchase flow. A successful purchase sends the
 * signed receipt to the server and consumes the product only after the server accepts it. The
 * consume result then opens a success or bonus dialog and fires purchaseSucceededEvent once;
 * failures open a message dialog and fire purchaseFailedEvent once. A SKU-details result first
 * triggers an inventory query for the same products and starts settling any leftover purchases
 * through the same server-then-consume path, then forwards the details. Purchase events stay
 * subscribed while the component is enabled, and inventory events only for one query.
 */
using PELDETRO;
using UnityEngine;
using PELDETRO.IAP;
using PELDETRO.Net;

public class IABEventListener : MonoBehaviour
{
	#region MonoBehaviour

	/// <summary>
	/// Each Awake overwrites SharedInstance, so other code reaches the listener that awoke last.
	/// </summary>
	private void Awake()
	{
		SharedInstance = this;
	}

	/// <summary>
	/// The billing-supported handler is attached before init so that a result raised during
	/// initialisation is not missed.
	/// </summary>
	private void Start()
	{
		IABReceiver.billingSupportedEvent += this.billingSupportedEvent;
		IABPlugin.init();
	}

	private void OnApplicationQuit()
	{
		IABPlugin.unbindService();
	}

	private void OnEnable()
	{
		RegistPurchaseEvent();
	}

	private void OnDisable()
	{
		UnregistPurchaseEvent();
	}

	#endregion

	#region メンバ変数

	/// <summary>
	/// Tracks whether the four purchase handlers are attached, so repeated OnEnable or OnDisable
	/// calls never add or remove them twice.
	/// </summary>
	bool isRegistEvent;

	#endregion

	#region プロパティ

	public static IABEventListener SharedInstance { get; private set; }

	public static bool IsCanPayment { get; private set; }

	#endregion

	#region メソッド

	private void RegistPurchaseEvent()
	{
		if (isRegistEvent)
		{
			return;
		}
		isRegistEvent = true;
		IABReceiver.purchaseSucceededEvent += this.purchaseSucceeded;
		IABReceiver.purchaseFailedEvent += this.purchaseFailed;
		IABReceiver.consumePurchaseSucceededEvent += this.consumePurchaseSucceeded;
		IABReceiver.consumePurchaseFailedEvent += this.consumePurchaseFailed;
	}

	private void UnregistPurchaseEvent()
	{
		if (!isRegistEvent)
		{
			return;
		}
		isRegistEvent = false;
		IABReceiver.purchaseSucceededEvent -= this.purchaseSucceeded;
		IABReceiver.purchaseFailedEvent -= this.purchaseFailed;
		IABReceiver.consumePurchaseSucceededEvent -= this.consumePurchaseSucceeded;
		IABReceiver.consumePurchaseFailedEvent -= this.consumePurchaseFailed;
	}

	/// <summary>
	/// Unlike RegistPurchaseEvent this has no guard: each call adds another pair of subscriptions,
	/// so every call needs a matching UnregistQueryInventoryEvent.
	/// </summary>
	public void RegistQueryInventoryEvent()
	{
		IABReceiver.queryInventorySucceededEvent += this.queryInventorySucceeded;
		IABReceiver.queryInventoryFailedEvent += this.queryInventoryFailed;
	}

	public void UnregistQueryInventoryEvent()
	{
		IABReceiver.queryInventorySucceededEvent -= this.queryInventorySucceeded;
		IABReceiver.queryInventoryFailedEvent -= this.queryInventoryFailed;

		// Also drops the one-shot callbacks set by querySkuDetailsSucceeded; they must be set
		// again before the next inventory query.
		queryInventoryConsumeSucceededEvent = null;
		queryInventoryConsumeFailedEvent = null;
	}

	public void RegistQuerySkuDetailsEvent()
	{
		IABReceiver.querySkuDetailsSucceededEvent += this.querySkuDetailsSucceeded;
		IABReceiver.querySkuDetailsFailedEvent += this.querySkuDetailsFailed;
	}

	public void UnregistQuerySkuDetailsEvent()
	{
		IABReceiver.querySkuDetailsSucceededEvent -= this.querySkuDetailsSucceeded;
		IABReceiver.querySkuDetailsFailedEvent -= this.querySkuDetailsFailed;

		// Because the public callbacks are cleared here, callers must assign them again for each
		// SKU-details query.
		querySkuDetailsSucceededEvent = null;
		querySkuDetailsFailedEvent = null;
		
	}

	private void billingSupportedEvent(bool flag)
	{
		IsCanPayment = flag;
	}

	#region 購入商品情報リクエスト関連

	#region QuerySkuDetails

	/// <summary>
	/// Both inventory callbacks are set and the events subscribed before the query starts, so a
	/// result that arrives at once still finds them. Each callback unsubscribes first, which nulls
	/// both fields, but the lambda already running still completes and keeps skuDetails from its
	/// closure.
	/// </summary>
	private void querySkuDetailsSucceeded(IabSkuDetail[] skuDetails)
	{
		queryInventoryConsumeSucceededEvent = isError =>
			{
				UnregistQueryInventoryEvent();

				if (isError)
				{
					// An error from the leftover-consume step is reported as a SKU-details
					// failure, built with a fixed code and an empty message.
					querySkuDetailsFailed(new IabResult(6, string.Empty));
					return;
				}

				if (this.querySkuDetailsSucceededEvent != null)
				{
					this.querySkuDetailsSucceededEvent(skuDetails);
				}
			};


		queryInventoryConsumeFailedEvent = result =>
			{
				UnregistQueryInventoryEvent();

				querySkuDetailsFailed(result);
			};

		RegistQueryInventoryEvent();

		// Collects one product ID per SKU detail, so two details give a two-element array, and an
		// empty details array queries with an empty array.
		var array = new System.Collections.Generic.List<string>();
		foreach (var skuDetail in skuDetails)
		{
			array.Add(skuDetail.ProductID);
		}
		IABPlugin.queryInventory(array.ToArray());
	}

	private void querySkuDetailsFailed(IabResult failedResult)
	{
		if (this.querySkuDetailsFailedEvent != null)
		{
			this.querySkuDetailsFailedEvent(failedResult);
		}
	}

	#endregion QuerySkuDetails

	#endregion 購入商品情報リクエスト関連

	#region 一度消費に失敗して購入できていない商品を消費するための処理

	#region 一度消費に失敗して購入できていない商品情報リクエスト

	private void queryInventorySucceeded(IabPurchase[] purchases)
	{
		StartInventoryToConsume(purchases, (isError) =>
			{
				//消費 待ち合わせ処理
				queryInventoryConsumeSucceededEvent(isError);
			});
	}

	/// <summary>
	/// 一度消費に失敗して購入できていない商品を消費するための処理
	/// </summary>
	/// <param name="purchases"></param>
	private void StartInventoryToConsume(IabPurchase[] purchases, System.Action<bool> didEnd)
	{
		if (purchases.Length > 0)
		{
			// The consume handlers are detached while this loop issues consumes and reattached
			// after it. Consume results delivered in between therefore neither open the purchase
			// result dialogs nor fire purchaseSucceededEvent.
			IABReceiver.consumePurchaseSucceededEvent -= consumePurchaseSucceeded;
			IABReceiver.consumePurchaseFailedEvent -= consumePurchaseFailed;
			foreach (var purchase in purchases)
			{
				// A Purchased item is registered with the server and consumed only after a
				// non-error response, and an unknown template ID (-1) skips it. Any other state is
				// consumed at once with no server call.
				if (purchase.PurchaseState == IabPurchase.PurchaseStateKind.Purchased)
				{
					GetItemTemplateID(purchase, item_template_id =>
					{
						//item_template_id が存在しないリクエストをした場合は -1
						if (item_template_id < 0)
						{
							return;
						}

						//Client側状態操作＆Server状態リクエスト開始（API: 1102/8）
#pragma warning disable 612
						var reqPaymentEnd = ReqPaymentEnd(item_template_id, purchase.OriginalJson, purchase.Signature);
						reqPaymentEnd.ConnectToServer(res =>
						{
							//エラー発生時は何もしない
							if (res.IsError)
							{
								return;
							}

							IABPlugin.consumeProduct(purchase.ProductId);
						});
#pragma warning restore 612
					});
				}
				else
				{
					IABPlugin.consumeProduct(purchase.ProductId);
				}
			}
			IABReceiver.consumePurchaseSucceededEvent += consumePurchaseSucceeded;
			IABReceiver.consumePurchaseFailedEvent += consumePurchaseFailed;
		}

		// Runs once the loop has started its work, always with false, without waiting for the
		// server requests started above; with no purchases it runs straight away.
		didEnd(false);
	}

	#region 一度消費に失敗して購入できていない商品を消費するための処理関連

	private void RequestConsumeProduct(IabPurchase purchase, System.Action<PELDETRO.Net.NetResponse> didEnd)
	{
		GetItemTemplateID(purchase, item_template_id =>
			{
				//item_template_id が存在しないリクエストをした場合は -1
				if (item_template_id < 0)
				{
					return;
				}

				//Client側状態操作＆Server状態リクエスト開始（API: 1102/8）
#pragma warning disable 612
				var reqPaymentEnd = ReqPaymentEnd(item_template_id, purchase.OriginalJson, purchase.Signature);
				reqPaymentEnd.ConnectToServer(res => didEnd(res));
#pragma warning restore 612
			});
	}

	/// <summary>
	/// Resolves a product to its item template ID by matching ProductId against AppleId in the shop
	/// list. A cached list answers synchronously. Otherwise the list is fetched from the server
	/// first, and a failed fetch runs DidConnectCommonProc and reports -1.
	/// </summary>
	private void GetItemTemplateID(IabPurchase purchase, System.Action<int> didEnd)
	{
		var roAppleShopList = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocAppleShopList] as RocAppleShopList;
		if (roAppleShopList == null)
		{
#pragma warning disable 612
			var reqApiGetAppleShopList = NetCommand.REQ_API_GET_APPLE_SHOP_LIST.ToRequest() as ReqApiGetAppleShopList;
			reqApiGetAppleShopList.ConnectToServer(res =>
			{
				//通信失敗した場合
				if (res.IsError)
				{
					DidConnectCommonProc();
					didEnd(-1);
					return;
				}

				var roAppleShopList1 = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocAppleShopList).Value as RocAppleShopList;
				var appleShopInfo = System.Array.Find(roAppleShopList1.RocAppleShopInfo, i => i.AppleId == purchase.ProductId);
				didEnd((int)appleShopInfo.ItemTemplateId);
			});
#pragma warning restore 612
		}
		else
		{
			var appleShopInfo = System.Array.Find(roAppleShopList.RocAppleShopInfo, i => i.AppleId == purchase.ProductId);
			didEnd((int)appleShopInfo.ItemTemplateId);
		}
	}

	/// <summary>
	/// Builds the Android payment-end request; callers pass the purchase's OriginalJson as the
	/// signed data and its Signature unchanged.
	/// </summary>
	private ReqApiAndroidPaymentEnd ReqPaymentEnd(int itemTemplateID, string signedData, string signature)
	{
		var reqAppPaymentEnd = NetCommand.REQ_API_ANDROID_PAYMENT_END.ToRequest() as ReqApiAndroidPaymentEnd;
		reqAppPaymentEnd.item_template_id = itemTemplateID;
		reqAppPaymentEnd.signed_data = signedData;
		reqAppPaymentEnd.signature = signature;
		return reqAppPaymentEnd;
	}

	#endregion 一度消費に失敗して購入できていない商品を消費するための処理関連

	/// <summary>
	/// 一度消費に失敗して購入できていない商品情報リクエスト失敗時処理
	/// </summary>
	/// <param name="result">データ取得の失敗情報, IabResult型</param>
	private void queryInventoryFailed(IabResult result)
	{
		if (this.queryInventoryConsumeFailedEvent != null)
		{
			this.queryInventoryConsumeFailedEvent(result);
		}
	}

	#endregion 一度消費に失敗して購入できていない商品情報リクエスト

	#endregion 一度消費に失敗して購入できていない商品を消費するための処理

	/// <summary>
	/// 購入成功時処理
	/// </summary>
	/// <param name="purchase">購入情報, IabPurchase型</param>
	private void purchaseSucceeded(IabPurchase purchase)
	{
		SendReceiptToServer(purchase);
	}

	/// <summary>
	/// Signed data and signature are read up front, and the asynchronous callbacks below use these
	/// captured values.
	/// </summary>
	private void SendReceiptToServer(IabPurchase purchase)
	{
		string signedData = purchase.OriginalJson;
		string signature = purchase.Signature;

		// A purchase with no product ID ends the flow through DidConnectCommonProc, with no server
		// call and no consume.
		if (string.IsNullOrEmpty(purchase.ProductId))
		{
			DidConnectCommonProc();
			return;
		}

		if (purchase.PurchaseState == IabPurchase.PurchaseStateKind.Purchased)
		{
			GetItemTemplateID(purchase, item_template_id =>
			{
				//item_template_id が存在しないリクエストをした場合は -1
				if (item_template_id < 0)
				{
					return;
				}

				//Client側状態操作＆Server状態リクエスト開始（API: 1102/8）
#pragma warning disable 612
				var reqPaymentEnd = ReqPaymentEnd(item_template_id, signedData, signature);
				reqPaymentEnd.ConnectToServer(
					res =>
					{
						// On a server error the product is left unconsumed and no consume event
						// follows, so only didPurchaseRequest signals the end.
						if (res.IsError)
						{
							DidConnectCommonProc();
							return;
						}

						IABPlugin.consumeProduct(purchase.ProductId);
					});
#pragma warning restore 612
			});
		}
		else
		{
			IABPlugin.consumeProduct(purchase.ProductId);
		}
	}

	/// <summary>
	/// 購入失敗時処理
	/// </summary>
	/// <param name="result">購入失敗情報, IabResult型</param>
	private void purchaseFailed(IabResult result)
	{
		DidConnectCommonProc();

		// Response code -1005 selects the cancel text; every other code selects the generic
		// failure text.
		string messageID = result.Response == -1005 ? "IAB_PURCHASE_CANCEL" : "IAB_PURCHASE_FAILED";
		string message = Localization.instance[messageID];
		Dialog_PurchaseResult dialog = Dialog_PurchaseResult.Create(this.gameObject);
		dialog.Init(message, () =>
		{
			if (this.purchaseFailedEvent != null)
			{
				this.purchaseFailedEvent();
			}
			// The callback is cleared after it fires, so a subscriber hears about one purchase
			// only and must be set again for the next one.
			this.purchaseFailedEvent = null;
		});
	}

	/// <summary>
	/// Runs after a consume succeeds and builds its dialog from the receipt result cached in
	/// NetCaches; didClose fires purchaseSucceededEvent once, when the dialog closes.
	/// </summary>
	private void consumePurchaseSucceeded(IabPurchase purchase)
	{
		DidConnectCommonProc();

		System.Action didClose = () =>
			{
				if (this.purchaseSucceededEvent != null)
				{
					this.purchaseSucceededEvent();
				}
				this.purchaseSucceededEvent = null;
			};

		// 課金完了～購入ボーナス付与に必要な情報
		var rocItunesRegistReceipt = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocItunesRegistReceipt] as RocItunesRegistReceipt;

		// レスポンス情報が入っていない場合は、購入情報のエラーとして扱う
		if (rocItunesRegistReceipt == null)
		{
			YTSNetManager.DispInvalidROErrorDialog(() => didClose());
			return;
		}

		// The balance before the purchase is derived from the response: for example, NowYc 1500
		// and AddYc 300 give beforeYc 1200.
		int beforeYc = rocItunesRegistReceipt.NowYc - rocItunesRegistReceipt.AddYc;
		int nowYc = rocItunesRegistReceipt.NowYc;

		// レスポンス情報から購入ボーナス情報を解析
		var purchaseBonusData = PELDETRO.IAP.PurchaseHelper.ParsePurchaseBonusInfo(rocItunesRegistReceipt);

		// 購入ボーナスデータがなかった場合は購入によりプレゼントを貰っていない
		if (purchaseBonusData.Length <= 0)
		{
			var dialog = Dialog_PurchaseSuccess.Create(this.gameObject);
			dialog.Init(beforeYc, nowYc, didClose);
		}
		else
		{
			var dialog = Dialog_PurchaseSuccessWithBonus.Create(this.gameObject);
			dialog.Init(beforeYc, nowYc, purchaseBonusData, didClose);
		}
	}

	/// <summary>
	/// A consume failure reuses the purchase-failed dialog and callback, so callers see it as a
	/// failed purchase.
	/// </summary>
	private void consumePurchaseFailed(IabResult result)
	{
		DidConnectCommonProc();

		string messageID = "IAB_CONSUME_FAILED";
		string message = Localization.instance[messageID];
		Dialog_PurchaseResult dialog = Dialog_PurchaseResult.Create(this.gameObject);
		dialog.Init(message, () =>
		{
			if (this.purchaseFailedEvent != null)
			{
				this.purchaseFailedEvent();
			}
			this.purchaseFailedEvent = null;
		});
	}

	private void WillConnectCommonProc()
	{

	}

	/// <summary>
	/// Shared end hook for the error, cancel and consume-result paths; unlike the purchase
	/// callbacks, didPurchaseRequest is not cleared after it runs.
	/// </summary>
	private void DidConnectCommonProc()
	{
		if (this.didPurchaseRequest != null)
		{
			didPurchaseRequest();
		}
	}

	#endregion

	/// <summary>
	///	商品情報リクエスト成功時の情報通達.
	///	</summary>
	public System.Action<IabSkuDetail[]> querySkuDetailsSucceededEvent;

	/// <summary>
	///	商品情報リクエスト失敗時の情報通達.
	///	</summary>
	public System.Action<IabResult> querySkuDetailsFailedEvent;

	/// <summary>
	///	一度消費に失敗して購入できていない商品情報リクエストに所持に対する消費処理完了かを通達する情報通達.
	///	</summary>
	public System.Action<bool> queryInventoryConsumeSucceededEvent;

	/// <summary>
	///	一度消費に失敗して購入できていない商品情報リクエストに失敗に対する情報通達.
	///	</summary>
	public System.Action<IabResult> queryInventoryConsumeFailedEvent;


	/// <summary>
	///	購入成功時の情報通達.
	///	</summary>
	public System.Action purchaseSucceededEvent;

	/// <summary>
	///	購入失敗時の情報通達.
	///	</summary>
	public System.Action purchaseFailedEvent;

	/// <summary>
	///	購入処理への通信を実行した時の情報通達.
	///	</summary>
	public System.Action didPurchaseRequest;

	/// <summary>
	///	購入情報の登録済み判定情報検査リクエスト中かを判定するフラグ.
	///	</summary>
	public static bool IsInventoryProccessing;
}
