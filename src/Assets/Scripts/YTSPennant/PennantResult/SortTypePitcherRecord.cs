namespace PELDETRO.PennantResult
{
	/// <summary>投手成績ソート種別定義</summary>
	public enum SortTypePitcherRecord
	{
		/// <summary>
		/// Values are implicit from PitcherType 0 to WHIP 18, so inserting a member shifts every
		/// later sort key.
		/// </summary>
		PitcherType,	// 投手分類
		Rarity,			// レアリティ
		CardLevel,		// カードレベル
		GamesPlayed,	// 試合
		EarnedRunAverage,    // 防御率
		Wins,           // 勝利
		Losses,         // 敗戦
		CompleteGames,  // 完投
		Shutouts,       // 完封
		InningsPitched, // 投球回
		Runs,           // 失点
		EarnedRuns,     // 自責点
		HomeRuns,       // 被本塁打
		BbHbp,          // 四死球
		Strikeouts,     // 奪三振
		Hold,           // ホールド
		Saves,          // セーブ
		QualityStart,   // QS
		WHIP,           // WHIP
	}
}
