/*
 * Application root that lives across scenes. It creates the app-wide managers in Start, then runs
 * boot loading, which reads the local save data and attaches a fresh BootLoad component whose
 * success marks the app ready. Reboot tears down the memory caches, reloads the reboot scene,
 * collects garbage and boots again; error dialogs and the resume-timeout check lead back into it.
 * Pause and resume timing sets a flag that CheckResumeTimeout turns into a forced reboot, and each
 * emergency maintenance message is shown once per ID until a reboot.
 */
using PELDETRO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using PELDETRO.Net;
using PELDETRO.IAP;
using MeldavelMC.Unity;

public class YTSApp : MonoBehaviour
{
	#region アプリエラー

	public enum ErrorStateType
	{
		None,
		Fatal,
		LackOfLocalStorage,
		FileReadWriteFail,
		FileAccessFail,
		IOException,
	}

	#endregion

	#region メンバ変数

	//バッチモード判定 true:バッチモード　false:クライアントモード
	public static bool IsBatchMode = false;
	public static YTSApp SharedInstance { get; private set; }

	public bool IsLaunchFromBoot;

	bool m_bInitEnd;

	DateTime m_suspendTime;
	/// <summary>
	/// Set on resume after a long suspension and cleared only by the timeout dialog or by
	/// RebootInternal; while it is set, pause events are ignored.
	/// </summary>
	bool m_bNeedDispResumeTimeout;

	/// <summary>
	/// IDs of maintenance messages already shown; emptied on reboot so the same messages can show
	/// again.
	/// </summary>
	List<int> m_dispMaintenanceMsgList;

	#endregion

	#region プロパティ

	/// <summary>
	/// True only after boot loading has finished without error and the network manager is ready;
	/// RebootInternal sets it back to false.
	/// </summary>
	public static bool IsReady
	{
		get
		{
			return
				SharedInstance != null &&
				SharedInstance.m_bInitEnd &&
				YTSNetManager.IsReady;
		}
	}

	public ErrorStateType ErrorState { get; private set; }

	public PELDETRO.LocalData LocalData { get; private set; }

	public VersionManager VersionManager { get; private set; }

	public CardAssetManager CardAssets { get; private set; }

	public PartsAssetManager PartsAssets { get; private set; }

	public ParamManager ParamManager { get; private set; }

	public PELDETRO.MyUserInfo MyUser { get; private set; }

	public PELDETRO.TutorialManager Tutorial { get; private set; }

	public PELDETRO.SecretScoutTextureManager SecretScoutTextureManager { get; private set; }

	public static int RuntimeOS
	{
		get { return 2; }
	}

	public static string DeviceModel
	{
		get { return SystemInfo.deviceModel.Replace(" ", "_"); }
	}

	public string AppVersion
	{
		get { return this.VersionManager.DispAppVersion; }
	}

	//TutorialManagerで定義したルールに基づいて判定する
	public bool IsTutorial { get { return !this.Tutorial.IsEnd; } }

	#endregion

	#region メソッド

	public void Awake()
	{
		SharedInstance = this;
		GameObject.DontDestroyOnLoad(this.gameObject);
		Input.multiTouchEnabled = false;

		//KeyChainのデータをストレージに保存する実験実装
		KeyChainBinding.Init(MCSystem.PermanentDirectoryPath, "YOUR_KEYCHAIN_CIPHER_KEY");
		MCUIManager.AddChild(this.gameObject, View_NowLoading.Create());
		m_bInitEnd = false;
		m_bNeedDispResumeTimeout = false;
	}

	/// <summary>
	/// The managers are created before StartBootLoad, which reads LocalData and needs Localization
	/// for its error dialogs.
	/// </summary>
	public void Start()
	{
		this.ErrorState = ErrorStateType.None;

		this.LocalData = PELDETRO.LocalData.Create();

		this.VersionManager = new VersionManager();

		this.CardAssets = this.GetComponentInChildren<CardAssetManager>();
		this.PartsAssets = new PartsAssetManager();

		this.ParamManager = new ParamManager();

		this.MyUser = new PELDETRO.MyUserInfo();

		this.Tutorial = new PELDETRO.TutorialManager();

		this.SecretScoutTextureManager = new PELDETRO.SecretScoutTextureManager();

		m_dispMaintenanceMsgList = new List<int>(4/* あたりをつけて自動でキャパシティを調整するのは気持ち悪いので */);

		Localization.instance.Init(ClientDefine.LocalizeDirectoryPath);

		YTSScreenNavigator.SharedInstance.WillChangeSceneEvent += (sender) =>
		{
			View_ListItem_Player_Base.Dispose();
			//Web画面キャッシュを削除
			Screen_WebView.ClearCache();
		};

		if (!Directory.Exists(ClientDefine.AdvertiseDirectoryPath))
		{
			Directory.CreateDirectory(ClientDefine.AdvertiseDirectoryPath);
		}

		var go = new GameObject("AppQuitDialogControl");
		go.AddComponent<AppQuitDialogControl>();
		go.transform.parent = this.transform;

		Screen.orientation = (ScreenOrientation.Portrait);


		StartBootLoad();
	}

