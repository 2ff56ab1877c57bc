/*
 * Checks the version of the stored pennant RO files and, unless the version file matches, wipes
 * the RO root and records the current version.
 */
using System;

namespace PELDETRO
{
    public static class LocalPennantRocChecker
    {
        /// <summary>
        /// ペナントROローカルファイルのバージョンをチェックして、
        /// 必要に応じて削除する
        /// </summary>
        public static void CheckVersion()
        {
            LocalPennantRocVersionData data = new LocalPennantRocVersionData();
            if (data.IsValid())
            {
                return;
            }

            // If ClearAll throws, the new version is not written.
            try
            {
                LocalPennantRoc.ClearAll();
                data.UpdateLocalVersion();
            }
            catch (Exception)
            {
                YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal);
            }
        }
    }
}
