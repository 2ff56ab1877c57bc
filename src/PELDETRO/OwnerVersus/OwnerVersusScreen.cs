/*
 * Shared state for the owner-versus feature: the current mode, the data handed to the Detail and
 * GameResult screens, and the event period check. ChangeMode does not build screens itself. It
 * raises DidChangeMode, which the main controller handles, and records the new mode only after the
 * handler reports success. The result is then passed on to the caller. The event term is
 * recomputed from server time on every read, so it is never cached.
 */
using System;
using UnityEngine;
using PELDETRO.Net;

namespace PELDETRO.OwnerVersus
{
    public class OwnerVersusScreen
    {
        public enum Mode { None, Top, Detail, GameResult, Record, Ranking, Workout }
        public enum EventTermState { None, Now, EndDelay }

        /// <summary>
        /// A handler receives the target mode and a completion callback, which it must invoke with
        /// the success flag.
        /// </summary>
        public event Action<Mode, Action<bool>> DidChangeMode;
        public Mode NowMode { get { return m_nowMode; } }
        private Mode m_nowMode;


        public void ChangeMode(Mode mode, Action<bool> didLoad)
        {
            if (DidChangeMode != null)
            {
                // NowMode keeps the old value until the handler succeeds, so a failed switch
                // leaves it unchanged. With no subscriber, the caller is told false at once.
                DidChangeMode(mode, (bSuccess) =>
                {
                    if (bSuccess)
                    {
                        m_nowMode = mode;
                    }
                    didLoad(bSuccess);
                });
            }
            else
            {
                didLoad(false);
            }
        }

        /// <summary>
        /// The target data is stored before ChangeMode runs. This lets the Detail screen, created
        /// inside the handler, read DetailUserInfo and VersusInfo.
        /// </summary>
        public void ChangeDetailMode(OwnerVersusInfo versusInfo, OwnerVersusUserInfo target, Action<bool> didLoad)
        {
            DetailUserInfo = target;
            VersusInfo = versusInfo;
            ChangeMode(Mode.Detail, didLoad);
        }
        public OwnerVersusUserInfo DetailUserInfo { get; set; }
        public OwnerVersusInfo VersusInfo { get; set; }


        public void ChangeResultMode(OwnerVersusBattleData.BattleViewType viewType, Action<bool> didLoad)
        {
            ViewType = viewType;
            ChangeMode(Mode.GameResult, didLoad);
        }
        public OwnerVersusBattleData.BattleViewType ViewType { get; set; }


        public static EventTermState NowEventTerm
        {
            get
            {
                // With no current event control the term is None. Once server time reaches end_day
                // the term is EndDelay, and an end_day equal to server time already counts. Before
                // that the term is Now.
                var ows = YTSParams.GetNowEventOwnerVsControl();
                if (ows == null)
                {
                    return EventTermState.None;
                }
                if (ows.end_day <= YTSNetManager.SharedInstance.ServerTime)
                {
                    return EventTermState.EndDelay;
                }
                return EventTermState.Now;
            }
        }
        public static bool IsEventNow { get { return (NowEventTerm == EventTermState.Now); } }
        public static bool IsEventDelay { get { return (NowEventTerm == EventTermState.EndDelay); } }
        public static bool IsEventTerm
        {
            get
            {
                // NowEventTerm is read once so both comparisons test the same state. The result is
                // true during the event and after it ends while a control record is still
                // returned.
                var state = NowEventTerm;
                return (state == EventTermState.Now) || (state == EventTermState.EndDelay);
            }
        }
    }
}
