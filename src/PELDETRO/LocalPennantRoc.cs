/*
 * Stores pennant RO payloads as encrypted files in a directory per player and season, and reads
 * them back as typed objects. SaveLocal and GetLocal build the same path from CreateDirectoryPath
 * and CreateFileName, so a payload is found again only when the class code, game number and league
 * give the same file name. Delete removes one such file. ClearLocalRocOutOfRange,
 * ClearLocalRocWhenTheUpdate and the static ClearAll prune whole season directories, files for
 * selected codes, or the entire root. Failures in the encrypted read and write are reported
 * through YTSApp.SharedInstance.SetError instead of being thrown.
 */
using MeldavelMC.Unity.IO;
using System;
using System.IO;
using System.IO.IsolatedStorage;

using PELDETRO.Net;

namespace PELDETRO
{
    public class LocalPennantRoc
    {        
        /// <summary>
        /// Root of every season directory. CreateDirectoryPath appends the directory name straight
        /// onto it, so the value must end with a path separator.
        /// </summary>
        private readonly string ROOT = ClientDefine.PennantRODirectoryPath;

        private readonly string FILE_EXTENSION = ".dat";

        /// <summary>
        /// Write and Read pass this same key to MCEncryptHelper, so the two stay in step.
        /// </summary>
        private const string key = "PENNANT_RO_ENCRYPTION_KEY";

        /// <summary>
        /// File codes whose files ClearLocalRocWhenTheUpdate removes from the given season
        /// directory.
        /// </summary>
        private readonly int[] DELETE_CODE_TBL =
        {
            54,
            56,
            57,
            58,
            59,
            60
        };

        public LocalPennantRoc()
        {
        }

        #region Save

        /// <summary>
        /// ペナントROを保存.
        /// </summary>  
        public void SaveLocal(byte[] data, ServerClassCode classCode, int playerID, int seasonNum, int gameNum = -1, int league = -1)
        {
            // Nothing is written for a null or empty payload, so an existing file for the same
            // code is left as it was.
            if (data == null || data.Length <= 0)
                return;

            // Both directory levels are created on demand. Failures here are not caught and reach
            // the caller.
            CreateDirectory(ROOT);
            string directoryPath = CreateDirectoryPath(playerID, seasonNum);
            CreateDirectory(directoryPath);

            // For example, classCode 12 with gameNum 5 and league 1 gives "12_005_1.dat" inside
            // the season directory.
            var filePath = directoryPath + CreateFileName((int)classCode, gameNum, league);
            Write(data, filePath);
        }

        /// <summary>
        /// データを書き込む
        /// </summary>
        private void Write(byte[] data, string filePath)
        {
            try
            {
                MCEncryptHelper.WriteToFile(data, key, filePath);
            }
            catch (Exception ex)
            {
                // Only an exception whose exact type is IOException is reported as IOException.
                // Derived types such as DirectoryNotFoundException fall to Fatal, as do all other
                // errors.
                YTSApp.SharedInstance.SetError(ex.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.IOException : YTSApp.ErrorStateType.Fatal);
            }
        }

        #endregion

        #region Delete

        /// <summary>
        /// ペナントROを消去.
        /// </summary>  
        public void Delete(ServerClassCode classCode, int playerID, int seasonNum, int gameNum = -1, int league = -1)
        {
            // A missing root or a season number of zero or below leaves everything in place.
            if (!Directory.Exists(ROOT) || seasonNum <= 0)
                return;

            var root = new DirectoryInfo(ROOT);
            // The directory name has no wildcard, so this finds either the one season directory or
            // nothing.
            var directories = root.GetDirectories(CreateDirectoryName(playerID, seasonNum));
            if (directories.Length <= 0)
                return;

            var directory = new DirectoryInfo(directories[0].FullName);
            // The exact file name is used as the pattern, so only the file for this code, game
            // number and league is removed.
            var fileInfos = directory.GetFiles(CreateFileName((int)classCode, gameNum, league) );
            foreach (var fileInfo in fileInfos)
            {
                try
                {
                    fileInfo.Delete();
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("[LocalPennantRoc] Exception : " + ex.Message + "\n" + ex.StackTrace);
                    YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal);
                }
            }
        }
        #endregion

        #region Get

        /// <summary>
        /// ペナントROを取得.
        /// </summary>  
        public T GetLocal<T>(int playerID, int seasonNum, int gameNum = -1, int league = -1) where T : IMsgPack
        {
            // Every missing piece along the way (directory, file, readable data, unpacked array or
            // instance) yields default(T), which is null for reference types.
            string directoryPath = CreateDirectoryPath(playerID, seasonNum);
            if (!Directory.Exists(directoryPath))
                return default(T);

            ServerClassCode code = GetServerClassCode(typeof(T));
            // Advice data is looked up under file code 83 rather than under its own class code
            // value.
            int reqCode = (code == ServerClassCode.RocAdviceData) ? 83 : (int)code;
            var filePath = directoryPath + CreateFileName(reqCode, gameNum, league);
            if (!File.Exists(filePath))
                return default(T);

            byte[] data = Read(filePath);
            if (data == null)
                return default(T);

            var packer = new MsgPack.BoxingPacker();
            // A payload whose top level does not unpack to an object array is treated as absent.
            var objs = packer.Unpack(data) as object[];
            if (objs == null)
                return default(T);

            var obj = PELDETRO.Net.ServerClassCodeHelper.CreateInstance(code);
            if (obj == null)
                return default(T);

            // アドバイスデータはオブジェクトの数が足りなければ無効
            if (code == ServerClassCode.RocAdviceData && objs.Length < 4)
                return default(T);

            // Example: advice data that unpacks to five elements parses objs[3], while any other
            // class parses objs[2]. Only advice data has its length checked first.
            int index = (code == ServerClassCode.RocAdviceData) ? 3 : 2;
            obj.Parse(objs[index] as object[]);
            return (T)obj;
        }

