// Stand-in for the Android in-app billing plug-in (IABPlugin, IABReceiver, IabResult, IabSkuDetail, IabPurchase): written
// from the calls in src/ (IABEventListener, Dialog_Purchase_Android); not the plug-in's code. A billing stand-in: queries
// answer with the products asked for and no owned purchase, a purchase ends in purchaseFailedEvent with the cancel code
// (-1005). Only a test's own call to SetNextPurchaseResultForTest(true) makes the next purchase succeed.
using System;
using System.Collections.Generic;

public class IabResult
{
	public IabResult(int response, string message) { Response = response; Message = message; }
	public int Response { get; private set; }
	public string Message { get; private set; }
	public override string ToString() { return "IabResult(" + Response + ", " + Message + ")"; }
}

public class IabSkuDetail
{
	public IabSkuDetail(string productId, string title) { ProductID = productId; Title = title; }
	public string ProductID { get; private set; }
	public string Title { get; private set; }
}

public class IabPurchase
{
	public enum PurchaseStateKind { Purchased = 0, Canceled = 1, Refunded = 2 }

	public IabPurchase(string productId, string originalJson, string signature, PurchaseStateKind state)
	{
		ProductId = productId; OriginalJson = originalJson; Signature = signature; PurchaseState = state;
	}
	public string ProductId { get; private set; }
	public string OriginalJson { get; private set; }
	public string Signature { get; private set; }
	public PurchaseStateKind PurchaseState { get; private set; }
}

/// <summary>Events the plug-in raises (the native side's answers).</summary>
public static class IABReceiver
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<IabSkuDetail[]> querySkuDetailsSucceededEvent;
	public static event Action<IabResult> querySkuDetailsFailedEvent;
	public static event Action<IabPurchase[]> queryInventorySucceededEvent;
	public static event Action<IabResult> queryInventoryFailedEvent;
	public static event Action<IabPurchase> purchaseSucceededEvent;
	public static event Action<IabResult> purchaseFailedEvent;
	public static event Action<IabPurchase> consumePurchaseSucceededEvent;
	public static event Action<IabResult> consumePurchaseFailedEvent;

	internal static void BillingSupported(bool b) { billingSupportedEvent?.Invoke(b); }
	internal static void QuerySkuDetailsSucceeded(IabSkuDetail[] d) { querySkuDetailsSucceededEvent?.Invoke(d); }
	internal static void QueryInventorySucceeded(IabPurchase[] p) { queryInventorySucceededEvent?.Invoke(p); }
	internal static void PurchaseSucceeded(IabPurchase p) { purchaseSucceededEvent?.Invoke(p); }
	internal static void PurchaseFailed(IabResult r) { purchaseFailedEvent?.Invoke(r); }
	internal static void ConsumeSucceeded(IabPurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
	internal static void ConsumeFailed(IabResult r) { consumePurchaseFailedEvent?.Invoke(r); }
}

/// <summary>Calls into the store. Answers are raised at once on IABReceiver.</summary>
public static class IABPlugin
{
	/// <summary>The result code the game reads as "cancelled by the user".</summary>
	public const int ResponseUserCancelled = -1005;
	public const int ResponseItemNotOwned = 8;

	static readonly Dictionary<string, IabPurchase> owned = new Dictionary<string, IabPurchase>();
	static bool nextPurchaseSucceeds;

	public static bool IsBound { get; private set; }

	/// <summary>Test hook: the next purchaseProduct succeeds (true) or is cancelled (false, the default).</summary>
	public static void SetNextPurchaseResultForTest(bool succeeds) { nextPurchaseSucceeds = succeeds; }

	/// <summary>Test hook: forget owned purchases and the pending test result.</summary>
	public static void ResetForTest() { owned.Clear(); nextPurchaseSucceeds = false; IsBound = false; }

	public static void init()
	{
		IsBound = true;
		IABReceiver.BillingSupported(true);
	}

	public static void unbindService() { IsBound = false; }

	public static void querySkuDetails(string[] skus)
	{
		var list = new List<IabSkuDetail>();
		foreach (var sku in skus) list.Add(new IabSkuDetail(sku, sku));
		IABReceiver.QuerySkuDetailsSucceeded(list.ToArray());
	}

	public static void queryInventory(string[] skus)
	{
		var list = new List<IabPurchase>();
		foreach (var sku in skus)
			if (owned.TryGetValue(sku, out var p)) list.Add(p);
		IABReceiver.QueryInventorySucceeded(list.ToArray());
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		bool succeeds = nextPurchaseSucceeds;
		nextPurchaseSucceeds = false;
		if (!succeeds)
		{
			IABReceiver.PurchaseFailed(new IabResult(ResponseUserCancelled, "User canceled."));
			return;
		}
		string json = "{\"productId\":\"" + sku + "\",\"developerPayload\":\"" + developerPayload + "\",\"purchaseState\":0,\"purchaseTime\":"
			+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "}";
		var purchase = new IabPurchase(sku, json, "test-signature", IabPurchase.PurchaseStateKind.Purchased);
		owned[sku] = purchase;
		IABReceiver.PurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		if (sku != null && owned.TryGetValue(sku, out var p))
		{
			owned.Remove(sku);
			IABReceiver.ConsumeSucceeded(p);
		}
		else
		{
			IABReceiver.ConsumeFailed(new IabResult(ResponseItemNotOwned, "Item not owned."));
		}
	}
}
