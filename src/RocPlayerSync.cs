/*
 * Holds the client's copy of one player's profile and resource counters. Parse fills every
 * property from a positional object array, and the UpdateFrom overloads then patch selected
 * properties from individual server result objects. Most updaters end by calling SendChangeEvent,
 * which raises the static DidChangeEvent so listeners see the new state; several do not, such as
 * the action point info, leader card and start dash updates. Action, game and owner-vs points are
 * stored as a value plus a healing timestamp, and the WithRecovery getters add what has been
 * recovered since that timestamp, measured against YTSNetManager's ServerTime. The static
 * PlayerIDToSearchID and SearchIDToPlayerID pair convert between a player ID and a friend search
 * number.
 */
using System;
using UnityEngine;
using System.Text;

namespace PELDETRO.Net
{
	/// <summary>
	/// All property setters are protected, so code outside this class and its subclasses changes
	/// state only through Parse and the UpdateFrom methods.
	/// </summary>
	public class RocPlayerSync : IMsgPack, ISendChangeEvent
	{
		// 現在最新のパフォーマンス情報
		public static event Action<RocPlayerSync> DidChangeEvent;
		
		public int ClassCode { get; protected set;}
		public int PlayerId { get; protected set;}
		public int HomeGroundId { get; protected set;}
		public int FunTeamId { get; protected set;}
		public string OwnerName { get; protected set;}
		public string TeamName { get; protected set;}
		public string AbbreviatedTeamName { get; protected set;}
		public string SelfIntroduction { get; protected set;}
		public int Level { get; protected set;}
		public int Exp { get; protected set;}
		public ulong LeaderCardId { get; protected set;}
		public int PennantRanking { get; protected set;}
		public int PennantWinningPercentage { get; protected set;}
		public int PennantGamesPlayed { get; protected set;}
		public int PennantWins { get; protected set;}
		public int PennantLosses { get; protected set;}
		public int PennantLeagueNum { get; protected set;}
		public int PennantClass { get; protected set;}
		public int EventNum { get; protected set;}
		public int PennantLeagueLevel { get; protected set;}
		
		public int NowTeamCost { get; protected set;}
		public int MaxTeamCost { get; protected set;}
		public int NowActionPoint { get; protected set;}
		public int MaxActionPoint { get; protected set;}
		/// <summary>
		/// Base timestamp from which ActionPointWithRecovery counts recovery, in the same unit as
		/// ServerTime; the reset methods move it forward in whole steps.
		/// </summary>
		public ulong HealingActionTime { get; protected set;}
		public ulong HealingGameTime { get; protected set;}
		/// <summary>
		/// Stored in hundredths of a displayed point: GamePointForDisplay divides by 100.
		/// </summary>
		public int NowGamePoint { get; protected set;}
		public int MaxGamePoint { get; protected set;}
		public int CheerPoint { get; protected set;}
		public int Yp { get; protected set;}
		public int Yc { get; protected set;}
		public int Sp { get; protected set;}
		public int Ep { get; protected set;}
		public int MaxNumCard { get; protected set;}
		public int NowNumCard { get; protected set;}
		public int MaxNumPutCard { get; protected set;}
		public int NowNumPutCard { get; protected set;}
		public int TutorialCount { get; protected set;}
		public int UseAp { get; protected set;}
		public int GetExp { get; protected set;}
		public int GoldTicketCount { get; protected set;}
		public int PlatinumTicketCount { get; protected set;}
		public ulong LastCheerPointUseDay { get; protected set;}
		public int NowCheerPointUseCount { get; protected set;}
		public int FriendMax { get; protected set;}
		public int IsBirthday { get; protected set;}
		public int SnsFlag { get; protected set;}
		public int PlayerInfoUpdateFlag { get; protected set;}
		public int BeginnerGuidanceFlag { get; protected set;}

		public int GachaTicket1Count { get; protected set;}
		public int GachaTicket2Count { get; protected set;}
		public int GachaTicket3Count { get; protected set;}
		public int QuestDialogStep { get; protected set;}
		public int OwnerVsRank { get; protected set;}
		/// <summary>
		/// Base timestamp for OwnerVsPointWithRecovery, advanced in whole 9-unit steps by
		/// ResetHealingOwnerVsTime.
		/// </summary>
		public ulong HealingOwnerVsTime { get; protected set;}
		public int NowOwnerVsPoint { get; protected set;}
		public int MaxOwnerVsPoint { get; protected set;}
		public int GachaTicket4Count { get; protected set;}
		public int GachaTicket5Count { get; protected set;}
		public int GachaTicket6Count { get; protected set;}
		public int PushNotificationReceptionBitFlg { get; protected set;}
		public int FreshScoutCount { get; protected set;}
		public int StartDashConditions { get; protected set;}
		public ulong StartDashEndTime { get; protected set;}
		public ulong StartDashTimeLimit { get; protected set;}
		public int SpecialCoachingTicketCount { get; protected set;}
		public int GachaTicket7Count { get; protected set;}
		public int GachaTicket8Count { get; protected set;}
		public int GachaTicket9Count { get; protected set;}
		public int GachaTicket10Count { get; protected set;}
		public int GachaTicket11Count { get; protected set;}
		public int CheerPointMax { get; protected set;}
		public int CheerPointCount1day { get; protected set;}

