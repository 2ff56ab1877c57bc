using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// ROC API:140 res MVPの受信のデータ
	/// </summary>
	public class RocPennantMvp : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// MVPリスト
		/// </summary>
		public RocMvp[] PennantMvplist { get; protected set; }

		/// <summary>
		/// Until Parse runs, every number is 0 and every array and string is null. The setters are
		/// protected, so outside subclasses only Parse fills them.
		/// </summary>
		public RocPennantMvp ()
		{
		}

		/// <summary>
		/// Reads a positional array: index 0 is the class code and index 1 is the nested MVP rows,
		/// each parsed as a RocMvp. A shorter array throws IndexOutOfRangeException part-way, so
		/// fields assigned before the failure keep their new values and later ones keep their old
		/// values.
		/// </summary>
		public void Parse(object[] obj)
		{
			// The null check covers only the outer array. A null element inside it reaches
			// Convert.ToInt32, which returns 0 for null instead of throwing.
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			// If element 1 is not an object array, 'as' gives null and that null is passed to the
			// helper; no cast exception is raised here.
			PennantMvplist = MsgPackHelper.ParseArrayList<RocMvp>( obj[1] as object[] );
		}
	}

	/// <summary>
	/// ROC API:140 res MVPの受信のデータ
	/// </summary>
	public class RocMvp : IMsgPack
	{
		/// <summary>
		/// 日付（YYYYMMDD）
		/// </summary>
		public int Daily { get; protected set; }
		/// <summary>
		/// リーグ（AL：1 ／ NL：2）
		/// </summary>
		public int League { get; protected set; }
		/// <summary>
		/// NPC判別（NPC：-1 ／ 人間：0）
		/// </summary>
		public int NpcFlag {get; protected set;}
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public int PlayerId { get; protected set; }
		/// <summary>
		/// キャプテンカードID
		/// </summary>
		public ulong CardId { get; protected set; }
		/// <summary>
		/// キャプテンカードレベル
		/// </summary>
		public int CardLevel { get; protected set; }
		/// <summary>
		/// フラグ
		/// </summary>
		public int Flag { get; protected set; }
		/// <summary>
		/// 数値　Value00
		/// </summary>
		public int Value00 { get; protected set; }
		/// <summary>
		/// 数値　Value01
		/// </summary>
		public int Value01 { get; protected set; }
		/// <summary>
		/// 数値　Value02
		/// </summary>
		public int Value02 { get; protected set; }
		/// <summary>
		/// 数値　Value03
		/// </summary>
		public int Value03 { get; protected set; }
		/// <summary>
		/// 数値　Value04
		/// </summary>
		public int Value04 { get; protected set; }

		public RocMvp ()
		{
		}

		/// <summary>
		/// Twelve fields are read by position, and the index is the wire contract. Inserting a
		/// field in the middle shifts every later value onto the wrong property without any
		/// exception, because most targets are plain ints.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			// Daily is an eight-digit number, well inside Int32 range. Convert still throws
			// OverflowException for any value outside that range.
			Daily = Convert.ToInt32( obj[0] );
			League = Convert.ToInt32( obj[1] );
			NpcFlag = Convert.ToInt32( obj[2] );
			PlayerId = Convert.ToInt32( obj[3] );
			// The card ID goes through ToUInt64, so a negative number on the wire throws
			// OverflowException instead of wrapping to a large unsigned value.
			CardId = Convert.ToUInt64( obj[4] );
			CardLevel = Convert.ToInt32( obj[5] );
			Flag = Convert.ToInt32( obj[6] );
			Value00 = Convert.ToInt32( obj[7] );
			Value01 = Convert.ToInt32( obj[8] );
			Value02 = Convert.ToInt32( obj[9] );
			Value03 = Convert.ToInt32( obj[10] );
			Value04 = Convert.ToInt32( obj[11] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_NOCHECK_LIST res 簡易オートバトルロード
	/// </summary>
	public class RocPennantNocheckList : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// ペナントレースID
		/// </summary>
		public int PennantId { get; protected set; }
		/// <summary>
		/// 自チームの前日の成績
		/// </summary>
		public string MyteamRecordBefore { get; protected set; }
		/// <summary>
		/// 自チームの前日の順位
		/// </summary>
		public int MyteamRankBefore { get; protected set; }
		/// <summary>
		/// 自チームの前日のゲーム差
		/// </summary>
		public int MyteamGamesBehind { get; protected set; }
		/// <summary>
		/// 簡易オートバトルの簡易イベント
		/// </summary>
		public RocPennantNocheckEvent[] NocheckEvent { get; protected set; }
		/// <summary>
		/// 簡易オートバトルの簡易試合
		/// </summary>
		public RocPennantNocheckGame[] NocheckGame { get; protected set; }

		public RocPennantNocheckList ()
		{
		}

		/// <summary>
		/// Seven fields: scalars at 0 to 4, then two nested lists at 5 and 6. Order matters as in
		/// the other Parse methods.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			PennantId = Convert.ToInt32( obj[1] );
			// Strings arrive as raw bytes and are decoded as UTF-8. If the element is not a byte
			// array (for example nil or an already-decoded string), 'as' yields null and GetString
			// throws ArgumentNullException, failing the whole parse.
			MyteamRecordBefore = System.Text.Encoding.UTF8.GetString( obj[2] as byte[] );
			MyteamRankBefore = Convert.ToInt32( obj[3] );
			MyteamGamesBehind = Convert.ToInt32( obj[4] );
			// The event and game lists are separate arrays, and each element is parsed by its own
			// class's Parse. An index here does not pair one event with one game.
			NocheckEvent = MsgPackHelper.ParseArrayList<RocPennantNocheckEvent>( obj[5] as object[] );
			NocheckGame = MsgPackHelper.ParseArrayList<RocPennantNocheckGame>( obj[6] as object[] );
		}
	}

	/// <summary>
	/// 簡易オートバトルの簡易イベント
	/// </summary>
	public class RocPennantNocheckEvent : IMsgPack
	{
		/// <summary>
		/// イベント番号
		/// </summary>
		public int EventNum { get; protected set; }
		/// <summary>
		/// パラメータ1
		/// </summary>
		public int Param0 { get; protected set; }
		/// <summary>
		/// NPC判別
		/// </summary>
		public int NpcFlag { get; protected set; }
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public int PlayerId { get; protected set; }
		/// <summary>
		/// 自ランキング
		/// </summary>
		public int MyRank { get; protected set; }

		public RocPennantNocheckEvent ()
		{
		}

		/// <summary>
		/// Five fields in fixed order. NpcFlag and PlayerId are read together and only identify a
		/// team as a pair.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			EventNum = Convert.ToInt32( obj[0] );
			Param0 = Convert.ToInt32( obj[1] );
			NpcFlag = Convert.ToInt32( obj[2] );
			PlayerId = Convert.ToInt32( obj[3] );
			MyRank = Convert.ToInt32( obj[4] );
		}
	}

	/// <summary>
	/// 簡易オートバトルの簡易試合
	/// </summary>
	public class RocPennantNocheckGame : IMsgPack
	{
		/// <summary>
		/// 試合番号
		/// </summary>
		public int GameNum { get; protected set; }
		/// <summary>
		/// 先攻NPCフラグ
		/// </summary>
		public int FastNpcFlag { get; protected set; }
		/// <summary>
		/// 先攻プレイヤーID
		/// </summary>
		public int FastPlayerId { get; protected set; }
		/// <summary>
		/// 後攻NPCフラグ
		/// </summary>
		public int LastNpcFlag { get; protected set; }
		/// <summary>
		/// 後攻プレイヤーID
		/// </summary>
		public int LastPlayerId { get; protected set; }
		/// <summary>
		/// 先攻オーダー評価
		/// </summary>
		public int FastScore { get; protected set; }
		/// <summary>
		/// 後攻オーダー評価
		/// </summary>
		public int LastScore { get; protected set; }
		/// <summary>
		/// 先攻役職ボーナス
		/// </summary>
		public int FastYp { get; protected set; }
		/// <summary>
		/// 後攻役職ボーナス
		/// </summary>
		public int LastYp { get; protected set; }
		/// <summary>
		/// 先攻キャプテンID
		/// </summary>
		public ulong FastCaptainId { get; protected set; }
		/// <summary>
		/// 後攻キャプテンID
		/// </summary>
		public ulong LastCaptainId { get; protected set; }
		/// <summary>
		/// 先攻試合前の成績
		/// </summary>
		public string FastRecord { get; protected set; }
		/// <summary>
		/// 後攻試合前の成績
		/// </summary>
		public string LastRecord { get; protected set; }
		/// <summary>
		/// 先攻試合前順位
		/// </summary>
		public int FastRankingBefore { get; protected set; }
		/// <summary>
		/// 後攻試合前順位
		/// </summary>
		public int LastRankingBefore { get; protected set; }
		/// <summary>
		/// 先攻試合後順位
		/// </summary>
		public int FastRankingAfter { get; protected set; }
		/// <summary>
		/// 後攻試合後順位
		/// </summary>
		public int LastRankingAfter { get; protected set; }
		/// <summary>
		/// 先攻試合後GB
		/// </summary>
		public int FastGbAfter { get; protected set; }
		/// <summary>
		/// 後攻試合後GB
		/// </summary>
		public int LastGbAfter { get; protected set; }

		public RocPennantNocheckGame ()
		{
		}

		/// <summary>
		/// Nineteen fields. After GameNum they come in first-batting / second-batting pairs.
		/// Swapping the two indices of a pair silently swaps the sides, because both targets have
		/// the same type.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			GameNum = Convert.ToInt32( obj[0] );
			// Each side is identified by its NPC flag plus player ID. The ID alone is read
			// separately, so callers need both to tell teams apart.
			FastNpcFlag = Convert.ToInt32( obj[1] );
			FastPlayerId = Convert.ToInt32( obj[2] );
			LastNpcFlag = Convert.ToInt32( obj[3] );
			LastPlayerId = Convert.ToInt32( obj[4] );
			FastScore = Convert.ToInt32( obj[5] );
			LastScore = Convert.ToInt32( obj[6] );
			FastYp = Convert.ToInt32( obj[7] );
			LastYp = Convert.ToInt32( obj[8] );
			// Captain IDs are unsigned 64-bit, like the card IDs elsewhere. A negative value
			// throws OverflowException.
			FastCaptainId = Convert.ToUInt64( obj[9] );
			LastCaptainId = Convert.ToUInt64( obj[10] );
			// Both pre-game records are decoded from bytes. A missing or non-byte element throws
			// here, before any ranking field after index 12 is set.
			FastRecord = System.Text.Encoding.UTF8.GetString( obj[11] as byte[] );
			LastRecord = System.Text.Encoding.UTF8.GetString( obj[12] as byte[] );
			FastRankingBefore = Convert.ToInt32( obj[13] );
			LastRankingBefore = Convert.ToInt32( obj[14] );
			FastRankingAfter = Convert.ToInt32( obj[15] );
			LastRankingAfter = Convert.ToInt32( obj[16] );
			FastGbAfter = Convert.ToInt32( obj[17] );
			LastGbAfter = Convert.ToInt32( obj[18] );
		}
	}

	/// <summary>
	/// ROC API :　PENNANT_PLAYER_RECORD 野手・投手成績
	/// </summary>
	public class RocPennantPlayerRecord : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// 野手成績リスト
		/// </summary>
		public RocFielderRecord[] FielderRecord { get; protected set; }
		/// <summary>
		/// 投手成績リスト
		/// </summary>
		public RocPitcherRecord[] PitcherRecord { get; protected set; }

		public RocPennantPlayerRecord ()
		{
		}

		/// <summary>
		/// Index 0 is the class code, index 1 the fielder rows and index 2 the pitcher rows.
		/// Fielder and pitcher lists are independent and need not have equal lengths.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			this.FielderRecord =  MsgPackHelper.ParseArrayList<RocFielderRecord>( obj[1] as object[] );
			this.PitcherRecord = MsgPackHelper.ParseArrayList<RocPitcherRecord>( obj[2] as object[] );
		}
	}

	/// <summary>
	/// 野手成績リスト
	/// </summary>
	public class RocFielderRecord : IMsgPack
	{
		/// <summary>
		/// カードID
		/// </summary>
		public ulong CardId { get; protected set; }
		/// <summary>
		/// カードレベル
		/// </summary>
		public int CardLevel { get; protected set; }
		/// <summary>
		/// 試合数
		/// </summary>
		public int GamesPlayed { get; protected set; }
		/// <summary>
		/// 打席(x1000)
		/// </summary>
		public int AtBats { get; protected set; }
		/// <summary>
		/// 打率
		/// </summary>
		public int BattingAverage { get; protected set; }
		/// <summary>
		/// 本塁打
		/// </summary>
		public int HomeRuns { get; protected set; }
		/// <summary>
		/// 打点
		/// </summary>
		public int RunsBattedIn { get; protected set; }
		/// <summary>
		/// 安打
		/// </summary>
		public int Hits { get; protected set; }
		/// <summary>
		/// 二塁打
		/// </summary>
		public int Doubles { get; protected set; }
		/// <summary>
		/// 三塁打
		/// </summary>
		public int Triples { get; protected set; }
		/// <summary>
		/// 盗塁
		/// </summary>
		public int StolenBases { get; protected set; }
		/// <summary>
		/// 四死球
		/// </summary>
		public int BbHbp { get; protected set; }
		/// <summary>
		/// 三振
		/// </summary>
		public int Strikeouts { get; protected set; }
		/// <summary>
		/// 得点
		/// </summary>
		public int RunsScored { get; protected set; }
		/// <summary>
		/// 犠飛
		/// </summary>
		public int SacrificeFlies { get; protected set; }
		/// <summary>
		/// 犠打
		/// </summary>
		public int SacrificeHits { get; protected set; }
		/// <summary>
		/// 刺殺
		/// </summary>
		public int Putouts { get; protected set; }
		/// <summary>
		/// 補殺
		/// </summary>
		public int Assists { get; protected set; }
		/// <summary>
		/// 失策
		/// </summary>
		public int Errors { get; protected set; }
		/// <summary>
		/// 盗塁死
		/// </summary>
		public int OutStolenBases { get; protected set; }
		/// <summary>
		/// 牽制死
		/// </summary>
		public int CaughtStealing { get; protected set; }
		/// <summary>
		/// 得点圏打率
		/// </summary>
		public int RispBa { get; protected set; }
		/// <summary>
		/// 出塁率
		/// </summary>
		public int Obp { get; protected set; }
		/// <summary>
		/// 守備率(守備機会がない場合は「-」表記)
		/// </summary>
		public int FieldingPercentage { get; protected set; }
		/// <summary>
		/// 盗塁失敗
		/// </summary>
		public int FailSteal { get; protected set; }
		/// <summary>
		/// 併殺打
		/// </summary>
		public int DoublePlay { get; protected set; }
		/// <summary>
		/// OPS
		/// </summary>
		public int Ops { get; protected set; }
		/// <summary>
		/// 長打率
		/// </summary>
		public int Slg { get; protected set; }

		public RocFielderRecord ()
		{
		}

		/// <summary>
		/// Twenty-eight fields by position. Several rate stats (average, OBP, OPS, slugging, RISP)
		/// travel as integers, so any scaling the server applies is kept as sent and nothing here
		/// divides it.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			CardId = Convert.ToUInt64( obj[0] );
			CardLevel = Convert.ToInt32( obj[1] );
			GamesPlayed = Convert.ToInt32( obj[2] );
			// The value is stored exactly as received. Any display of the scaled form is left to
			// callers.
			AtBats = Convert.ToInt32( obj[3] );
			BattingAverage = Convert.ToInt32( obj[4] );
			HomeRuns = Convert.ToInt32( obj[5] );
			RunsBattedIn = Convert.ToInt32( obj[6] );
			Hits = Convert.ToInt32( obj[7] );
			Doubles = Convert.ToInt32( obj[8] );
			Triples = Convert.ToInt32( obj[9] );
			StolenBases = Convert.ToInt32( obj[10] );
			BbHbp = Convert.ToInt32( obj[11] );
			Strikeouts = Convert.ToInt32( obj[12] );
			RunsScored = Convert.ToInt32( obj[13] );
			SacrificeFlies = Convert.ToInt32( obj[14] );
			SacrificeHits = Convert.ToInt32( obj[15] );
			Putouts = Convert.ToInt32( obj[16] );
			Assists = Convert.ToInt32( obj[17] );
			Errors = Convert.ToInt32( obj[18] );
			OutStolenBases = Convert.ToInt32( obj[19] );
			CaughtStealing = Convert.ToInt32( obj[20] );
			RispBa = Convert.ToInt32( obj[21] );
			Obp = Convert.ToInt32( obj[22] );
			// This is always a number here. Showing "-" when there were no fielding chances must
			// be decided by the caller from the raw value.
			FieldingPercentage = Convert.ToInt32( obj[23] );
			FailSteal = Convert.ToInt32( obj[24] );
			DoublePlay = Convert.ToInt32( obj[25] );
			Ops = Convert.ToInt32( obj[26] );
			Slg = Convert.ToInt32( obj[27] );
		}
	}

	/// <summary>
	/// 投手成績リスト
	/// </summary>
	public class RocPitcherRecord : IMsgPack
	{
		/// <summary>
		/// カードID
		/// </summary>
		public ulong CardId { get; protected set; }
		/// <summary>
		/// カードレベル
		/// </summary>
		public int CardLevel { get; protected set; }
		/// <summary>
		/// 登板数
		/// </summary>
		public int GamesPlayed { get; protected set; }
		/// <summary>
		/// 防御率
		/// </summary>
		public int EarnedRunAverage { get; protected set; }
		/// <summary>
		/// 勝利
		/// </summary>
		public int Wins { get; protected set; }
		/// <summary>
		/// 敗北
		/// </summary>
		public int Losses { get; protected set; }
		/// <summary>
		/// 完投
		/// </summary>
		public int CompleteGames { get; protected set; }
		/// <summary>
		/// 完封
		/// </summary>
		public int Shutouts { get; protected set; }
		/// <summary>
		/// 投球回数(x1000)
		/// </summary>
		public int InningsPitched { get; protected set; }
		/// <summary>
		/// 失点
		/// </summary>
		public int Runs { get; protected set; }
		/// <summary>
		/// 自責点
		/// </summary>
		public int EarnedRuns { get; protected set; }
		/// <summary>
		/// 被本塁打
		/// </summary>
		public int HomeRuns { get; protected set; }
		/// <summary>
		/// 与四死球
		/// </summary>
		public int BbHbp { get; protected set; }
		/// <summary>
		/// 奪三振
		/// </summary>
		public int Strikeouts { get; protected set; }
		/// <summary>
		/// HOLD
		/// </summary>
		public int Hold { get; protected set; }
		/// <summary>
		/// セーブ(試合で使った場合は表示(0))
		/// </summary>
		public int Saves { get; protected set; }
		/// <summary>
		/// 被出塁率
		/// </summary>
		public int Whip { get; protected set; }
		/// <summary>
		/// QS
		/// </summary>
		public int Qs { get; protected set; }

		public RocPitcherRecord ()
		{
		}

		/// <summary>
		/// Eighteen fields by position. ERA and WHIP are integers here, so any fixed-point scale is
		/// passed through unchanged.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			CardId = Convert.ToUInt64( obj[0] );
			CardLevel = Convert.ToInt32( obj[1] );
			GamesPlayed = Convert.ToInt32( obj[2] );
			EarnedRunAverage = Convert.ToInt32( obj[3] );
			Wins = Convert.ToInt32( obj[4] );
			Losses = Convert.ToInt32( obj[5] );
			CompleteGames = Convert.ToInt32( obj[6] );
			Shutouts = Convert.ToInt32( obj[7] );
			// With the x1000 scale named in the field comment, a stored 7000 would read as 7
			// innings. This class does not convert it.
			InningsPitched = Convert.ToInt32( obj[8] );
			Runs = Convert.ToInt32( obj[9] );
			EarnedRuns = Convert.ToInt32( obj[10] );
			HomeRuns = Convert.ToInt32( obj[11] );
			BbHbp = Convert.ToInt32( obj[12] );
			Strikeouts = Convert.ToInt32( obj[13] );
			Hold = Convert.ToInt32( obj[14] );
			Saves = Convert.ToInt32( obj[15] );
			Whip = Convert.ToInt32( obj[16] );
			Qs = Convert.ToInt32( obj[17] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_SYNC res ペナントプレイヤー情報を返す
	/// </summary>
	public class RocPennantPlayerSync : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// マイチームペナント順位
		/// </summary>
		public int PennantRanking { get; protected set; }
		/// <summary>
		/// マイチーム勝率
		/// </summary>
		public int PennantWinningPercentage { get; protected set; }
		/// <summary>
		/// 試合数
		/// </summary>
		public int PennantGamesPlayed { get; protected set; }
		/// <summary>
		/// 勝数
		/// </summary>
		public int PennantWins { get; protected set; }
		/// <summary>
		/// 敗数
		/// </summary>
		public int PennantLosses { get; protected set; }
		/// <summary>
		/// 前日、ペナントイベントの所属リーグ AL(1)／NL(2)
		/// </summary>
		public int PennantLeagueNum { get; protected set; }
		/// <summary>
		/// 前日、ペナントイベントの順位
		/// </summary>
		public int PennantClass { get; protected set; }
		/// <summary>
		/// 前日、マイチームのペナントイベント番号
		/// </summary>
		public int EventNum { get; protected set; }
		/// <summary>
		/// 前日、マイチームのペナント連盟レベル
		/// </summary>
		public int PennantLeagueLevel { get; protected set; }

		public RocPennantPlayerSync ()
		{
		}

		/// <summary>
		/// Ten scalar fields, no nested lists. The league number, class, event number and league
		/// level at 6 to 9 describe the previous day, not the current standing.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			PennantRanking = Convert.ToInt32( obj[1] );
			// The winning percentage is an integer, so a fractional rate arrives pre-scaled. It is
			// not recomputed from wins and losses here.
			PennantWinningPercentage = Convert.ToInt32( obj[2] );
			PennantGamesPlayed = Convert.ToInt32( obj[3] );
			PennantWins = Convert.ToInt32( obj[4] );
			PennantLosses = Convert.ToInt32( obj[5] );
			PennantLeagueNum = Convert.ToInt32( obj[6] );
			PennantClass = Convert.ToInt32( obj[7] );
			EventNum = Convert.ToInt32( obj[8] );
			PennantLeagueLevel = Convert.ToInt32( obj[9] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_PLAYERS_COLLECTION 歴代選手情報取得
	/// </summary>
	public class RocPennantPlayersCollection : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// プレイヤーリスト
		/// </summary>
		public AwardPlayers[] Players { get; protected set; }

		public RocPennantPlayersCollection ()
		{
		}

		/// <summary>
		/// Index 0 is the class code and index 1 the list of past players, each parsed as an
		/// AwardPlayers row.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			Players = MsgPackHelper.ParseArrayList<AwardPlayers>( obj[1] as object[] );
		}
	}

	/// <summary>
	/// プレイヤーリスト
	/// </summary>
	public class AwardPlayers : IMsgPack
	{
		/// <summary>
		/// シーズン番号
		/// </summary>
		public int SeasonNum { get; protected set; }
		/// <summary>
		/// カードID
		/// </summary>
		public ulong CardId { get; protected set; }
		/// <summary>
		/// 数値　Value00
		/// </summary>
		public int Value00 { get; protected set; }
		/// <summary>
		/// 数値　Value01
		/// </summary>
		public int Value01 { get; protected set; }
		/// <summary>
		/// 数値　Value02
		/// </summary>
		public int Value02 { get; protected set; }
		/// <summary>
		/// 数値　Value03
		/// </summary>
		public int Value03 { get; protected set; }
		/// <summary>
		/// 数値　Value04
		/// </summary>
		public int Value04 { get; protected set; }

		public AwardPlayers ()
		{
		}

		/// <summary>
		/// Seven fields. Value00 to Value04 are kept as opaque integers in wire order. Their
		/// meaning is not decided in this class.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			SeasonNum = Convert.ToInt32( obj[0] );
			CardId = Convert.ToUInt64( obj[1] );
			Value00 = Convert.ToInt32( obj[2] );
			Value01 = Convert.ToInt32( obj[3] );
			Value02 = Convert.ToInt32( obj[4] );
			Value03 = Convert.ToInt32( obj[5] );
			Value04 = Convert.ToInt32( obj[6] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_RANKING res ペナントレースランキング情報を取得
	/// </summary>
	public class RocPennantRankingInfo : IMsgPack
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
		/// ランキング
		/// </summary>
		public int Ranking { get; protected set; }
		/// <summary>
		/// レベル
		/// </summary>
		public int LeagueLevel { get; protected set; }
		/// <summary>
		/// ランキングポイント
		/// </summary>
		public int RankingPoint { get; protected set; }
		/// <summary>
		/// オーナー名
		/// </summary>
		public string OwnerName { get; protected set; }
		/// <summary>
		/// チーム名
		/// </summary>
		public string TeamName { get; protected set; }
		/// <summary>
		/// キャプテンカードID
		/// </summary>
		public ulong LeaderCardId { get; protected set; }
		/// <summary>
		/// AmazingBoostカード枚数
		/// </summary>
		public int AbExpCount { get; protected set; }
		/// <summary>
		/// AmazingStarリーグ
		/// </summary>
		public int League { get; protected set; }

		public RocPennantRankingInfo ()
		{
		}

		/// <summary>
		/// Ten fields by position. The owner and team names at 5 and 6 must be byte arrays, or the
		/// UTF-8 decode throws and the row fails.
		/// </summary>
		public void Parse( object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }

			this.ClassCode = Convert.ToInt32( obj[0] );
			PlayerId = Convert.ToInt32( obj[1] );
			Ranking = Convert.ToInt32( obj[2] );
			LeagueLevel = Convert.ToInt32( obj[3] );
			RankingPoint = Convert.ToInt32( obj[4] );
			OwnerName = System.Text.Encoding.UTF8.GetString( obj[5] as byte[] );
			TeamName = System.Text.Encoding.UTF8.GetString( obj[6] as byte[] );
			// The card ID is unsigned 64-bit. A negative value throws OverflowException.
			LeaderCardId = Convert.ToUInt64( obj[7] );
			AbExpCount = Convert.ToInt32( obj[8] );
			League = Convert.ToInt32( obj[9] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_RANKING res ペナントレースランキング情報を取得リスト
	/// </summary>
	public class RocPennantRankingInfoList : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// ペナントレースランキング情報を取得
		/// </summary>
		public RocPennantRankingInfo[] PennantRankingInfoList { get; protected set; }
		/// <summary>
		/// 全ページ数
		/// </summary>
		public int TotalNumPage { get; protected set; }
		/// <summary>
		/// ユーザーが指定したページ数
		/// </summary>
		public int NumPage { get; protected set; }
		/// <summary>
		/// ページ数とペナントレースランキング取得情報の数が一致しない場合、
		/// またはページ数が超えている場合に値が返る。
		/// </summary>
		public int CalcRanking { get; protected set; }

		public RocPennantRankingInfoList ()
		{
		}

		/// <summary>
		/// The ranking rows come at index 1, before the page counters. The counters are read as
		/// sent and not checked against the row count or each other.
		/// </summary>
		public void Parse( object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }

			this.ClassCode = Convert.ToInt32( obj[0] );
			this.PennantRankingInfoList = MsgPackHelper.ParseArrayList<RocPennantRankingInfo>( obj[1] as object[] );
			this.TotalNumPage = Convert.ToInt32( obj[2] );
			this.NumPage = Convert.ToInt32( obj[3] );
			// CalcRanking is read unconditionally. When the server has nothing to report, the
			// element must still be present, or the index throws.
			this.CalcRanking = Convert.ToInt32( obj[4] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_SCORE_HISTORY res 過去の自分のペナントリーグの成績（マイチーム）
	/// </summary>
	public class RocPennantScoreHistory : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// 戦績データリスト
		/// </summary>
		public ScoreLeagues[] League { get; protected set; }

		public RocPennantScoreHistory ()
		{
		}

		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			League = MsgPackHelper.ParseArrayList<ScoreLeagues>( obj[1] as object[] );
		}
	}

	/// <summary>
	/// 戦績データリスト
	/// </summary>
	public class ScoreLeagues : IMsgPack
	{
		/// <summary>
		/// 試合数
		/// </summary>
		public int GamesPlayed { get; protected set; }
		/// <summary>
		/// 勝利数
		/// </summary>
		public int Wins { get; protected set; }
		/// <summary>
		/// 敗北数
		/// </summary>
		public int Losses { get; protected set; }
		/// <summary>
		/// 勝率
		/// </summary>
		public int WinningPercentage { get; protected set; }
		/// <summary>
		/// 総得点
		/// </summary>
		public int RunsScored { get; protected set; }
		/// <summary>
		/// 総失点
		/// </summary>
		public int RunsAgainst { get; protected set; }
		/// <summary>
		/// 打率
		/// </summary>
		public int BattingAverage { get; protected set; }
		/// <summary>
		/// チーム総本塁打
		/// </summary>
		public int HomeRuns { get; protected set; }
		/// <summary>
		/// チーム総犠牲バント
		/// </summary>
		public int SacrificeHits { get; protected set; }
		/// <summary>
		/// チーム総盗塁数
		/// </summary>
		public int StolenBases { get; protected set; }
		/// <summary>
		/// チーム総失策
		/// </summary>
		public int Errors { get; protected set; }
		/// <summary>
		/// チーム総安打
		/// </summary>
		public int Hits { get; protected set; }
		/// <summary>
		/// 守備率
		/// </summary>
		public int FieldingPercentage { get; protected set; }
		/// <summary>
		/// 防御率
		/// </summary>
		public int EarnedRunAverage { get; protected set; }
		/// <summary>
		/// チーム総奪三振
		/// </summary>
		public int Strikeouts { get; protected set; }

		public ScoreLeagues ()
		{
		}

		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			GamesPlayed = Convert.ToInt32( obj[0] );
			Wins = Convert.ToInt32( obj[1] );
			Losses = Convert.ToInt32( obj[2] );
			WinningPercentage = Convert.ToInt32( obj[3] );
			RunsScored = Convert.ToInt32( obj[4] );
			RunsAgainst = Convert.ToInt32( obj[5] );
			BattingAverage = Convert.ToInt32( obj[6] );
			HomeRuns = Convert.ToInt32( obj[7] );
			SacrificeHits = Convert.ToInt32( obj[8] );
			StolenBases = Convert.ToInt32( obj[9] );
			Errors = Convert.ToInt32( obj[10] );
			Hits = Convert.ToInt32( obj[11] );
			FieldingPercentage = Convert.ToInt32( obj[12] );
			EarnedRunAverage = Convert.ToInt32( obj[13] );
			Strikeouts = Convert.ToInt32( obj[14] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_SEASON_HISTORY res 過去の自分のペナントリーグの成績（シーズン）
	/// </summary>
	public class RocPennantSeasonHistory : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// シーズン結果功罪
		/// </summary>
		public Historys[] History { get; protected set; }

		public RocPennantSeasonHistory ()
		{
		}

		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			History = MsgPackHelper.ParseArrayList<Historys>( obj[1] as object[] );
		}
	}

	/// <summary>
	/// シーズン結果功罪
	/// </summary>
	public class Historys : IMsgPack
	{
		/// <summary>
		/// シーズン番号
		/// </summary>
		public int SeasonNum { get; protected set; }
		/// <summary>
		/// クラス
		/// </summary>
		public int Class { get; protected set; }
		/// <summary>
		/// リーグ戦順位
		/// </summary>
		public int LeagueRank { get; protected set; }
		/// <summary>
		/// インターリーグ順位
		/// </summary>
		public int InterLeagueRank { get; protected set; }
		/// <summary>
		/// コマンドチームズ順位
		/// </summary>
		public int CtRank { get; protected set; }
		/// <summary>
		/// コマンドソルジャーズ順位
		/// </summary>
		public int CsRank { get; protected set; }
		/// <summary>
		/// ペナントレースランキング
		/// </summary>
		public int PennantLeagueLevel { get; protected set; }

		public Historys ()
		{
		}

		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			SeasonNum = Convert.ToInt32( obj[0] );
			Class = Convert.ToInt32( obj[1] );
			LeagueRank = Convert.ToInt32( obj[2] );
			InterLeagueRank = Convert.ToInt32( obj[3] );
			CtRank = Convert.ToInt32( obj[4] );
			CsRank = Convert.ToInt32( obj[5] );
			PennantLeagueLevel = Convert.ToInt32( obj[6] );
		}
	}

	/// <summary>
	/// ROC API : PENNANT_TEAM_LIST 対戦相手の一覧を返す
	/// </summary>
	public class RocPennantTeamList : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// RocPennantEventListで送信したペナントID
		/// </summary>
		public int PennantId { get; protected set; }
		/// <summary>
		/// ペナントレースの開始日から数えた日数（開幕日＝0）
		/// </summary>
		public int DayOffset { get; protected set; }
		/// <summary>
		/// ペナントリーグの対戦相手リスト
		/// </summary>
		public RocPennantTeamInfo[] PennantTeamList { get; protected set; }

		public RocPennantTeamList ()
		{
		}

		/// <summary>
		/// Index 3 holds the opponent list, read after the pennant ID and the day offset. The
		/// offset is counted from opening day, which is 0.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			PennantId = Convert.ToInt32( obj[1] );
			DayOffset = Convert.ToInt32( obj[2] );
			PennantTeamList = MsgPackHelper.ParseArrayList<RocPennantTeamInfo>( obj[3] as object[] );
		}
	}

	/// <summary>
	/// ペナントリーグの対戦相手リスト
	/// </summary>
	public class RocPennantTeamInfo : IMsgPack
	{
		/// <summary>
		/// NPC判別
		/// </summary>
		public int NpcFlag { get; protected set; }
		/// <summary>
		/// プレイヤーID
		/// </summary>
		public int PlayerId { get; protected set; }
		/// <summary>
		/// オーナー名
		/// </summary>
		public string OwnerName { get; protected set; }
		/// <summary>
		/// チーム名
		/// </summary>
		public string TeamName { get; protected set; }
		/// <summary>
		/// チーム略称
		/// </summary>
		public string AbbreviatedTeamName { get; protected set; }
		/// <summary>
		/// ファン感謝Day設定ID
		/// </summary>
		public int FunTeamId { get; protected set; }
		/// <summary>
		/// キャプテンカードID
		/// </summary>
		public ulong LeaderCardId { get; protected set; }
		/// <summary>
		/// AmazingBoost枚数
		/// </summary>
		public int AbExpCount { get; protected set; }
		/// <summary>
		/// ペナントEXリーグレベル(x1000)
		/// </summary>
		public int LeagueLevel { get; protected set; }
		/// <summary>
		/// チームLV
		/// </summary>
		public int TeamLevel {get; protected set; }
		/// <summary>
		/// 直近10試合の勝利数
		/// </summary>
		public int L10Win { get; protected set; }
		/// <summary>
		/// 直近10試合の敗北数
		/// </summary>
		public int L10Lose { get; protected set; }
		/// <summary>
		/// 直近10試合の引き分け数
		/// </summary>
		public int L10Draw { get; protected set; }
		/// <summary>
		/// チーム戦力
		/// </summary>
		public int TeamPower { get; protected set; }
		/// <summary>
		/// 対自チームの勝利数
		/// </summary>
		public int VsWin { get; protected set; }
		/// <summary>
		/// 対自チームの敗北数
		/// </summary>
		public int VsLose { get; protected set; }
		/// <summary>
		/// 対自チームの引き分け数
		/// </summary>
		public int VsDraw { get; protected set; }

		public RocPennantTeamInfo ()
		{
		}

		/// <summary>
		/// Seventeen fields. The three name strings at 2 to 4 are decoded from bytes. The
		/// recent-ten and versus-my-team tallies follow in win, lose, draw order.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			NpcFlag = Convert.ToInt32( obj[0] );
			PlayerId = Convert.ToInt32( obj[1] );
			// Any of the three names being null or not bytes throws ArgumentNullException, so one
			// bad name fails the whole opponent row.
			OwnerName = System.Text.Encoding.UTF8.GetString( obj[2] as byte[] );
			TeamName = System.Text.Encoding.UTF8.GetString( obj[3] as byte[] );
			AbbreviatedTeamName = System.Text.Encoding.UTF8.GetString( obj[4] as byte[] );
			FunTeamId = Convert.ToInt32( obj[5] );
			LeaderCardId = Convert.ToUInt64( obj[6] );
			AbExpCount = Convert.ToInt32( obj[7] );
			LeagueLevel = Convert.ToInt32( obj[8] );
			TeamLevel = Convert.ToInt32( obj[9] );
			L10Win = Convert.ToInt32( obj[10] );
			L10Lose = Convert.ToInt32( obj[11] );
			L10Draw = Convert.ToInt32( obj[12] );
			TeamPower = Convert.ToInt32( obj[13] );
			VsWin = Convert.ToInt32( obj[14] );
			VsLose = Convert.ToInt32( obj[15] );
			VsDraw = Convert.ToInt32( obj[16] );
		}

		/// <summary>
		/// 連盟レベルの文字列を取得する
		/// </summary>
		/// <value>The league level string.</value>
		public string LeagueLevelStr {
			// Zero and negative values show "-", positive values are printed as is. For example, 0
			// gives "-" and 12 gives "12".
			get {
				return LeagueLevel > 0 ? LeagueLevel.ToString() : "-";
			}
		}

		/// <summary>
		/// チームレベルの文字列を取得する
		/// </summary>
		/// <value>The team level string.</value>
		public string TeamLevelStr {
			// Same rule as the league level: a team level of 0 or less displays as "-", so an
			// unset level never shows as "0".
			get {
				return TeamLevel > 0 ? TeamLevel.ToString() : "-";
			}
		}
	}

	/// <summary>
	/// ROC API : UPDATE
	/// </summary>
	public class RocPennantUpdate : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// アップデートフラグ
		/// </summary>
		public int IsUpdate { get; protected set; }

		public RocPennantUpdate ()
		{
		}

		/// <summary>
		/// Two fields. IsUpdate is kept as the raw integer rather than a bool. How callers read it
		/// is up to them.
		/// </summary>
		public void Parse(object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			ClassCode = Convert.ToInt32( obj[0] );
			IsUpdate = Convert.ToInt32( obj[1] );
		}
	}

	/// <summary>
	/// ROC API : PLAYER_AP_INFO
	/// </summary>
	public class RocPlayerApInfo : IMsgPack
	{
		/// <summary>
		/// クラスコード
		/// </summary>
		public int ClassCode { get; protected set; }
		/// <summary>
		/// AP
		/// </summary>
		public int NowAp { get; protected set; }
		/// <summary>
		/// Ap上限
		/// </summary>
		public int MaxAp { get; protected set; }
		/// <summary>
		/// 回復アクション時刻
		/// </summary>
		public long HealingActionTime { get; protected set; }

		public RocPlayerApInfo ()
		{
		}

		/// <summary>
		/// Four fields. The recovery action time is the only 64-bit signed value among them.
		/// </summary>
		public void Parse( object[] obj)
		{
			if (obj == null) { throw new ArgumentNullException(); }
			this.ClassCode = Convert.ToInt32( obj[0] );
			NowAp = Convert.ToInt32( obj[1] );
			MaxAp = Convert.ToInt32( obj[2] );
			// ToInt64 lets a time value beyond Int32 range parse without overflow.
			HealingActionTime = Convert.ToInt64( obj[3] );
		}
	}
}
