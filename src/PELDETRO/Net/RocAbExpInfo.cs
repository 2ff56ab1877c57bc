/*
 * Holds the ability-development ranking data parsed from server responses, each read by position
 * from an object array. RocAbExpInfo keeps the player's own state and can be refreshed from a
 * RocAbExpPickupCard result through UpdateFrom, which then raises a static change event.
 * RocAbExpRankingInfo describes one ranking entry, and RocAbExpRankingInfoList holds one page of
 * those entries with page counters. RocAbExpInfo and RocAbExpRankingInfo expose Rank and Score for
 * IRocRankBonusList by mapping them onto their own fields.
 */
using System;
using System.Text;

using PELDETRO.Net;

namespace PELDETRO.Net
{
	/// <summary>
	/// 能力開発ランキング情報
	/// </summary>
	public class RocAbExpInfo: IMsgPack, ISendChangeEvent, IRocRankBonusList
	{

		/// <summary>
		/// The event is static, so every subscriber hears about changes to any instance. The
		/// changed instance is passed as the argument.
		/// </summary>
		public static event Action<RocAbExpInfo> DidChangeEvent;

		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// 開始刺激回数
		/// </summary>
		public int ArousalCount { get; protected set; }

		/// <summary>
		/// 順位
		/// </summary>
		public int Ranking { get; protected set; }

		/// <summary>
		/// ピックアップカードリスト
		/// </summary>
		public RocCard[] PickupCardList { get; protected set; }

		/// <summary>
		/// カードリスト表示優先度
		/// </summary>
		public int[] CardViewPriority { get; protected set; }

		/// <summary>
		/// 今回のチャレンジ回数(1～3回)
		/// </summary>
		public int NowChallengeNum { get; protected set; }

		/// <summary>
		/// 能力開発チャレンジの最大回数(最大3回)
		/// </summary>
		public int MaxChallengeNum { get; protected set; }
		/// <summary>
		/// 順位
		/// </summary>
		public int Rank { get {return Ranking;} }

		/// <summary>
		/// スコア
		/// </summary>
		public int Score { get  {return ArousalCount;} }

		// -------------------------------------------------------------------------
		// implements IMsgPackable

		public void Parse(object[] obj) {
			// Only a null array is rejected here. An array shorter than seven elements fails at
			// the first missing index.
			if (obj == null) {
				throw new ArgumentNullException();
			}
			ClassCode = Convert.ToInt32(obj[0]);
			ArousalCount = Convert.ToInt32(obj[1]);
			Ranking = Convert.ToInt32(obj[2]);
			// Positions 3 and 4 are nested arrays. The cards are parsed as RocCard objects and the
			// priorities as plain ints.
			PickupCardList = MsgPackHelper.ParseArrayList<RocCard>(obj[3] as object[]);
			CardViewPriority = MsgPackHelper.ParseToPrimitiveArray<int>(obj[4] as object[]);
			NowChallengeNum = Convert.ToInt32(obj[5]);
			MaxChallengeNum = Convert.ToInt32(obj[6]);
		}

		// -------------------------------------------------------------------------

		public void SendChangeEvent() {
			// With no subscribers the event field is null, so it is invoked only when someone is
			// listening.
			if (DidChangeEvent != null) {
				DidChangeEvent(this);
			}
		}

		/// <summary>
		/// Replaces the pickup cards and priorities with those from a pickup response and restarts
		/// the challenge count. ClassCode, ArousalCount and Ranking stay unchanged. Listeners are
		/// notified afterwards, so they see the updated values.
		/// </summary>
		public void UpdateFrom(RocAbExpPickupCard ro)
		{
			this.PickupCardList = ro.CardList;
			this.NowChallengeNum = 1;
			// The maximum equals the number of cards, so 3 pickup cards give NowChallengeNum 1 and
			// MaxChallengeNum 3.
			this.MaxChallengeNum = ro.CardList.Length;
			this.CardViewPriority = ro.CardViewPriority;
			SendChangeEvent();
		}

	}


