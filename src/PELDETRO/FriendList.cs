/*
 * Keeps the client's friend list as an array of FriendUserInfo and rebuilds it from server
 * objects. A full list replaces it, a single friend record adds, replaces or removes one entry,
 * and player-state messages update or drop entries already present. Every UpdateFrom overload
 * installs a new array instead of editing the old one, then raises the static DidChangeEvent with
 * this instance. The constructor and Clear reset to an empty array without raising it, and all
 * lookups take the first entry whose PlayerID matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PELDETRO.Net;
using System.Linq;

namespace PELDETRO
{
    public class FriendList
    {
        /// <summary>
        /// Starts with an empty delegate, so it can be invoked without a null check when no
        /// listener is attached; being static, it fires for every FriendList instance.
        /// </summary>
        public static event Action<FriendList> DidChangeEvent = delegate { };

        public FriendList()
        {
            List = new FriendUserInfo[] { };
        }

        public FriendUserInfo[] List { get; private set; }

        public void Clear()
        {
            List = new FriendUserInfo[] { };
        }

        /// <summary>
        /// Array.Find gives null when no entry has this PlayerID.
        /// </summary>
        public FriendUserInfo GetFriendUserInfo(int playerId)
        {
            FriendUserInfo info = Array.Find(List, (i) => {
                return (i.PlayerID == playerId);
            });
            return info;
        }

        /// <summary>
        /// An unknown player reports FriendUserState.Invalid instead of null, so callers can switch
        /// on the result directly.
        /// </summary>
        public FriendUserState GetFriendUserState(int playerId)
        {
            FriendUserInfo info = Array.Find(List, (i) => {
                return (i.PlayerID == playerId);
            });
            if (info == null)
            {
                return FriendUserState.Invalid;
            }
            return info.State;
        }

        public int GetFriendNumByState(FriendUserState state)
        {
            return Array.FindAll(List, (i) => {
                return (i.State == state);
            }).Length;
        }

        public void UpdateFrom(RocFriendInfoList ro)
        {
            // Full replacement: entries missing from ro are dropped, and the order follows the
            // server array.
            List = new FriendUserInfo[ro.FriendInfoList.Length];
            for (int i = 0; i < List.Length; i++)
            {
                List[i] = new FriendUserInfo(ro.FriendInfoList[i]);
            }
            DidChangeEvent(this);
        }

        public void UpdateFrom(RocFriendInfo ro)
        {
            List<FriendUserInfo> infoList = new List<FriendUserInfo>(List);
            int index = infoList.FindIndex((FriendUserInfo i) => {
                return (i.PlayerID == ro.TargetPlayerId);
            });
            // A new player is appended only for a non-Invalid state; an Invalid record for an
            // unknown player falls into the switch and changes nothing, because index is negative
            // there.
            if ((index < 0) && (ro.State != (int)FriendUserState.Invalid))
            {
                infoList.Add(new FriendUserInfo(ro));
            }
            else
            {
                switch (ro.State)
                {
                case (int)FriendUserState.Invalid:
                    if (index >= 0)
                    {
                        infoList.RemoveAt(index);
                    }
                    break;
                case (int)FriendUserState.SendApplied:
                case (int)FriendUserState.Friend:
                case (int)FriendUserState.ReceiveApplied:
                    // Reached only with index >= 0, since a missing player with one of these
                    // states already took the Add branch.
                    infoList[index] = new FriendUserInfo(ro);
                    break;
                default:
                    break;
                }
            }
            List = infoList.ToArray();
            DidChangeEvent(this);
        }

        public void UpdateFrom(RocPlayerState ro)
        {
            List<FriendUserInfo> infoList = new List<FriendUserInfo>(List);
            int index = infoList.FindIndex((FriendUserInfo i) => {
                return (i.PlayerID == ro.PlayerId);
            });
            if (index < 0)
            {
                return;
            }
            // State 1 refreshes the existing entry in place through UpdateStateFrom, so that same
            // FriendUserInfo object also changes inside arrays handed out earlier; state 2 removes
            // it; any other value leaves the list as is but still raises the event.
            switch (ro.State)
            {
            case 1:
                infoList[index].UpdateStateFrom(ro);
                break;
            case 2:
                infoList.RemoveAt(index);
                break;
            }
            List = infoList.ToArray();
            DidChangeEvent(this);
        }

        public void UpdateFrom(RocPlayerStateList ro)
        {
            List<FriendUserInfo> infoList = new List<FriendUserInfo>(List);
            // Each state is matched against the list as already changed by earlier states, so a
            // removal shifts the indexes of later entries.
            foreach (RocPlayerState state in ro.PlayerStateList)
            {
                int index = infoList.FindIndex((FriendUserInfo i) => {
                    return (i.PlayerID == state.PlayerId);
                });
                if (index < 0)
                {
                    continue;
                }
                switch (state.State)
                {
                case 1:
                    infoList[index].UpdateStateFrom(state);
                    break;
                case 2:
                    infoList.RemoveAt(index);
                    break;
                }
            }
            List = infoList.ToArray();
            DidChangeEvent(this);
        }

        public void UpdateFrom(RocFowardInning ro)
        {
            // Only the first element of EventFriends is applied.
            UpdateFrom(ro.EventFriends[0]);
        }
    }
}
