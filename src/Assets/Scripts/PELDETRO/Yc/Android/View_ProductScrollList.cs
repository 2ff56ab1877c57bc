/*
 * Shows the products as a centred scroll list and reports the centred product when purchase is
 * tapped. Init reads the amount spent this month, the limit and the age flag from the network
 * cache, builds one row per product, and starts a coroutine that centres the first row once Start
 * has run. After that, Update enables or disables the purchase button each frame by whether the
 * centred row's price fits under the limit; adults skip this check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PELDETRO.Net;

public class View_ProductScrollList : MCView
{
    public UIList list;
    public UILabel windowTitle;

    public GameObject listitemProduct;
    public UIButton PurchaseButton;
    
    public System.Action<IabSkuDetail> didTapPurchase;
    public System.Action didTapCancel;

    private UICenterOnChildEx centerChild;
    private int scAmount;
    private int limit;
    /// <summary>
    /// Set only after the first centring; Update does nothing until then.
    /// </summary>
    private bool isInit;
    private bool isStarted;
    private bool isAdult;

    private void Awake()
    {
		isInit = false;
		isStarted = false;
    }

    private void Start()
    {
        isStarted = true;
    }

    private void Update()
    {
        if (!isInit || isAdult)
        {
            return;
        }

        GameObject center = centerChild.centeredObject;
        // The button is disabled when limit < spent + price: with limit 5000 and 4000 spent, a
        // 1200 row is disabled and a 1000 row stays enabled, so reaching the limit exactly is
        // allowed.
        var price = center.GetComponent<ListItem_Purchase>().Price;
    
        // 月の購入上限を超える場合は購入ボタンを無効にする.
        if (limit < scAmount + price)
        {
            PurchaseButton.SetEnable(false);
        }
        else
        {
            PurchaseButton.SetEnable(true);
        }
    }

    // 開き直した時にセンタリングを制御する.
	private IEnumerator InitialCentering(GameObject obj)
	{
		// Init runs in the same frame the prefab is created, before Start, so this waits frame by
		// frame until Start has set isStarted.
		while (!isStarted)
		{
			yield return null;
		}
			
		centerChild.centeredObject = obj;
		isInit = true;
    }

    private void DidTapPurchase()
    {
        // Recentres first so the product read is the one snapped to the centre.
        centerChild.Recenter();
        if (didTapPurchase != null)
        {
            var info = centerChild.centeredObject.GetComponent<ListItem_Purchase>().Info;
            didTapPurchase(info);
        }
    }

    private void DidTapCancel()
    {
        if (didTapCancel != null)
        {
            didTapCancel();
        }
		// Destroys the whole GameObject, which also holds Dialog_Purchase_Android.
		Destroy(gameObject);
    }

    private void DidSelect(GameObject obj)
    {
        StartCoroutine(Centering(obj));
    }

    private IEnumerator Centering(GameObject obj)
    {
        // Waits one frame before centring on the tapped row.
        yield return null;
        centerChild.centeredObject = obj;
    }

    public void Init(string title, List<ProductInfoEx> productInfoList)
    {
        //イニシャライズ
        centerChild = list.gameObject.GetComponent<UICenterOnChildEx>();
        // The monthly purchase figures must already be in the network cache under this class code.
        var parameter = YTSNetManager.SharedInstance.NetCaches[PELDETRO.Net.ServerClassCode.RocCheckMonthlyPurchase] as RocCheckMonthlyPurchase;
        scAmount = parameter.Scamount;
        limit = parameter.Limit;
        isAdult = (parameter.Maxage == 0);

        windowTitle.text = title;

        // InitList centres on Items[0], so at least one product is required;
        // Dialog_Purchase_Android checks for an empty list before calling Init.
        InitList(productInfoList);
    }
    
    private void InitList(List<ProductInfoEx> productInfoList)
    {
        //スクロールリストの生成
        foreach (var info in productInfoList)
        {
            var listItem = list.CreateItem(listitemProduct);
            var item = listItem.gameObject.GetComponent<ListItem_Purchase>();
            item.didSelect = DidSelect;
            item.Init(info);
		}

        //整列
        list.Reposition(true);

        //初期値をセンタリングしたいのでコルーチンを使用
        StartCoroutine(InitialCentering(list.Items[0].gameObject));
    }
}
