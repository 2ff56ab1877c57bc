/*
 * Manages one UI atlas asset bundle for each PartsAssetBundleType. Files are downloaded to local
 * storage, then loaded into memory, and their atlases are gathered into AtlasCache. BootLoad
 * starts a download for every missing type at once, counts completions in m_downloadNum and calls
 * its callback once. LoadAtlas loads one type and downloads it first if its file is missing.
 * ClearMemCache empties the atlas list and the loaded set together, and ClearAll also stops
 * downloads and deletes the stored files. Callbacks receive true on error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MeldavelMC.Unity.Net;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// 画面部品(アトラス)のアセットバンドルの管理.
/// 画面の種類(PartsAssetBundleType)ごとに1ファイル. ブート時に全てダウンロードして端末に置き、
/// 画面を開く時に LoadAtlas でその画面のアトラスをメモリに載せる.
/// </summary>
/// <remarks>
/// 取得元: {VersionManager.GetAccessURL(VersionType.abundle_parts)}[種類名].dat (例 Title.dat)
/// 端末: ClientDefine.PartsDirectoryPath/[種類名].dat
/// 中身: mainAsset が UIAtlas、または子に UIAtlas を持つ GameObject.
/// </remarks>
public class PartsAssetManager : IDownloadingAssets
{
	#region 定数

	const string NET_TAG = "partsAsset";

	/// <summary>メモリに置くアセットバンドルの数</summary>
	const uint MEMORY_CAPACITY = 2;

	#endregion

	#region メンバ変数

	readonly MCLocalAssetBundleCache m_storageCache;

	readonly List<UIAtlas> m_atlasCache = new List<UIAtlas>();

	/// <summary>読み込み済みの種類</summary>
	readonly List<PartsAssetBundleType> m_loadedTypes = new List<PartsAssetBundleType>();

	int m_downloadNum;

	Action<bool> m_didDownloadEnd;

	#endregion

	#region プロパティ

	/// <summary>
	/// 読み込み済みのアトラス.
	/// </summary>
	public List<UIAtlas> AtlasCache
	{
		get { return m_atlasCache; }
	}

	static IEnumerable<PartsAssetBundleType> AllTypes
	{
		get { return (PartsAssetBundleType[])Enum.GetValues(typeof(PartsAssetBundleType)); }
	}

	#endregion

	public PartsAssetManager()
	{
		m_storageCache = new MCLocalAssetBundleCache(ClientDefine.PartsDirectoryPath, MEMORY_CAPACITY);
	}

	#region キャッシュ

	/// <summary>
	/// メモリのアトラスを捨てる(画面の切り替え時).
	/// </summary>
	public void ClearMemCache()
	{
		m_atlasCache.Clear();
		m_loadedTypes.Clear();
		m_storageCache.MemoryClear();
	}

	/// <summary>
	/// メモリと端末のファイルを全て捨てる(バージョン更新時).
	/// </summary>
	public void ClearAll()
	{
		StopDownload();
		ClearMemCache();
		m_storageCache.Clear();
	}

	/// <summary>アセットバンドルの取得をキャンセル.</summary>
	public void StopDownload()
	{
		if (MCNetManager.SharedInstance != null)
		{
			MCNetManager.SharedInstance.StopForTag(NET_TAG);
		}
	}

	/// <summary>
	/// File names follow the enum name, so a Title type maps to Title.dat both in storage and in
	/// the download URL.
	/// </summary>
	static string ToFileName(PartsAssetBundleType type)
	{
		return type.ToString() + ".dat";
	}

	#endregion

	#region アトラス

	/// <summary>
	/// 種類のアトラスを読み込んで AtlasCache に載せる. 端末に無ければダウンロードする.
	/// </summary>
	/// <param name="didEnd">終了時. 引数はエラーかどうか</param>
	public void LoadAtlas(PartsAssetBundleType type, Action<bool> didEnd)
	{
		// A type that is already loaded reports success at once and is not loaded again.
		if (m_loadedTypes.Contains(type))
		{
			didEnd(false);
			return;
		}

		string fileName = ToFileName(type);
		if (m_storageCache.IsExist(fileName))
		{
			MCCoroutineObject.ExecCoroutine(LoadAtlasInternal(type, didEnd));
			return;
		}

		Download(type, (bError) =>
		{
			if (bError)
			{
				didEnd(true);
				return;
			}
			MCCoroutineObject.ExecCoroutine(LoadAtlasInternal(type, didEnd));
		});
	}

	IEnumerator LoadAtlasInternal(PartsAssetBundleType type, Action<bool> didEnd)
	{
		AssetBundle bundle = null;
		bool bLoadError = false;
		// The load result comes through the callback and is copied into locals before the
		// coroutine goes on.
		yield return m_storageCache.Load(ToFileName(type), (b, bError) =>
		{
			bundle = b;
			bLoadError = bError;
		});

		if (bLoadError || bundle == null)
		{
			Debug.LogError("[PartsAssetManager] Load Error : " + type);
			didEnd(true);
			yield break;
		}

		var main = bundle.mainAsset as GameObject;
		if (main == null)
		{
			didEnd(true);
			yield break;
		}

		// Collects the atlases on the main object and its children, inactive ones included.
		UIAtlas[] atlases = main.GetComponentsInChildren<UIAtlas>(true);
		if (atlases.Length == 0)
		{
			UIAtlas atlas = main.GetComponent<UIAtlas>();
			atlases = (atlas != null) ? new UIAtlas[] { atlas } : atlases;
		}

		foreach (UIAtlas atlas in atlases)
		{
			// Duplicates are skipped, so AtlasCache holds each atlas once.
			if (!m_atlasCache.Contains(atlas))
			{
				m_atlasCache.Add(atlas);
			}
		}
		// The type is marked loaded only after its atlases are added, so a failed load can be
		// tried again.
		m_loadedTypes.Add(type);

		didEnd(false);
	}

	#endregion

	#region IDownloadingAssets

	/// <summary>
	/// ダウンロード予定数を登録する.
	/// </summary>
	public void CheckDownloadingNum(DownloadingProgessData progressData)
	{
		progressData.AddNeedDownlaodNum(GetDownloadingNum());
	}

	int GetDownloadingNum()
	{
		int count = 0;
		foreach (PartsAssetBundleType type in AllTypes)
		{
			if (!m_storageCache.IsExist(ToFileName(type)))
			{
				++count;
			}
		}
		return count;
	}

	/// <summary>
	/// 端末に無い種類を全てダウンロードする.
	/// </summary>
	public void BootLoad(DownloadingProgessData progressData, Action<bool> didEnd)
	{
		ClearMemCache();

		// The count is taken before any request starts so it matches the number issued; for
		// example, 3 missing types need 3 successful completions.
		m_downloadNum = GetDownloadingNum();
		if (m_downloadNum <= 0)
		{
			didEnd(false);
			return;
		}

		m_didDownloadEnd = didEnd;
		foreach (PartsAssetBundleType type in AllTypes)
		{
			if (m_storageCache.IsExist(ToFileName(type)))
			{
				continue;
			}

			Download(type, (bError) => DidBootDownloadEnd(progressData, bError));
		}
	}

	void DidBootDownloadEnd(DownloadingProgessData progressData, bool bError)
	{
		// A null callback means boot has already finished or failed, so late completions,
		// including those after an error cancelled the rest, are ignored.
		if (m_didDownloadEnd == null)
		{
			return;
		}

		if (bError)
		{
			// The first error cancels the remaining downloads and reports failure once.
			StopDownload();
			m_downloadNum = 0;
			var didEnd = m_didDownloadEnd;
			m_didDownloadEnd = null;
			didEnd(true);
			return;
		}

		progressData.AddDownloadEndNum(1);
		// The last success brings the counter to zero and reports success. The callback is cleared
		// before it is called, so it fires only once.
		if (--m_downloadNum <= 0)
		{
			var didEnd = m_didDownloadEnd;
			m_didDownloadEnd = null;
			didEnd(false);
		}
	}

	void Download(PartsAssetBundleType type, Action<bool> didEnd)
	{
		string fileName = ToFileName(type);
		string url = YTSApp.SharedInstance.VersionManager.GetAccessURL(VersionType.abundle_parts) + fileName;

		MCNetManager.SharedInstance.StartConnectGet(NET_TAG, MCDownloadDataType.ImageData.GetNetPriority(), url,
			MCDownloadDataType.ImageData.ToString(), (con) =>
		{
			// An error or an empty body counts as a failed download.
			if (con.IsError || con.WWW.bytes == null || con.WWW.bytes.Length == 0)
			{
				didEnd(true);
				return;
			}

			try
			{
				m_storageCache.AddToLocalStrageOnly(fileName, con);
			}
			catch (IOException e)
			{
				Debug.LogWarning(e.Message);
				// A write failure is treated as lack of local storage and reported to the app.
				YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.LackOfLocalStorage, null);
				return;
			}

			didEnd(false);
		});
	}

	#endregion
}
