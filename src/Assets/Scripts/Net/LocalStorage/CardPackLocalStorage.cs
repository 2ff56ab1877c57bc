/*
 * Keeps card-pack data on local storage in step with the server. CheckVersion makes sure the three
 * local directories exist and deletes the saved pack list when a version update is reported;
 * DownloadVersionList then loads that list from disk, or downloads and saves it.
 * CheckDownloadingNum uses the list to delete removed or outdated packs and counts how many need
 * fetching, and BootLoad downloads every pack that has no local info file. DownloadVersionList
 * must fill the list field before either of the last two runs, and EndProc fires the stored
 * callback at most once per run.
 */
using System;
using MeldavelMC.Unity;
using MeldavelMC.Unity.Net;
using UnityEngine;

namespace PELDETRO.Net
{
/// <summary>
/// カードパック情報の実体ストレージ
/// </summary>
public class CardPackLocalStorage : IDownloadingAssets
{
    /// <summary>
    /// Every request starts under this tag, so StopForTag can cancel all pending card-pack
    /// downloads together.
    /// </summary>
    private const string NET_TAG = "cardpack";
    private CardPackInfoList m_infoList;
    private int m_downloadCount;
    private Action<bool> m_didEnd;
    
    public CardPackLocalStorage(){}
    
    public static string LocalPathOfInfo {get{return ClientDefine.CardDirectoryPath;}}
    /// <summary>
    /// Small and large card data live in sibling directories named after the info directory, with
    /// the suffixes _1 and _2.
    /// </summary>
    public static string LocalPathOfCardS {get{return ClientDefine.CardDirectoryPath + "_1";}}
    public static string LocalPathOfCardL {get{return ClientDefine.CardDirectoryPath + "_2";}}

    public static void StopDownload()
    {
        // Does nothing when the network manager does not exist yet.
        if(MCNetManager.SharedInstance != null)
        {
            MCNetManager.SharedInstance.StopForTag(NET_TAG);
        }
    }
	
    public static void Clear()
    {
        // Clear removes all three directories with their contents; CheckLocalDirectory recreates
        // them on the next CheckVersion.
        if (System.IO.Directory.Exists(LocalPathOfCardS))
		{
            System.IO.Directory.Delete(LocalPathOfCardS, true);
		}
		
        if (System.IO.Directory.Exists(LocalPathOfCardL))
		{
            System.IO.Directory.Delete(LocalPathOfCardL, true);
        }

        if (System.IO.Directory.Exists(LocalPathOfInfo))
        {
            System.IO.Directory.Delete(LocalPathOfInfo, true);
        }
    }

    #region IDownloadingAssets implementation
    /// <summary>
    /// バージョン確認。アップデートのタイミングで破棄
    /// </summary>
    public void CheckVersion()
    {
        CheckLocalDirectory();
        if (YTSApp.SharedInstance.VersionManager.IsVersionUp(VersionType.abundle_card) == false) return;
		
        // Deleting the saved list makes the next DownloadVersionList fetch a fresh one from the
        // server.
        System.IO.File.Delete(InfoFilePath);
    }
    
    private static void CheckLocalDirectory()
    {
        if (!System.IO.Directory.Exists(LocalPathOfInfo))
        {
            System.IO.Directory.CreateDirectory(LocalPathOfInfo);
        }
        if (!System.IO.Directory.Exists(LocalPathOfCardS))
        {
            System.IO.Directory.CreateDirectory(LocalPathOfCardS);
        }
        if (!System.IO.Directory.Exists(LocalPathOfCardL))
        {
            System.IO.Directory.CreateDirectory(LocalPathOfCardL);
        }
    }
	