		public void Parse(object[] obj)
		{
			// Only null is rejected. An array shorter than 73 elements throws
			// IndexOutOfRangeException partway through, leaving the properties assigned before
			// that index already overwritten.
			if (obj == null) { throw new ArgumentNullException(); }
			
			// Fields are read by fixed position, so the index of each property must match the
			// server's array layout exactly.
			ClassCode = Convert.ToInt32(obj[0]);
			PlayerId = Convert.ToInt32(obj[1]);
			HomeGroundId = Convert.ToInt32(obj[2]);
			FunTeamId = Convert.ToInt32(obj[3]);
			// The four text fields arrive as UTF-8 byte arrays. An element that is not a byte[]
			// becomes null through 'as', and GetString then throws ArgumentNullException.
			OwnerName = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
			TeamName = System.Text.Encoding.UTF8.GetString(obj[5] as byte[]);
			AbbreviatedTeamName = System.Text.Encoding.UTF8.GetString(obj[6] as byte[]);
			SelfIntroduction = System.Text.Encoding.UTF8.GetString(obj[7] as byte[]);
			Level = Convert.ToInt32(obj[8]);
			Exp = Convert.ToInt32(obj[9]);
			// Identifiers and timestamps are read as ulong, and everything else as int.
			LeaderCardId = Convert.ToUInt64(obj[10]);
			PennantRanking = Convert.ToInt32(obj[11]);
			PennantWinningPercentage = Convert.ToInt32(obj[12]);
			PennantGamesPlayed = Convert.ToInt32(obj[13]);
			PennantWins = Convert.ToInt32(obj[14]);
			PennantLosses = Convert.ToInt32(obj[15]);
			PennantLeagueNum = Convert.ToInt32(obj[16]);
			PennantClass = Convert.ToInt32(obj[17]);
			EventNum = Convert.ToInt32(obj[18]);
			PennantLeagueLevel = Convert.ToInt32(obj[19]);
			NowTeamCost = Convert.ToInt32(obj[20]);
			MaxTeamCost = Convert.ToInt32(obj[21]);
			NowActionPoint = Convert.ToInt32(obj[22]);
			MaxActionPoint = Convert.ToInt32(obj[23]);
			HealingActionTime = Convert.ToUInt64(obj[24]);
			HealingGameTime = Convert.ToUInt64(obj[25]);
			NowGamePoint = Convert.ToInt32(obj[26]);
			MaxGamePoint = Convert.ToInt32(obj[27]);
			CheerPoint = Convert.ToInt32(obj[28]);
			Yp = Convert.ToInt32(obj[29]);
			Yc = Convert.ToInt32(obj[30]);
			Sp = Convert.ToInt32(obj[31]);
			Ep = Convert.ToInt32(obj[32]);
			MaxNumCard = Convert.ToInt32(obj[33]);
			NowNumCard = Convert.ToInt32(obj[34]);
			MaxNumPutCard = Convert.ToInt32(obj[35]);
			NowNumPutCard = Convert.ToInt32(obj[36]);
			TutorialCount = Convert.ToInt32(obj[37]);
			UseAp = Convert.ToInt32(obj[38]);
			GetExp = Convert.ToInt32(obj[39]);
			GoldTicketCount = Convert.ToInt32(obj[40]);
			PlatinumTicketCount = Convert.ToInt32(obj[41]);
			LastCheerPointUseDay = Convert.ToUInt64(obj[42]);
			NowCheerPointUseCount = Convert.ToInt32(obj[43]);
			FriendMax = Convert.ToInt32(obj[44]);
			IsBirthday = Convert.ToInt32(obj[45]);
			SnsFlag = Convert.ToInt32(obj[46]);
			PlayerInfoUpdateFlag = Convert.ToInt32(obj[47]);
			BeginnerGuidanceFlag = Convert.ToInt32(obj[48]);

			GachaTicket1Count = Convert.ToInt32(obj[49]);
			GachaTicket2Count = Convert.ToInt32(obj[50]);
			GachaTicket3Count = Convert.ToInt32(obj[51]);
			QuestDialogStep = Convert.ToInt32(obj[52]);
			OwnerVsRank = Convert.ToInt32(obj[53]);
			HealingOwnerVsTime = Convert.ToUInt64(obj[54]);
			NowOwnerVsPoint = Convert.ToInt32(obj[55]);
			MaxOwnerVsPoint = Convert.ToInt32(obj[56]);
			GachaTicket4Count = Convert.ToInt32(obj[57]);
			GachaTicket5Count = Convert.ToInt32(obj[58]);
			GachaTicket6Count = Convert.ToInt32(obj[59]);
			PushNotificationReceptionBitFlg = Convert.ToInt32(obj[60]);
			FreshScoutCount = Convert.ToInt32(obj[61]);
			StartDashConditions = Convert.ToInt32(obj[62]);
			StartDashEndTime = Convert.ToUInt64(obj[63]);
			StartDashTimeLimit = Convert.ToUInt64(obj[64]);
			SpecialCoachingTicketCount = Convert.ToInt32(obj[65]);
			GachaTicket7Count = Convert.ToInt32(obj[66]);
			GachaTicket8Count = Convert.ToInt32(obj[67]);
			GachaTicket9Count = Convert.ToInt32(obj[68]);
			GachaTicket10Count = Convert.ToInt32(obj[69]);
			GachaTicket11Count = Convert.ToInt32(obj[70]);
			CheerPointMax = Convert.ToInt32(obj[71]);
			// Index 72 is the last element read, so the array needs at least 73 entries.
			CheerPointCount1day = Convert.ToInt32(obj[72]);
		}

		public void SendChangeEvent()
		{
			// The event is static, so every subscriber hears about changes to any instance. The
			// null check skips the call when nobody has subscribed.
			if (DidChangeEvent != null)
			{
				DidChangeEvent(this);
			}
		}
		
		/// <summary>
		/// Holds 12 entries because the conversions read entries idx, idx+1 and idx+2 with idx at
		/// most 9.
		/// </summary>
		private static readonly ulong[] SearchCalcuMaskTable = new ulong[] {
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
			0x00000000,
		};
		
		/// <summary>
		/// プレイヤーIDを友達申請番号に変換
		/// </summary>
		public static ulong PlayerIDToSearchID(int playerId)
		{
			ulong[] maskTable = SearchCalcuMaskTable;
			// Maps the last decimal digit of the ID to the value stored in the low 4 bits of the
			// search ID. SearchIDToPlayerID's table is its exact inverse; for example, digit 4
			// maps to 2, and the inverse maps 2 back to 4.
			uint[]	indexTable = new uint[] { 1, 3, 9, 4, 2, 6, 7, 5, 8, 0 };
			
			// playerId must be non-negative: a negative remainder makes the table lookups below
			// throw IndexOutOfRangeException.
			int idx = playerId % 10;
			
			// Shifting left by 4 frees the low nibble for the digit code while the ID occupies
			// bits 4 and up. IDs below 2^28 therefore fit in the 32 bits kept by the mask below.
			ulong tmp = (ulong)playerId << 4;
			ulong val = tmp;
			// tmp xor masktable
			val ^= maskTable[idx];
			// val xor table[idx + 1]
			val ^= maskTable[idx + 1];
			// val xor table[idx + 2]
			val ^= maskTable[idx + 2];
			// 0xFFFFFFF0 and val
			val &= 0xFFFFFFF0;
			// val add indexTable[varIdx % 10]
			val += indexTable[idx];
			
			// The AND has already cleared bits 32 and up, so the uint cast loses nothing. Example:
			// for ID 1234 the masked value gets indexTable[4] = 2 added as its low nibble.
			return (uint)val;
		}
		
