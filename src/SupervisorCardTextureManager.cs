/*
 * Provides supervisor card textures and one small UI atlas from a local asset-bundle storage
 * cache, and downloads bundles that storage lacks during boot. LoadLarge queues texture requests,
 * and Update serves them one at a time, with an in-memory cache in front of storage. Atlas
 * requests share a single load: callers that arrive while it runs join a list and all receive the
 * same result. Init must run before any load, since both caches are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldavelMC.Unity;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;
using UnityEngine;

public class SupervisorCardTextureManager
	: MonoBehaviour
	, PELDETRO.Net.IDownloadingAssets
{
	protected class LoadInfo
	{
		public string FileName;
		public Action<Texture2D> DidLoadDelegate;
	}

	/// <summary>
	/// The atlas bundle is stored under the file name "0" and is appended to every boot ID list.
	/// </summary>
	public const int SMALL_ATLAS_ID = 0;

	protected readonly List<LoadInfo> m_loadQueue = new List<LoadInfo>();
	/// <summary>
	/// Non-empty while an atlas load runs; LoadSmallAtlas uses the count to tell whether a load is
	/// already in flight.
	/// </summary>
	private readonly List<Action<UIAtlas>> m_loadAtlasEndDelegateList = new List<Action<UIAtlas>>();

	/// <summary>
	/// Set while one queued texture loads, so Update starts at most one load at a time.
	/// </summary>
	private bool m_bLoading;
	/// <summary>
	/// Downloads still outstanding in BootLoad; zero also marks a batch already ended by an error.
	/// </summary>
	private int m_needLoadNum;
	private Action<bool> m_didEnd;

	private MCLRUCache<string, Texture2D> m_memoryCache;
	private UIAtlas	m_smallAtlasCache;

	private MCLocalAssetBundleCache m_storageCache;

	public void Init(string saveDir)
	{
		// No memory cache.
		m_memoryCache = new MCLRUCache<string, Texture2D>(1);
		m_storageCache = new MCLocalAssetBundleCache(saveDir, 1);
	}

	public void ClearMemCache()
	{
		m_loadAtlasEndDelegateList.Clear();
		ClearAtlasCache();
		m_memoryCache.Clear();
		m_storageCache.MemoryClear();
	}

	public void ClearAll()
	{
		// Unlike ClearMemCache, this also cancels downloads and queued loads and clears the
		// storage cache itself, not only its in-memory part.
		ClearAtlasCache();
		StopLoad();
		m_memoryCache.Clear();
		m_storageCache.Clear();
	}

	private void ClearAtlasCache()
	{
		m_smallAtlasCache = null;
	}

	private string NET_TAG
	{
		get { return "cardTexAsset_sv"; }
	}

	public void StopLoad()
	{
		// Cancels the connections BootLoad started under NET_TAG, then drops queued texture and
		// atlas requests.
		MCNetManager.SharedInstance.StopForTag(NET_TAG);
		m_loadQueue.Clear();
		m_loadAtlasEndDelegateList.Clear();
		m_bLoading = false;
	}

	public void LoadLarge(string imgID, Action<Texture2D> didLoad)
	{
		// A cached texture is returned synchronously; otherwise the request waits for Update to
		// dequeue it.
		if (m_memoryCache.Exist(imgID))
		{
			// Memory Cache.
			didLoad(m_memoryCache[imgID]);
		}
		else
		{
			m_loadQueue.Enqueue(new LoadInfo
			{
				FileName = imgID, DidLoadDelegate = didLoad
			});
		}
	}

	public void LoadSmallAtlas(Action<UIAtlas> didLoad)
	{
		if(m_smallAtlasCache != null)
		{	// Memory Cache.
			didLoad(m_smallAtlasCache);
			return;
		}

		// A load is already running, so this caller only waits for its result.
		if (m_loadAtlasEndDelegateList.Count > 0)
		{
			m_loadAtlasEndDelegateList.Add(didLoad);
			return;
		}
		m_loadAtlasEndDelegateList.Add(didLoad);

		StartCoroutine(m_storageCache.Load(SMALL_ATLAS_ID.ToString(), (asset, bError) =>
		{
			if (bError)
			{
				Debug.LogError("[SupervisorCardTextureManager] Load Error!!");
				// リストの全デリゲートに対して
				// コールバック呼び出し.
				m_loadAtlasEndDelegateList.ForEach(i => i(null));
				m_loadAtlasEndDelegateList.Clear();
				return;
			}
	
			// The atlas component is kept directly and the storage cache's memory copy is
			// released; on error every waiting callback gets null instead.
			m_smallAtlasCache = (asset.mainAsset as GameObject).GetComponent<UIAtlas>();
			// We must clear at memory clear, 
			// because it is declared there is no memory cache.
			m_storageCache.MemoryClear();
			// リストの全デリゲートに対して
			// コールバック呼び出し.
			m_loadAtlasEndDelegateList.ForEach(i => i(m_smallAtlasCache));
			m_loadAtlasEndDelegateList.Clear();
		}));
	}

	void Update()
	{
		if(m_bLoading) return;
		if(m_loadQueue.Count <= 0) return;

		LoadInfo info = m_loadQueue.Dequeue();
		// Might use other asset bundle file has cached, 
		// check it does not eager to load.
		if (m_memoryCache.Exist(info.FileName))
		{
			info.DidLoadDelegate(m_memoryCache[info.FileName]);
			return;
		}

		// The flag is cleared only after the callback runs, so the next queued item starts on a
		// later frame.
		m_bLoading = true;
		LoadInternal(info.FileName, tex =>
		{
			info.DidLoadDelegate(tex);
			m_bLoading = false;
		});
	}

	void LoadInternal(string fileName, Action<Texture2D> didLoad)
	{
		// A file absent from storage is not downloaded here; the callback gets null.
		if(m_storageCache.IsExist(fileName) == false)
		{
			Debug.LogError("[CardTextureManager] No File!! : " + fileName);
			didLoad(null);
			return;
		}
		
		StartCoroutine(m_storageCache.Load(fileName, (asset, bError) =>
		{
			if (bError)
			{
				Debug.LogError("[CardTextureManager] Load Error!!");
				didLoad(null);
				return;
			}

			// The texture is read back from the memory cache right after adding it, and the
			// storage cache's memory is cleared so the bundle isn't kept there.
			m_memoryCache.Add(fileName, asset.mainAsset as Texture2D);
			m_storageCache.MemoryClear();
			didLoad(m_memoryCache[fileName]);
		}));

	}

	#region IDownloadingAssets
	public void CheckDownloadingNum(DownloadingProgessData progressData)
	{
		// Do Nothing.
	}

	public void CheckDownloadingNumAfter(DownloadingProgessData progressData)
	{
		// Missing bundles, atlas included, are added to the overall download count: IDs {101, 102,
		// 0} with only 101 stored add 2.
		int[] idList = GetIDList();
		// =============================================
		// Check need downloading file.
		progressData.AddNeedDownlaodNum(GetNeedDownloadNum(idList));
		// =============================================
	}

	public void BootLoad(DownloadingProgessData progressData, Action<bool> didEnd) 
	{
		m_didEnd = didEnd;
		int[] idList = GetIDList();
		VersionManager version = YTSApp.SharedInstance.VersionManager;
		// ===================================================
		// Check File Exist and Check downloading file.
		if (CheckNeedDownload(idList) == false)
		{
			// With every bundle already stored, the load ends at once without error.
			didEnd(false);
			return;
		}

		// Not included in local storage.
		IEnumerable<string> needLoadIDs = idList.Select(i => new { i, fileName = i.ToString() })
                                            .Where(a => !m_storageCache.IsExist(a.fileName))
                                            .Select(a => a.fileName);

		// Count() runs the lazy query now, before any download starts, so the counter matches the
		// number of requests sent below.
		m_needLoadNum = needLoadIDs.Count();

		foreach(string id in needLoadIDs)
		{
			string localID = id.Clone() as string;

			MCNetManager.SharedInstance.StartConnectGet(
				NET_TAG,
				MCDownloadDataType.SUPERVISOR_CARD.GetNetPriority(),
				version.GetAccessURL(VersionType.abundle_sv_card) +  localID + ".dat",
				MCDownloadDataType.SUPERVISOR_CARD.ToString(),
				(MCNetConnection con) =>
					{
						// Callbacks arriving after an error has zeroed the counter are ignored, so
						// the failure is reported once.
						if(m_needLoadNum <= 0) return;

						if (con.IsError || con.WWW.assetBundle == null)
						{
							StopLoad();
							m_needLoadNum = 0;
							m_didEnd(true);
							return;
						}
						// =============================================================
						// We don't cache the texture.
						// Save to Storage.
						try
						{
							// The bundle is written to storage only and unloaded with false, which
							// keeps objects already loaded from it.
							m_storageCache.AddToLocalStrageOnly(localID, con);
							// We don't use immediately.
							con.WWW.assetBundle.Unload(false);
						}
						catch (Exception e)
						{
							Debug.LogError(e.Message);
							StopLoad();
							m_needLoadNum = 0;
							m_didEnd(true);
							return;
						}
						// =============================================================
						// Check End.
						progressData.AddDownloadEndNum(1);
						// The last successful download reports completion with false.
						if (--m_needLoadNum <= 0)	m_didEnd(false);
					});
		} // foreach
		// ===================================================
	} // BootLoad();

	bool CheckNeedDownload(int[] idList)
	{
		return GetNeedDownloadNum(idList) > 0;
	}

	/// <summary>
	/// Counts IDs whose file, named by the decimal ID, is not in storage.
	/// </summary>
	int		GetNeedDownloadNum(int[] idList)
	{
		int num = 0;
		foreach (int id in idList)
		{
			if (!m_storageCache.IsExist(id.ToString()))
			{
				num++;
			}
		}
		return num;
	}
	#endregion

	private static int[] GetIDList()
	{
		// Item templates of category 10 give the card IDs; copying into an array one longer leaves
		// room for SMALL_ATLAS_ID at the end, so {101, 102} becomes {101, 102, 0}.
		var idEnum = from template in YTSApp.SharedInstance.ParamManager.GetParam<Tm_item_use>().items
					 where template.category == 10
		             select template.item_template_id;
		
		int[] idList = idEnum.ToArray();
		int[] newIDList = new int[idList.Length + 1];
		idList.CopyTo(newIDList, 0);
		// Add Small Atlas.
		newIDList[newIDList.Length - 1] = SMALL_ATLAS_ID;
		return newIDList;
	}
}
