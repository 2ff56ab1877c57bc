/*
 * Caches secretary explanation pages as asset bundles, each holding one texture, in a local asset
 * bundle cache keyed by page ID. BootLoad counts the page IDs from the secretary explain data that
 * are not yet stored. It starts one GET per missing page under a shared network tag, writes each
 * bundle to local storage and counts completions in DidDownloadEnd. The first failure stops every
 * request with that tag. A true argument to the end callback marks an error or missing data, and
 * false marks success. LoadTexture later reads a page back through the cache and hands over its
 * main asset as a Texture2D.
 */
using UnityEngine;
using System.Collections;
using PELDETRO.Net;
using MeldavelMC.Unity.Net;

/// <summary>
/// リセマラ画像のキャッシュ
/// ※AssetBundleデータ.
/// [注意]他のバンドルをロードするのは不可.
/// </summary>
public class SecretaryExplainCache:IDownloadingAssets
{
	/// <summary>通信TAG</summary>
	private static readonly string NET_TAG="Asset_SecretaryExplain";

	/// <summary>テクスチャ格納用キャッシュ.</summary>
	private MCLocalAssetBundleCache m_textureCache;

	/// <summary>DL中件数.</summary>
	private int m_downloadNum;

	/// <summary>DL終了時コールバック.</summary>
	private System.Action<bool> m_didDownloadEnd;

	/// <summary>全てのキャッシュをクリア.</summary>
	public void ClearAll()
	{
		m_textureCache.Clear();
	}

	/// <summary>メモリキャッシュをクリア.</summary>
	public void ClearMemCache()
	{
		m_textureCache.MemoryClear();
	}
	
	/// <summary>キャッシュにオンメモリキャッシュ済みかチェック.</summary>
	public bool IsExistOnMemory(string id)
	{
		return m_textureCache.IsExistOnMemory(id);
	}

	/// <summary>Texture取得.</summary>
	/// <param name="didEnd">終了時コールバック
	/// 取得に失敗したときはnullが渡されるので注意。
	/// キャッシュに無かった場合はダウンロードを行う.
	/// </param>
	/// <returns>コルーチン制御用.</returns>
	public IEnumerator LoadTexture(string pageID,System.Action<Texture2D> didEnd)
	{
		// Returns the cache's coroutine, so the caller must run it with StartCoroutine. didEnd
		// gets null when the cache reports an error or no bundle, and also when the main asset is
		// not a Texture2D, because the as cast yields null.
		return m_textureCache.Load(pageID,(AssetBundle bundle,bool bError)=>
		{
			if(bError || bundle==null)
			{
				didEnd(null);
				return;
			}

			didEnd(bundle.mainAsset as Texture2D);
		});
	}

	/// <summary>ダウンロード前更新ダウンロード数チェック.</summary>
	/// <param name="progressData">ダウンロード進捗.</param>
	public void CheckDownloadingNum(DownloadingProgessData progressData)
	{
	}

	/// <summary>ダウンロード後更新ダウンロード数チェック.</summary>
	/// <param name="progressData">ダウンロード進捗.</param>
	public void CheckDownloadingNumAfter(DownloadingProgessData progressData)
	{
		// Only the post-check adds to the needed count; the pre-check leaves the progress
		// untouched.
		progressData.AddNeedDownlaodNum(this.GetDownloadFileNum());
	}

	/// <summary>
	/// Counts the unique page IDs not yet stored locally; for example, 4 IDs with 1 already stored
	/// gives 3. Missing data gives 0.
	/// </summary>
	private int GetDownloadFileNum()
	{
		Tm_secretary_explain_list data=YTSParams.GetSecretaryExplainData();

		if(data==null)
		{
			return 0;
		}

		int ret=0;

		foreach(var pageID in data.UniquePageIDList)
		{
			if(m_textureCache.IsExist(pageID))
			{
				continue;
			}

			++ret;
		}

		return ret;
	}

	/// <summary>先行DL.</summary>
	/// <param name="didEnd">終了時に呼ばれます.</param>
	public void BootLoad(DownloadingProgessData progressData,System.Action<bool> didEnd)
	{
		Tm_secretary_explain_list data=YTSParams.GetSecretaryExplainData();

		if(data==null)
		{
			// With no data, true is passed, the same value DidDownloadEnd uses for an error.
			didEnd(true);
			return;
		}

		// Must be set before any request starts, because each completion decrements it.
		m_downloadNum=this.GetDownloadFileNum();

		if(m_downloadNum <= 0)
		{
			// Nothing to fetch reports success at once, and the callback is not stored.
			didEnd(false);
			return;
		}

		m_didDownloadEnd=didEnd;

		var versionManager=YTSApp.SharedInstance.VersionManager;

		foreach(var pageID in data.UniquePageIDList)
		{
			if(m_textureCache.IsExist(pageID))
			{
				continue;
			}

			// Each lambda captures its own copy of the ID, so every response is stored under the
			// page it was requested for.
			string id=pageID;

			// The request URL is the access URL for explanation bundles followed by the page ID
			// and ".dat".
			MCNetManager.SharedInstance.StartConnectGet(NET_TAG,MCDownloadDataType.SecretaryExplain.GetNetPriority(),versionManager.GetAccessURL(VersionType.abundle_explain)+id+".dat",MCDownloadDataType.SecretaryExplain.ToString(),(con)=>
			{
				if(con.IsError || con.WWW.assetBundle == null)
				{
					// エラー.
					DidDownloadEnd(progressData,true);
					return;
				}

				try
				{
					// The bundle is only written to local storage. The loaded bundle is then
					// unloaded with false, so objects already loaded from it stay alive, and
					// LoadTexture reads the page back from storage later.
					m_textureCache.AddToLocalStrageOnly(id,con);

					con.WWW.assetBundle.Unload(false);
				}
				catch(System.Exception ex)
				{
					Debug.LogError(ex.Message);
					// エラー.
					DidDownloadEnd(progressData,true);
					return;
				}

				DidDownloadEnd(progressData,false);
			});
		}
	}

	/// <summary>ダウンロード完了時.</summary>
	/// <param name="progressData">ダウンロード進捗.</param>
	/// <param name="bError">エラーが出た時true.</param>
	private void DidDownloadEnd(DownloadingProgessData progressData,bool bError)
	{
		// On the first error, all requests with this tag are stopped, the counter is zeroed and
		// true is reported.
		if(bError)
		{
			// エラー.
			// 全部流す.
			this.StopDownload();
			m_downloadNum=0;
			m_didDownloadEnd(true);
			return;
		}

		progressData.AddDownloadEndNum(1);

		// With 3 downloads, the third success brings the counter to 0, reports false and drops the
		// callback so it cannot fire again.
		if(--m_downloadNum<=0)
		{
			m_didDownloadEnd(false);
			m_didDownloadEnd=null;
		}
	}

	/// <summary>アセットバンドルの取得をキャンセル.</summary>
	public void StopDownload()
	{
		MCNetManager.SharedInstance.StopForTag(NET_TAG);
	}

	public SecretaryExplainCache()
	{
		m_textureCache=new MCLocalAssetBundleCache(ClientDefine.SecretaryExplainDirectoryPath,5);
	}
}
