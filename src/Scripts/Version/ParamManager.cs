// マスターデータ(パラメータファイル)の管理
//
// ファイルの形式 (サーバと共通):
//   パラメータの VersionType (param_card / param_other / param_gacha) ごとに 1 ファイル。
//   URL  : VersionManager.GetAccessURL(type) + "<type>.dat"
//          例) {ACCESS_CDN_URL_HOST}/data/file/param_card/3/param_card.dat
//   中身 : MsgPack の配列 [ [テーブル名, 行の配列], [テーブル名, 行の配列], ... ]
//          テーブル名は Tm_* のクラス名 (例 "Tm_team")、MsgPack の str。
//          行は Tm_*_list.Parse が読む順に並べた値の配列 (文字列は str、数値は int / uint)。
//          圧縮・暗号化はしない。
//   サーバの元データ : stubs/GameServer/data/master/<type>.json
//          { "Tm_team": [ [1, 0, 5, ...], ... ], ... } を上の配列に変換して配信する。
//          同じ場所の version.json は { "Tm_version_list": [行, ...] } で、/data/common/version.dat には
//          行の配列だけを MsgPack にしたもの (VersionManager.ParseDownloadFile が読む形: Zlib 圧縮 → MCEncryptHelper.EncryptData("", …)) を返す。
//
// ダウンロードしたファイルはそのまま ClientDefine.ParameterDirectoryPath に暗号化して保存し、
// バージョンが上がるまで (BootLoad.CheckVersion が ClearLocalCache を呼ぶまで) 使い回す。
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using MeldavelMC.Unity;
using MeldavelMC.Unity.IO;
using MeldavelMC.Unity.Net;
using PELDETRO.Net;

/// <summary>
/// マスターデータ(Tm_*テーブル)のダウンロード・ローカル保存・参照を行います
/// </summary>
public class ParamManager
{
	const string NET_TAG = "param";
	const string EXTE = ".dat";

	/// <summary>マスターデータのファイル種別</summary>
	static readonly VersionType[] PARAM_TYPES = { VersionType.param_card, VersionType.param_other, VersionType.param_gacha };

	/// <summary>テーブル名 → 行の配列 (未解析)</summary>
	readonly Dictionary<string, object[]> m_rawTables = new Dictionary<string, object[]>();

	/// <summary>解析済みテーブル</summary>
	readonly Dictionary<Type, IMsgPack> m_tables = new Dictionary<Type, IMsgPack>();

	/// <summary>
	/// Counts the downloads still outstanding. Download counts up, each successful callback counts
	/// down, and LoadAll runs when the count reaches zero.
	/// </summary>
	int m_downloadCount;
	/// <summary>
	/// Set once EndProc reports an error; after that, download callbacks return early and EndProc
	/// ignores further calls.
	/// </summary>
	bool m_bError;
	/// <summary>
	/// EndProc clears this before invoking it, so the boot callback fires at most once per
	/// BootLoad.
	/// </summary>
	Action<bool> m_didEnd;

	public ParamManager()
	{
	}

	// =============================================
	//! @name 参照
	//@{

	/// <summary>
	/// テーブルを取得します。読み込まれていないテーブルは行なし(items が空)で返ります。
	/// </summary>
	public T GetParam<T>() where T : IMsgPack, new()
	{
		IMsgPack table;
		if (m_tables.TryGetValue(typeof(T), out table)) {
			return (T)table;
		}

		object[] rows;
		// Rows are looked up by typeof(T).Name, so the class name must equal the table name inside
		// the file.
		if (!m_rawTables.TryGetValue(typeof(T).Name, out rows)) {
			rows = new object[0];
		}
		var result = new T();
		result.Parse(rows);
		// The parsed table is cached even when it has no rows, which is why LoadAll clears
		// m_tables after loading.
		m_tables[typeof(T)] = result;
		return result;
	}

	//@}

	// =============================================
	//! @name ローカルキャッシュ
	//@{

	static string GetLocalPath(VersionType type)
	{
		// The file name is a hash key of the type name rather than the type name itself.
		return ClientDefine.ParameterDirectoryPath + MCEncryptHelper.ToHashKey(type.ToString()) + EXTE;
	}

	static bool IsExistLocal(VersionType type)
	{
		return File.Exists(GetLocalPath(type));
	}

	/// <summary>
	/// 指定種別のローカルキャッシュを削除します(次のBootLoadで再ダウンロード)
	/// </summary>
	public void ClearLocalCache(VersionType type)
	{
		string path = GetLocalPath(type);
		if (File.Exists(path)) {
			File.Delete(path);
		}
		// Clearing one type drops all in-memory tables, including those of the other types.
		ClearMemCache();
	}

	/// <summary>
	/// すべてのローカルキャッシュを削除します
	/// </summary>
	public void ClearLoaclCacheAll()
	{
		foreach (var type in PARAM_TYPES) {
			ClearLocalCache(type);
		}
	}

	/// <summary>
	/// メモリ上のテーブルを破棄します
	/// </summary>
	void ClearMemCache()
	{
		m_rawTables.Clear();
		m_tables.Clear();
	}
	//@}

