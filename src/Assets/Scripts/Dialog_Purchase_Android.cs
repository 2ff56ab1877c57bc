/*
 * Drives the store dialog. It fetches the server's Android shop list, asks the store plugin for
 * details of the listed products, shows the matched products in View_ProductScrollList on the same
 * GameObject, and sends the chosen product to the store. Init must be the first call; it raises
 * the loading lock and starts the server request. shopInfoArray, set from the server reply, is
 * read again when the asynchronous SKU details arrive. The shared IABEventListener's handlers
 * point at this instance, so a store success ends in didFinishedPurchase and a failure or
 * dismissal ends in didCancel, each followed by destroying this GameObject.
 */
using UnityEngine;
using System.Collections.Generic;
using PELDETRO;
using PELDETRO.Net;
using MeldavelMC.Unity.IO;

public class Dialog_Purchase_Android : MCView
{
    /// <summary>
    /// The shop entries joined with their SKU details and sorted by ViewPriority; built when the
    /// SKU details arrive.
    /// </summary>
    private List<ProductInfoEx> productInfoList;
    /// <summary>
    /// Holds only shop entries with DrawFlag above zero; their AppleId values are the product IDs
    /// sent to the store.
    /// </summary>
    private RocAppleShopInfo[] shopInfoArray;

	private System.Action didFinishedPurchase;
	private System.Action didCancel;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    /// <summary>
    /// 初期化.
    /// </summary>
	public void Init(System.Action _didFinishedPurchase, System.Action _didCancel)
	{
        WillConnect();
		didFinishedPurchase = _didFinishedPurchase;
		didCancel = _didCancel;
        InitialConnect();
	}

    private void WillConnect()
    {
        View_NowLoading.SharedInstance.IsVisibleLock = true;
    }

    private void DidConnect()
    {
        View_NowLoading.SharedInstance.ForceVisibleOff();
    }

