/*
 * Holds a game digest, both teams' IDs, names and colours plus the scene list, filled either by
 * Parse from an eight-element MessagePack array or from tutorial templates. Parse decodes team
 * names as UTF-8 bytes and delegates the colour and scene arrays to MsgPackHelper.
 * UpdateFromTutorialTemplate_1 and _2 pick a game row and the matching digest rows from
 * ParamManager, then the private UpdateFromTutorialTemplate fills team fields by side and builds
 * one DigestScene per digest row through DigestScene.UpdateFromTutorialTemplate.
 */
using System;
using System.Text;

namespace PELDETRO.Net
{
    /// <summary>
    /// ダイジェスト取得のリザルト型
    /// </summary>
    public class RocPennantGameDigest : IMsgPack
    {
        //コンストラクタ
        public RocPennantGameDigest()
        {
        }

        /// <summary>
        /// クラスコード
        /// </summary>
        public int ClassCode { get; protected set; }

        /// <summary>
        /// 先攻妖精団体ID
        /// </summary>
        public int FastFunTeamId { get; protected set; }

        /// <summary>
        /// 先攻チーム名
        /// </summary>
        public string FastTeamName { get; protected set; }

        /// <summary>
        /// 先攻チームカラー
        /// </summary>
        public int[] FastTeamColor { get; protected set; }

        /// <summary>
        /// 後攻妖精団体ID
        /// </summary>
        public int LastFunTeamId { get; protected set; }

        /// <summary>
        /// 後攻チーム名
        /// </summary>
        public string LastTeamName { get; protected set; }

        /// <summary>
        /// 後攻チームカラー
        /// </summary>
        public int[] LastTeamColor { get; protected set; }

        /// <summary>
        /// シーンデータ
        /// </summary>
        public DigestScene[] SceneData { get; protected set; }

        public void Parse(object[] obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException();
            }

            ClassCode = Convert.ToInt32(obj[0]);
            FastFunTeamId = Convert.ToInt32(obj[1]);
            // Team names arrive as raw bytes; if the element is not a byte[] the as cast gives
            // null and Encoding.UTF8.GetString throws ArgumentNullException.
            FastTeamName = Encoding.UTF8.GetString(obj[2] as byte[]);
            FastTeamColor = MsgPackHelper.ParseToPrimitiveArray<int>(obj[3] as object[]);
            LastFunTeamId = Convert.ToInt32(obj[4]);
            LastTeamName = Encoding.UTF8.GetString(obj[5] as byte[]);
            LastTeamColor = MsgPackHelper.ParseToPrimitiveArray<int>(obj[6] as object[]);
            SceneData = MsgPackHelper.ParseArrayList<DigestScene>(obj[7] as object[]);
        }

        /// <summary>
        /// Replaces the Fast team's colour with a new three-slot array, so it holds exactly three
        /// values afterwards.
        /// </summary>
        public void UpdateFastTeamInfo(int _FunTeamId, string _TeamName, int _TeamColor0, int _TeamColor1, int _TeamColor2)
        {
            this.FastFunTeamId = _FunTeamId;
            this.FastTeamName = _TeamName;
            this.FastTeamColor = new int[3];
            this.FastTeamColor[0] = _TeamColor0;
            this.FastTeamColor[1] = _TeamColor1;
            this.FastTeamColor[2] = _TeamColor2;
        }

        public void UpdateLastTeamInfo(int _FunTeamId, string _TeamName, int _TeamColor0, int _TeamColor1, int _TeamColor2)
        {
            this.LastFunTeamId = _FunTeamId;
            this.LastTeamName = _TeamName;
            this.LastTeamColor = new int[3];
            this.LastTeamColor[0] = _TeamColor0;
            this.LastTeamColor[1] = _TeamColor1;
            this.LastTeamColor[2] = _TeamColor2;
        }

        /// <summary>
        /// Stores the caller's array reference without copying, so later changes the caller makes
        /// to that array show through SceneData.
        /// </summary>
        public void UpdateSceneData(DigestScene[] _SceneData)
        {
            this.SceneData = _SceneData;
        }

