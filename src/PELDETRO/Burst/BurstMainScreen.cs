/*
 * Shared state for the burst main screens: it records the current mode and lets a listener carry
 * out each mode switch, storing the new mode only when that listener reports success. Static
 * helpers classify the event period from the current ability-explosion control and the server
 * clock.
 */
using UnityEngine;
using System;

using PELDETRO.Burst;
using PELDETRO.Net;

namespace PELDETRO.Burst
{
    /// <summary>
    /// ▼Burst▼共通画面データ
    /// </summary>
    public class BurstMainScreen
    {
        public enum Mode
        {
            None,
            Top,
            Record,
            Ranking,
        }
        
        public enum EventTermState
        {
            None,
            Now,
            EndDelay,
        }
        
        private Mode m_nowMode;
        
        //========== Event ==========
        
        public event Action<Mode, Action<bool>> DidChangeMode;

        //========== Propertyプロパティ ==========
        
        public Mode NowMode { get { return this.m_nowMode; } }

        //========== Methodメソッド ==========
        
        public void ChangeMode(Mode mode, Action<bool> didLoad)
        {
            // Without a listener the switch fails at once and the mode is unchanged; otherwise the
            // mode is stored before didLoad runs, so callbacks already see the new NowMode.
            if(DidChangeMode != null)
                DidChangeMode(mode, bSuccess =>
                {
                    if(bSuccess)  this.m_nowMode = mode;
                    didLoad(bSuccess);
                });
            else didLoad(false);
        }

        public static EventTermState NowEventTerm
        {
            get
            {
                var ec = YTSParams.GetNowAbExplosionControl();
                if(ec == null)  return EventTermState.None;
                // Only the end is checked: end_day at or before server time gives EndDelay, which
                // IsEventTerm still counts as in term.
                if(ec.end_day <= YTSNetManager.SharedInstance.ServerTime)
                    return EventTermState.EndDelay;
                return EventTermState.Now;
            }
        }

        public static bool IsEventNow { get { return NowEventTerm == EventTermState.Now; } }
        public static bool IsEventTerm
        {
            get
            {
                var st = NowEventTerm;
                return st == EventTermState.Now || st == EventTermState.EndDelay;
            }
        }
    }
}
