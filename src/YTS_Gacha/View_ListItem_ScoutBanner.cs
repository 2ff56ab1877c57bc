/*
 * Shows one scout banner. Init stores the shared scout data and takes the gacha at the given
 * index. LoadImg then starts a coroutine that reads that gacha's cached banner file and places it
 * on the Banner texture. The loaded texture belongs to this view and is destroyed in OnDestroy.
 * Tapping the banner opens the gacha page in a web view, but only when the gacha has a page URL.
 */
using System.Collections;
using UnityEngine;
using System;
using PELDETRO;

public class View_ListItem_ScoutBanner : MCView
{
    public UITexture Banner;

    public IGacha Gacha { get; private set; }

    private Texture2D m_bannerImg;
    private SpecialScoutData m_commonData;

    /// <summary>
    /// 事前破棄.
    /// </summary>
    protected override void OnDestroy()
    {
        if (m_bannerImg != null)
        {
            UnityEngine.Object.Destroy(m_bannerImg);
            m_bannerImg = null;
        }
        base.OnDestroy();
    }
 
    /// <summary>
    /// 初期化.
    /// </summary>
    /// <param name="commonData">ガチャ情報.</param>
    /// <param name="index">インデックス.</param>
	public void Init(SpecialScoutData commonData, int index)
    {
        m_commonData = commonData;

		// LoadImg builds its file path from both m_commonData and Gacha, so Init must run first.
		Gacha = commonData.List[index];
		InitInternalSprite ();
	}

    public void LoadImg(float delaySeconds = 0f)
    {
        MCCoroutineObject.ExecCoroutine(LoadImgEx(delaySeconds));
    }

    private IEnumerator LoadImgEx(float delaySeconds)
    {
        if(delaySeconds != 0f)
        {
            yield return new WaitForSeconds(delaySeconds);
        }
        WWW reader = new WWW("file://" + m_commonData.GetImgCacheDataPath(Gacha));
        // Waits one frame at a time until the read finishes or reports an error. On an error the
        // banner keeps its loading sprite.
        while(!reader.isDone && reader.error == null)
        {
            yield return null;
        }
        if(reader.error != null)
        {
            reader.Dispose();
            yield break;
        }

        SetImg(reader.texture);
        reader.Dispose();
    }
    
    private void SetImg(Texture2D tex)
    {
        // The read can finish after this view has been destroyed; the texture is then destroyed
        // instead of being kept.
        if(IsDestroyed)
        {
            UnityEngine.Object.Destroy(tex);
            return;
        }
        m_bannerImg = tex;
        Banner.mainTexture = m_bannerImg;
        
        // The loading indicator is destroyed and its key removed, so the lookup no longer holds a
        // destroyed object.
        UnityEngine.Object.Destroy(Sprites["Loading"].gameObject);
        Sprites.Remove("Loading");
    }

    private void DidTapBanner()
    {
        if(!Gacha.IsHavePageURL)
        {
            return;
        }
        
        Screen_WebView.Open(Gacha.PageURL, Localization.instance["DOCKLIST_Notice"], delegate() {});
    }
}
