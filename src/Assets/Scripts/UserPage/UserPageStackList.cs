/*
 * Tracks user-page navigation as a stack of user keys plus a cache of UserPageUserInfo objects
 * keyed the same way. GoNextUser takes a user's info from the cache or creates it, pushes its key
 * and trims the stack to STACK_USER_MAX. GoPrevUser pops the current key and returns the info for
 * the new top, rebuilding it if the cache no longer holds it. Keys come from UserPageUserHelper,
 * so both paths resolve to the same cache entry for the same user.
 */
using System.Collections.Generic;
using MeldavelMC.Unity;

namespace PELDETRO
{
    /// <summary>
    /// ユーザーページスタック情報管理クラス
    /// 
    /// スタックは表示用のユーザーIDを積んでいる。
    /// 一度に取得するユーザー情報の量が多くなるため、戻る情報は保持しておいて
    /// スクロールバーを戻す程度の送信に抑える。
    /// スタック数が増えた場合に備えてキャッシュは６件しか保持しない
    /// </summary>
    public class UserPageStackList
    {
        /// <summary>
        /// スタック枚数
        /// </summary>
        public const int STACK_USER_MAX = 6;

        /// <summary>
        /// キャッシュ最大数
        /// </summary>
        public const int CACHE_USER_MAX = 6;

        /// <summary>
        /// スタック情報（keyのみ）
        /// </summary>
        private LinkedList<string> m_userIdStack;

        /// <summary>
        /// キャッシュ情報
        /// </summary>
        private MCLRUCache<string, UserPageUserInfo> m_userInfoCache;

        public UserPageStackList()
        {
            m_userIdStack = new LinkedList<string>();
            m_userInfoCache = new MCLRUCache<string, UserPageUserInfo>(CACHE_USER_MAX);
        }

        /// <summary>
        /// スタックをクリアする
        /// </summary>
        public void Clear()
        {
            m_userIdStack.Clear();
            m_userInfoCache.Clear();
        }

        /// <summary>
        /// 遡れる情報があるか
        /// </summary>
        public bool isExistPrevUser()
        {
            // The last key is the page on screen, so going back needs at least two entries.
            return (m_userIdStack.Count > 1);
        }

        /// <summary>
        /// 最後のユーザー情報を返す。
        /// </summary>
        public UserPageUserInfo GoPrevUser()
        {
            if (isExistPrevUser() == false)
            {
                return null;
            }
            
            // Removes the current page; the new last entry is the one to return to.
            m_userIdStack.RemoveLast();

            var lastNode = m_userIdStack.Last;
            if (lastNode == null)
            {
                return null;
            }

            var key = lastNode.Value;
            return TakeUserInfo(key);
        }

        /// <summary>
        /// ユーザープロフィール情報を取得する
        /// </summary>
        public UserPageUserInfo GoNextUser(int playerId, UserType type)
        {
            var info = TakeUserInfo(playerId, type);
            // There is no duplicate check, so opening the same user twice in a row stacks the key
            // twice.
            m_userIdStack.AddLast(info.UserKey);

            // On the seventh push the oldest key is dropped, leaving six; the earliest pages can
            // then no longer be reached by going back.
            if (m_userIdStack.Count > STACK_USER_MAX)
            {
                m_userIdStack.RemoveFirst();
            }

            return info;
        }

        /// <summary>
        /// 自分の情報が入っている情報を返す。
        /// </summary>
        public UserPageUserInfo GetSelfUserInfoCache()
        {
            // Returns the first cached entry for the signed-in player, or null when none is
            // cached.
            return System.Array.Find(m_userInfoCache.Values, (UserPageUserInfo i) =>
            {
                return i.IsSelfUser;
            });
        }

        /// <summary>
        /// キャッシュからユーザー情報を取得する
        /// </summary>
        private UserPageUserInfo TakeUserInfo(string key)
        {
            var playerId = UserPageUserHelper.GetPlayerIdFromKey(key);
            var type = UserPageUserHelper.getUserTypeFromKey(key);

            return TakeUserInfo(playerId, type);
        }

        /// <summary>
        /// キャッシュからユーザー情報を取得する
        /// </summary>
        private UserPageUserInfo TakeUserInfo(int playerId, UserType type)
        {
            var key = UserPageUserHelper.CreateKey(playerId, type);
            var info = GetUserInfoCache(key);

            if (info == null)
            {
                // A new entry carries only the ID and type; its response properties stay unset
                // until they are filled in elsewhere.
                info = new UserPageUserInfo(playerId, type);
                SetUserInfoCache(info);
            }

            return info;
        }

        /// <summary>
        /// キャッシュにユーザー情報を設定する
        /// </summary>
        private void SetUserInfoCache(UserPageUserInfo info)
        {
            m_userInfoCache.Add(info.UserKey, info);
        }

        /// <summary>
        /// キャッシュからユーザー情報を取得する
        /// </summary>
        private UserPageUserInfo GetUserInfoCache(string key)
        {
            return m_userInfoCache.Get(key);
        }

    }
}
