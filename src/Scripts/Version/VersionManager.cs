/*
 * Keeps two copies of the version entry for this build: the one cached on disk (current) and the
 * one just downloaded (remote). BootLoad reads the local file and then downloads the server's
 * version file. ResolveVersionData picks the entry whose app number equals the highest valid
 * client version for the boot server and OS. IsVersionUp compares the two copies per type, and
 * GetAccessURL builds CDN paths from the remote copy when present. UpdateCurrentVersion writes the
 * remote entry to disk as compressed, encrypted MessagePack and promotes it to current.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

using Ionic.Zlib;
using MsgPack;

using MeldavelMC.Unity;
using MeldavelMC.Unity.IO;
using MeldavelMC.Unity.Net;

using PELDETRO;
using PELDETRO.Net;

using Debug = UnityEngine.Debug;

/// <summary>
/// アプリバージョンの管理を行います
/// </summary>
public abstract class VersionManagerBase
{
	protected Tm_version_list_list m_currentVersion;
	protected Tm_version_list_list m_remoteVersion;


	/// <summary>
	/// エラーかどうか
	/// </summary>
	[SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	public bool IsError { get; protected set; }


	// =============================================
	//! @name アクセサ
	//@{
	public void Clear()
	{
		m_currentVersion = null;
		m_remoteVersion = null;
	}

	/// <summary>
	/// アプリバージョン
	/// </summary>
	public int AppVersion { get { return m_currentVersion.app; } }

	/// <summary>
	/// アプリバージョン
	/// </summary>
	public string DispAppVersion {
		get {
			var s = m_currentVersion.app.ToString();

			// Example: app 10104001 splits into 1, 01, 04, 00 and 1, and becomes "1.1.4.0.1". When
			// the number is too short to fill the last group, as with 1010400, RuntimeOS is
			// appended instead.
			GroupCollection matchDatas = Regex.Matches(s, @"(\w?)(\w?\w?)(\w?\w?)(\w?\w?)(\w?)")[0].Groups;
			s = matchDatas[1].Value + "." + Convert.ToInt32(matchDatas[2].Value).ToString() +
				"." + Convert.ToInt32(matchDatas[3].Value).ToString() + "." + Convert.ToInt32(matchDatas[4].Value).ToString();
			if (!String.IsNullOrEmpty(matchDatas[5].Value)) {
				s = s + "." + Convert.ToInt32(matchDatas[5].Value).ToString();
			}
			else{
				s = s + "." + YTSApp.RuntimeOS.ToString();
			}
			return s;
		}
	}
	
	/// <summary>
	/// アプリバージョンアップがあるかどうか
	/// </summary>
	/// <returns></returns>
	public bool IsAppVersionUp()
	{
		if (m_remoteVersion == null)
			return true;

		return false;
	}

	/// <summary>
	/// ストアURL
	/// </summary>
	public string AppStoreURL {
		get {
			if (m_currentVersion == null)
				return null;

			// Returns the Android store URL from the current copy on any platform, or null before
			// a local version is loaded.
			return m_currentVersion.android_store_url;
		}
	}

	/// <summary>
	/// アップデートが必要なものがあるかどうか
	/// </summary>
	/// <returns>アップデートあり - ture / アップデートなし - false</returns>
	public bool IsVersionUp(VersionType type)
	{
		if (m_remoteVersion == null)
			return false;
		if (m_currentVersion == null)
			return true;

		int remoteVer = m_remoteVersion.GetVersion(type);
		int localVer = m_currentVersion.GetVersion(type);
		// A remote value lower than local is logged but still reports no update, because only
		// remote > local returns true. No remote copy means false, and no local copy means true.
		if (remoteVer < localVer) {
			// LOCALの方が上なのはアプリのバージョン0アップデートの不具合
			Debug.LogError("[VersionManager] ERROR IsVersionUp. remote < local : " + type 
				+ ", remote = " + remoteVer + ", local = " + localVer + " : Need Update = " + (remoteVer > localVer));
		}
		return (remoteVer > localVer);
	}

	public uint GetCurrentVersion(VersionType type)
	{
		// Throws if no current copy is loaded.
		return (uint)m_currentVersion.GetVersion(type);
	}

	/// <summary>
	/// アクセスURL取得
	/// </summary>
	/// <returns>The access URL.</returns>
	/// <param name="type">Type.</param>
	public string GetAccessURL(VersionType type)
	{
		Tm_version_list_list data = (m_remoteVersion != null) ? m_remoteVersion : m_currentVersion;
		string s = YTSNetManager.SharedInstance.ACCESS_CDN_URL_HOST + "/data/file/" + type + "/" + data.GetVersion(type) + "/";
		// OS部抽出
		if (type.ToString().IndexOf("abundle_") >= 0) {
			// Example: host H and type T at version 12 give "H/data/file/T/12/". For a type whose
			// name contains abundle_, with RuntimeOS 1, this becomes "H/data/file/T/12/001/".
			s = s + "00" + YTSApp.RuntimeOS + "/";
		}

		return s;
	}
	//@}


	/// <summary>
	/// 起動時のロードを行います
	/// </summary>
	public void BootLoad(Action<bool> didEnd)
	{
		if (!LoadLocalVersion()) {
			// If the local file fails to load, boot reports an error and skips the download.
			didEnd(true);
			return;
		}
		DownloadRemoteFile((bool isError)=> {
			didEnd(isError);
		});
	}



	/// <summary>
	/// 起動APIサーバーの解決
	/// </summary>
	/// <remarks>
	/// version.datのホスト解決
	/// </remarks>
	public bool ResolveAccessServer()
	{
		// Prefers the remote copy. With neither copy loaded, the hosts stay unresolved and false
		// is returned.
		Tm_version_list_list info = m_remoteVersion != null ? m_remoteVersion : m_currentVersion;
		if(info == null) {
			return false;
		}
		return YTSNetManager.SharedInstance.ResolveAccessServer(info);
	}

	/// <summary>
	/// データバージョンを新しいものに更新します
	/// </summary>
	/// <returns><c>true</c> if this instance update current version; otherwise, <c>false</c>.</returns>
	public bool UpdateCurrentVersion()
	{
		try {
			// ファイルは圧縮した状態で保存
            byte[] destData = new MsgPack.BoxingPacker().Pack(m_remoteVersion.Pack());
			destData = ZlibStream.CompressBuffer(destData);
			MCEncryptHelper.WriteToFile(destData, ClientDefine.ParameterEncryptKey, LocalCachePath);
		}
		catch (Exception e) {
			// Only an exact IOException maps to the low storage state. Its subclasses and any
			// other failure, including a missing remote copy, are fatal, and the current copy is
			// kept.
			YTSApp.SharedInstance.SetError((e.GetType() == typeof(IOException)) ?
				YTSApp.ErrorStateType.LackOfLocalStorage : YTSApp.ErrorStateType.Fatal, null);
			return false;
		}
		// データが新しくなったら、ローカルをリモートのデータに置き換え
		m_currentVersion = m_remoteVersion;
		// Clearing the remote copy makes IsVersionUp report false until the next download.
		m_remoteVersion = null;

		return true;
	}

	/// <summary>
	/// アプリのビルドバージョンにあったバージョンリスト情報に解析します
	/// </summary>
	/// <param name="versionList">Version list.</param>
	protected Tm_version_list_list ResolveVersionData(Tm_version_list versionList)
	{
		int clientVer = (int)ResolveImplClientVersion();
		// Returns null when no entry's app number equals the resolved version, including when that
		// version is 0.
		Tm_version_list_list data = Array.Find<Tm_version_list_list>(versionList.items, ((i) =>
		{
			return (i.app == clientVer);
		}));
		return data;
	}

	/// <summary>
	/// このアプリのビルドバージョン情報を取得
	/// </summary>
	/// <returns>The impl client versions.</returns>
	public virtual uint[] GetImplClientVersions()
	{
		return YTSServerHelper.ClientVersions(YTSNetManager.BootAccessServer);
	}

	/// <summary>
	/// このアプリで有効なバージョンを解決
	/// </summary>
	uint ResolveImplClientVersion()
	{
		uint[] clientVerArray = GetImplClientVersions();
		// YTSの末尾が一致しているものを取得
		clientVerArray = clientVerArray.Where(i => IsValidVersionNo(i)).ToArray();
		if (clientVerArray.Length <= 0) {
			Debug.LogWarning("[VersionManager] ResolveImplClientVersion : no valid number");
			return 0;
		}
		// 降順ソート
		Array.Sort(clientVerArray, (i, j) => j.CompareTo(i));
		// 先頭にあるものが最も大きいバージョンのもの
		return clientVerArray[0];
	}
    
    /// <summary>
    /// バージョンとOSが同じかどうか
    /// </summary>
    /// <returns><c>true</c>, if valid version number was ised, <c>false</c> otherwise.</returns>
    /// <param name="i">The index.</param>
	static bool IsValidVersionNo(uint i)
	{
		// flag(1桁) + major(2桁) + minor(2桁) + revision(2桁) + patch(1桁) + OS(1桁) の8桁のはず
		if (i.ToString().Length != 8) {
			return false;
		}

        // OSの判断。末桁がそのOS,尚且つApiVersionがServerにあったもの
		int os = (int)(i % 10);
		if (os != YTSApp.RuntimeOS) {
			return false;
		}
		return true;
	}

	protected abstract bool LoadLocalVersion();
	protected abstract void DownloadRemoteFile(Action<bool> didLoad);
	protected abstract string LocalCachePath { get; }

}



/// <summary>
/// アプリバージョンの管理を行います
/// </summary>
public class VersionManager : VersionManagerBase 
{
	private const string SERVER_DIR = "/data/common/";
	private const string FILENAME = "version";
	private const string EXTE = ".dat";

    
    [SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public VersionManager() : base()
    {
    }


    // ---------------------------------------------


	/// <summary>
	/// ローカルのバージョンを取得
	/// </summary>
	[SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	protected override bool LoadLocalVersion()
	{
		// ユーザーが持っているローカルのバージョン情報を取得
		m_currentVersion = null;
		if (!File.Exists(LocalCachePath)) {
			// A missing file is not an error. Boot continues with no current copy, so any
			// downloaded version counts as an update.
			return true;
		}

		var data = new Tm_version_list_list();
		try {
			byte[] src = File.ReadAllBytes(LocalCachePath);
			// A file under 210 bytes holds one packed entry. A larger file holds a whole older
			// version list, which is parsed and resolved to this build's entry.
			if (src.Length < 210) {
				// サイズが210バイトを下回るとき => 1.0.30のファイルが残っているとき
				src = MCEncryptHelper.ReadFromFile(ClientDefine.ParameterEncryptKey, LocalCachePath);
				src = ZlibStream.UncompressBuffer(src);
				object[] packData = MsgPackHelper.Unpack(src);
				// The unpacked field count selects the layout: 16 or fewer uses the first old
				// layout, exactly 17 uses the second, and more than 17 uses the current one.
				if(packData.Length <= 16) {
					// 1バージョン(Ver1.0.30-Ver1.0.40)でのローカルversion.dat解析
					var oldData = new Tm_version_list_list_old1();
					oldData.Unpack(packData);
					oldData.CopyTo(data);
				}
				else
				if(packData.Length <= 17) {
					// 2バージョン(Ver1.1.0-Ver1.2.0)でのローカルversion.dat解析
					var oldData = new Tm_version_list_list_old2();
					oldData.Unpack(packData);
					oldData.CopyTo(data);
				}
				else {
					data.Unpack(packData);
				}
			}
			else {
				// Ver1.0.40のバージョンファイルをパースし、そこから再構成
				var info = ParseVersion1040Data(src);
				// An unreadable or unmatched older list is treated like a missing file and leaves
				// no current copy.
				if (info == null)
					return true;
				data = ResolveVersionData(info);
				if (data == null) {
					return true;
				}
			}
		}
		catch (IOException) {
			// 実機で何故か起こる現象。容量不足エラーを出し、リトライさせる
			YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.LackOfLocalStorage, null);
			return false;
		}
		catch (Exception e) {
			Debug.LogError("[VersionManager] BootLoad LocalVersion : load Error!!\n" + e.Message);
			// Any other failure deletes the cached file, so the next boot starts without it, and
			// boot stops with a fatal error.
			File.Delete(LocalCachePath);
			YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal, null);
			return false;
		}

		m_currentVersion = data;
		return true;
	}

	/// <summary>
	/// 旧バージョン(1040,1050リリース)でのローカルバージョンファイルをパースする。
	/// 今はVer1.1.0リリース用につかわれてます)
	/// </summary>
	static Tm_version_list ParseVersion1040Data(byte[] data)
	{
		try {
			// Ver1.0.40のバージョンファイルをパース
			data = MCEncryptHelper.DecryptData("", data);
			data = ZlibStream.UncompressBuffer(data);
			object[] packData = MsgPackHelper.Unpack(data);
			var info = new Tm_version_list_old1();
			info.Parse(packData);
			// 新しい構造体に変換
			var newData = new Tm_version_list();
			info.CopyTo(newData);
			return newData;
		}
		catch (Exception) {
			// Any parse failure yields null, which LoadLocalVersion treats as no local version.
			return null;
		}
	}

	/// <summary>
	/// リモートのファイルからバージョンを取得
	/// </summary>
	[SuppressMessageAttribute("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
	protected override void DownloadRemoteFile(Action<bool> didLoad)
	{
		IsError = false;
		// Version is one of the data types for which YTSNetManager.WillStartConnect skips the
		// loading overlay.
		MCNetManager.SharedInstance.StartConnectGet(ToString(), MCDownloadDataType.Version.GetNetPriority(),
			ServerUrl, MCDownloadDataType.Version.ToString(), (MCNetConnection con)=>
		{
			IsError = con.IsError;
			if (!IsError) {
				Tm_version_list info = ParseDownloadFile(con.ResponseData);
				if (info == null) {
					IsError = true;
				} else {
					// A parsed list with no entry for this build leaves the remote copy null
					// without flagging an error.
					m_remoteVersion = ResolveVersionData(info);
				}
			}
			didLoad(IsError);
		});
	}

	/// <summary>
	/// ダウンロードデータの解析
	/// </summary>
	Tm_version_list ParseDownloadFile(byte[] data)
	{
		if (data == null) {
			return null;
		}

		try {
			// ダウンロードデータをパース
			data = MCEncryptHelper.DecryptData("", data);
			data = ZlibStream.UncompressBuffer(data);
			object[] packData = MsgPackHelper.Unpack(data);
			var info = new Tm_version_list();
			info.Parse(packData);
			return info;
		}
		catch (Exception) {
			return null;
		}
	}

	/// <summary>
	/// デバッグ用MPダンプ
	/// </summary>
	[Conditional("_YTS_DEBUG_MODE_")]
	static void DumpData(object[] dat)
	{
		// Calls exist only when _YTS_DEBUG_MODE_ is defined, and the method returns at once while
		// MCDebug is disabled.
		if (!MCDebug.IsEnable) {
			return;
		}

		string dump = "[VersionFile] MsgPack = \n[\n";
		dump += NewJSON.JsonEncode(dat) + "\n";
		dump += "]";
	}


	string ServerUrl {
		get {
			string url = YTSServerHelper.ToURL(YTSNetManager.BootAccessServer) + SERVER_DIR + FILENAME + EXTE;
			// Example: "<boot server URL>/data/common/version.dat?ct=<unix time>". The timestamp
			// gives every request a distinct URL.
			return string.Format("{0}?ct={1}", url, MCSystem.GetUnixTimeNow());
		}
	}

	protected override string LocalCachePath {
		get {
			// The cached file name is the hash of "version" plus .dat in the parameter directory,
			// so it does not depend on the boot server.
			return ClientDefine.ParameterDirectoryPath + MCEncryptHelper.ToHashKey(FILENAME) + EXTE;
		}
	}
}
