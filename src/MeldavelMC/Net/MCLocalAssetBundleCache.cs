/*
 * Caches AssetBundles in two layers. AddToLocalStrageOnly writes downloaded bytes to a file named
 * by id. The Load coroutine serves a bundle from the in-memory LRU, or reads the file and adds the
 * bundle to memory. When a bundle leaves memory it is unloaded. Clear empties both layers.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace MeldavelMC.Unity.Net
{
	/// <summary>
	/// AssetBundle のキャッシュ. ダウンロードしたデータをディレクトリに ID 名のファイルで置き、
	/// 読み込んだ AssetBundle はメモリに memCapacity 件まで持つ(捨てるときは Unload(false)).
	/// </summary>
	public class MCLocalAssetBundleCache
	{
		class BundleCache : MCLRUCache<string, AssetBundle>
		{
			public BundleCache(uint capacity) : base(capacity)
			{
			}

			/// <summary>
			/// Unload(false) frees the bundle but keeps any assets already loaded from it.
			/// </summary>
			protected override void DisposeItem(CacheItem<string, AssetBundle> item)
			{
				if (item.Value != null)
				{
					item.Value.Unload(false);
				}
			}
		}

		readonly string m_directory;
		readonly BundleCache m_memory;

		public MCLocalAssetBundleCache(string directory, uint memCapacity)
		{
			m_directory = directory;
			m_memory = new BundleCache(memCapacity);
		}

		string GetPath(string id)
		{
			return Path.Combine(m_directory, id);
		}

		/// <summary>
		/// ファイルかメモリにあるか.
		/// </summary>
		public bool IsExist(string id)
		{
			// True as soon as the file exists, even if the bundle was never loaded into memory.
			return m_memory.Exist(id) || File.Exists(GetPath(id));
		}

		public bool IsExistOnMemory(string id)
		{
			return m_memory.Exist(id);
		}

		/// <summary>
		/// ダウンロードしたデータをファイルにだけ置く(メモリには載せない).
		/// </summary>
		public void AddToLocalStrageOnly(string id, MCNetConnection con)
		{
			Directory.CreateDirectory(m_directory);
			// Any existing file for this id is overwritten with the connection's WWW bytes.
			File.WriteAllBytes(GetPath(id), con.WWW.bytes);
		}

		/// <summary>
		/// AssetBundle を取り出す(メモリになければファイルから読んでメモリに載せる). didLoad(bundle, エラーか).
		/// </summary>
		public IEnumerator Load(string id, Action<AssetBundle, bool> didLoad)
		{
			// On a memory hit didLoad runs at once, with no frame waited.
			AssetBundle bundle = m_memory.Get(id);
			if (bundle != null)
			{
				didLoad(bundle, false);
				yield break;
			}

			string path = GetPath(id);
			if (!File.Exists(path))
			{
				didLoad(null, true);
				yield break;
			}

			var www = new WWW("file://" + Path.GetFullPath(path));
			yield return www;

			// On an error or a null bundle, the WWW is disposed and the error is reported. Nothing
			// is added to memory.
			if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
			{
				www.Dispose();
				didLoad(null, true);
				yield break;
			}
			bundle = www.assetBundle;
			// Later Loads for this id are served from memory until the entry is evicted or
			// cleared.
			m_memory.Add(id, bundle);
			didLoad(bundle, false);
		}

		/// <summary>
		/// メモリのキャッシュを捨てる.
		/// </summary>
		public void MemoryClear()
		{
			m_memory.Clear();
		}

		/// <summary>
		/// メモリとファイルのキャッシュを捨てる.
		/// </summary>
		public void Clear()
		{
			// Memory is cleared first so loaded bundles are unloaded. Then only the top-level
			// files are deleted, and subdirectories are left in place.
			MemoryClear();
			if (Directory.Exists(m_directory))
			{
				foreach (string file in Directory.GetFiles(m_directory))
				{
					File.Delete(file);
				}
			}
		}
	}
}
