/*
 * Maps a friend place to a sprite name for two different icon sets. ExchangeCard selects index 1
 * and every other place selects index 0, so the names end in 1 or 0.
 */
using UnityEngine;

namespace PELDETRO
{
    public static class FriendUserPlaceExt
    {
        /// <summary>スプライト名に変換します.</summary>
        public static string ToSpriteName( this FriendUserPlace place )
        {
            int index = ( place == FriendUserPlace.ExchangeCard ) ? 1 : 0 ;
            return "FriendList_FriendIcon_" + index ;
        }

        /// <summary>スプライト名に変換します.</summary>
        public static string ToOwnerVSSpriteName( this FriendUserPlace place )
        {
            int index = ( place == FriendUserPlace.ExchangeCard ) ? 1 : 0 ;
            return "FriendIcon" + index ;
        }
    }
}