        /// <summary>
        /// Unlike the per-side updates, this leaves both colour arrays and SceneData unchanged.
        /// </summary>
        public void UpdateTeamNameAndFunId(int _FastFunTeamId, string _FastTeamName, int _LastFunTeamId, string _LastTeamName)
        {
            this.FastFunTeamId = _FastFunTeamId;
            this.FastTeamName = _FastTeamName;
            this.LastFunTeamId = _LastFunTeamId;
            this.LastTeamName = _LastTeamName;
        }

        /// <summary>
        /// Tutorial game 1 uses the first game row, items[0], and every digest row whose digest_id
        /// is 1; tutorial game 2 below uses items[1] and digest_id 2.
        /// </summary>
        public void UpdateFromTutorialTemplate_1()
        {
            Tm_game_control_list _GameInfo = YTSApp.SharedInstance.ParamManager.GetParam<Tm_game_control>().items[0];
            // Array.FindAll keeps the table's order and returns an empty array when nothing
            // matches, which yields a digest with zero scenes.
            Tm_digest_control_list[] _DigestInfoList = Array.FindAll(YTSApp.SharedInstance.ParamManager.GetParam<Tm_digest_control>().items, (i) => { return i.digest_id == 1; });
            UpdateFromTutorialTemplate(_GameInfo, _DigestInfoList);
        }

        public void UpdateFromTutorialTemplate_2()
        {
            Tm_game_control_list _GameInfo = YTSApp.SharedInstance.ParamManager.GetParam<Tm_game_control>().items[1];
            Tm_digest_control_list[] _DigestInfoList = Array.FindAll(YTSApp.SharedInstance.ParamManager.GetParam<Tm_digest_control>().items, (i) => { return i.digest_id == 2; });
            UpdateFromTutorialTemplate(_GameInfo, _DigestInfoList);
        }

        /// <summary>
        /// チュートリアルテンプレートから、試合情報を更新する
        /// </summary>		
        private void UpdateFromTutorialTemplate(Tm_game_control_list gameInfo, Tm_digest_control_list[] digestInfoList)
        {
            // The game row's IsMyTeamFast flag drives every side choice: true puts the player's
            // team, with FunTeamId and TeamName from the synced user data, in the Fast fields and
            // the secretary team in the Last fields, and false swaps them.
            bool _IsMyTeamFast = gameInfo.IsMyTeamFast;

            RocPlayerSync _UserSync = YTSApp.SharedInstance.MyUser.Info.Static;

            FastFunTeamId = (_IsMyTeamFast) ? _UserSync.FunTeamId : gameInfo.secretary_team_id;
            FastTeamName = (_IsMyTeamFast) ? _UserSync.TeamName : gameInfo.secretary_team_name;
            FastTeamColor = (_IsMyTeamFast) ? gameInfo.GetMyTeamColorArray() : gameInfo.GetSecretaryTeamColorArray();

            LastFunTeamId = (_IsMyTeamFast) ? gameInfo.secretary_team_id : _UserSync.FunTeamId;
            LastTeamName = (_IsMyTeamFast) ? gameInfo.secretary_team_name : _UserSync.TeamName;
            LastTeamColor = (_IsMyTeamFast) ? gameInfo.GetSecretaryTeamColorArray() : gameInfo.GetMyTeamColorArray();

            // SceneData is rebuilt at the digest-row count, so with three matching rows the old
            // scenes are dropped and indexes 0 to 2 each get a new DigestScene fed the same
            // IsMyTeamFast flag.
            int _DigestInfoListCount = digestInfoList.Length;
            SceneData = new DigestScene[_DigestInfoListCount];

            for (int i = 0; i < _DigestInfoListCount; i++)
            {
                SceneData[i] = new DigestScene();
                SceneData[i].UpdateFromTutorialTemplate(digestInfoList[i], _IsMyTeamFast);
            }
        }
    }
}
