/*
 * Loads the gacha info list from the server, turns it into gacha entries sorted by display
 * priority, caches each entry's image locally, and then builds the special scout HUD and screen
 * from that data. ScoutSController.OnInit creates a SpecialScoutData and calls UpdateList. Only a
 * successful load is kept, and InitDisp, started from OnDispStart, passes it to
 * Screen_SpecialScout. UpdateList chains the server request, ParseData and the DownloadImgs
 * coroutine, and reports through a callback whose bool means "error". Images download one at a
 * time: the network callback in DownloadImg and the polling loop in DownloadImgsEx share the
 * m_bLoadEnd and m_bError flags.
 */
using PELDETRO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using PELDETRO.Net;
using MeldavelMC.Unity;
using MeldavelMC.Unity.IO;
using MeldavelMC.Unity.Net;
using Net = PELDETRO.Net;

public class ScoutSController : MCScreenController
{
    //-------------------------------------------------------------------------
    // フィールド
    //-------------------------------------------------------------------------
    private SpecialScoutData m_commonData;

    //-------------------------------------------------------------------------
    // プロパティ
    //-------------------------------------------------------------------------
    public int FirstViewID
    {
        // Only this class reads the value, in InitDisp, so it must be set before OnDispStart's
        // coroutine reaches its final step.
        private get;
        set; 
    }

    //-------------------------------------------------------------------------
    // パブリックメソッド
    //-------------------------------------------------------------------------
    public override void Dispose()
    {
        View_ListItem_ScoutCardEleven.Dispose();
        base.Dispose();
    }

    public override void OnInit(System.Action<bool> didEnd)
    {
        // A fresh object is filled on every init and stored only on success, so after a failed
        // load m_commonData stays as it was (null on first use).
        SpecialScoutData commonData = new SpecialScoutData();
        commonData.UpdateList(this, new System.Action<bool>((bool bError) => {
            // The load is asynchronous; if the controller was destroyed meanwhile, didEnd is never
            // invoked at all.
            if(IsDestroyed) {
                return;
            }
            if(bError) {
                didEnd.Invoke(false);
                return;
            }
            m_commonData = commonData;
            // bError is false at this point, so this always reports success.
            didEnd.Invoke(!bError);
        }));
    }

    public override void OnDispStart()
    {
        YTSApp.SharedInstance.PartsAssets.ClearMemCache();
        StartCoroutine(InitDisp());
    }

    // 初期表示
    private IEnumerator InitDisp()
    {
        // 1FrameWaitの為にコルーチンを使っている為、最初にYieldする
        yield return null;

        // BGM再生
        YTSSoundControl.SharedInstance.PlayBGM(YTSSoundClip.BGM_Main, true);
        // A second frame passes after starting the BGM before the prefabs are loaded and
        // instantiated.
        yield return null;

        // スカウトHUD
        GameObject res = Resources.Load("_Scout/View_SpecialScout_HUD", typeof(GameObject)) as GameObject;
        GameObject go = MCUIManager.CreateChild(gameObject, res);
        View_SpecialScout_HUD hud = go.GetComponent<View_SpecialScout_HUD>();
        hud.Init();

        // ガチャ表示
        res = (Resources.Load("_Scout/Screen_SpecialScout", typeof(GameObject))as GameObject);
        go = MCUIManager.CreateChild(gameObject, res);
        Screen_SpecialScout squad = go.GetComponent<Screen_SpecialScout>();
        // Relies on OnInit having succeeded first; otherwise m_commonData is null here.
        squad.Init(m_commonData, FirstViewID);
    }
}

public class SpecialScoutData
{
    //-------------------------------------------------------------------------
    // フィールド
    //-------------------------------------------------------------------------
    private bool m_bLoadEnd;
    /// <summary>
    /// Reset by DownloadImg for each image and set by its network callback; DownloadImgsEx polls
    /// them, so only one download may be in flight at a time.
    /// </summary>
    private bool m_bError;

    //-------------------------------------------------------------------------
    // プロパティ
    //-------------------------------------------------------------------------
    public IGacha[] List
    {
        // Null until ParseData succeeds; the result holds basic gachas plus combined SP gachas,
        // ordered by ViewPriority.
        get; private set;
    }

    public MCLocalStorageCache ImgCache
    {
        get; private set;
    }

    //-------------------------------------------------------------------------
    // コンストラクタ
    //-------------------------------------------------------------------------
    public SpecialScoutData()
    {
        ImgCache = new MCLocalStorageCache(ClientDefine.GachaDirectoryPath);
    }

    //-------------------------------------------------------------------------
    // パブリックメソッド
    //-------------------------------------------------------------------------
    public void UpdateList(MonoBehaviour mb, System.Action<bool> callback)
    {
        // The callback's argument is true on failure, at every exit of this chain.
        Net.ReqApiGetGachaInfoList req = Net.NetCommand.REQ_API_GET_GACHA_INFO_LIST.ToRequest() as Net.ReqApiGetGachaInfoList;
        req.ConnectToServer( (res)=>
        {
            if (res.IsError) {
                callback(true);
                return;
            }

            // When no result object carries the RocGachaInfoList key, Value comes back null and
            // the invalid-result dialog runs before failure is reported.
            IMsgPack list = res.ResultObjects.Find((i) => { return i.Key == Net.ServerClassCode.RocGachaInfoList; }).Value;
            if (list == null) {
                YTSNetManager.DispInvalidROErrorDialog( ()=>{
                    callback(true);
                });
                return;
            }

            if(!ParseData((list as Net.RocGachaInfoList).GachaInfoList)) {
                callback(true);
                return;
            }

            // DownloadImgs reports success, so its value is inverted to fit the error-flag
            // convention.
            mb.StartCoroutine(DownloadImgs( (bSuccess)=>{
                callback(!bSuccess);
            } ));
        });
    }
    