	/// <summary>
	/// Parses the pickup-card response: a class code, the card list, the display priorities, the YP
	/// spent and the remaining special coaching tickets, read from positions 0 to 4. UpdateFrom
	/// reads its CardList and CardViewPriority.
	/// </summary>
	public class RocAbExpPickupCard: IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }

		/// <summary>
		/// ピックアップカードリスト
		/// </summary>
		public RocCard[] CardList { get; protected set; }
		
		/// <summary>
		/// カードリスト表示優先度
		/// </summary>
		public int[] CardViewPriority { get; protected set; }
		
		/// <summary>
		///  消費YP
		/// </summary>
		public int Yp { get; protected set; }
		
		/// <summary>
		/// 特殊練習券の残りの枚数
		/// </summary>
		public int SpecialCoachingTicketCount { get; protected set; }
		
		// -------------------------------------------------------------------------
		// implements IMsgPackable
		
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			ClassCode = Convert.ToInt32(obj[0]);
			// Position 1 holds a nested array of cards and position 2 holds the priority ints.
			this.CardList = MsgPackHelper.ParseArrayList<RocCard>(obj[1] as object[]);
			this.CardViewPriority = MsgPackHelper.ParseToPrimitiveArray<int>(obj[2] as object[]);
			Yp = Convert.ToInt32(obj[3]);
			SpecialCoachingTicketCount = Convert.ToInt32(obj[4]);
		}
	}

	/// <summary>
	/// Parses one ranking entry from eleven positional values. For IRocRankBonusList it reports
	/// Rank as Ranking and Score as RankingPoint.
	/// </summary>
	public class RocAbExpRankingInfo : IMsgPack, IRocRankBonusList
	{

		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public int PlayerId { get; protected set; }
		
		/// <summary>
		/// ランキングポイント
		/// </summary>
		public int RankingPoint { get; protected set; }
		
		/// <summary>
		/// ランキング
		/// </summary>
		public int Ranking { get; protected set; }
		
		/// <summary>
		/// オーナー名
		/// </summary>
		public string OwnerName { get; protected set; }
		
		/// <summary>
		/// チーム名
		/// </summary>
		public string TeamName { get; protected set; }
		
		/// <summary>
		/// リーダーカードID
		/// </summary>
		public ulong LeaderCardId { get; protected set; }
		
		/// <summary>
		/// 能力開発回数
		/// </summary>
		public int AbExpCount { get; protected set; }
		
		/// <summary>
		/// オーナークラス
		/// </summary>
		public int OwnerClass { get; protected set; }
		
		/// <summary>
		/// レベル
		/// </summary>
		public int Level { get; protected set; }
		
		/// <summary>
		/// ペナントリーグレベル
		/// </summary>
		public int PennantLeagueLevel { get; protected set; }

		// -------------------------------------------------------------------------
		// implements IMsgPackable
		
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			ClassCode = Convert.ToInt32(obj[0]);
			PlayerId = Convert.ToInt32(obj[1]);
			RankingPoint = Convert.ToInt32(obj[2]);
			Ranking = Convert.ToInt32(obj[3]);
			// Names arrive as UTF-8 byte arrays and are decoded here.
			OwnerName = System.Text.Encoding.UTF8.GetString(obj[4] as byte[]);
			TeamName = System.Text.Encoding.UTF8.GetString(obj[5] as byte[]);
			// The leader card id is read as an unsigned 64-bit value, unlike the int fields around
			// it.
			LeaderCardId = Convert.ToUInt64(obj[6]);
			AbExpCount = Convert.ToInt32(obj[7]);
			OwnerClass = Convert.ToInt32(obj[8]);
			Level = Convert.ToInt32(obj[9]);
			PennantLeagueLevel = Convert.ToInt32(obj[10]);
		}
		
		/// <summary>
		/// Rank and Score expose this entry through IRocRankBonusList. Here Score is the ranking
		/// point total, while in RocAbExpInfo it is the arousal count.
		/// </summary>
		public int Rank { 
			get {return Ranking;} 
		}
		
		public int Score { 
			get {return RankingPoint;} 
		}
	}

	/// <summary>
	/// Parses one page of ranking results: a class code, the entries, the total page count and the
	/// current page number.
	/// </summary>
	public class RocAbExpRankingInfoList : IMsgPack
	{

		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		
		/// <summary>
		/// データ
		/// </summary>
		public RocAbExpRankingInfo[] AbExpRankingInfoList { get; protected set; }
		
		/// <summary>
		/// 総ページ数
		/// </summary>
		public int TotalNumPage { get; protected set; }
		
		/// <summary>
		/// 現在のページ番号
		/// </summary>
		public int NumPage { get; protected set; }
		
		// -------------------------------------------------------------------------
		// implements IMsgPackable
		
		public void Parse(object[] obj) {
			if (obj == null) {
				throw new ArgumentNullException();
			}
			ClassCode = Convert.ToInt32(obj[0]);
			// Each element of the nested array at position 1 is parsed as a RocAbExpRankingInfo.
			AbExpRankingInfoList = MsgPackHelper.ParseArrayList<RocAbExpRankingInfo>(obj[1] as object[]);
			TotalNumPage = Convert.ToInt32(obj[2]);
			NumPage = Convert.ToInt32(obj[3]);
		}
	}



}
