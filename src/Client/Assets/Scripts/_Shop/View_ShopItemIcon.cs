/*
 * Shop item icon that loads an image from a local file path supplied by ShopData. LoadFromLocal
 * reads the file through WWW and reports a texture or null. DidLoadTexture then adds an image
 * child showing the texture, or a loading-icon child when nothing loaded. Both child prefabs are
 * loaded lazily into static fields.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using PELDETRO;
using PELDETRO.Net;

public class View_ShopItemIcon : MCView {
    private Texture2D m_texData;
    
    static GameObject InnerIconPrefab = null;
    static GameObject InnerLoadingPrefab = null;

    private static GameObject IconPrefab {
        get {
            if(InnerIconPrefab == null) {
                InnerIconPrefab = Resources.Load("_Common/ItemIcon_Img") as GameObject;
            }
            return InnerIconPrefab;
        }
    }
    
    private static GameObject LoadingPrefab {
        get {
            if(InnerLoadingPrefab == null) {
                InnerLoadingPrefab = Resources.Load("_Common/View_WebLoadingIcon") as GameObject;
            }
            return InnerLoadingPrefab;
        }
    }

    protected override void OnDestroy ()
    {
        // The loaded texture is owned by this view and destroyed with it. The static prefab caches
        // are cleared too, so the next instance reloads them on access.
        if(m_texData != null) {
            GameObject.Destroy(m_texData);
            m_texData = null;
        }
        InnerIconPrefab = null;
        InnerLoadingPrefab = null;

        base.OnDestroy ();
    }

    public void Init(ShopData commonData, ShopItemBase data ) {
        var filePath = commonData.GetFilePath( data );
        
        StartCoroutine(LoadFromLocal(filePath, DidLoadTexture));
    }
    
    IEnumerator LoadFromLocal(string filePath, Action<Texture2D> didLoad) {
        // A missing file and a read error both report null, which leads to the loading icon.
        if(!File.Exists(filePath)) {
            didLoad(null);
            yield break;
        }
        var reader = new WWW("file://" + filePath);
        yield return reader;
        if(!string.IsNullOrEmpty(reader.error)) {
            didLoad(null);
            reader.Dispose();
            yield break;
        }
        
        didLoad(reader.texture);
        reader.Dispose();
    }
    
    private void DidLoadTexture(Texture2D data) {
        if(data != null) {
            m_texData = data;
            var icon = MCUIManager.CreateChild(this.gameObject, IconPrefab).GetComponent<UITexture>();
            icon.mainTexture = data;
        } else {
            MCUIManager.CreateChild(this.gameObject, LoadingPrefab);
        }
    }
}
