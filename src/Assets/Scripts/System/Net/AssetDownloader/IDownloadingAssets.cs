using System;
using UnityEngine;

namespace PELDETRO.Net {
    ///<summary>AssetBundleのダウンロードに伴ったコールバック関数</summary>
    public interface IDownloadingAssets{

        ///<summary>AssetBundleDownloader.CallGetEndから呼ばれるコールバック関数</summary>
        void CheckDownloadingNum(DownloadingProgessData progressData);
        
        ///<summary>アセットバンドルのダウンロードを開始する</summary>
        void BootLoad(DownloadingProgessData progressData,Action<bool> didEnd);
    }
}