		/// <summary>
		/// 友達申請番号をプレイヤーIDに変換
		/// </summary>
		public static int SearchIDToPlayerID(ulong searchId)
		{
			ulong[] maskTable = SearchCalcuMaskTable;
			// Inverse of PlayerIDToSearchID's index table: it turns the low nibble back into the
			// ID's last decimal digit, which selects the same three mask entries.
			uint[]	indexTable = new uint[] { 9, 0, 4, 1, 3, 7, 5, 6, 8, 2 };
			
			// The low nibble carries the encoded digit; only the codes 0 through 9 are ever
			// produced by PlayerIDToSearchID.
			uint idx = (uint)searchId & 0x0000000F ;
			
			// A nibble of 10 to 15 cannot come from a valid ID, so -1 signals a malformed search
			// ID.
			if (idx >= 10) { return -1; }
			
			idx = indexTable[idx];
			
			ulong tmp = searchId;
			// XOR is its own inverse, so applying the same three mask entries restores bits 4 to
			// 31 of the shifted ID whatever the table holds. The order of the three XORs does not
			// matter.
			ulong val = tmp;
			// val xor table[idx + 2]
			val ^= maskTable[idx + 2];
			// val xor table[idx + 1]
			val ^= maskTable[idx + 1];
			// val xor table[idx]
			val ^= maskTable[idx];
			// 0xFFFFFFFF and val
			val &= 0xFFFFFFFF;
			// Shifting right by 4 discards the nibble, which the XORs may have scrambled. This
			// gives back the original ID for any ID from 0 up to 2^28 - 1.
			uint playerId = (uint)(val >> 4);
			
			return (int)playerId;
		}
		
		/// <summary>
		/// 自分の友達申請番号
		/// </summary>
		public ulong SearchID
		{
			// Computed from PlayerId each time it is read, so it follows any PlayerId change that
			// Parse makes.
			get { return PlayerIDToSearchID(PlayerId); }
		}
		
		/// <summary>
		/// 現在の行動力（リカバリ込み）
		/// </summary>
		public int ActionPointWithRecovery
		{
			get
			{
				// 3分ごとに+1
				int offsetVal = (int)(YTSNetManager.SharedInstance.ServerTime - HealingActionTime) / 180;
				// Example: NowActionPoint 5, 400 elapsed since HealingActionTime: 400 / 180 = 2,
				// so the result is 7, capped at MaxActionPoint and floored at 0.
				return Mathf.Clamp(NowActionPoint + offsetVal, 0, MaxActionPoint);
			}
		}
		
		/// <summary>
		/// 行動力の全反時間
		/// </summary>
		public ulong FullRecoveryTimeOfActionPoint
		{
			get
			{
				// Counts from the stored NowActionPoint and HealingActionTime, not from the
				// recovered value. Example: Max 20, Now 15 gives 5 * 180 = 900 after
				// HealingActionTime.
				ulong offsetVal = (ulong)((MaxActionPoint - NowActionPoint) * 180);
				return HealingActionTime + offsetVal;
			}
		}
		
		/// <summary>
		/// 行動力は全反中かどうか
		/// </summary>
		public bool IsFullRecoveryOfActionPoint
		{
			// Because ActionPointWithRecovery is clamped to MaxActionPoint, this is true exactly
			// when the recovered value has reached the cap.
			get { return ActionPointWithRecovery >= MaxActionPoint; }
		}
		
		/// <summary>
		/// 行動力回復時間をリセット
		/// </summary>
		public void ResetHealingActionTime()
		{
			// 3分ごとに+1
			int offsetVal = (int)(YTSNetManager.SharedInstance.ServerTime - HealingActionTime) / 180;
			// Advances the base only by whole 180-unit steps, so partial progress survives.
			// Example: base 1000, ServerTime 1400: 2 steps, new base 1360, and 40 units carry
			// toward the next point. Callers run this before overwriting NowActionPoint.
			HealingActionTime = HealingActionTime + (ulong)(offsetVal * 180);
		}
		
		public int GamePointForDisplay
		{
			// Integer division drops the fraction, e.g. 260 hundredths shows as 2.
			get { return GamePointWithRecovery / 100; }
		}
		
		public int MaxGamePointForDisplay
		{
			get { return MaxGamePoint / 100; }
		}
		
		public int GamePointWithRecovery
		{
			get
			{
				// 9秒ごとに+1
				int offsetVal = (int)(YTSNetManager.SharedInstance.ServerTime - HealingGameTime) / 9;
				// One hundredth is recovered per 9 elapsed, e.g. 90 elapsed adds 10 to
				// NowGamePoint before clamping to MaxGamePoint.
				return Mathf.Clamp(NowGamePoint + offsetVal, 0, MaxGamePoint);
			}
		}
		
		public ulong FullRecoveryTimeOfGamePoint
		{
			get
			{
				// Once the displayed value has reached the displayed max, the base timestamp
				// itself is returned as the completion time.
				if (IsFullRecoveryOfGamePoint) { return HealingGameTime; }
				
				// Rounds the max down to a whole displayed point, e.g. 1050 becomes 1000, because
				// full is judged on display values.
				var nowGameP = MaxGamePoint / 100 * 100;
				// Example: target 1000, NowGamePoint 400: 600 * 9 = 5400 after HealingGameTime.
				ulong offsetVal = (ulong)((nowGameP - NowGamePoint) * 9);
				return HealingGameTime + offsetVal;
			}
		}
		
