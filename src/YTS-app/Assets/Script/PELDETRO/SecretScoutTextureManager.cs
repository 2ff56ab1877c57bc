/*
 * Downloads secret scout images into a local storage cache keyed by a hash of each URL and reads
 * cached files back as textures. DownloadImgsEx fetches one URL at a time, polling the m_bLoadEnd
 * and m_bError flags that the DownloadImg callback sets. A download must finish before the next
 * starts, since all share those flags.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using MeldavelMC.Unity.IO;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;

namespace PELDETRO {
	public class SecretScoutTextureManager {
		MCLocalStorageCache m_imgCache;
		bool m_bLoadEnd;
		bool m_bError;

		/// <summary>
		/// Drops the cache object; ImgCache creates a new one on next use.
		/// </summary>
		public void Clear() {
			m_imgCache = null;
		}

		//キャッシュ済み画像を読み込む
		public IEnumerator LoadImgIcon(string fileURL, Action<Texture2D> didLoad) {
			// Without a cached file the callback gets null and nothing is read.
			string path = GetImgCacheDataPath(fileURL);
			if(File.Exists(path) == false) {
				didLoad(null);
				yield break;
			}

			WWW reader = new WWW("file://" + path);
			yield return reader;
			if(string.IsNullOrEmpty(reader.error)) {
				didLoad(reader.texture);
			} else {
				didLoad(null);
			}
			reader.Dispose();
		}

		public static GameObject AttachLoadErrorView(GameObject parent) {
			return MCUIManager.CreateChildFromResources(parent, "_Common/View_WebLoadingIcon", typeof(GameObject));
		}

		//トップ画像のダウンロード
		public IEnumerator DownloadImgsTopScoutFile(int templateId, Action<bool> callback) {
			// Fetches the top image and top skill icon for one template.
			var data = YTSParams.GetSecretScoutData(templateId);
			string[] urls = new string[] { data.top_file_url, data.top_skill_icon_url };
			return DownloadImgsEx(urls, (bool bSuccess) => {
				callback(bSuccess);
			});
		}

		//アイコン画像のダウンロード
		public IEnumerator DownloadImgsIcon(int[] idList, Action<bool> callback) {
			// One icon URL per ID, in the same order.
			string[] urls = new string[idList.Length];
			for(int i = 0; i < idList.Length; i++) {
				var data = YTSParams.GetSecretScoutData(idList[i]);
				urls[i] = data.icon_url;
			}
			return DownloadImgsEx(urls, (bool bSuccess) => {
				callback(bSuccess);
			});
		}

		IEnumerator DownloadImgsEx(string[] urls, Action<bool> callback) {
			bool bSuccess = true;
			for(int i = 0; i < urls.Length; i++) {
				string fileName = GetFileName(urls[i]);
				// Already cached files are skipped, so only missing images are downloaded.
				if(ImgCache.IsExist(fileName)) {
					continue;
				}

				DownloadImg(fileName, urls[i]);
				while(m_bLoadEnd == false) { yield return null; }

				if(m_bError) {
					// One failure marks the whole batch failed, but the remaining URLs are still
					// fetched.
					bSuccess = false;
				}
			}

			// After the batch, unused assets are unloaded and garbage collected before reporting;
			// an empty URL list reports true.
			yield return Resources.UnloadUnusedAssets();
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();

			callback(bSuccess);
		}

		void DownloadImg(string fileName, string url) {
			// The server-time query makes each request URL differ, while the cache name still
			// comes from the bare URL.
			string requestURL = url + "?time=" + YTSNetManager.SharedInstance.ServerTime.ToString();
			// Flags are reset before connecting so the polling loop waits for this request.
			m_bLoadEnd = false;
			m_bError = false;

			var info = new YTSNetConnectInfo(requestURL, (MCNetConnection con) => {
				if(con.IsError) {
					m_bError = true;
					m_bLoadEnd = true;
					return;
				}

				try {
					// Bytes are cached only if they decode to a texture; a null texture or a
					// thrown exception counts as an error.
					if(con.WWW.texture == null) {
						m_bError = true;
						m_bLoadEnd = true;
						return;
					}
				} catch(Exception) {
					m_bError = true;
					m_bLoadEnd = true;
					return;
				}

				ImgCache.AddSync(fileName, con.WWW.bytes);
				m_bLoadEnd = true;
			});
			info.Tag = ToString();
			info.Priority = MCDownloadDataType.Image.GetNetPriority();
			// Failures are reported only through the flags, not by an error dialog.
			info.IsDispErrorDialog = false;
			MCNetManager.SharedInstance.StartConnect(info);
		}

		string GetFileName(string source) {
			return MCEncryptHelper.ToHashKey(source);
		}

		string GetImgCacheDataPath(string url) {
			return ImgCache.GetDataPath(GetFileName(url));
		}

		/// <summary>
		/// Created lazily under GachaDirectoryPath on first use or after Clear.
		/// </summary>
		MCLocalStorageCache ImgCache {
			get {
				if(m_imgCache == null) {
					m_imgCache = new MCLocalStorageCache(ClientDefine.GachaDirectoryPath);
				}
				return m_imgCache;
			}
		}
	}
}
