/*
 * Runs the boot-time loading sequence and reports the result once through the callback given to
 * Run: false after a full load, true after an error once the retry button is tapped. RunMastData
 * first loads version data, checks the app version and the access server, sends any pending app
 * log and fetches the card pack version list, each step in the previous step's callback.
 * CheckVersion then clears caches whose versions went up, and RunDataAsset queues the loaders on
 * an MCCoroutineChain. Each chain step waits on the shared m_bNowLoading flag, which
 * DidCoroutineEnd clears, and any failure goes to LoadError, which sets IsError so the steps still
 * queued exit at once. OnDestroy handles teardown: it stops downloads, removes helper components
 * and the screen, and restores the network loading dialog and device sleep.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using MeldavelMC;
using MeldavelMC.Unity;
using PELDETRO;
using PELDETRO.Net;

/// <summary>
/// ブート時に必要なデータをダウンロードする.
/// </summary>
public class BootLoad : MonoBehaviour, IDisposable
{
    //定数.
    const float WaitTimeAfterComplete = 1.0f;           //ダウンロード完了してから次のシーンに移動する秒数.

    /// <summary>
    /// 読み込みエラーがあったかどうか.
    /// </summary>
    public bool IsError { get; private set; }

    /// <summary>
    /// Outcome callback from Run. It receives true when loading failed and false when it finished,
    /// and both paths call Dispose before it.
    /// </summary>
    System.Action<bool> m_didEnd;

    /// <summary>
    /// 読み込み中かどうか.
    /// </summary>
    bool m_bNowLoading;

    /// <summary>
    /// 正常にデストロイされたかどうか.
    /// </summary>
    bool m_bDestroyed;

    /// <summary>
    /// 読み込み進捗状態.
    /// </summary>
    DownloadingProgessData m_loadingProgress;

    /// <summary>
    /// 読み込みチェイン.
    /// </summary>
    MCCoroutineChain m_loadChain;

    /// <summary>
    /// カードパック読み込みストレージ.
    /// </summary>
    CardPackLocalStorage m_cardPackStorage;

    /// <summary>
    /// スキル説明キャッシュ.
    /// </summary>
    SecretaryExplainCache m_explainCache;

    // 自動ログイン.
    LoginControll m_login;

    /// <summary>
    /// ブートロード画面.
    /// </summary>
    Screen_BootLoad m_screen;

    /// <summary>
    /// 端末のスリープタイマー
    /// </summary>
    IdleTimerPlugin m_idleTimerPlugin;

    /// <summary>
    /// Awake is called before any Start methods
    /// </summary>
    void Awake()
    {
        m_loadingProgress = new DownloadingProgessData();
        m_cardPackStorage = new CardPackLocalStorage();
        m_explainCache = new SecretaryExplainCache();
        // The idle timer plugin is created here so OnDestroy, OnApplicationQuit and
        // OnApplicationPause can use it; sleep stays disabled until OnDestroy or OnApplicationQuit
        // re-enables it.
        m_idleTimerPlugin = new IdleTimerPlugin();

        // ダウンロード中はスリープにならないようにしておく.
        m_idleTimerPlugin.DisablingStartSleepMode();
    }

    /// <summary>
    /// 明示的にアセットを破棄する.
    /// </summary>
    public void Dispose()
    {
        // Stopping coroutines also stops the running chain. Destroy is deferred, so OnDestroy runs
        // later in the frame and callers such as LoadComplete can still call m_didEnd right after
        // Dispose.
        this.StopAllCoroutines();

        Destroy(this);
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        // Coroutines and card pack downloads are stopped before the chain, the login component and
        // the screen are removed below.
        this.StopAllCoroutines();
        PELDETRO.Net.CardPackLocalStorage.StopDownload();

        if (m_loadChain != null)
        {
            // The chain is reset before its component is destroyed, and the field is nulled so
            // RunDataAsset would add a new component.
            m_loadChain.Reset();
            Destroy(m_loadChain);
            m_loadChain = null;
        }

          // 自動ログイン.
        if (m_login != null)
        {
            Destroy(m_login);
            m_login = null;
        }

        // 必要な破棄.
        if (m_screen != null)
        {
            Destroy(m_screen.gameObject);
            m_screen = null;
        }

        // MCNetManagerのダイアログ表示を元に戻す.
        if (YTSNetManager.SharedInstance != null && YTSNetManager.SharedInstance.IsEnableLoadingDisp == false)
        {
            // This restores the flag that RunMastData turned off for the boot process.
            YTSNetManager.SharedInstance.IsEnableLoadingDisp = true;
        }

        m_idleTimerPlugin.DisablingEndSleepMode();

        // Marks destruction, so a loader callback that arrives afterwards through DidCoroutineEnd
        // does not run LoadError against the removed screen.
        m_bDestroyed = true;
    }

    void OnApplicationQuit()
    {
        m_idleTimerPlugin.DisablingEndSleepMode();
    }

    void OnApplicationPause(bool pause)
    {
        // The idle timer is suspended while the app is paused and resumed on return; the sleep
        // setting itself is changed only in Awake, OnDestroy and OnApplicationQuit.
        if(pause)
        {
            m_idleTimerPlugin.Suspend();
        }
        else
        {
            m_idleTimerPlugin.Resume();
        }
    }

    /// <summary>
    /// 最新データの読み込みを開始する.
    /// </summary>
    public void Run(System.Action<bool> didEnd)
    {
        // The callback is stored before loading starts because both the success path and the error
        // path end by calling it.
        m_didEnd = didEnd;

        // データの読み込みを開始する.
        this.RunMastData();
    }

    /// <summary>
    /// データの読み込みを開始する.
    /// </summary>
    void RunMastData()
    {
        // The boot screen is created as a child of this object before anything can fail, because
        // LoadError shows its error view.
        GameObject obj = MCUIManager.CreateChild(gameObject, Resources.Load("_Boot/Screen_BootLoad") as GameObject);
        m_screen = obj.GetComponent<Screen_BootLoad>();
        m_screen.Init();

        // ブート処理中はMCNetManagerのダイアログを表示しない.
        YTSNetManager.SharedInstance.IsEnableLoadingDisp = false;

        // Each stage below runs only after the previous one succeeds: version data, app version
        // check, access server, app log upload, card pack version list, cache version check, and
        // then the data chain.
        YTSApp.SharedInstance.VersionManager.BootLoad(delegate(bool bError)
        {
            if (bError)
            {
                this.LoadError();
                return;
            }

            // When an update is required, CheckAppVersion has already shown the update dialog, and
            // closing that dialog leads to LoadError, so this path just returns.
            if (!this.CheckAppVersion())
            {
                return;
            }

            if (!YTSApp.SharedInstance.VersionManager.ResolveAccessServer())
            {
                // A failure to resolve the access server is set as a Fatal app error and does not
                // go through the retry screen.
                YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal, null);
                return;
            }

            // アプリログを送信する.
            this.RunAppLogger(delegate
            {
                // カード画像のバージョンを取得する.
                m_cardPackStorage.CheckVersion();

                // バージョン一覧を取得する.
                m_cardPackStorage.DownloadVersionList(delegate(bool bError2)
                {
                    if (bError2)
                    {
                        this.LoadError();
                        return;
                    }

                    // CheckVersion clears outdated caches first, and only a true result starts the
                    // data chain.
                    if (this.CheckVersion())
                    {
                        this.RunDataAsset();
                    }
                });
            });
        });
    }

    /// <summary>
    /// Uploads the pending app log file if one exists and then continues with didEnd. With no file
    /// it continues at once, and an upload error ends boot through LoadError instead of calling
    /// didEnd.
    /// </summary>
    void RunAppLogger(Action didEnd)
    {
        AppLogger appLogger = AppLogger.SharedInstance;
        if (appLogger.IsExistSendFile == false)
        {
            //送信ファイルが存在しない時は処理しない.
            didEnd();
        }
        else
        {
            appLogger.SendFileToServer((bool bError) =>
            {
                if (bError)
                {
                    this.LoadError();
                    return;
                }

                didEnd();
            });
        }
    }

    /// <summary>
    /// データアセットの読み込みを開始する.
    /// </summary>
    void RunDataAsset()
    {
        // Progress counts are gathered before the chain starts, so the progress bar, if one is
        // shown, covers the loaders that report into it.
        this.InitDownloadProgress();

        if (m_loadChain == null)
        {
            m_loadChain = this.gameObject.AddComponent<MCCoroutineChain>();
        }
        // An existing chain component is reused and reset, so steps pushed earlier are dropped.
        m_loadChain.Reset();

        // The steps are iterators, so their bodies, including the IsError checks, run only when
        // the chain reaches them and not when they are pushed. LoadLocalizeData takes a progress
        // object, so it binds to the progress-reporting overload.
        m_loadChain.Push(this.ToCoroutineMethod(LoadLocalizeData));
        m_loadChain.Push(this.ToCoroutineMethod(YTSApp.SharedInstance.ParamManager.BootLoad));
        // This step runs after ParamManager.BootLoad, so texture and explanation download counts
        // are added to the progress data at that point.
        m_loadChain.Push(this.CheckDownloadingNumAfter(m_loadingProgress));
        m_loadChain.Push(this.ToCoroutineMethod(YTSApp.SharedInstance.PartsAssets.BootLoad));
        m_loadChain.Push(this.ToCoroutineMethod(m_explainCache.BootLoad));
        m_loadChain.Push(this.ToCoroutineMethod(m_cardPackStorage.BootLoad));
        m_loadChain.Push(this.ToCoroutineMethod(YTSApp.SharedInstance.CardAssets.BootLoad));
        // Auto login is queued only when IsLaunchFromBoot is false. Its component is added now so
        // OnDestroy can remove it.
        if (!YTSApp.SharedInstance.IsLaunchFromBoot)
        {
            m_login = this.gameObject.AddComponent<LoginControll>();
            m_loadChain.Push(this.ToCoroutineMethod(m_login.StartAutoLogin));
        }

        // The end-of-service check runs before LoadComplete, so LoginControll.IsEndOfService is
        // set before m_didEnd(false) is called.
        m_loadChain.Push(this.ToCoroutineMethod(RequestEndOfService));

        m_loadChain.Push(this.LoadComplete());

        // The chain runs as a coroutine of this component, so StopAllCoroutines in Dispose and
        // LoadError stops it.
        StartCoroutine(m_loadChain.Run());
    }

    /// <summary>
    /// コルーチンメソッドに変換する.
    /// </summary>
    /// <returns>The coroutine method.</returns>
    /// <param name="loadMethod">Load method.</param>
    IEnumerator ToCoroutineMethod(System.Action<System.Action<bool>> loadMethod)
    {
        // Skips the step once an earlier step has failed. Because there is a single m_bNowLoading
        // flag, only one wrapped loader can be pending at a time; the loop polls it each frame
        // until DidCoroutineEnd clears it.
        if (IsError)
        {
            yield break;
        }

        m_bNowLoading = true;
        loadMethod(DidCoroutineEnd);

        while (m_bNowLoading)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 読み込み進捗付きのコルーチンメソッドに変換する.
    /// </summary>
    /// <returns>The coroutine method.</returns>
    /// <param name="loadMethod">Load method.</param>
    IEnumerator ToCoroutineMethod(System.Action<PELDETRO.Net.DownloadingProgessData, System.Action<bool>> loadMethod)
    {
        // Works like the overload above, but also passes the shared m_loadingProgress object so
        // the loader can report its download progress into it.
        if (IsError)
        {
            yield break;
        }

        m_bNowLoading = true;
        loadMethod(m_loadingProgress, DidCoroutineEnd);

        while (m_bNowLoading)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 読み込み処理の終了時に呼ばれる.
    /// </summary>
    /// <param name="bError">エラーがあったかどうか.</param>
    void DidCoroutineEnd(bool bError)
    {
        // The flag is cleared on both success and failure so the waiting step finishes. Errors
        // that arrive after destruction are ignored because the screen LoadError needs has been
        // removed.
        m_bNowLoading = false;

        if (!bError || m_bDestroyed) return;

        this.LoadError();
    }

    void LoadError()
    {
        // IsError is set first so any step still queued exits at once. Then this component's
        // coroutines and all network traffic are stopped, and the error view is shown; tapping
        // retry tears this component down and reports true through m_didEnd.
        IsError = true;
        StopAllCoroutines();

        // すべての通信を失敗に。
        MCNetManager.SharedInstance.StopAll();

        m_screen.SetDispError(
            () =>
            {
                Dispose();
                Destroy(this);
                m_didEnd(true);
            });
    }

    IEnumerator LoadComplete()
    {
        if (IsError)
        {
            yield break;
        }

        // Unused assets are freed, then memory is collected twice around WaitForPendingFinalizers
        // so objects released by finalizers are also reclaimed.
        yield return Resources.UnloadUnusedAssets();
        GC.Collect();
        GC.WaitForPendingFinalizers();
        GC.Collect();

        // The pause is added only when downloads were needed, the same condition that shows the
        // progress bar; for example, WaitTimeAfterComplete adds 1 second.
        if (m_loadingProgress.IsNeedDownlaoding)
        {
            yield return new WaitForSeconds(WaitTimeAfterComplete);
        }

        Dispose();
        Destroy(this);
        // Reports success. This runs before OnDestroy because Destroy is deferred.
        m_didEnd(false);
    }

    bool CheckAppVersion()
    {
        // Returns false when an app update is required, after showing the update dialog whose
        // close runs LoadError; otherwise returns true.
        if(YTSApp.SharedInstance.VersionManager.IsAppVersionUp())
        {
            YTSApp.SharedInstance.DispAppVersionUpDialog(new Action(() =>
            {
                this.LoadError();
            }));
            return false;
        }

        return true;
    }

    /// <summary>
    /// キャッシュファイルのバージョンをチェックを行う.
    /// </summary>
    bool CheckVersion()
    {
        VersionManager vm = YTSApp.SharedInstance.VersionManager;

        // Card assets check their own versions whatever the results of the checks below.
        YTSApp.SharedInstance.CardAssets.CheckVersion();

        // Each cache whose version went up is cleared before UpdateCurrentVersion. Directories are
        // deleted recursively and only when they exist, since Directory.Delete throws on a missing
        // path.
        if (vm.IsVersionUp(VersionType.img_adbanner) && Directory.Exists(ClientDefine.AdvertiseDirectoryPath))
        {
            Directory.Delete(ClientDefine.AdvertiseDirectoryPath, true);
        }
 
        if (vm.IsVersionUp(VersionType.param_card))
        {
            YTSApp.SharedInstance.ParamManager.ClearLocalCache(VersionType.param_card);
        }   
        
        if (vm.IsVersionUp(VersionType.param_other))
        {
            YTSApp.SharedInstance.ParamManager.ClearLocalCache(VersionType.param_other);
        }

        // A newer param_gacha version clears that parameter cache and also deletes the whole gacha
        // directory.
        if (vm.IsVersionUp(VersionType.param_gacha))
        {
            YTSApp.SharedInstance.ParamManager.ClearLocalCache(VersionType.param_gacha);
            if (Directory.Exists(ClientDefine.GachaDirectoryPath))
            {
                Directory.Delete(ClientDefine.GachaDirectoryPath, true);
            }
        }

        if (vm.IsVersionUp(VersionType.abundle_parts))
        {
            YTSApp.SharedInstance.PartsAssets.ClearAll();
        }

        if (vm.IsVersionUp(VersionType.abundle_explain))
        {
            m_explainCache.ClearAll();
        }

        CheckLocalizeVersion();
        // The boolean from UpdateCurrentVersion decides in RunMastData whether RunDataAsset
        // starts.
        return vm.UpdateCurrentVersion();
    }

    /// <summary>
    /// Initializes the download progress.
    /// </summary>
    void InitDownloadProgress()
    {
        // Every loader receives the same progress object, and the bar is shown only if downloads
        // are needed.
        Localization.instance.CheckDownloadingNum(m_loadingProgress);
        YTSApp.SharedInstance.ParamManager.CheckDownloadingNum(m_loadingProgress);
        m_cardPackStorage.CheckDownloadingNum(m_loadingProgress);
        YTSApp.SharedInstance.CardAssets.CheckDownloadingNum(m_loadingProgress);
        YTSApp.SharedInstance.PartsAssets.CheckDownloadingNum(m_loadingProgress);

        if (m_loadingProgress.IsNeedDownlaoding)
        {
            m_screen.DispProgressBar(m_loadingProgress);
        }
    }

    /// <summary>
    /// Yields nothing. It is an iterator only so the chain can run it in order, after
    /// ParamManager.BootLoad and before PartsAssets.BootLoad.
    /// </summary>
    public IEnumerator CheckDownloadingNumAfter(DownloadingProgessData progressData)
    {
        YTSApp.SharedInstance.CardAssets.TextureSupervisor.CheckDownloadingNumAfter(progressData);
        m_explainCache.CheckDownloadingNumAfter(progressData);

        if (m_loadingProgress.IsNeedDownlaoding)
        {
            m_screen.DispProgressBar(m_loadingProgress);
        }
        yield break;
    }

    /// <summary>
    /// バージョン更新があればローカライズデータを削除する.
    /// </summary>
    void CheckLocalizeVersion()
    {
        if (YTSApp.SharedInstance.VersionManager.IsVersionUp(VersionType.localize))
        {
            Localization.instance.ClearLocalStorage();
        }
    }

    void LoadLocalizeData(PELDETRO.Net.DownloadingProgessData progressData, System.Action<bool> didEnd)
    {
        // Loads localization from the access URL for the localize version and passes the error
        // flag unchanged to the chain callback.
        Localization.instance.BootLoad(YTSApp.SharedInstance.VersionManager.GetAccessURL(VersionType.localize), progressData, delegate (bool bError)
        {
            didEnd(bError);
        });
    }

    /// <summary>
    /// サービス終了情報取得通信API.
    /// </summary>
    void RequestEndOfService(System.Action<bool> didEnd)
    {
        // A network error, or a response without a RocIsEndOfService object, fails the step with
        // true, which leads to LoadError through DidCoroutineEnd.
        ReqApiBaseExtension.ConnectToServer(NetCommandExtension.ToRequest(NetCommand.REQ_API_IS_END_OF_SERVICE), (NetResponse res) =>
        {
            if (res.IsError)
            {
                didEnd(true);
                return;
            }

            RocIsEndOfService response = res.ResultObjects.Find(o => o.Key == ServerClassCode.RocIsEndOfService).Value as RocIsEndOfService;
            if (response == null)
            {
                didEnd(true);
                return;
            }

            // An IsEnd value of 1 marks the service as ended; any other value clears the flag.
            LoginControll.IsEndOfService = response.IsEnd == 1;
            didEnd(false);
        });
    }
}