	// =============================================
	//! @name 起動時の読み込み
	//@{

	/// <summary>
	/// ダウンロードが必要なファイル数を進捗データに加算します
	/// </summary>
	public void CheckDownloadingNum(DownloadingProgessData progressData)
	{
		int num = 0;
		foreach (var type in PARAM_TYPES) {
			// Uses the same existence test as BootLoad, so the count added here matches the number
			// of downloads BootLoad starts if no file changes in between.
			if (!IsExistLocal(type)) {
				++num;
			}
		}
		progressData.AddNeedDownlaodNum(num);
	}

	/// <summary>
	/// ローカルにないファイルをダウンロードして保存し、すべてのファイルを読み込みます
	/// </summary>
	/// <param name="didEnd">終了時(引数はエラーかどうか)</param>
	public void BootLoad(DownloadingProgessData progressData, Action<bool> didEnd)
	{
		m_didEnd = didEnd;
		m_bError = false;
		m_downloadCount = 0;
		ClearMemCache();

		foreach (var type in PARAM_TYPES) {
			if (!IsExistLocal(type)) {
				Download(type, progressData);
			}
		}

		// When every file is already cached, no download runs and loading happens synchronously
		// inside BootLoad; otherwise the last download callback starts it.
		if (m_downloadCount <= 0) {
			LoadAll();
		}
	}

	void Download(VersionType type, DownloadingProgessData progressData)
	{
		++m_downloadCount;
		string url = YTSApp.SharedInstance.VersionManager.GetAccessURL(type) + type.ToString() + EXTE;
		MCNetManager.SharedInstance.StartConnectGet(NET_TAG, MCDownloadDataType.File.GetNetPriority(),
			url, MCDownloadDataType.File.ToString(), (MCNetConnection con) =>
		{
			if (m_bError) {
				return;
			}
			if (con.IsError || con.ResponseData == null) {
				Debug.LogError("[ParamManager] ERROR : Download " + type);
				EndProc(true);
				return;
			}
			try {
				// 壊れたファイルを保存しないよう、解析できることを確かめてから保存
				ParseFile(con.ResponseData, new Dictionary<string, object[]>());
				// The raw response is encrypted with ParameterEncryptKey when written, and LoadAll
				// reads it back with the same key.
				MCEncryptHelper.WriteToFile(con.ResponseData, ClientDefine.ParameterEncryptKey, GetLocalPath(type));
			}
			catch (IOException) {
				// An IOException is reported to the app as lack of local storage, and the
				// remaining downloads under this tag are stopped.
				MCNetManager.SharedInstance.StopForTag(NET_TAG);
				YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.LackOfLocalStorage, null);
				EndProc(true);
				return;
			}
			catch (Exception e) {
				Debug.LogError("[ParamManager] ERROR : Parse " + type + " : " + e.Message);
				EndProc(true);
				return;
			}
			// Progress counts only successful downloads.
			progressData.AddDownloadEndNum(1);

			if (--m_downloadCount <= 0) {
				LoadAll();
			}
		});
	}

	/// <summary>
	/// ローカルに保存したファイルをすべて読み込みます
	/// </summary>
	void LoadAll()
	{
		// If any type fails to read or parse, its file is deleted and the boot ends with an error.
		// ClearLocalCache also drops the rows already loaded for earlier types.
		foreach (var type in PARAM_TYPES) {
			try {
				byte[] data = MCEncryptHelper.ReadFromFile(ClientDefine.ParameterEncryptKey, GetLocalPath(type));
				ParseFile(data, m_rawTables);
			}
			catch (Exception e) {
				// 壊れたキャッシュは消して次回ダウンロードし直す
				Debug.LogError("[ParamManager] ERROR : Load local " + type + " : " + e.Message);
				ClearLocalCache(type);
				EndProc(true);
				return;
			}
		}
		// 読み込み前に参照された(行なしの)テーブルを捨てる
		m_tables.Clear();
		EndProc(false);
	}

	/// <summary>
	/// ファイル([テーブル名, 行の配列]の配列)をテーブル名ごとの行に分けます
	/// </summary>
	static void ParseFile(byte[] data, Dictionary<string, object[]> dest)
	{
		object[] tables = MsgPackHelper.Unpack(data);
		foreach (object entry in tables) {
			var pair = (object[])entry;
			// Table names may arrive as MsgPack raw bytes or already as strings, and both become a
			// string key. A duplicate name in a later file overwrites the earlier rows.
			string name = (pair[0] is byte[]) ? Encoding.UTF8.GetString((byte[])pair[0]) : Convert.ToString(pair[0]);
			dest[name] = (object[])pair[1];
		}
	}

	void EndProc(bool bError)
	{
		// Only the first report counts. After an error every later call returns here, and after a
		// success the callback is already null, so no second callback occurs.
		if (m_bError) {
			return;
		}
		m_bError = bError;
		var didEnd = m_didEnd;
		m_didEnd = null;
		if (didEnd != null) {
			didEnd(bError);
		}
	}
	//@}
}
