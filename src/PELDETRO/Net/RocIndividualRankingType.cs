namespace PELDETRO.Net
{
	/// <summary>
	/// 個人タイトルの種類(RocPennantIndividualRanking の並び : 打者 BattingAverage～Hits、投手 EarnedRunAverage～Saves)
	/// </summary>
	public enum RocIndividualRankingType
	{
		/// <summary>
		/// The order follows RocPennantIndividualRanking and values are implicit. Inserting a
		/// member shifts every later value.
		/// </summary>
		BattingAverage = 0,		// 打率
		Homeruns,				// 本塁打
		RunsBatted,				// 打点
		StolenBases,			// 盗塁
		Hits,					// 安打
		EarnedRunAverage,		// 防御率
		Wins,					// 勝利
		Strikeouts,				// 奪三振
		Hold,					// ホールド
		Saves,					// セーブ
	}

	/// <summary>
	/// ペナントの順位
	/// </summary>
	public enum RocPennantOrderLabel
	{
		/// <summary>
		/// Numbering starts at 1, so there is no zero member for an unranked state.
		/// </summary>
		First = 1,
		Second = 2,
		Third = 3,
	}
}