	public void OnDestroy()
	{
		SharedInstance = null;
	}

	/// <summary>
	/// On resume while logged in, a suspension that began more than 6 hours earlier sets the
	/// timeout flag: suspended 7 hours ago passes the check, 5 hours does not. The flag is only set
	/// here, and CheckResumeTimeout acts on it.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		//レジューム時間切れ後は無条件でBootLoadを走らせる
		if (m_bNeedDispResumeTimeout)
		{
			return;
		}

		if (bPause)
		{
			m_suspendTime = DateTime.Now;
		}
		else
		{
			if (YTSScreenNavigator.SharedInstance == null)
			{
				return;
			}

			//（現在のマスターデータ再読込契機タイムアウト時間 * 1.5）を仮基準
			DateTime timeout = DateTime.Now.AddHours(-6);

			//ログイン後のレジューム契機において
			if (YTSScreenNavigator.SharedInstance.IsLogined && m_suspendTime < timeout)
			{
				//[レジュームイベント開始時]に[ＤＢ再読みモード]を動作させる
				m_bNeedDispResumeTimeout = true;
			}
		}
	}

	//終了処理を書いた
	void OnApplicationQuit()
	{
		AppLogger.SharedInstance.Dispose();
	}


	/// <summary>
	/// レジューム時間切れチェック処理.
	///
	/// </summary>
	/// <returns>
	/// レジューム時間切れが発生したかどうか.
	/// </returns>
	public bool CheckResumeTimeout()
	{
		if (!m_bNeedDispResumeTimeout)
		{
			return false;
		}

		YTSNetManager.SharedInstance.Reset();

		//全てのカメラを止める
		foreach (MCnGUICameraResizedViewport CameraBehaviors in FindObjectsOfType(typeof(MCnGUICameraResizedViewport)))
		{
			CameraBehaviors.GetComponent<Camera>().enabled = false;
		}

		CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["AppError_ResumeTimeOut"], () =>
			{
				m_bNeedDispResumeTimeout = false;

				Reboot();
			});

		return true;
	}

	/// <summary>
	/// Deletes the persisted caches and downloaded directories first, then drops the in-memory
	/// caches; it does not reboot.
	/// </summary>
	public void ClearLocalCache()
	{
		CardPackLocalStorage.Clear();

		CardAssets.ClearAll();
		PartsAssets.ClearAll();
		this.ParamManager.ClearLoaclCacheAll();
		Localization.instance.ClearLocalStorage();
		if (Directory.Exists(ClientDefine.AdvertiseDirectoryPath))
		{
			Directory.Delete(ClientDefine.AdvertiseDirectoryPath, true);
		}
		if (Directory.Exists(ClientDefine.GachaDirectoryPath))
		{
			Directory.Delete(ClientDefine.GachaDirectoryPath, true);
		}

		ClearMemoryCache();
	}

	void ClearMemoryCache()
	{
		YTSNetManager.SharedInstance.Reset();
		YTSScreenNavigator.SharedInstance.Dispose();
		this.VersionManager.Clear();
		PartsAssets.ClearMemCache();
		SecretScoutTextureManager.Clear();
	}

	/// <summary>
	/// Hides the loading view and unlocks input so the error dialog can be used. A storage shortage
	/// quits the app 0.5 s after its dialog closes. Every other type shows "AppError_" plus the
	/// enum name, so FileAccessFail gives "AppError_FileAccessFail", and reboots when the dialog
	/// closes.
	/// </summary>
	public void SetError(ErrorStateType type, System.Action willStartRebootProc = null)
	{
		ErrorState = type;

		View_NowLoading.SharedInstance.ForceVisibleOff();
		MCUIManager.SharedInstance.ForceUnlockInput();

		if (type == ErrorStateType.LackOfLocalStorage)
		{
			var key = "AppError_LackOfLocalStorage_Android";
			var msg = Localization.instance[key];
			// A result equal to the key is treated as missing text and replaced by a built-in
			// message.
			if (msg == key)
			{
				msg = "ローカルストレージ容量が足りません。\n容量を確保して下さい。";
			}
			CommonDialogFactory.CreateSystemErrorWithClose().Init(msg, () =>
			{
				MCUIManager.SharedInstance.LockInput = true;
				// Invoke finds the method by name, so renaming AppQuit would stop this quit.
				Invoke("AppQuit", 0.5f);
			});
			return;
		}

		var messageID = "AppError_" + type.ToString();
		CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance[messageID], () =>
		{
			ErrorState = ErrorStateType.None;
			if (willStartRebootProc != null)
			{
				willStartRebootProc();
			}

			Reboot();
		});
	}

	void AppQuit()
	{
		Application.Quit();
	}

	public void Reboot()
	{
		YTSSoundControl.SharedInstance.Stop();
		MCUIManager.SharedInstance.LockInput = true;
		StartCoroutine(RebootInternal());
	}

	/// <summary>
	/// Clears the ready and timeout flags first so IsReady reports false during the teardown, waits
	/// 0.2 s, then clears caches, loads the reboot scene and resets per-session UI state. Unused
	/// assets are unloaded and the garbage collector runs twice around the finalizer wait before
	/// boot loading starts again.
	/// </summary>
	IEnumerator RebootInternal()
	{
		m_bInitEnd = false;
		m_bNeedDispResumeTimeout = false;
		yield return new WaitForSeconds(0.2f);

		ClearMemoryCache();

		Application.LoadLevel("reboot");

		Dock.SharedInstance.Reset();
		Screen_PresentBox_Base.BootPageIndex = null;
		m_dispMaintenanceMsgList.Clear();

		yield return Resources.UnloadUnusedAssets();
		GC.Collect();
		GC.WaitForPendingFinalizers();
		GC.Collect();

		StartBootLoad();
	}

	/// <summary>
	/// An IOException while reading the save data is treated as a storage shortage. Any other
	/// exception shows the fatal message and, when it closes, recreates the save data and reboots.
	/// On success any earlier BootLoad is destroyed and a new one runs, and its error triggers
	/// Reboot.
	/// </summary>
	void StartBootLoad()
	{
		AppLogger.SharedInstance.Init();
		AppLogger.SharedInstance.LogBegin();
		KeyChainBinding.LogEvent = (msg) => { AppLogger.Write(msg); };

		try
		{
			this.LocalData.ReadFromFile();
		}
		//端末のストレージ領域が足りない時、IOExceptionが発生する。Androidの場合たまになるような気がする(2013/11/08)
		catch (IOException e)
		{
			AppLogger.Write("[YTSApp] LocalData Load Exception : " + e.Message + "\n" + e.StackTrace);
			SetError(ErrorStateType.LackOfLocalStorage);
			return;
		}
		catch (Exception e)
		{
			Debug.LogError("[YTSApp] LocalData Load ERROR!!");
			AppLogger.Write("[YTSApp] LocalData Load Exception : " + e.Message + "\n" + e.StackTrace);
			CommonDialogFactory.CreateSystemErrorWithClose().Init(Localization.instance["AppError_" + ErrorStateType.Fatal.ToString()], () => DeleteLocalSaveData(false));
			return;
		}
		MCUIManager.SharedInstance.ForceUnlockInput();
		View_NowLoading.SharedInstance.ForceVisibleOff();

		var b = this.GetComponent<BootLoad>();
		if (b != null)
		{
			Destroy(b);
		}

		b = this.gameObject.AddComponent<BootLoad>();
		b.Run((bError) =>
		{
			if (bError)
			{
				//わざわざメモリキャッシュクリアはしない
				Reboot();
				return;
			}

			m_bInitEnd = true;
		});
	}

	//フォーマット変更でのシリアライズ不能対応
	public void DeleteLocalSaveData(bool bDeleteDir = false)
	{
		this.LocalData.DeleteFile();
		if (bDeleteDir)
		{
			PELDETRO.LocalData.DeleteDirectory();
		}
		this.LocalData = PELDETRO.LocalData.Create();
		Reboot();
	}

	public void DispAppVersionUpDialog(System.Action didEnd)
	{
		CommonDialogFactory.CreateSystemWithClose().Init(Localization.instance["SYSTEM_NEED_UPDATE_APP"], () =>
		{
			string url = this.VersionManager.AppStoreURL;
			// A missing store URL skips opening the browser but still calls didEnd.
			if (url != null)
			{
				Application.OpenURL(url);
			}
			didEnd();
		});
	}

	#region 緊急メンテナンス通知ダイアログ

	/// <summary>
	/// 緊急メンテナンス通知ダイアログを表示します。
	/// </summary>
	/// <returns>
	/// ダイアログを表示した場合はtrue、表示しない場合はfalse。
	/// </returns>
	public bool CheckDispNowMaintenanceMsg(System.Action didDispEnd)
	{
		if (!this.IsNowExistMeaintenanceMsg)
		{
			didDispEnd();
			return false;
		}

		var o = Instantiate(Resources.Load("_Mypage/Dialog_Maintenance")) as GameObject;
		o.GetComponent<Dialog_Maintenance>().Init(GetNowMaintenanceMessage(), delegate
			{
				didDispEnd();
			});

		return true;
	}

	private bool IsNowExistMeaintenanceMsg
	{
		get
		{
			var netCaches = YTSNetManager.SharedInstance.NetCaches;
			if (!netCaches.IsExist(ServerClassCode.RocEmergencyMaintenance))
			{
				return false;
			}

			var ro = netCaches[ServerClassCode.RocEmergencyMaintenance] as RocEmergencyMaintenance;
			// A cached message counts as new only if its ID has not been shown since the last
			// reboot.
			return !m_dispMaintenanceMsgList.Exists(i => i == ro.Id);
		}
	}

	private RocEmergencyMaintenance GetNowMaintenanceMessage()
	{
		var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocEmergencyMaintenance] as RocEmergencyMaintenance;
		// Recording the ID here makes the next check return false for the same message.
		m_dispMaintenanceMsgList.Add(ro.Id);

		return ro;
	}

	#endregion

	#endregion
}