        /// <summary>
        /// データを読み込む
        /// </summary>
        private byte[] Read(string filePath)
        {
            byte[] data = null;
            try
            {
                data = MCEncryptHelper.ReadFromFile(key, filePath);
            }
            catch (Exception ex)
            {
                // A file that fails to read is deleted, so the next GetLocal finds no file and
                // returns default(T) without reporting the error again.
                File.Delete(filePath);
                UnityEngine.Debug.LogError("[LocalPennantRoc] Exception : " + ex.Message + "\n" + ex.StackTrace);
                YTSApp.SharedInstance.SetError(ex.GetType() == typeof(IOException) ? YTSApp.ErrorStateType.IOException : YTSApp.ErrorStateType.Fatal);
            }
            return data;
        }
        #endregion

        #region Clear
        /// <summary>
        /// 範囲外のペナントROを消去
        /// </summary>  
        public void ClearLocalRocOutOfRange(int playerID, int curSeasonNum)
        {
            // Deletes every directory under the root except the two named for this player's
            // current and previous season, so directories of other players are removed as well.
            if (!Directory.Exists(ROOT) || curSeasonNum <= 0)
                return;

            // その年と昨年以外は削除
            int preSeasonNum = curSeasonNum - 1 <= 0 ? 0 : curSeasonNum - 1;
            string nowDirectoryName = CreateDirectoryName(playerID, curSeasonNum);
            string preDirectoryName = CreateDirectoryName(playerID, preSeasonNum);
            var root = new DirectoryInfo(ROOT);
            // Only directories are listed, so files lying directly in the root, such as the
            // version file written by LocalPennantRocVersionData, survive.
            var directories = root.GetDirectories("*");

            foreach (var directory in directories)
            {
                string dirName = directory.Name;
                if (dirName == nowDirectoryName || dirName == preDirectoryName)
                    continue;

                try
                {
                    Directory.Delete(directory.FullName, true);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.LogError("[LocalPennantRoc] Exception : " + ex.Message + "\n" + ex.StackTrace);
                    YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal);
                }
            }
        }

        /// <summary>
        /// アップデートのタイミングで現在のシーズンの不要なファイルを削除
        /// ※アップデート時にデータ定義が変わってるものはないから削除不要かもしれないが、念のための不具合対策なので消さないでおく
        /// </summary>  
        public void ClearLocalRocWhenTheUpdate(int playerID, int seasonNum)
        {
            if (!Directory.Exists(ROOT) || seasonNum <= 0)
                return;

            // その年のデータから対象コードのファイルを削除
            var root = new DirectoryInfo(ROOT);
            var directories = root.GetDirectories(CreateDirectoryName(playerID, seasonNum));

            if (directories.Length <= 0)
                return;

            var directory = new DirectoryInfo(directories[0].FullName);
            foreach (var code in DELETE_CODE_TBL)
            {
                // The pattern is the code followed by a wildcard, so it matches the plain "54.dat"
                // as well as game- or league-suffixed names such as "54_003_1.dat".
                var fileInfos = directory.GetFiles(string.Format("{0}*", code));
                foreach (var fileInfo in fileInfos)
                {
                    try
                    {
                        fileInfo.Delete();
                    }
                    catch (Exception)
                    {
                        YTSApp.SharedInstance.SetError(YTSApp.ErrorStateType.Fatal);
                    }
                }
            }
        }

        /// <summary>
        /// 競合を防ぐため、所持するROをすべて削除
        /// </summary>  
        public static void ClearAll()
        {
            if (!Directory.Exists(ClientDefine.PennantRODirectoryPath))
                return;

            // Removes the root and everything in it, including the version file. Exceptions are
            // not caught here and reach the caller.
            Directory.Delete(ClientDefine.PennantRODirectoryPath, true);
        }
        #endregion

        ServerClassCode GetServerClassCode(Type type)
        {
            var codes = Enum.GetNames(typeof(ServerClassCode));
            // Array.Find returns null when no ServerClassCode member has the type's name, and
            // Enum.Parse then throws ArgumentNullException.
            return (ServerClassCode)Enum.Parse(typeof(ServerClassCode), Array.Find(codes, (i) => i == type.Name));
        } 

        /// <summary>
        /// ディレクトリを作成
        /// </summary>  
        private void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        /// <summary>
        /// ファイル名を作成
        /// </summary> 
        public string CreateFileName(int code, int gameNum = -1, int league = -1)
        {
            // Negative game numbers and leagues are left out of the name. Game numbers are
            // zero-padded to three digits, so gameNum 7 gives "_007" and -1 gives nothing.
            string game = (gameNum < 0) ? string.Empty : "_" + gameNum.ToString("D3");
            string leagueData = (league < 0) ? string.Empty : "_" + league.ToString();

            return string.Format("{0}{1}{2}{3}", code, game, leagueData, FILE_EXTENSION);
        }

        /// <summary>
        /// ディレクトリパスを作る
        /// </summary>  
        string CreateDirectoryPath(int playerID, int seasonNum)
        {
            // The trailing slash lets callers append a file name directly.
            return string.Format("{0}{1}/", ROOT, CreateDirectoryName(playerID, seasonNum));
        }

        /// <summary>
        /// ディレクトリ名を作る
        /// </summary> 
        string CreateDirectoryName(int playerID, int seasonNum)
        {
            // The player ID is written as eight lowercase hex digits, so player 255 in season 3
            // gives "000000ff_3". A negative ID prints its two's-complement bits.
            return string.Format("{0:x8}_{1}", playerID, seasonNum);
        }
    }
}
