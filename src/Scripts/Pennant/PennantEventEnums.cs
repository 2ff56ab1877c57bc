// ペナントのイベント・表彰・試合区分の種別(サーバーの値とローカライズキーの番号に使う)

/// <summary>勝敗</summary>
public enum VOD
{
	Win,
	Lose,
	Draw,
	/// <summary>勝ち(試合一覧はこの名前で読む)</summary>
	Victory = Win,
}

/// <summary>公式戦の区分</summary>
public enum OfficialGame
{
	None,
	Pennant,			// ペナント
	Interleague,		// 交流戦
	ClimaxFirst,		// クライマックス ファーストステージ
	ClimaxFinal,		// クライマックス ファイナルステージ
	ChampionSeries,		// 日本一決定戦
	NotExist,			// 該当なし
}

/// <summary>ペナントイベントの種別(サーバーの event_type)</summary>
public enum PennantEventType
{
	Opening = 1,		// 開幕
	MileStone,			// 節目
	Streak,				// 連勝
	Reach,				// 優勝マジック点灯
	Complete,			// 優勝決定
	Closing,			// 閉幕
	MagicNumber,		// マジックナンバー
	PennantClosing,		// ペナント終了
	PennantStart,		// ペナント開始
	NewRookie,			// 新入社員
	InitialAward,		// 初回の表彰
	PlayoffReach,		// プレイオフ王手
	PlayoffWinReach,	// プレイオフ勝ち抜け王手
	PlayoffLoseReach,	// プレイオフ敗退王手
	PlayoffWin,			// プレイオフ勝ち抜け
	PlayoffLose,		// プレイオフ敗退
	PlayoffClosing,		// プレイオフ終了
}

/// <summary>人事部ボーナスの種別</summary>
public enum PennantAwardType
{
	DayPit = 1,			// 日毎の投手賞
	DayBat,				// 日毎の打者賞
	DayMVP,				// デイリーMVP
	Reach,				// 王手
	RemainingGame,		// 残り試合
	Ranking,			// 順位
	Individual,			// 個人タイトル
	Win,				// 勝ち抜け
	Lose,				// 敗退
	PlayoffWinBonus,	// プレイオフ勝ち抜けボーナス
	PlayoffLoseBonus,	// プレイオフ敗退ボーナス
	RookieBonus,		// 新入社員ボーナス
}

/// <summary>試合一覧で出すイベントウィンドウの種別</summary>
public enum PennantEventWindowType
{
	EventLastGame = 1,		// 前回の試合
	EventMvp,				// MVP
	EventIndivTitle,		// 個人タイトル
	EventAward,				// 表彰
	EventProduction,		// 演出
	EventVivantReport,		// 速報
	EventInitialAward,		// 初回の表彰
	EventPennantPlayoff,	// プレイオフ
}

/// <summary>個人タイトルの種別(RocIndividualRankingType の番号: 打率で表示する首位打者と防御率)</summary>
public enum IndividualAwardType
{
	Hit = 0,	// 首位打者(打率)
	ERA = 5,	// 最優秀防御率
}

/// <summary>試合日(シーズンの何日目か、1から。PennantHelper.GetDayInSeasonFromEventType と同じ数え方)</summary>
public enum GameDay
{
	Day_1 = 1,
	Day_2,
	Day_3,
	Day_4,
	Day_5,
	Day_6,
	Day_7,
}

/// <summary>イベントウィンドウの種別(サーバーの window_type)</summary>
public enum EventWindowType
{
	PackedResult = 1,	// まとめた結果
	DailyMVP,			// デイリーMVP
	EventStart,			// イベント開始
	EventEnd,			// イベント終了
	PennantResult,		// ペナント結果
	EventResult,		// イベント結果
	GainPrize,			// 賞品獲得
	LevelUp,			// リーグレベル上昇
	NextJoinLeague,		// 次期の所属リーグ
}

/// <summary>秘書のコメントの種別(PENNANT_SECRETARY_COMMENT_番号)</summary>
public enum PennantEventCommentType
{
	BundleUnconfirmedResult,
	ViewsCollectively,
	OpenPennant,
	OpenInterleague,
	OpenClimax1st_0,
	OpenClimax1st_1,
	OpenClimax1st_2,
	OpenClimaxFinal_0,
	OpenClimaxFinal_1,
	OpenChampion_0,
	OpenChampion_1,
	DailyMVPAward,
	DailyMVPNotAward,
	ResultPennant_0,
	ResultPennant_1,
	ResultPennant_2,
	ResultPennantRookie_0,
	ResultPennantRookie_1,
	ResultInterleague_0,
	ResultInterleague_1,
	ResultClimax1st_0,
	ResultClimax1st_1,
	ResultClimax1st_2,
	ResultClimax1st_3,
	ResultClimaxFinal_0,
	ResultClimaxFinal_1,
	ResultClimaxFinal_2,
	ResultClimaxFinal_3,
	ResultChampion_0,
	ResultChampion_1,
	ResultChampion_2,
	AwardWinningPennant,
	AwardWinningInterleague,
	AwardWinningClimax,
	AwardWinningChampion,
	NotAwardPennant,
	NotAwardInterleague,
	NotAwardClimax,
	NotAwardChampion,
	Reward,
	NoReward,
	LeagueLevelUp,
	LeagueLevelUpNewbie,
	LeagueLevelUpReturner,
	LeagueLevelUnchanged,
	LeagueLevelDown,
	NextEntryPremier,
	NextEntryNormal,
	NextEntryRookie,
}

namespace PELDETRO.PennantResult
{
	/// <summary>球場(自分から見た本拠地・敵地)</summary>
	public enum Stadium
	{
		Home,
		Away,
	}

	/// <summary>試合日程の球場(ホーム・ビジター)</summary>
	public enum PennantStadium
	{
		Home,
		Away,
	}
}