		public bool IsFullRecoveryOfGamePoint
		{
			// Compares display values, so 1000 out of a max of 1050 already counts as full.
			get { return GamePointForDisplay >= MaxGamePointForDisplay; }
		}
		
		public void ResetHealingGameTime()
		{
			// 9秒ごとに+1
			int offsetVal = (int)(YTSNetManager.SharedInstance.ServerTime - HealingGameTime) / 9;
			// Same whole-step advance as ResetHealingActionTime, with a 9-unit step: 50 elapsed
			// moves the base by 45 and keeps 5.
			HealingGameTime = HealingGameTime + (ulong)(offsetVal * 9);
		}
		
		public int OwnerVsPointForDisplay
		{
			// Owner-vs points use the same hundredths scheme as game points.
			get { return OwnerVsPointWithRecovery / 100; }
		}
		
		public int MaxOwnerVsPointForDisplay
		{
			get { return MaxOwnerVsPoint / 100; }
		}
		
		public int OwnerVsPointWithRecovery
		{
			get
			{
				// 9秒ごとに+1
				int offsetVal = (int)(YTSNetManager.SharedInstance.ServerTime - HealingOwnerVsTime) / 9;
				// One hundredth per 9 elapsed since HealingOwnerVsTime, clamped to the range 0 to
				// MaxOwnerVsPoint.
				return Mathf.Clamp(NowOwnerVsPoint + offsetVal, 0, MaxOwnerVsPoint);
			}
		}
		
		public ulong FullRecoveryTimeOfOwnerVsPoint
		{
			get
			{
				// Full by display value means the base timestamp is returned unchanged.
				if (IsFullRecoveryOfOwnerVsPoint) { return HealingOwnerVsTime; }
				
				// Target is the max rounded down to a multiple of 100, matching the display-based
				// full check.
				var nowVsP = MaxOwnerVsPoint / 100 * 100;
				ulong offsetVal = (ulong)((nowVsP - NowOwnerVsPoint) * 9);
				return HealingOwnerVsTime + offsetVal;
			}
		}
		
		public bool IsFullRecoveryOfOwnerVsPoint
		{
			// Full is judged on whole displayed points, as for game points.
			get { return OwnerVsPointForDisplay >= MaxOwnerVsPointForDisplay; }
		}
		
		public void ResetHealingOwnerVsTime()
		{
			// 9秒ごとに+1
			int offsetVal = (int)(YTSNetManager.SharedInstance.ServerTime - HealingOwnerVsTime) / 9;
			// Keeps the remainder below one 9-unit step so recovery in progress is not lost when
			// NowOwnerVsPoint is replaced.
			HealingOwnerVsTime = HealingOwnerVsTime + (ulong)(offsetVal * 9);
		}

		public float ExpPercent
		{
			get
			{
				// At max level there is no next threshold, so the bar is reported as full.
				if (IsLevelMax) { return 1f; }

				var nowLvExp = YTSParams.GetTeamInfo(Level).total_exp;
				var nowExp = (float)Exp - (float)nowLvExp;
				var maxExp = (float)NextExp - (float)nowLvExp;
				// Progress within the current level. Example: level total_exp 100, next level's
				// total_exp 200, Exp 150 gives 50 / 100 = 0.5.
				return nowExp / maxExp;
			}
		}
		
		public int NextExp
		{
			get
			{
				// At max level the max level's own threshold is used instead of a level that does
				// not exist.
				var nextLv = IsLevelMax ? LevelMax : Level + 1;
				return YTSParams.GetTeamInfo(nextLv).total_exp;
			}
		}
		
		// 応援ポイントの利用回数が制限中か(0:制限なし 1:制限中)
		public bool IsLimitUseCheerPoint
		{
			// True when the remaining daily uses are exactly zero.
			get { return NumUsesCheerPoint == 0; }
		}
		
		/// <summary>
		/// 応援ポイント使用可能回数
		/// </summary>
		public int NumUsesCheerPoint
		{
			// Daily allowance minus uses so far; both values come from Parse and the cheer point
			// and message board updates.
			get { return CheerPointCount1day - NowCheerPointUseCount; }
		}
		
		/// <summary>
		/// チケットをもっているかどうか
		/// </summary>
		public bool IsHaveTicket
		{
			// Counts only gold and platinum tickets; the numbered gacha tickets are not included.
			get { return PlatinumTicketCount + GoldTicketCount > 0; }
		}

		/// <summary>
		/// レベルマックスに達しているかどうか
		/// </summary>
		public bool IsLevelMax
		{
			get { return Level >= LevelMax; }
		}

		/// <summary>
		/// チームレベルのMAXを返す
		/// </summary>
		public int LevelMax
		{
			get
			{
				var list = YTSApp.SharedInstance.ParamManager.GetParam<Tm_team>().items;
				// Takes the lv of the last entry in the team table as the cap.
				return list[list.Length - 1].lv;
			}
		}

		/// <summary>
		/// YPを加算する
		/// (ok_mount)
		/// </summary>
		private void GainYP(int yp)
		{
			// ok_moutをみて変更（ok_moutの結果適用）
			Yp += yp;
			// Caps the balance at 99999999 after adding.
			Yp = (Yp <= 99999999 ? Yp : 99999999);
		}

		/// <summary>
		/// 極秘スカウトが成功するか
		/// </summary>
		public bool IsSuccessSecretScoutNormal()
		{
			var ex = YTSApp.SharedInstance.ParamManager.GetParam<Tm_secret_scout_extra>();
			// A missing or empty table means the scout is reported as unsuccessful.
			if (ex == null || ex.items.Length < 1)
			{
				return false;
			}
			// Only the first table entry's success_count is consulted.
			return FreshScoutCount < ex.items[0].success_count;
		}

		// スタートダッシュ発生前
		public bool IsBeforeStartDashSpan
		{
			// Condition value 1 means the start dash has not begun. RocStartDash sets it to 0 once
			// an end time arrives.
			get { return StartDashConditions == 1; }
		}

		// スタートダッシュ中かどうか
		public bool IsNowStartDashSpan
		{
			// Derived from the remaining time, so it turns false on its own once ServerTime
			// reaches StartDashEndTime.
			get { return StartDashRemainingTime != 0; }
		}
		
