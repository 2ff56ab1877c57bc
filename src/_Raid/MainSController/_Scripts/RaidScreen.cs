/*
 * Shared state for the raid screens: it holds the current mode and the raid chosen for detail or
 * result views, and turns mode requests into a DidChangeMode event whose handler does the actual
 * loading. NowMode changes only after the handler reports success. Static properties read event
 * periods and raid counts from server data.
 */
using System;
using UnityEngine;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO.Raid 
{
	//データ管理用のクラス
	public class RaidScreen 
	{
		//状態
		public enum Mode 
		{
			None,
			NowList,
			ResultList,
			Detail,
			Ranking,
			GameResult,
		}
		//モードと現在のモードの取得
		public event Action<Mode, Action<bool>> DidChangeMode;
		
		Mode m_nowMode;
		public Mode NowMode { get { return m_nowMode; } }

		public void ChangeMode(Mode mode, Action<bool> didLoad) 
		{
			// With no subscriber the request fails at once and NowMode is kept.
			if(DidChangeMode != null) {
				DidChangeMode(mode, delegate (bool bSuccess) {
					if(bSuccess) {
						m_nowMode = mode;
					}
					didLoad(bSuccess);	
				});
			} else {
				didLoad(false);
			}
		}

		public void ChangeDetailMode(int raidId, int raidTemplateId, Action<bool> didLoad)
		{
			// The raid IDs are stored before the event fires, so the controller created for the
			// new mode can read them; they stay set even if loading fails.
			DetailRaidID	  = raidId;
			DetailRaidTemplateID = raidTemplateId;
			ChangeMode(Mode.Detail, didLoad);
		}
		public void ChangeGameResultMode(int raidId, int raidTemplateId, Action<bool> didLoad)
		{
			DetailRaidID	  = raidId;
			DetailRaidTemplateID = raidTemplateId;
			ChangeMode(Mode.GameResult, didLoad);
		}
		//Raid情報	
		public int DetailRaidID {get;set;}
		public int DetailRaidTemplateID {get;set;}
		
		public static bool IsRaidEventTime 
		{
			get 
			{
				var param = YTSParams.GetNowRaidCantrolEvent();
				if(param == null) 
				{
					return false;
				}

				var from_i = param.start_day;
				var to_i   = param.end_day;
				
				return YTSNetManager.SharedInstance.IsDuringThePeriod(from_i, to_i);
			}
		}


		public static bool IsRaidEventDelayTime 
		{
			get 
			{
				var param = YTSParams.GetNowRaidCantrolEvent();
				if(param == null) 
				{
					return false;
				}

				// The delay window starts at the event end day and runs to delay_day.
				var from_i = param.end_day;
				var to_i   = param.delay_day;
				
				return YTSNetManager.SharedInstance.IsDuringThePeriod(from_i, to_i);
			}
		}

		public static bool IsExistNowList 
		{
			get 
			{
				var situation = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidSituation] as RocRaidSituation;
				return (situation.RaidActive > 0);
			}
		}

		public static bool IsExistResultist 
		{
			get 
			{
				var situation = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocRaidSituation] as RocRaidSituation;
				return (situation.RaidResult > 0);
			}
		}

	}
}
