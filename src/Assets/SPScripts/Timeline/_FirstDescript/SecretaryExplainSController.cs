/*
 * Screen controller that preloads every unique page texture for one FirstDescriptType, one page at
 * a time, keeping the loading indicator locked until the chain ends. Once all pages load, Init
 * builds View_SecretaryExplain with the shared cache. When that view ends, EndProc clears the
 * memory cache, fires DidEndEvent and destroys this object.
 */
using UnityEngine;
using System;
using PELDETRO.Net;
using PELDETRO;

/// <summary>
/// リセマラ制御.
/// </summary>
public class SecretaryExplainSController:MCScreenController
{
	// 終了時に呼ばれます.
	public Action DidEndEvent;

	/// <summary>再生するページID.</summary>
	private string[] m_pageIDList;

	/// <summary>現在のダウンロード数.</summary>
	private int m_downloadNum;

	/// <summary>ダウンロード終了時.</summary>
	private System.Action<bool> m_didDownloadEnd;

	/// <summary>キャッシュ管理.</summary>
	private SecretaryExplainCache m_cache=new SecretaryExplainCache();

	/// <summary>
	/// Creates a new child GameObject under parentGO and attaches this controller to it.
	/// </summary>
	public static SecretaryExplainSController Create(GameObject parentGO)
	{
		GameObject appGO = new GameObject("SecretaryExplainSController");
		MCUIManager.AddChild(parentGO, appGO);
		return appGO.AddComponent<SecretaryExplainSController>();
	}

	public override void Dispose()
	{
		DidEndEvent=null;
		m_didDownloadEnd=null;

		base.Dispose();
	}

	/// <summary>初期化.</summary>
	/// <param name="type">先行ダウンロード種別.</param>
	public bool Init(FirstDescriptType type,Action<bool> didEnd)
	{
		// Returns OnInit's result. didEnd is only ever called when that result is true, because
		// loading never starts on a false result.
		return this.OnInit(type,(bSuccess)=>
		{
			if(bSuccess == false)
			{
				didEnd(false);
				return;
			}

			// 準備オッケー.
			GameObject go=MCUIManager.CreateChildFromResources(this.gameObject,"_FirstDescript/View_SecretaryExplain",typeof(GameObject));
			View_SecretaryExplain viewSecretaryExplain=go.GetComponent<View_SecretaryExplain>();
			viewSecretaryExplain.Init(type,m_cache,()=>
			{
				this.EndProc();
			});

			didEnd(true);
		});
	}

	/// <summary>初期化.</summary>
	/// <param name="didDownloadEnd">DL終了時コールバック.</param>
	public bool OnInit(FirstDescriptType type,Action<bool> didDownloadEnd)
	{
		// The memory cache is emptied before loading, so every page is fetched through the cache's
		// load path.
		m_cache.ClearMemCache();

		Tm_secretary_explain_list_list data=type.GetTemplateData();

		if(data==null)
		{
			return false;
		}

		m_pageIDList=data.UniquePageIDList;

		if(m_pageIDList.Length <= 0)
		{
			// With no pages, the controller ends immediately: EndProc fires DidEndEvent and
			// destroys the object before returning false.
			this.EndProc();
			return false;
		}

		View_NowLoading.SharedInstance.IsVisibleLock=true;

		m_downloadNum=m_pageIDList.Length;
		m_didDownloadEnd=didDownloadEnd;
		
		// Loading starts at the last index and counts down; 3 pages load indices 2, 1, 0.
		this.StartCoroutine(m_cache.LoadTexture(m_pageIDList[m_downloadNum-1],this.DidDownloadTexture));

		return true;
	}

	/// <summary>テクスチャ取得時.</summary>
	/// <param name="tex">テクスチャ.</param>
	private void DidDownloadTexture(Texture2D tex)
	{
		// A destroyed controller silently stops the chain.
		if(this.IsDestroyed == true)
		{
			return;
		}

		if(tex==null)
		{
			// The first missing texture ends the chain with false, and the remaining pages are not
			// requested.
			m_didDownloadEnd(false);

			View_NowLoading.SharedInstance.IsVisibleLock=false;
			return;
		}

		// 全部DLしたら終了.
		if(--m_downloadNum <= 0)
		{
			// This is the final page, so success is reported and the indicator is unlocked.
			m_didDownloadEnd(true);

			View_NowLoading.SharedInstance.IsVisibleLock=false;
			m_pageIDList=null;
			m_didDownloadEnd=null;
		}
		else
		{
			this.StartCoroutine(m_cache.LoadTexture(m_pageIDList[m_downloadNum-1],this.DidDownloadTexture));
		}
	}

	/// <summary>リセマラの終了時に必ず通す処理.</summary>
	private void EndProc()
	{
		m_cache.ClearMemCache();

		if(this.DidEndEvent != null)
		{
			this.DidEndEvent();
		}

		UnityEngine.Object.Destroy(gameObject);
	}

	public override void OnInit(Action<bool> didEndEx)
	{
		// This base-class overload only reports false; setup goes through Init(type, didEnd).
		didEndEx(false);
	}

	public override void OnDispStart()
	{
	}
}