		// スタートダッシュ残り時間
		public ulong StartDashRemainingTime {
			get {
				// Compared before subtracting so the ulong subtraction never goes below zero.
				if (StartDashEndTime <= YTSNetManager.SharedInstance.ServerTime) {
					return 0;
				} else {
					return StartDashEndTime - YTSNetManager.SharedInstance.ServerTime;
				}
			}
		}

		/// <summary>
		/// プレミアランク完了状態にあるか
		/// </summary>
		public bool IsPremiere
		{
			// Only PennantClass 3 counts.
			get { return PennantClass == 3; }
		}

		/// <summary>
		/// rocデータを自身に反映させる
		/// </summary>
		public void UpdateFrom(RocPointInfo ro)
		{
			// Both the point and value variants funnel into one switch keyed by the sync type.
			UpdateFromPointValueInfo(ro.Type, ro.NowPoint, ro.OldPoint);
		}

		public void UpdateFrom(RocValueInfo ro)
		{
			UpdateFromPointValueInfo(ro.Type, ro.NowValue, ro.OldValue);
		}
		
		private void UpdateFromPointValueInfo(int type, int nowPoint, int oldPoint)
		{
			// The type is cast to EventSyncType, and nowPoint replaces the stored value outright.
			switch ((EventSyncType)type) {
			case EventSyncType.SE_YC:							// YC
				Yc = nowPoint;
				break;
				
			case EventSyncType.SE_YP:							// YP
				Yp = nowPoint;
				break;
				
			case EventSyncType.SE_SP:							// SP
				Sp = nowPoint;
				break;
				
			case EventSyncType.SE_EP:							// EP
				Ep = nowPoint;
				break;
				
			case EventSyncType.SE_ACTION_POINT:					// 行動力(値)
				// The healing base is reset before the new value lands, so recovery already
				// accrued is kept as partial progress instead of being added on top of the
				// server's value.
				ResetHealingActionTime();
				NowActionPoint = nowPoint;
				break;
				
			case EventSyncType.SE_GAME_POINT:					// ゲームポイント(値)
				ResetHealingGameTime();
				NowGamePoint = nowPoint;
				break;
				
			case EventSyncType.SE_OWNER_VS_POINT:				// オーナーバスポイント(値)
				ResetHealingOwnerVsTime();
				NowOwnerVsPoint = nowPoint;
				break;
				
			case EventSyncType.SE_MAX_CARD:					// 所持出来カードの上限
				MaxNumCard = nowPoint;
				break;
				
			case EventSyncType.SE_MAX_PUT_CARD:				// 出場カードの上限
				MaxNumPutCard = nowPoint;
				break;
				
			case EventSyncType.SE_CARD_COUNT:					// カード合計枚数
				// The card total is accepted here but not applied to any property.
				break;
				
			case EventSyncType.SE_RESUME_CARD_ID_LIST:			// 再開データ用カードリスト
			case EventSyncType.SE_RESUME_TOURNAMENT_LIST:		// 再開データ用～対戦状況一覧
			case EventSyncType.SE_RESUME_CHALLENGE_CARD_LIST:	// 再開データ用～挑戦カードリスト
				// These list-type syncs have no field here; they only log an error and still fall
				// through to the change event.
				Debug.LogError("未実装：" + type);
				break;
				
			case EventSyncType.SE_GOLDTKT:						// 金チケ
				PlatinumTicketCount = nowPoint;
				break;
				
			case EventSyncType.SE_SILVERTKT:						// 銀チケ
				GoldTicketCount = nowPoint;
				break;

			case EventSyncType.SE_GACHA_TICKET1:					// ガチャチケ1
				GachaTicket1Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET2:					// ガチャチケ2
				GachaTicket2Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET3:					// ガチャチケ3
				GachaTicket3Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET4:					// ガチャチケ4
				GachaTicket4Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET5:					// ガチャチケ5
				GachaTicket5Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET6:					// ガチャチケ6
				GachaTicket6Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET7:					// ガチャチケ7
				GachaTicket7Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET8:					// ガチャチケ8
				GachaTicket8Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET9:					// ガチャチケ9
				GachaTicket9Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET10:				// ガチャチケ10
				GachaTicket10Count = nowPoint;
				break;
			
			case EventSyncType.SE_GACHA_TICKET11:				// ガチャチケ11
				GachaTicket11Count = nowPoint;
				break;

			case EventSyncType.SE_SPECIAL_COACHING_TICKET:		// 特別指導券
				SpecialCoachingTicketCount = nowPoint;
				break;
				
			default:
				// Unknown types are logged, and the change event is still raised below.
				Debug.LogError("未知の値：" + type);
				break;
			}
			
			// Raised for every type, including the logged ones, so listeners are notified even
			// when nothing changed.
			SendChangeEvent();
		}

		/// <summary>
		/// rocデータを自身に反映させる
		/// </summary>
		public void UpdateFrom(RocUpdateAbbreviatedTeamName ro)
		{
			AbbreviatedTeamName = ro.AbbreviatedTeamName;
			SendChangeEvent();
		}

		/// <summary>
		/// rocデータを自身に反映させる
		/// </summary>
		public void UpdateFrom(RocUseCheerPoint ro)
		{
			CheerPoint = ro.NowCheerPoint;
			NowCheerPointUseCount = ro.NowCheerPointUseCount;
			SendChangeEvent();
		}

		/// <summary>
		/// 行動力情報を更新
		/// </summary>
		public void UpdateFrom(RocPlayerApInfo ro)
		{
			// Sets all three action point fields together without resetting or raising
			// DidChangeEvent; the server's HealingActionTime replaces the local base.
			NowActionPoint = ro.NowAp;
			MaxActionPoint = ro.MaxAp;
			HealingActionTime = (ulong)ro.HealingActionTime;
		}