    public bool ParseData(Net.RocGachaInfo[] roList)
    {
        try {
            // An empty list only logs and returns false, with no dialog. A null list throws and
            // ends in the catch block, which does show one.
            if(roList.Length <= 0) {
                Debug.LogError("[ScoutSController] Parse ERROR : No Gacha List");
                return false;
            }

            // The query is lazy, so Any, Where, Count and Concat each build fresh Gacha objects
            // from roList.
            var enm = roList.Select( (i)=> { return new Gacha(i); } );
            if( enm.Any( (i)=>{ return !i.IsValid; } )) {
                DispErrorDialog();
                return false;
            }

            var basicGachas = enm.Where( (i)=>{ return i.Type != GachaType.SP_ONE_ELEVEN; } ).Select( (i)=>{ return i as IGacha; } );
            var spGachas    = enm.Where( (i)=>{ return i.Type == GachaType.SP_ONE_ELEVEN; } );
            if(spGachas.Count() > 0) {
                // SP_ONE_ELEVEN entries must come in an even count before SPGacha.Create combines
                // them: 4 passes, 3 fails with the restart dialog.
                if((spGachas.Count() % 2) != 0) {
                    Debug.LogError("[ScoutSController] Parse ERROR : SP Gacha List");
                    DispErrorDialog();
                    return false;
                }
                basicGachas = basicGachas.Concat(SPGacha.Create(spGachas).Select((i) => { return i as IGacha; }));
            }
            // OrderBy is stable, so entries with equal ViewPriority keep their order, basic before
            // SP: priorities [3(basic), 1, 3(SP)] become [1, 3(basic), 3(SP)].
            List = basicGachas.OrderBy((i) => { return i.ViewPriority; }).ToArray();
            return true;
        } catch (System.Exception e) {
            Debug.LogException(e);
            DispErrorDialog();
            return false;
        }
    }

    public void DispErrorDialog()
    {
        // Closing the dialog reboots the app; the caller's failure callback still runs on its own
        // path.
        CommonDialogFactory.CreateSystemWithClose().Init( Localization.instance["SPECIALSCOUT_ERROR_1"], ()=>{
            // 再起動
            YTSApp.SharedInstance.Reboot();
        } );
    }

    // ガチャ画像のダウンロード
    private IEnumerator DownloadImgs(System.Action<bool> callback)
    {
        // Not an iterator (no yield), so this lock is taken at call time, and the wrapped callback
        // releases it on both success and failure.
        View_NowLoading.SharedInstance.IsVisibleLock = true;
        return DownloadImgsEx((bSuccess)=>{
            View_NowLoading.SharedInstance.IsVisibleLock = false;
            callback(bSuccess);
        });
    }

    private IEnumerator DownloadImgsEx(System.Action<bool> callback)
    {
        // Cached images are skipped. The first failure ends the loop, so later images are not
        // attempted.
        for(int i=0; i<List.Length; ++i) {
            string keyName = ToImgKeyName(List[i]);
            if(ImgCache.IsExist(keyName)) {
                continue;
            }

            DownloadImg(keyName, List[i]);
            while(!m_bLoadEnd) {
                yield return null;
            }

            if(m_bError) {
                callback(false);
                yield break;
            }
        }
        callback(true);
    }

    private void DownloadImg(string keyName, IGacha gacha)
    {
        m_bLoadEnd = false;
        m_bError = false;
        // Uses the GachaImage download type for both the priority and the category name.
        MCNetManager.SharedInstance.StartConnectGet(ToString(), MCDownloadDataType.GachaImage.GetNetPriority(), gacha.ImgURL, MCDownloadDataType.GachaImage.ToString(), (con) => {
            if (con.IsError) {
                m_bError = true;
                m_bLoadEnd = true;
                return;
            }

            // The bytes are stored before m_bLoadEnd is set, so the polling loop only resumes once
            // the image is in the cache.
            ImgCache.AddSync(keyName, con.WWW.bytes);
            m_bLoadEnd = true;
        });
    }

    private static string ToImgKeyName(IGacha gacha)
    {
        // The key is the last path segment without its extension; ".../img/banner_01.png" gives
        // "banner_01". Two URLs with the same file name share one key, so the second counts as
        // already cached.
        var segments = new System.Uri(gacha.ImgURL).Segments;
        return Path.GetFileNameWithoutExtension(segments[segments.Length - 1]);
    }

    public string GetImgCacheDataPath(IGacha gacha)
    {
        // Derives the key the same way DownloadImgsEx did, so it points at the file stored there.
        return ImgCache.GetDataPath(ToImgKeyName(gacha));
    }
}