    private void InitialConnect()
    {
        var req = NetCommand.REQ_API_GET_ANDROID_SHOP_LIST.ToRequest() as ReqApiGetAndroidShopList;
        req.ConnectToServer((res) =>
        {
            // A failed request, or a reply that arrives after this object is destroyed, ends as a
            // cancel.
            if (res.IsError || IsDestroyed)
            {
                IABEventListener.SharedInstance.UnregistQuerySkuDetailsEvent();
                DidCancelled();
                return;
            }

            var ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocAppleShopList).Value as RocAppleShopList;
            // Entries with DrawFlag zero or below are dropped; flags 1, 0, 2 keep the first and
            // third entries.
            shopInfoArray = System.Array.FindAll(ro.RocAppleShopInfo, (RocAppleShopInfo i) => { return i.DrawFlag > 0; });

			// ProductID.
            List<string> productIDList = new List<string>();
            foreach (var info in shopInfoArray)
            {
                productIDList.Add(info.AppleId);
            }

            QuerySkuDetails(productIDList.ToArray());
        });
    }

    /// <summary>
    /// ストアから商品詳細を取得する（結果は非同期で通知されます）.
    /// </summary>
    private void QuerySkuDetails(string[] idArray)
    {
        // The handlers are assigned, not added, so they replace whatever the shared listener held,
        // and they are in place before the query starts; didPurchaseRequest drops the loading
        // lock.
        IABEventListener.SharedInstance.purchaseSucceededEvent = DidFinishedPurchase;
        IABEventListener.SharedInstance.purchaseFailedEvent = DidCancelled;
        IABEventListener.SharedInstance.didPurchaseRequest = DidConnect;
        IABEventListener.SharedInstance.querySkuDetailsSucceededEvent = DispDialog;
        IABEventListener.SharedInstance.querySkuDetailsFailedEvent = QuerySkuDetailFailed;
        IABEventListener.SharedInstance.RegistQuerySkuDetailsEvent();

        IABPlugin.querySkuDetails(idArray);
    }

    private void DispDialog(IabSkuDetail[] skuDetails)
    {
        // The SKU event registration is released before the list is built.
        IABEventListener.SharedInstance.UnregistQuerySkuDetailsEvent();

        // リストを生成.
        productInfoList = CreateSortedProductInfoList(shopInfoArray, skuDetails);
        
        // IsEmptyProductInfoList also returns true for an empty list; either way the user sees the
        // empty-list message and the flow cancels.
        if (productInfoList.Count <= 0 || IsEmptyProductInfoList(productInfoList))
        {
            SkuDetailArrayRequestEmpty();
            return;
        }

        // 表示.
        var view = gameObject.GetComponent<View_ProductScrollList>();
		view.didTapPurchase = RequestPurchaseGoogleStore;
		view.didTapCancel = DidCancelledDialog;
        view.Init(Localization.instance["IAP_TITLE"], productInfoList);
        
        DidConnect();
    }

    private List<ProductInfoEx> CreateSortedProductInfoList(RocAppleShopInfo[] infoArray, IabSkuDetail[] skuDetails)
    {
        List<ProductInfoEx> result = new List<ProductInfoEx>();
        // Keeps server order and pairs each shop entry with the first SKU whose ProductID equals
        // its AppleId; entries with no matching SKU are left out, and SKUs the server did not list
        // are ignored.
        foreach (var info in infoArray)
        {
            foreach (var detail in skuDetails)
            {
                if (info.AppleId == detail.ProductID)
                {
                    result.Add(new ProductInfoEx(info, detail));
                    break;
                }
            }
        }
        
        // Sorts by ascending ViewPriority, so priorities 3, 1, 2 come out as 1, 2, 3; List.Sort is
        // not stable, so entries with equal priority may change order.
        result.Sort((ProductInfoEx a, ProductInfoEx b) => { return a.ShopInfo.ViewPriority - b.ShopInfo.ViewPriority; });
        return result;
    }

    /// <summary>
    /// ありえない値が入っているかどうか.
    /// </summary>
    /// <returns>true=空.</returns>
    private bool IsEmptyProductInfoList(List<ProductInfoEx> productInfoList)
    {
        // Returns false at the first entry with a non-empty ProductID, so only a list whose every
        // ProductID is null or empty, or a list with no entries, counts as empty.
        foreach (var info in productInfoList)
        {
            if (!string.IsNullOrEmpty(info.SkuDetail.ProductID))
            {
                return false;
            }
        }

        return true;
    }

    private void SkuDetailArrayRequestEmpty()
    {
        // DidCancelledDialog runs only after the user closes the message.
        DidConnect();

		CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["IAB_SKU_DETAILS_EMPTY"], () =>
		{
			DidCancelledDialog();
		});
    }

    private void QuerySkuDetailFailed(IabResult failedResult)
    {
        DidConnect();
        IABEventListener.SharedInstance.UnregistQuerySkuDetailsEvent();

        CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["IAB_SKU_DETAILS_GET_FAILED"], () =>
        {
			DidCancelledDialog();
        });
    }

    private void QueryInventoryFailed(IabResult failedResult)
    {
        DidConnect();
        IABEventListener.SharedInstance.UnregistQuerySkuDetailsEvent();

        CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["IAB_INVENTORY_GET_FAILED"], () =>
        {
			DidCancelledDialog();
        });
    }

    private void RequestPurchaseGoogleStore(IabSkuDetail sku)
    {
        // The lock stays up until the listener's didPurchaseRequest, success or failure handler
        // drops it.
        WillConnect();
        var payload = CreateDeveloperPayload();
        IABPlugin.purchaseProduct(sku.ProductID, payload);
    }

    private string CreateDeveloperPayload()
    {
        var playerId = YTSApp.SharedInstance.MyUser.Info.Static.PlayerId;
        var now = YTSNetManager.SharedInstance.ServerTime;
        // Hashes the player ID followed directly by the server time; for ID 123 and time 456 the
        // hashed text is "123456".
        var key = MCEncryptHelper.ToHashKey(string.Format("{0}{1}", playerId, now));
        return key;
    }

	/// <summary>
	/// 購入を終えた時に呼び出される処理.
	/// </summary>
	private void DidFinishedPurchase()
	{
		DidConnect();

		if(didFinishedPurchase != null)
		{
			didFinishedPurchase();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// キャンセル時に呼び出される処理.
	/// </summary>
	private void DidCancelled()
	{
		// Drops the lock first, because DidCancelledDialog does not.
		DidConnect();
		DidCancelledDialog();
	}
	
	/// <summary>
	/// キャンセル時に呼び出される処理.
	/// </summary>
	private void DidCancelledDialog()
	{
		// Called directly on paths where the lock is already dropped.
		if(didCancel != null)
		{
			didCancel();
		}
		Destroy(gameObject);
	}
}

/// <summary>
/// Pairs one server shop entry with its matching store SKU detail; both are set only by the
/// constructor.
/// </summary>
public class ProductInfoEx
{
    public ProductInfoEx(PELDETRO.Net.RocAppleShopInfo ro, IabSkuDetail detail)
    {
        ShopInfo = ro;
        SkuDetail = detail;
    }

    public PELDETRO.Net.RocAppleShopInfo ShopInfo { get; private set; }
    public IabSkuDetail SkuDetail { get; private set; }
}