		/// <summary>
		/// 回を進める
		/// </summary>
		public void UpdateFrom(RocFowardInning ro)
		{
			// 他のRocで行えない更新を行う
			ResetHealingActionTime();
			// ResetHealingActionTime ran just before, so the server's action point value starts
			// from the advanced base.
			NowActionPoint = ro.NowAp;
			MaxActionPoint = ro.MaxAp;
			Exp = ro.NowExp;
			NowNumCard = ro.NowNumCard;
			// BonusYp is always added through GainYP, so the 99999999 cap applies.
			GainYP(ro.BonusYp);
			
			// Game and owner-vs points are overwritten only when the item value is positive, and
			// each overwrite resets its own healing base.
			if (ro.EventUseItemGamePoing > 0) {
				NowGamePoint = ro.EventUseItemGamePoing;
				ResetHealingGameTime();
			}
			
			if (ro.EventUseItemOwnerVsPoint > 0) {
				NowOwnerVsPoint = ro.EventUseItemOwnerVsPoint;
				ResetHealingOwnerVsTime();
			}
			
			// レベルアップ
			if (ro.LvupLevel > 0) {
				// On level up, cost, AP use, exp gain and friend cap come from the team table for
				// the new level. The server's NowGp and NowOwnerVsPoint then replace any item
				// values set above.
				var team = YTSParams.GetTeamInfo(ro.LvupLevel);
				Level = ro.LvupLevel;
				MaxTeamCost = team.cost_max;
				UseAp = team.use_action_point;
				GetExp = team.get_exp;
				FriendMax = team.friend_max;
				NowGamePoint = ro.NowGp;
				NowOwnerVsPoint = ro.NowOwnerVsPoint;
				ResetHealingGameTime();
				ResetHealingOwnerVsTime();
			}
			
			// Auto-sell proceeds are added after the level-up block, also capped by GainYP.
			if (ro.AutoSellYp > 0) {
				GainYP(ro.AutoSellYp);
			}
			SendChangeEvent();
		}

		/// <summary>
		/// 消化した試合の数をすすめる
		/// </summary>
		public void UpdateFrom(RocForwardPassedGame ro)
		{
			// 他のRocで行えない更新を行う
			ResetHealingActionTime();
			// Same pattern as the inning update, but without YP bonuses or item point overrides.
			NowNumCard = ro.NowNumCard;
			NowActionPoint = ro.NowAp;
			MaxActionPoint = ro.MaxAp;
			Exp = ro.NowExp;
			
			// レベルアップ
			if (ro.LvupLevel > 0) {
				var team = YTSParams.GetTeamInfo(ro.LvupLevel);
				Level = ro.LvupLevel;
				MaxTeamCost = team.cost_max;
				UseAp = team.use_action_point;
				GetExp = team.get_exp;
				FriendMax = team.friend_max;
				// A level up here refills game and owner-vs points to their max instead of taking
				// values from the server, then resets both healing bases.
				NowGamePoint = MaxGamePoint;
				NowOwnerVsPoint = MaxOwnerVsPoint;
				ResetHealingGameTime();
				ResetHealingOwnerVsTime();
			}
			
			SendChangeEvent();
		}

		/// <summary>
		/// リーダーカードチェンジ
		/// </summary>
		public void UpdateFrom(RocLeaderCard ro)
		{
			var cardList = YTSApp.SharedInstance.MyUser.CardList;
			var card = Array.Find(cardList.List, i => { return i.Index == ro.LeaderCardIndex; });
			// Looks up the card by index in the user's card list and stores its ID; no change
			// event is raised.
			LeaderCardId = card.ID;
		}
		