    public void DownloadVersionList(Action<bool> didEnd)
    {
        m_didEnd = didEnd;

        if (System.IO.File.Exists(InfoFilePath))
        {
            m_infoList = new CardPackInfoList();
            try
            {
                // If the saved list cannot be read, it is deleted so that the next attempt
                // downloads it again.
                m_infoList.LoadFrom(LocalPathOfInfo);
                EndProc(true);
            }
            catch (Exception)
            {
                Debug.LogError("[CardPack] ERROR : Load local list");
                System.IO.File.Delete(InfoFilePath);
                EndProc(false);
            }
        }
        else
        {
            MCNetManager.SharedInstance.StartConnectGet(
                NET_TAG,
                MCDownloadDataType.cardpack.GetNetPriority(),
                YTSApp.SharedInstance.VersionManager.GetAccessURL(VersionType.abundle_card) + "0_v_v_0.dat",
                MCDownloadDataType.cardpack.ToString(),
                (MCNetConnection con) => {
                    if(con.IsError){
                        EndProc(false);
                        return;
                    }
                
                    m_infoList = new CardPackInfoList();
                    try
                    {
                        m_infoList.LoadFrom(con.WWW.bytes);
                        // The downloaded list is written to disk, so later runs skip the request
                        // until a version update deletes it.
                        m_infoList.WriteTo(LocalPathOfInfo);
                    }
                    catch (System.IO.IOException)
                    {
                        // A storage write failure is reported through SetError and the callback is
                        // not invoked on this path; the IOException catch must come before the
                        // general Exception one.
                        YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.LackOfLocalStorage, null);
                        return;
                    }
                    catch (Exception)
                    {
                        Debug.LogError("[CardPack] ERROR : Download local list");
                        System.IO.File.Delete(InfoFilePath);
                        YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal, null);
                        return;
                    }
                    EndProc(true);
                }
            );
        }
    }

    /// <summary>
    /// ダウンロード数チェック
    /// </summary>
    public void CheckDownloadingNum(DownloadingProgessData progressData)
    {
        CardPackDataInfo dataInfo;
        
        //削除データから削除作業
        foreach (var item in m_infoList.DeleteItems)
        {
            try
            {
                // Each item has its own try, so one broken entry does not stop the rest from being
                // processed.
                if (System.IO.File.Exists(CardPackDataInfo.GetLocalPath(LocalPathOfInfo, item.ID.ToString())))
                {
                    dataInfo = new CardPackDataInfo().LoadFrom(LocalPathOfInfo, item.ID);
                    dataInfo.DeletePackData(LocalPathOfInfo, LocalPathOfCardS, LocalPathOfCardL);
                }
            }
            catch {}
        }
        
        int needDownloadNum = 0;
        foreach (var item in m_infoList.Items)
        {
            try
            {
                //実データがない→ダウンロードする必要がある
                if (!System.IO.File.Exists(CardPackDataInfo.GetLocalPath(LocalPathOfInfo, item.ID.ToString())))
                {
                    // A pack with no local info file is counted as needed without loading
                    // anything.
                    ++needDownloadNum;
                    continue;
                }

                //バージョン確認
                dataInfo = new CardPackDataInfo().LoadFrom(LocalPathOfInfo, item.ID);
                // Matching versions need nothing; on a mismatch the old pack data is removed and
                // the pack is counted for download.
                if (item.Version == dataInfo.Version) continue;

                dataInfo.DeletePackData(LocalPathOfInfo, LocalPathOfCardS, LocalPathOfCardL);
                ++needDownloadNum;
            }
            catch {}
        }

        progressData.AddNeedDownlaodNum(needDownloadNum);
    }

    /// <summary>
    /// パックデータダウンロード
    /// </summary>
    public void BootLoad(DownloadingProgessData progressData, Action<bool> didEnd)
    {
        m_didEnd = didEnd;
        DownloadPackData(progressData);
    }

    private void DownloadPackData(DownloadingProgessData progressData)
    {
        m_downloadCount = 0;
        string baseURL = YTSApp.SharedInstance.VersionManager.GetAccessURL(VersionType.abundle_card);
        
        foreach (var item in m_infoList.Items)
        {
            // Only packs whose local info file is missing are requested here.
            if (System.IO.File.Exists(CardPackDataInfo.GetLocalPath(LocalPathOfInfo, item.ID.ToString())))
            {
                continue;
            }
			
            DownloadPackData(item, baseURL, progressData);
        }

        // With nothing to fetch, the callback fires right away as a success.
        if (m_downloadCount <= 0)
        {
            EndProc(true);
        }
    }
    /// <summary>
    /// データのダウンロードヘルパーメソッド
    /// </summary>
    private void DownloadPackData(CardPackInfo info, string baseURL, DownloadingProgessData progressData)
    {
        // The pending count goes up before the request starts, so the completion check below
        // counts this download as outstanding.
        ++m_downloadCount;
        MCNetManager.SharedInstance.StartConnectGet(
        NET_TAG,
        MCDownloadDataType.cardpack.GetNetPriority(),
        baseURL + info.ID.ToString() + ".dat",
        MCDownloadDataType.cardpack.ToString(),
        (MCNetConnection con) => {
            if(con.IsError){
                EndProc(false);
                return;
            }
            
            var cardPackData = new CardPackData();
            try
            {
                cardPackData.LoadFrom(con.WWW.bytes);
                cardPackData.WriteTo(LocalPathOfInfo, LocalPathOfCardS, LocalPathOfCardL);
            }
            catch (Exception e)
            {
                Debug.LogError("[CardPack] ERROR : Download Pack Data ID " + info.ID.ToString());
                // On a failed write, the rest of the tagged downloads are cancelled.
                MCNetManager.SharedInstance.StopForTag(NET_TAG);
                // Only an exception whose exact type is IOException counts as lack of storage; a
                // subclass such as DirectoryNotFoundException has a different runtime type and is
                // reported as Fatal.
                YTSApp.SharedInstance.SetError(e.GetType() == typeof(System.IO.IOException) ? YTSApp.ErrorStateType.LackOfLocalStorage : YTSApp.ErrorStateType.Fatal, null);
                EndProc(false);
				return;
            }
            cardPackData = null;
            // Releases the parsed pack's memory before the download is counted as finished.
            GC.Collect();
            progressData.AddDownloadEndNum(1);
            
            // With three packs queued, the count starts at 3; the third successful response brings
            // it to 0 and reports success. After any failure, EndProc has already cleared the
            // callback, so later responses that reach 0 call nothing.
            if(--m_downloadCount <= 0)
            {
                EndProc(true);
            }
        });
    }
    
    private void EndProc(bool bSuccess)
    {
        if (m_didEnd == null){
            return;
        }
        // The callback receives true on failure and false on success; clearing it afterwards makes
        // any later EndProc call a no-op.
        m_didEnd(!bSuccess);
        m_didEnd = null;
    }
    #endregion

    /// <summary>
    /// ロードしたリストの保存先フルパス
    /// </summary>
    public static string InfoFilePath
    {
        get
        {
            // The saved list uses the same file name as the list requested from the server.
            return LocalPathOfInfo + "/0_v_v_0.dat";
        }
    }
}
}
