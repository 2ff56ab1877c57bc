/*
 * Gives card materials by image ID through an in-memory LRU cache in front of a local asset bundle
 * cache, loading at most one material at a time. Load answers at once on a memory hit and
 * otherwise queues the request; Update takes one queued request per frame while no load is
 * running, and LoadInternal reads the bundle from storage and puts its main asset into memory.
 * Init must be called before any other method, because the caches are created there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MeldavelMC.Unity;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;

public class CardTextureManager : MonoBehaviour
{
    protected class LoadInfo
    {
        public string FileName;
        public System.Action<Material> DidLoadDelegate;
    }

    protected CardTextureManager()
    {
    }

    protected readonly List<LoadInfo> m_loadQueue = new List<LoadInfo>();
    bool m_bLoading;

    private class CardAssetCache : MCLRUCache<string, Material>
    {
        public CardAssetCache(uint capacity) : base(capacity)
        {
        }

        /// <summary>
        /// Called by the base cache for each entry it disposes; it unloads the material's native
        /// asset.
        /// </summary>
        protected override void DisposeItem(CacheItem<string, Material> item)
        {
            Resources.UnloadAsset(item.Value);
        }
    }
    private CardAssetCache m_memoryCache;

    protected MCLocalAssetBundleCache m_storageCache;

    void OnDestroy()
    {
        m_memoryCache.Clear();
    }

    public void Init(string saveDir, uint memCapacity)
    {
        m_memoryCache = new CardAssetCache(memCapacity);

        m_storageCache = new MCLocalAssetBundleCache(saveDir, 1u);
    }

    public virtual void ClearMemCache()
    {
        m_memoryCache.Clear();
        m_storageCache.MemoryClear();
    }

    public virtual void ClearAll()
    {
        StopLoad();
        m_memoryCache.Clear();
        m_storageCache.Clear();
    }

    public void StopLoad()
    {
        MCNetManager.SharedInstance.StopForTag(NET_TAG);
        m_loadQueue.Clear();
        m_bLoading = false;
    }

    public void Load(string imgID, Action<Material> didLoad)
    {
        if (m_memoryCache.Exist(imgID))
        {
            // A memory hit calls back synchronously, before Load returns.
            didLoad(m_memoryCache[imgID]);
            return;
        }

        m_loadQueue.Enqueue(new LoadInfo() { FileName = imgID, DidLoadDelegate = didLoad });
    }

    public bool TouchCache(string imgID)
    {
        return m_memoryCache.Exist(imgID) && m_memoryCache[imgID] != null;
    }

    void Update()
    {
        if (m_bLoading || m_loadQueue.Count <= 0)
        {
            return;
        }

        LoadInfo info = m_loadQueue.Dequeue();

        // Checked again because an earlier queued request for the same ID may have filled the
        // cache meanwhile.
        if (m_memoryCache.Exist(info.FileName))
        {
            info.DidLoadDelegate(m_memoryCache[info.FileName]);
            return;
        }

        m_bLoading = true;
        LoadInternal(info.FileName, tex =>
        {
            info.DidLoadDelegate(tex);
            // The flag is reset only from the callback, so the next request waits until this load
            // reports, even with null.
            m_bLoading = false;
        });
    }

    void LoadInternal(string fileName, Action<Material> didLoad)
    {
        // Only bundles already in local storage are used; a missing file reports null.
        if (!m_storageCache.IsExist(fileName))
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

            // The bundle's main asset is kept as a Material, and the storage cache's memory copy
            // is cleared right after.
            m_memoryCache.Add(fileName, asset.mainAsset as Material);
            m_storageCache.MemoryClear();
            didLoad(m_memoryCache[fileName]);
        }));
    }

    protected virtual string NET_TAG
    {
        get { return "cardTexAsset"; }
    }
}
