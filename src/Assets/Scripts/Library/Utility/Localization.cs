/*
 * Keeps one process-wide table of display texts keyed by string. The first access to instance
 * fills the table from the built-in resource. Init then sets the storage folder and, if a saved
 * file is there, replaces the table with it. BootLoad downloads and saves the file when none is
 * stored. Every load goes through Parse, which splits tab-separated lines and unescapes values,
 * and then Apply, which swaps the whole table. ClearLocalStorage removes the saved folder so the
 * next BootLoad downloads again, while the texts already loaded stay in use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;

namespace PELDETRO
{
	/// <summary>
	/// 文言のローカライズ.
	/// 文言ファイルはブート時にサーバーから取得し、端末(ClientDefine.LocalizeDirectoryPath)に保存する.
	/// 文言の無いキーはキーそのものを返す.
	/// 文言ファイルを取得する前(初回起動のブート中)に出す文言はアプリに同梱し(Resources/localize)、文言ファイルがそれに代わる.
	/// </summary>
	/// <remarks>
	/// ファイルの場所:
	///   GET {VersionManager.GetAccessURL(VersionType.localize)}localize.txt
	///     = {ACCESS_CDN_URL_HOST}/data/file/localize/{version.datのlocalizeの値}/localize.txt
	/// ファイルの形式:
	///   UTF-8 テキスト(BOM可)、改行は LF か CRLF.
	///   1行に1文言「キー[TAB]文言」. 空行と「#」で始まる行は読み飛ばす. 同じキーは後の行が優先.
	///   文言の中の「\n」は改行、「\t」はタブ、「\\」は「\」になる.
	/// </remarks>
	public class Localization
	{
		#region 定数

		/// <summary>文言ファイル名(サーバー・端末共通)</summary>
		public const string FILE_NAME = "localize.txt";

		/// <summary>通信TAG</summary>
		const string NET_TAG = "localize";

		/// <summary>アプリ同梱の文言(Resources)</summary>
		const string BUILTIN_RESOURCE = "localize";

		#endregion

		#region メンバ変数

		/// <summary>
		/// Created lazily by instance. The private constructor allows no other instance.
		/// </summary>
		static Localization s_instance;

		readonly Dictionary<string, string> m_texts = new Dictionary<string, string>();

		/// <summary>
		/// Null until Init. Until then DirectoryPath falls back to the default folder.
		/// </summary>
		string m_directoryPath;

		#endregion

		#region プロパティ

		public static Localization instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = new Localization();
				}
				return s_instance;
			}
		}

		/// <summary>
		/// 文言. 無いキーはキーそのもの.
		/// </summary>
		public string this[string key]
		{
			get { return Get(key); }
		}

		/// <summary>読み込み済みの文言数</summary>
		public int Count
		{
			get { return m_texts.Count; }
		}

		/// <summary>保存先(Init 前は既定のフォルダ)</summary>
		string DirectoryPath
		{
			get { return m_directoryPath ?? ClientDefine.LocalizeDirectoryPath; }
		}

		string LocalFilePath
		{
			// Plain string concatenation, so the folder path needs a trailing slash. Init adds
			// one.
			get { return DirectoryPath + FILE_NAME; }
		}

		bool IsExistLocalStorage
		{
			get { return File.Exists(LocalFilePath); }
		}

		#endregion

		#region メソッド

		Localization()
		{
			// 文言ファイルを読むまではアプリ同梱の文言
			var builtIn = Resources.Load(BUILTIN_RESOURCE, typeof(TextAsset)) as TextAsset;
			if (builtIn != null)
			{
				Apply(Parse(builtIn.bytes));
			}
		}

		/// <summary>
		/// 保存先を決めて、端末に保存済みの文言を読み込む.
		/// </summary>
		public void Init(string directoryPath)
		{
			// Example: "abc" becomes "abc/", while "abc/" is kept unchanged.
			m_directoryPath = directoryPath.EndsWith("/") ? directoryPath : directoryPath + "/";

			// Without a saved file, the built-in texts remain in use.
			if (!IsExistLocalStorage)
			{
				return;
			}

			try
			{
				Apply(Parse(File.ReadAllBytes(LocalFilePath)));
			}
			catch (Exception e)
			{
				// 壊れたファイルは消して、ブート時に取り直す
				Debug.LogError("[Localization] Load local file error : " + e.Message);
				// A file that fails to load is deleted. IsExistLocalStorage then becomes false and
				// the next BootLoad fetches a fresh copy.
				File.Delete(LocalFilePath);
			}
		}

		/// <summary>
		/// 文言を取得する. 無いキーはキーそのもの.
		/// </summary>
		public string Get(string key)
		{
			if (key == null)
			{
				// A null key gives an empty string instead of reaching TryGetValue, which throws
				// on null.
				return string.Empty;
			}

			string text;
			return m_texts.TryGetValue(key, out text) ? text : key;
		}

		/// <summary>
		/// ダウンロード予定数を登録する.
		/// </summary>
		public void CheckDownloadingNum(DownloadingProgessData progressData)
		{
			// Counts one download only when no saved file exists, which is the same case in which
			// BootLoad downloads.
			if (!IsExistLocalStorage)
			{
				progressData.AddNeedDownlaodNum(1);
			}
		}

		/// <summary>
		/// 端末に無ければ文言ファイルをダウンロードして保存する.
		/// </summary>
		/// <param name="accessURL">ファイルのあるフォルダのURL(末尾'/')</param>
		/// <param name="progressData">ダウンロード進捗</param>
		/// <param name="didEnd">終了時. 引数はエラーかどうか</param>
		public void BootLoad(string accessURL, DownloadingProgessData progressData, Action<bool> didEnd)
		{
			// 端末にあるものが最新(バージョン更新時は ClearLocalStorage で消されている)
			if (IsExistLocalStorage)
			{
				// false means no error. A saved file is treated as current.
				didEnd(false);
				return;
			}

			MCNetManager.SharedInstance.StartConnectGet(NET_TAG, MCDownloadDataType.STRING_DATA.GetNetPriority(),
				accessURL + FILE_NAME, MCDownloadDataType.STRING_DATA.ToString(), (con) =>
			{
				if (con.IsError || con.WWW.bytes == null)
				{
					didEnd(true);
					return;
				}

				byte[] data = con.WWW.bytes;
				// Parsed before saving. On a write failure the app error state is set, and the
				// texts are neither applied nor counted as downloaded.
				Dictionary<string, string> texts = Parse(data);

				try
				{
					Directory.CreateDirectory(DirectoryPath);
					File.WriteAllBytes(LocalFilePath, data);
				}
				catch (IOException e)
				{
					Debug.LogWarning(e.Message);
					YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.LackOfLocalStorage, null);
					return;
				}

				// Applied only after the file is on disk, so memory and storage hold the same
				// texts.
				Apply(texts);
				progressData.AddDownloadEndNum(1);
				didEnd(false);
			});
		}

		/// <summary>
		/// 端末に保存した文言ファイルを削除する. 読み込み済みの文言は次のダウンロードまで残す.
		/// </summary>
		public void ClearLocalStorage()
		{
			if (MCNetManager.SharedInstance != null)
			{
				MCNetManager.SharedInstance.StopForTag(NET_TAG);
			}

			if (Directory.Exists(DirectoryPath))
			{
				// Deletes the whole folder recursively, including anything else stored in it.
				Directory.Delete(DirectoryPath, true);
			}
		}

		void Apply(Dictionary<string, string> texts)
		{
			// Clears the table first, so a loaded file replaces the built-in texts rather than
			// merging with them. Keys missing from the file fall back to the key itself.
			m_texts.Clear();
			foreach (var pair in texts)
			{
				m_texts[pair.Key] = pair.Value;
			}
		}

		/// <summary>
		/// 「キー[TAB]文言」の行を読む.
		/// </summary>
		static Dictionary<string, string> Parse(byte[] data)
		{
			var texts = new Dictionary<string, string>();
			// Decoding keeps a leading BOM as U+FEFF. It is stripped so the first key matches.
			string all = new UTF8Encoding(false).GetString(data);
			if (all.Length > 0 && all[0] == '\uFEFF')
			{
				all = all.Substring(1);
			}

			foreach (string rawLine in all.Split('\n'))
			{
				// Removes the CR of CRLF line ends.
				string line = rawLine.TrimEnd('\r');
				if (line.Length == 0 || line[0] == '#')
				{
					continue;
				}

				int tab = line.IndexOf('\t');
				// Skips lines with no tab and lines that start with a tab, which would have an
				// empty key.
				if (tab <= 0)
				{
					continue;
				}

				// A later duplicate key overwrites the earlier one. Example: the line TITLE, tab,
				// A\nB stores A, a line break and B under TITLE.
				texts[line.Substring(0, tab)] = Unescape(line.Substring(tab + 1));
			}
			return texts;
		}

		static string Unescape(string s)
		{
			// Text without a backslash is returned as it is.
			if (s.IndexOf('\\') < 0)
			{
				return s;
			}

			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; ++i)
			{
				char c = s[i];
				// A backslash at the very end is copied unchanged.
				if (c != '\\' || i + 1 >= s.Length)
				{
					sb.Append(c);
					continue;
				}

				char next = s[++i];
				switch (next)
				{
				case 'n': sb.Append('\n'); break;
				case 't': sb.Append('\t'); break;
				case '\\': sb.Append('\\'); break;
				// Unknown escapes keep both characters, so \x stays \x.
				default: sb.Append(c).Append(next); break;
				}
			}
			return sb.ToString();
		}

		#endregion
	}
}
