/*
 * Holds what the user page shows for one user, PC or NPC: the response objects that callers store,
 * plus derived team data. The team methods pick a source by user: the signed-in player's own team
 * set for the self user, the profile response for NPC power and costs, and for other users the
 * member response, indexed by a set type derived from TeamSetType and the response's order data.
 * UserPageUserHelper builds and parses the type:id keys used to cache these objects.
 */
using System;
using PELDETRO.Net;

namespace PELDETRO
{
    /// <summary>
    /// ユーザーページのユーザーが出場可能選手情報管理クラス
    /// </summary>
    public class UserPageUserInfo
    {
        /// <summary>
        /// ユーザー基本情報
        /// ※必須情報
        /// </summary>
        public RocTeam ProfileRO { get; set; }

        /// <summary>
        /// チームメンバー情報
        /// ※NPCのみ必須
        /// </summary>
        public RocStartingMembers TeamMemberRO { get; set; }

        /// <summary>
        /// チームメンバー情報
        /// ※NPCの場合はNone
        /// </summary>
        public OrderSetInfo.SetType TeamSetType { get; set; }

        /// <summary>
        /// お気に入りアルバム
        /// ※オプション。1回見たらずっとつかう
        /// </summary>
        public RocAlbum AlbumRO { get; set; }

        /// <summary>
        /// フレンド一覧情報
        /// ※オプション。1回見たらずっとつかう
        /// </summary>
        public RocFriendInfoList FriendListRO { get; set; }

        /// <summary>
        /// レコード情報（通常・オールスター両方）
        /// ※オプション。1回見たらずっとつかう
        /// </summary>
        public RocPennantCardInfo RecordRO { get; set; }

        /// <summary>
        /// プロペナントシーズン記録
        /// </summary>
        public PELDETRO.UserPage.History.SeasonHistoryData SeasonHistory { get; set; }

        /// <summary>
        /// プロペナントスコア記録
        /// </summary>
        public PELDETRO.UserPage.History.ScoreHistoryData ScoreHistory { get; set; }

        /// <summary>
        /// コレクション情報
        /// </summary>
        public CollectionInfo CollectionInfo { get; set; }

        /// <summary>
        /// 先発メンバー情報ユーザーメンバー情報
        /// </summary>
        private OwnPlayerCard[] m_teamMembers;
        /// <summary>
        /// Set type chosen from TeamSetType and the member response; GetStartingMember or the power
        /// and cost getters write it, and it serves as an index into the per-order arrays.
        /// </summary>
        private TeamSet.SetSourceType m_setNum;

        public int PlayerID { get; private set; }
        public UserType Type { get; private set; }

        /// <summary>
        /// ディクショナリーのキー作成
        /// </summary>
        public string UserKey
        {
            get
            {
                // For example, player 42 of type PC gives "PC:42".
                return UserPageUserHelper.CreateKey(PlayerID, Type);
            }
        }

        /// <summary>
        /// 自分のプロフィールかをチェック
        /// </summary>
        public bool IsSelfUser
        {
            get
            {
                var myself = YTSApp.SharedInstance.MyUser.Info.Static;
                // Only a PC entry can be the self user; an NPC with the same ID is not.
                return PlayerID == myself.PlayerId && Type == UserType.PC;
            }
        }

        public UserPageUserInfo(int playerId, UserType type)
        {
            this.PlayerID = playerId;
            this.Type = type;
        }

        /// <summary>
        /// 先発ユーザー情報を持ってくる
        /// </summary>
        public OwnPlayerCard[] GetStartingMember()
        {
            //計算結果がある場合はそれを返す。セット番号によって結果が変動することはない。
            if (m_teamMembers != null)
            {
                return m_teamMembers;
            }

            //自分　それようメソッドで取得する
            if (IsSelfUser)
            {
                // The self user's members come from the local team set for TeamSetType and are
                // cached like any other result.
                return m_teamMembers = YTSApp.SharedInstance.MyUser.GetTeamSet(TeamSetType).MemberList;
            }
            else
            {
                // Null is returned without caching, so a later call builds the team once the
                // response has been stored.
                if (TeamMemberRO == null)
                {
                    //レスポンスは非同期で返ってくるのでそこの考慮
                    return null;
                }

                //オーダー番号からチームセットタイプを決定する
                m_setNum = OrderSetInfo.GetSourceTyoeOf(TeamSetType, TeamMemberRO.OrderUser);

                var team = new TeamSet(TeamMemberRO.Cards, m_setNum);
                return m_teamMembers = team.MemberList;
            }
        }

