/*
 * Holds the shop catalogue from one server response and the icon images cached for it. Init wraps
 * every YC and medal entry into one base list and selects the starting mode. ChangeShopList builds
 * each mode's visible, priority-sorted array on first use and reuses it afterwards. DownloadImgs
 * fetches icons one after another into a local cache keyed by a hash of the icon URL, and
 * GetFilePath uses the same hash to find them.
 */
using System.Collections;
using System.Collections.Generic;
using MeldavelMC.Unity.IO;
using System;
using UnityEngine;
using MeldavelMC.Unity;
using MeldavelMC.Unity.Net;
using PELDETRO;
using PELDETRO.Net;

public class ShopData
{
	private const string NET_TAG = "ShopItemIconCtl";
	
	public enum Mode
	{
		YCShop,
		MedalShop,
	}
	
	public ShopItemBase[] MedalShopList = null;
	public ShopItemBase[] ShopList = null;
	
	#region public プロパティ
	/// <summary>
	/// Raised on every ChangeShopList call, including calls where the mode's list already exists.
	/// </summary>
	public static event Action<Mode> DidChageMode;
	
	public Mode NowMode{get; private set;}
	public MCLocalStorageCache ImgCache{get; private set;}
	
	public List<MedalShopItem> SupervisorListN{get; private set;}
	public List<MedalShopItem> SupervisorListR{get; private set;}
	#endregion
	
	
	
	#region private メンバ
	private bool m_bLoadEnd = false;
	private bool m_bError = false;
	private List<ShopItemBase> m_baseList = null;
	#endregion
	

	#region ライフサイクルメソッド
	public ShopData()
	{
		this.ImgCache = new MCLocalStorageCache(ClientDefine.AdvertiseDirectoryPath); //アドバタイズと流用
	}
	#endregion
	
	
	public void Init(RocShopItemList shopData, Mode mode = Mode.YCShop)
	{
		m_baseList = new List<ShopItemBase>();
		for(int i=0; i<shopData.RocShopItemListInfo.Length; i++)
		{
			m_baseList.Add(new ShopItem(shopData.RocShopItemListInfo[i]));
		}
		
		for(int i=0; i<shopData.RocMedalShopItemListInfo.Length; i++)
		{
			m_baseList.Add(new MedalShopItem(shopData.RocMedalShopItemListInfo[i]));
		}

		this.ChangeShopList(mode);
	}
	
	public void ChangeShopList(Mode mode)
	{
		switch(mode)
		{
		case Mode.YCShop:
			if(this.ShopList == null)
			{
				// Keeps ShopItem entries whose IsEnableTimeLimit is true, ordered by ascending
				// ViewPriority.
				this.ShopList = m_baseList.FindAll(i => (i is ShopItem && i.IsEnableTimeLimit == true)).ToArray();
				Array.Sort(this.ShopList, (x, y) => x.ViewPriority - y.ViewPriority);
			}
			break;
			
		case Mode.MedalShop:
			if(this.MedalShopList == null)
			{
				List<ShopItemBase> all = m_baseList.FindAll(i => i is MedalShopItem);
				this.SupervisorListN = new List<MedalShopItem>();
				this.SupervisorListR = new List<MedalShopItem>();
				for(int i = 0; i<all.Count; i++)
				{
					// An entry with a normal supervisor id goes to SupervisorListN even if it also
					// has a rare id. Moved entries leave the medal list, and i steps back because
					// RemoveAt shifts the next entry into slot i.
					if(all[i].SupervisorIdN != -1)
					{
						//ノーマル監督
						this.SupervisorListN.Add(all[i] as MedalShopItem);
						all.RemoveAt(i);
						i--;
					}
					else if(all[i].SupervisorIdR != -1)
					{
						//レア監督
						this.SupervisorListR.Add(all[i] as MedalShopItem);
						all.RemoveAt(i);
						i--;
					}
					else
					{
						//何もしない
					}
					
				}
				
				// Only entries left after the supervisor split can appear on the medal pages.
				this.MedalShopList = all.FindAll(i => i.IsEnableTimeLimit == true).ToArray();
				Array.Sort(this.MedalShopList, (x, y) => x.ViewPriority - y.ViewPriority);
			}
			break;
		}
		
		this.NowMode = mode;
		if(DidChageMode != null)
		{
			DidChageMode(this.NowMode);
		}
	}
	
	public string GetFilePath(ShopItemBase data)
	{
		return this.ImgCache.GetDataPath(GetFileName(data.IconUrl));
	}
	
	#region download
	public IEnumerator DownloadImgs(Action<bool> callback)
	{
		View_NowLoading.SharedInstance.IsVisibleLock = true;
		return DownloadImgsEx(bSuccess =>
		{
			View_NowLoading.SharedInstance.IsVisibleLock = false;
			callback(bSuccess);
		});
	}
	
	private IEnumerator DownloadImgsEx(Action<bool> callback)
	{
		if(m_baseList == null)
		{
			yield break;	
		}
		
		bool bSuccess = true;
		// Downloads run one at a time: DownloadImg resets the shared done and error flags, and
		// this loop waits for its callback to set done. Supervisor entries are skipped. A failed
		// icon marks the whole batch unsuccessful, but the loop carries on.
		for(int i=0; i<m_baseList.Count; i++)
		{
			if(m_baseList[i].SupervisorIdR != -1 ||
				m_baseList[i].SupervisorIdN != -1)
			{
				continue;
			}
			
			string fileName = GetFileName(m_baseList[i].IconUrl);
			this.DownloadImg(fileName, m_baseList[i].IconUrl);
			
			while(m_bLoadEnd == false)
			{
				yield return null;
			}
			
			if(m_bError == true)
			{
				bSuccess = false;
			}
		}
		
		yield return Resources.UnloadUnusedAssets();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();
		
		callback(bSuccess);
	}

	private void DownloadImg(string fileName, string url)
	{
		m_bLoadEnd = false;
		m_bError = false;
		
		// The server time is added as a query value, while the cache file name still comes from
		// the bare icon URL.
		string targetUrl = url + "?time=" + YTSNetManager.SharedInstance.ServerTime;
		YTSNetConnectInfo ci = new YTSNetConnectInfo(targetUrl, con =>
		{
			if(con.IsError == true)
			{
				m_bError = true;
				m_bLoadEnd = true;
				return;
			}
			
			try
			{
				// A failed transfer, a missing texture or an exception while reading it each end
				// the wait with the error flag set, and nothing is cached.
				if(con.WWW.texture == null)
				{
					m_bError = true;
					m_bLoadEnd = true;
					return;
				}
			}
			catch(System.Exception)
			{
				m_bError = true;
				m_bLoadEnd = true;
				return;
			}
			
			
			this.ImgCache.AddSync(fileName, con.WWW.bytes);
			
			m_bLoadEnd = true;
		});
		ci.Tag = NET_TAG;
		ci.Priority = MCDownloadDataType.OtherImage.GetNetPriority();
        ci.IsDispErrorDialog = false; //アイコン画像ダウンロードエラー時にエラーダイアログ表示を抑止
		MCNetManager.SharedInstance.StartConnect(ci);
	}
	
	private string GetFileName(string source)
	{
		return MCEncryptHelper.ToHashKey(source);
	}
	#endregion
}