		/// <summary>
		/// カードを売却（一括削除）
		/// </summary>
		public void UpdateFrom(RocSellCard ro)
		{
			// The server's card count and YP balance replace the local ones outright rather than
			// being adjusted.
			NowNumCard = ro.NowNumCard;
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		/// <summary>
		/// カードで強化
		/// </summary>
		public void UpdateFrom(RocUpgradeCardByCard ro)
		{
			NowNumCard = ro.NowNumCard;
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		/// <summary>
		/// コーチで強化
		/// </summary>
		public void UpdateFrom(RocUpgradeCardByCoach ro)
		{
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		/// <summary>
		/// カードで限界突破
		/// </summary>
		public void UpdateFrom(RocLimitUpgradeByCard ro)
		{
			NowNumCard = ro.NowNumCard;
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		/// <summary>
		/// 腐敗値回復
		/// </summary>
		public void UpdateFrom(RocLimitUpgradeBySv ro)
		{
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		/// <summary>
		/// 特別指導券で能力値UP
		/// </summary>
		public void UpdateFrom(RocSpecialUpgrade ro)
		{
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		/// <summary>
		/// 特別なスキルの継承
		/// </summary>
		public void UpdateFrom(RocInheritSkill ro)
		{
			NowNumCard = ro.NowNumCard;
			Yp = ro.Yp;
			SendChangeEvent();
		}

		/// <summary>
		/// スキルレベルアップ
		/// </summary>
		public void UpdateFrom(RocUpgradeSkill ro)
		{
			NowNumCard = ro.NowNumCard;
			Yp = ro.Yp;
			SendChangeEvent();
		}

		/// <summary>
		/// ショップでの購入
		/// </summary>
		public void UpdateFrom(RocBuyShop ro)
		{
			Yc = ro.NowYc;
			SendChangeEvent();
		}
		
		/// <summary>
		/// プレゼント受け取り
		/// </summary>
		public void UpdateFrom(RocGainPresentInfo ro)
		{
			// Adjusts the count locally by the number of added cards instead of taking a total
			// from the server, and raises no event.
			NowNumCard += ro.AddCardList.Length;
		}

		/// <summary>
		/// ガチャ
		/// </summary>
		public void UpdateFrom(RocDrawGachaLots ro)
		{
			NowNumCard = ro.NowNumCard;

			// チケットを優先する、ないときはポイントを消費
			if (ro.UseValueType != 0) {
				// A nonzero UseValueType means a point currency was spent, and NowValue is its new
				// balance. Types not listed leave all fields unchanged.
				switch ((GachaPointType)ro.UseValueType) {
				case GachaPointType.YC:
					Yc = ro.NowValue;
					break;
				case GachaPointType.SP:
					Sp = ro.NowValue;
					break;
				case GachaPointType.EP:
					Ep = ro.NowValue;
					break;
				}
			}
			else {
				// Otherwise the ticket type picks which ticket count receives NowValue.
				switch ((GachaTicketType)ro.UseTicketType) {
				case GachaTicketType.Gold:
					GoldTicketCount = ro.NowValue;
					break;
				case GachaTicketType.Platinum:
					PlatinumTicketCount = ro.NowValue;
					break;
				case GachaTicketType.Special1:
					GachaTicket1Count = ro.NowValue;
					break;
				case GachaTicketType.Special2:
					GachaTicket2Count = ro.NowValue;
					break;
				case GachaTicketType.Special3:
					GachaTicket3Count = ro.NowValue;
					break;
				case GachaTicketType.Special4:
					GachaTicket4Count = ro.NowValue;
					break;
				case GachaTicketType.Special5:
					GachaTicket5Count = ro.NowValue;
					break;
				case GachaTicketType.Special6:
					GachaTicket6Count = ro.NowValue;
					break;
				case GachaTicketType.Special7:
					GachaTicket7Count = ro.NowValue;
					break;
				case GachaTicketType.Special8:
					GachaTicket8Count = ro.NowValue;
					break;
				case GachaTicketType.Special9:
					GachaTicket9Count = ro.NowValue;
					break;
				case GachaTicketType.Special10:
					GachaTicket10Count = ro.NowValue;
					break;
				case GachaTicketType.Special11:
					GachaTicket11Count = ro.NowValue;
					break;
				}
			}
			SendChangeEvent();
		}

		/// <summary>
		/// 極秘スカウト
		/// </summary>
		public void UpdateFrom(RocExecSpecialScout ro)
		{
			Yc = ro.Yc;
			NowNumCard = ro.NowNumCard;
			// Updating FreshScoutCount affects the result of IsSuccessSecretScoutNormal.
			FreshScoutCount = ro.FreshScoutCount;
			SendChangeEvent();
		}

		/// <summary>
		/// メッセージボード書き込み
		/// </summary>
		public void UpdateFrom(RocWriteMessageBoardComment ro)
		{
			// Refreshes the daily cap too, so NumUsesCheerPoint is recomputed from both server
			// values.
			CheerPoint = ro.NowCheerPoint;
			CheerPointMax = ro.CheerPointMax;
			CheerPointCount1day = ro.CheerPointCount1day;
			SendChangeEvent();
		}

		/// <summary>
		/// 自己紹介
		/// </summary>
		public void UpdateFrom(RocTeamComment ro)
		{
			SelfIntroduction = ro.UpdatedComment;
			SendChangeEvent();
		}

		/// <summary>
		/// iTunesレシート登録
		/// </summary>
		public void UpdateFrom(RocItunesRegistReceipt ro)
		{
			Yc = ro.NowYc;
			SendChangeEvent();
		}

		/// <summary>
		/// 黄ポイント獲得
		/// </summary>
		public void UpdateFromGainYPValue(int gainYP)
		{
			GainYP(gainYP);
			SendChangeEvent();
		}

		/// <summary>
		/// ペナントプレイヤーシンクロ
		/// </summary>
		public void UpdateFrom(RocPennantPlayerSync ro)
		{
			PennantRanking = ro.PennantRanking;
			PennantWinningPercentage = ro.PennantWinningPercentage;
			PennantGamesPlayed = ro.PennantGamesPlayed;
			PennantWins = ro.PennantWins;
			PennantLosses = ro.PennantLosses;
			PennantLeagueNum = ro.PennantLeagueNum;
			PennantClass = ro.PennantClass;
			EventNum = ro.EventNum;
			PennantLeagueLevel = ro.PennantLeagueLevel;
			SendChangeEvent();
		}

		/// <summary>
		/// ボックスガチャ抽選
		/// </summary>
		public void UpdateFrom(RocBoxGachaDrawLots ro)
		{
			NowNumCard = ro.NowNumCard;
			Ep = ro.NowValue;
			SendChangeEvent();
		}

		/// <summary>
		/// （複数）メッセージボードコメント書き込み
		/// </summary>
		public void UpdateFrom(RocWriteMsgBoardCommentMulti ro)
		{
			CheerPoint = ro.NowCheerPoint;
			CheerPointMax = ro.CheerPointMax;
			CheerPointCount1day = ro.CheerPointCount1day;
			SendChangeEvent();
		}
		
		/// <summary>
		/// 友達情報更新
		/// </summary>
		public void UpdateFrom(NetCommand cmd, RocFriendInfo ro)
		{
			// Only a friend application whose resulting state is 3 raises the action point cap by
			// one. Other commands change nothing but still raise the event.
			switch (cmd) {
			case NetCommand.REQ_API_FRIEND_APPLICATION:
				// 友達申請
				if (ro.State == 3) {
					MaxActionPoint++;
				}
				break;
			default:
				break;
			}
			SendChangeEvent();
		}


		/// <summary>
		/// プレイヤーステートリストを再更新
		/// </summary>
		public void UpdateFrom(FriendUserState oldState, RocPlayerState ro)
		{
			// State 1 adds one to the action point cap, state 2 removes one only if the player was
			// a friend before, and state 3 changes nothing.
			switch (ro.State) {
			case 1:
				// 行動力の最大値＋１
				MaxActionPoint++;
				break;
			case 2:
				// ステータスが一致してたら行動力の最大値－１
				if (oldState == FriendUserState.Friend) {
					// そこに至るまで回復していたら行動力を－１
					if (IsFullRecoveryOfActionPoint) { NowActionPoint--; }
					// Example: Max 20 and fully recovered, so Now 20 becomes 19 and Max 19. When
					// not full, e.g. Now 10, only Max drops to 19.
					MaxActionPoint--;
				}
				break;
			case 3:
				// なにもない
				break;
			}
			SendChangeEvent();
		}
		
		public void UpdateFrom(FriendUserState[] oldStateList, RocPlayerStateList ro)
		{
			// oldStateList is read at the same index as PlayerStateList, so it must be at least as
			// long. Each entry applies the same rules as the single-state overload, and the event
			// is raised once after the loop.
			for (int idx = 0; idx < ro.PlayerStateList.Length; idx++)
			{
				var player = ro.PlayerStateList[idx];
				switch (player.State) {
				case 1:
					// 行動力の最大値＋１
					MaxActionPoint++;
					break;
				case 2:
					// ステータスが一致してたら行動力の最大値－１
					if (oldStateList[idx] == FriendUserState.Friend) {
						// そこに至るまで回復していたら行動力を－１
						if (IsFullRecoveryOfActionPoint) { NowActionPoint--; }
						// The full check is re-evaluated per entry, so earlier entries in the loop
						// affect later ones.
						MaxActionPoint--;
					}
					break;
				case 3:
					// なにもない
					break;
				}
			}
			SendChangeEvent();
		}

		public void UpdateFromCommand(NetCommand cmd)
		{
			switch (cmd) {
			// 誕生日登録
			case NetCommand.REQ_API_UPDATE_BIRTHDAY:
				// Only the birthday command sets a field; every command still raises the event.
				IsBirthday = 1;
				break;
			default:
				break;
			}
			SendChangeEvent();
		}


		/// <summary>
		/// プレイヤー情報設定
		/// </summary>
		public void UpdateFrom(RocUpdatePlayerInfo ro)
		{
			// Replaces the editable profile fields without raising DidChangeEvent.
			HomeGroundId = ro.HomeGroundId;
			FunTeamId = ro.FunTeamId;
			OwnerName = ro.OwnerName;
			TeamName = ro.TeamName;
			AbbreviatedTeamName = ro.AbbreviatedTeamName;
			PlayerInfoUpdateFlag = ro.PlayerInfoUpdateFlag;
		}
		
		/// <summary>
		/// ビギナーガイダンス更新
		/// </summary>
		public void UpdateFrom(RocUpdateBeginnerGuidanceFlag ro)
		{
			BeginnerGuidanceFlag = ro.BeginnerGuidanceFlag;
		}
		
		/// <summary>
		/// カードの出し入れ
		/// </summary>
		public void UpdateFrom(RocWarehouseControl ro)
		{
			NowNumCard = ro.NowNumCard;
			NowNumPutCard = ro.NowNumPutCard;
		}
		
		/// <summary>
		/// クエストの次ステップへ
		/// </summary>
		public void UpdateFrom(RocQuestUpdateStep ro)
		{
			QuestDialogStep = ro.QuestDialogStep;
		}
		
		/// <summary>
		/// オーナーランクの更新
		/// </summary>
		public void UpdateFrom(RocOwnerVsInfo ro)
		{
			// The rank comes from the table entry for the given rank point rather than directly
			// from the server.
			var list = YTSParams.GetOwnerVsUpDownCtrlByRankPoint(ro.RankPoint);
			OwnerVsRank = list.class_rank_id;
		}
		
		/// <summary>
		/// オーナーバス対戦結果
		/// </summary>
		public void UpdateFrom(RocOwnerVsGame ro)
		{
			OwnerVsRank = ro.OwnerClass;
		}
		
		/// <summary>
		/// プッシュ通知設定更新
		/// </summary>
		public void UpdateFrom(RocPushNotificationControl ro)
		{
			PushNotificationReceptionBitFlg = ro.ReceptionBitFlg;
		}

		/// <summary>
		/// プレゼントカードのシャッフル
		/// </summary>
		public void UpdateFrom(RocSelPresentCard ro)
		{
			Yp = ro.Yp;
			SendChangeEvent();
		}

		/// <summary>
		/// スタートダッシュ
		/// </summary>
		public void UpdateFrom(RocStartDash ro)
		{
			// When the end time is 0, StartDashConditions is left as it was.
			StartDashEndTime = ro.StartDashEndTime;

			// スタートダッシュになっていれば無条件で更新
			if(ro.StartDashEndTime != 0){
				// Clearing the condition makes IsBeforeStartDashSpan false once a start dash has
				// begun.
				StartDashConditions = 0;
			}
		}

		/// <summary>
		/// カード爆発
		/// </summary>
		public void UpdateFrom(RocCardAbilityExplosion ro)
		{
			Yp = ro.Yp;
			Yc = ro.Yc;
			SpecialCoachingTicketCount = ro.SpecialCoachingTicketCount;
			SendChangeEvent();
		}
		
		/// <summary>
		/// カード爆発チャレンジ結果
		/// </summary>
		public void UpdateFrom(RocAbExpPickupCard ro)
		{
			Yp = ro.Yp;
			SpecialCoachingTicketCount = ro.SpecialCoachingTicketCount;
			SendChangeEvent();
		}
		

		/// <summary>
		/// スキルレベルDOWN
		/// </summary>
		public void UpdateFrom(RocReleaseSkill ro)
		{
			Yp = ro.Yp;
			SendChangeEvent();
		}

		/// <summary>
		/// ステップガチャ抽選(BOXガチャと同様)
		/// </summary>
		public void UpdateFrom(RocStepGachaBoxDraw ro)
		{
			NowNumCard = ro.NowNumCard;

			// チケットを優先する、ないときはポイントを消費
			if (ro.UseValueType != 0) {
				// Only YC is applied for step gacha; other value types leave the balances
				// unchanged.
				switch ((GachaPointType)ro.UseValueType) {
				case GachaPointType.YC:
					Yc = ro.NowValue;
					break;
				}
			}
			SendChangeEvent();
		}
		/// <summary>
		/// ステップガチャリドロー
		/// </summary>
		public void UpdateFrom(RocStepGachaRedrawDraw ro)
		{
			NowNumCard = ro.NowNumCard;

			// チケットを優先する、ないときはポイントを消費
			if (ro.UseValueType != 0) {
				switch ((GachaPointType)ro.UseValueType) {
				case GachaPointType.YC:
					Yc = ro.NowValue;
					break;
				}
			}
			SendChangeEvent();
		}

		// コーチスキル継承
		public void UpdateFrom(RocUpgradeSkillByCoach ro)
		{
			Yp = ro.Yp;
			SendChangeEvent();
		}
		
		public void UpdateFromLevelValue(int level)
		{
			// Sets the level directly without refreshing the team table values that the level-up
			// paths set.
			Level = level;
			SendChangeEvent();
		}
		
		public void UpdateFromExpValue(int exp)
		{
			// Exp changes feed ExpPercent, which reads it together with Level.
			Exp = exp;
			SendChangeEvent();
		}
	}
}
