// 画面・同期で使う種別

/// <summary>スコアボードを開いた画面の種別</summary>
public enum ScoreBoardType
{
	Normal,
	/// <summary>
	/// Shares Normal's value, so Pennant compares equal to Normal and cannot be told apart from it.
	/// </summary>
	Pennant = Normal,	// ペナントの試合(結果表示は通常の試合と同じ)
	Mission,
	Raid,
	OwnerVersus,
}

/// <summary>スコアボードの表示タブ</summary>
public enum ScoreBoardMode
{
	Result,
	PlayByPlay,
	FielderScore,
	PitcherScore,
}

/// <summary>変更できるプレイヤー情報(並び順は設定画面の行の順)</summary>
public enum EditPlayerInfoType
{
	Home,
	TeamName,
	OwnerName,
	FunTeam,
}

/// <summary>アイコンのお知らせ(GeneralNotification のビット)</summary>
public enum IconNoticeKind
{
	/// <summary>
	/// Single-bit values meant to be combined; e.g. Daily | QuestClear is 0x05.
	/// </summary>
	Daily = 0x01,
	Event = 0x02,
	QuestClear = 0x04,
	QuestAlert = 0x08,
}

/// <summary>プレイヤー同期イベントの種別(RocPlayerSync の更新項目)</summary>
public enum EventSyncType
{
	/// <summary>
	/// Numbering starts at 1 and each later member counts up by one, so SE_YP is 2 and
	/// SE_SPECIAL_COACHING_TICKET is 27; inserting a member shifts every value after it.
	/// </summary>
	SE_YC = 1,
	SE_YP,
	SE_SP,
	SE_EP,
	SE_ACTION_POINT,
	SE_GAME_POINT,
	SE_OWNER_VS_POINT,
	SE_MAX_CARD,
	SE_MAX_PUT_CARD,
	SE_CARD_COUNT,
	SE_RESUME_CARD_ID_LIST,
	SE_RESUME_TOURNAMENT_LIST,
	SE_RESUME_CHALLENGE_CARD_LIST,
	SE_GOLDTKT,
	SE_SILVERTKT,
	SE_GACHA_TICKET1,
	SE_GACHA_TICKET2,
	SE_GACHA_TICKET3,
	SE_GACHA_TICKET4,
	SE_GACHA_TICKET5,
	SE_GACHA_TICKET6,
	SE_GACHA_TICKET7,
	SE_GACHA_TICKET8,
	SE_GACHA_TICKET9,
	SE_GACHA_TICKET10,
	SE_GACHA_TICKET11,
	SE_SPECIAL_COACHING_TICKET,
}

namespace PELDETRO
{
	/// <summary>打席(PlayerCard.BattingSide、マスタの batter_box)</summary>
	public enum BattingSide
	{
		/// <summary>
		/// Explicit values, so reordering the members keeps 0, 1 and 2 attached to the same names.
		/// </summary>
		Right = 0,
		Left = 1,
		Both = 2,
	}

	/// <summary>アイテムのテンプレートID(マスタ item_use の ID)</summary>
	public enum ItemID
	{
		/// <summary>スタミナドリンク(行動力全回復)</summary>
		ACTION_RECOVERY_M = 10,
		/// <summary>試合ドリンク(試合ポイント全回復)</summary>
		GP_RECOVERY_M = 11,
		/// <summary>ミッション用行動力回復</summary>
		ACTION_RECOVERY_1 = 30,
		/// <summary>ミッション再挑戦</summary>
		REMATCH_M = 31,
	}
}
