/*
 * Static helpers shared by mission screens: cache-first loading of the mission list, a raid info
 * request, sprite-name builders for captions and bonus scales, and display of a cached item gacha
 * result. Each request helper reports success through its callback as the inverse of the
 * response's error flag.
 */
using UnityEngine;
using System.IO;
using System;
using PELDETRO;
using PELDETRO.Net;

namespace PELDETRO
{
	public static class MissionHelper
	{
		//-------------------------------------------------------------------
		public enum ScreenCaption{
			/// <summary>
			/// GetSpriteName uses these numeric values inside sprite names.
			/// </summary>
			None = 0,
			NameCard = 1,	// 名刺ゲット
			ItemGet = 2,	// アイテム入手
			BonusGet = 3,	// ボーナス入手
			CardGet = 4,	// カード入手
			DayClear = 5,	// デイクリア
			Win = 6,		// 勝利
			Lose = 7,		// 敗戦
			SeasonClear = 8,// シーズンクリア
			SecretScout = 9,// 秘伝スカウト
			Rival = 10,		// ライバルゲーム
			OpenGame = 11,	// オープンゲーム
		}
		
		//-------------------------------------------------------------------
		public static void RequestMissionList(Action<bool> didLoad)
		{
			// リストキャッシュを取得
			var ro = YTSNetManager.SharedInstance.NetCaches[ServerClassCode.RocMissionList] as RocMissionList;
			
			// 取得できたら返す
			if (ro != null)
			{
				// A cached list counts as success, and no request is made.
				didLoad(true);
				return;
			}
			
			NetCommand.REQ_API_GET_MISSION_LIST.ToRequest().ConnectToServer(
			res =>
			{
				if (!res.IsError)
				{				
					// リストキャッシュを取得
					ro = res.ResultObjects.Find(i=>i.Key==ServerClassCode.RocMissionList).Value as RocMissionList;

					// A successful load also refreshes the shared auto-sell flag from
					// AutoSellFlag, where any nonzero value means on.
					MissionData.IsCardAutoSell = ro.AutoSellFlag != 0;
				}
				
				didLoad(!res.IsError);
			});
		}
	
		//-------------------------------------------------------------------
		public static void RequestMissionRaidInfo(Action<bool> didLoad)
		{
			NetCommand.REQ_API_GET_MISSION_RAID_INFO.ToRequest().ConnectToServer(
			(res)=>{
				didLoad(!res.IsError);
			});
		}


		//-------------------------------------------------------------------
		public static string GetSpriteName(this ScreenCaption sc)
		{
			// Example: ScreenCaption.Win gives Mission_Event_Title_6.
			return "Mission_Event_Title_" + (int)sc;
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// 数値から○.○倍を取得
		/// </summary>
		public static string GetBonusScaleSpriteName(int value)
		{
			// The value is in hundredths: the whole part is value / 100, and _5 is added when the
			// tenths digit is 5 or more. Example: 150 gives Mission_Rival_Num_1_5, 120 gives
			// Mission_Rival_Num_1, and 199 gives Mission_Rival_Num_1_5.
			string spriteName = "Mission_Rival_Num_";
			spriteName += (value / 100).ToString();
			if( ( value / 10 ) % 10 >= 5 )
			{
				spriteName += "_5";
			}
			return spriteName;
		}

		//-------------------------------------------------------------------
		public static void DispItemGacha(GameObject parent, NetCommand cmd, ItemGachaData.GachaCategory category, bool bCloseAuto, Action<bool> didClose)
		{
			// Searches the cached results of the given command for a gacha result of the requested
			// category and shows only the first match. didClose receives true when that dialog
			// closes, and false at once when the cache is empty or nothing matches.
			var cash = YTSNetManager.SharedInstance.NetCaches[cmd];
			if( cash == null )
			{
				if(didClose != null){didClose(false);}
				return;
			}

			foreach( var i in cash )
			{
				var ro = i.Value as RocItemGachaExecDrawLots;
				if(ro == null) { continue; }
				
				var data = new ItemGachaData(ro);
				if(data.Category == category)
				{
					var gacha = Dialog_ItemGacha.Create(data, bCloseAuto,
					()=>
					{
						if(didClose != null){didClose(true);}
					});
					MCUIManager.AddChild( parent, gacha.gameObject );
					return;
				}
			}

			if(didClose != null){didClose(false);}
		}
	}
}