        /// <summary>
        /// 合計代表値を返す
        /// </summary>
        public int GetTotalTeamPower()
        {
            // NPCs take their power straight from the profile response.
            if (Type == UserType.NPC)
            {
                return ProfileRO.TeamPower;
            }

            //自分の場合は計算経由で
            if (IsSelfUser)
            {
                var team = YTSApp.SharedInstance.MyUser.GetTeamSet(TeamSetType);
                return team.TotalPower;
            }

            // If GetStartingMember has already run, m_setNum is reused; otherwise it is derived
            // here. TeamMemberRO must be set for other users.
            if (m_teamMembers == null)
            {
                m_setNum = OrderSetInfo.GetSourceTyoeOf(TeamSetType, TeamMemberRO.OrderUser);
            }

            // The set type's numeric value selects the entry in the per-order power array.
            return TeamMemberRO.OrderPower[(int)m_setNum];
        }

        /// <summary>
        /// 現在のチーム編成を返す
        /// </summary>
        public int GetNowCost()
        {
            if (Type == UserType.NPC)
            {
                return ProfileRO.NowCost;
            }

            //自分の場合は計算経由で
            if (IsSelfUser)
            {
                var team = YTSApp.SharedInstance.MyUser.GetTeamSet(TeamSetType);
                return team.TotalCost;
            }

            // Same derivation as for power, but it indexes the per-order cost array instead.
            if (m_teamMembers == null)
            {
                m_setNum = OrderSetInfo.GetSourceTyoeOf(TeamSetType, TeamMemberRO.OrderUser);
            }

            return TeamMemberRO.OrderCost[(int)m_setNum];
        }

        /// <summary>
        /// 最大チーム編成を返す
        /// </summary>
        public int GetMaxCost()
        {
            if (Type == UserType.NPC)
            {
                return ProfileRO.MaxCost;
            }

            //自分よ場合は依存で
            if (IsSelfUser)
            {
                // Only the self user reads the maximum from local data; NPCs and other users both
                // use the profile value.
                return YTSApp.SharedInstance.MyUser.Info.Static.MaxTeamCost;
            }

            return ProfileRO.MaxCost;
        }
    }

    /// <summary>
    /// ユーザー情報関係ヘルパークラス
    /// </summary>
    public static class UserPageUserHelper
    {
        /// <summary>
        /// プレイヤーIDとタイプからキー作成
        /// </summary>
        public static string CreateKey(int playerId, UserType type)
        {
            return type.ToString() + ":" + playerId.ToString();
        }

        /// <summary>
        /// キーからプレイヤーID取得
        /// </summary>
        public static int GetPlayerIdFromKey(string key)
        {
            // Takes the second colon-separated part, so "PC:42" gives 42; a key without a colon
            // throws IndexOutOfRangeException.
            var sp = key.Split(':')[1];

            //数値変換チェックしただけ。やっても途中で死んだりはしないはず
            int playerId;
            // A part that is not a number leaves playerId at 0.
            Int32.TryParse(sp, out playerId);

            return playerId;
        }

        /// <summary>
        /// キーからユーザータイプを取得
        /// </summary>
        public static UserType getUserTypeFromKey(string key)
        {
            var sp = key.Split(':')[0];

            // The part before the colon must be a UserType name; otherwise Enum.Parse throws
            // ArgumentException.
            var type = (UserType)Enum.Parse(typeof(UserType), sp);

            return type;
        }
    }
}
