/*
 * Keeps one integer, the version of the stored pennant RO files, in an encrypted MessagePack file
 * named "0000.dat" in the RO root. The constructor reads the file at once, so IsValid compares
 * what was on disk at construction with LocalPennantRocVersion.Version. UpdateLocalVersion
 * rewrites the file with the current version, and LocalPennantRocChecker calls the two in that
 * order.
 */
using MeldavelMC.Unity.IO;
using System;
using System.IO;

namespace PELDETRO
{
    /// <summary>
    /// ペナントROのローカルファイルバージョン
    /// </summary>
    public class LocalPennantRocVersionData : IMsgPackSerializable
    {
        private readonly string PATH = ClientDefine.PennantRODirectoryPath;

        private readonly string NAME = "0000.dat";

        private const string key = "PENNANT_RO_VERSION_ENCRYPTION_KEY";

        /// <summary>
        /// ローカルのバージョン
        /// </summary>
        public int LocalVersion { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LocalPennantRocVersionData()
        {
            string path = PATH + NAME;
            byte[] bytes = Read(path);
            if (bytes == null)
            {
                // A missing or unreadable file leaves -1, which differs from the current version,
                // so IsValid fails.
                LocalVersion = -1;
                return;
            }
            Unpack(MsgPackHelper.Unpack(bytes));
        }

        /// <summary>
        /// パックする
        /// </summary>
        public object[] Pack()
        {
            return new object[]
            {
                LocalVersion
            };
        }

        /// <summary>
        /// アンパックする
        /// </summary>
        public void Unpack(object[] objs)
        {
            if (objs == null)
            {
                // A null unpack result gives 0 rather than -1. Either way the check fails while
                // Version is above zero.
                LocalVersion = 0;
                return;
            }

            // Convert.ToInt32 accepts whichever boxed integer type the unpacker produced.
            LocalVersion = Convert.ToInt32(objs[0]);
        }

        /// <summary>
        /// バージョンを更新する
        /// </summary>
        public void UpdateLocalVersion()
        {
            LocalVersion = LocalPennantRocVersion.Version;
            // The directory may have been removed by LocalPennantRoc.ClearAll just before, so it
            // is recreated here.
            if (!Directory.Exists(PATH))
                Directory.CreateDirectory(PATH);

            string path = PATH + NAME;
            if (File.Exists(path))
                File.Delete(path);

            var packer = new MsgPack.BoxingPacker();
            byte[] data = packer.Pack(Pack());
            Write(data, path);
        }

        /// <summary>
        /// ファイルのバージョンが問題ないか
        /// </summary>
        public bool IsValid()
        {
            if (!Directory.Exists(PATH))
                return false;

            string path = PATH + NAME;
            if (!File.Exists(path))
                return false;

            // Existence is checked again here, so a file deleted after construction makes the
            // version invalid even when LocalVersion matched.
            return LocalVersion == LocalPennantRocVersion.Version;
        }

        /// <summary>
        /// ファイル読み込み
        /// </summary>
        private byte[] Read(string path)
        {
            byte[] bytes = null;

            try
            {
                bytes = MCEncryptHelper.ReadFromFile(key, path);
            }
            catch (Exception e)
            {
                // A file that cannot be read is deleted, so the next check sees no file and
                // triggers a full clear.
                File.Delete(path);
                UnityEngine.Debug.LogError("[LocalPennantRoc] Exception : " + e.Message + "\n" + e.StackTrace);
                YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.IOException : YTSApp.ErrorStateType.Fatal);
            }
            return bytes;
        }

        /// <summary>
        /// ファイル書き込み
        /// </summary>
        private void Write(byte[] data, string path)
        {
            try
            {
                MCEncryptHelper.WriteToFile(data, key, path);
            }
            catch (Exception e)
            {
                YTSApp.SharedInstance.SetError(e.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.IOException : YTSApp.ErrorStateType.Fatal);
            }
        }
    }
}
