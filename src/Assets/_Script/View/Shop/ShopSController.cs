/*
 * Loads the shop data before the shop screen appears and then builds that screen. OnInit requests
 * the item list, fills a ShopData in BootMode and downloads icons, with the loading overlay locked
 * the whole time. OnDispStart waits for Start before setting up the HUD and creating the
 * Screen_Shop view with that data.
 */
using UnityEngine;
using System.Collections;
using MeldavelMC.Unity.IO;
using System;
using PELDETRO.Net;

public class ShopSController : MCScreenController
{
	public ShopData.Mode BootMode = ShopData.Mode.YCShop;
	
	#region public プロパティ
	public View_Shop_HUD ViewHUD{ get; private set;}
	#endregion
	
	
	#region private メンバ
	private bool m_bStarted = false;
	private ShopData m_shopData = null;
	#endregion
	
	
	#region ライフサイクルメソッド
	void Start ()
	{
		m_bStarted = true;
	}
	#endregion
    
    public override void Dispose()
    {
		base.Dispose();
	}

    public override void OnInit(Action<bool> didEnd)
	{
		m_shopData = new ShopData();

		View_NowLoading.SharedInstance.IsVisibleLock = true;

		ReqApiGetShopItemList req = NetCommandExtension.ToRequest(NetCommand.REQ_API_GET_SHOP_ITEM_LIST) as ReqApiGetShopItemList;
		req.ConnectToServer(res =>
		{
			// An error response or a destroyed controller releases the loading lock and reports
			// failure.
			if(this.IsDestroyed == true || res.IsError == true)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				didEnd(false);
				return;
			}
			
			RocShopItemList ro = res.ResultObjects.Find(i => i.Key == ServerClassCode.RocShopItemList).Value as RocShopItemList;
			if(ro == null)
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				YTSNetManager.DispInvalidROErrorDialog(()=>
				{
					didEnd(false);
				});
				return;
			}
			
			m_shopData.Init(ro, this.BootMode);
			
			// The image result is ignored: once downloads finish, loading reports success unless
			// the controller was destroyed.
			System.Action<bool> didEndloadImgs = bImg =>
			{
				View_NowLoading.SharedInstance.IsVisibleLock = false;
				
				if(this.IsDestroyed == true)
				{
					return;
				}
				didEnd(true);
			};
			StartCoroutine(m_shopData.DownloadImgs(didEndloadImgs));	
		});
	}
	
	public override void OnDispStart()
	{
		//キャッシュクリアする
		YTSApp.SharedInstance.PartsAssets.ClearMemCache();
		
		//BGM再生
		YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
		
		StartCoroutine(this.InitDispProc());
	}
	
	
	private IEnumerator InitDispProc()
	{
		// Waits until this component's Start has run before the HUD lookup and screen creation.
		while(m_bStarted == false)
		{
			yield return null;
		}
		
		this.ViewHUD = FindObjectOfType(typeof(View_Shop_HUD)) as View_Shop_HUD;
		ViewHUD.Init();
		
		GameObject prefab = Resources.Load("_Shop/Screen_Shop") as GameObject;
		MCUIManager.CreateChild(this.gameObject, prefab).GetComponent<Screen_Shop>().Init(m_shopData);
	}
}
