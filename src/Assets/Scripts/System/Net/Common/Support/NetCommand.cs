/*
 * Declares the client's network vocabulary: the NetCommand request identifiers, the LevelDefine
 * table of numeric limits, and read-only interfaces that describe the shape of protocol data for
 * cards, gacha lineups, rankings, shop purchases, logins and team conditions. Every type here is
 * an enum or an interface, so nothing runs here; implementers and switch statements elsewhere rely
 * on the exact member names and numbers. NetCommand and LevelDefine give every member an explicit
 * integer, so reordering lines never changes a value. LevelDefine mixes units and repeats values
 * (several members are 9, many are 99999), so Enum.ToString on a shared value may report either
 * name, and a switch cannot list two members that share a value.
 */
namespace PELDETRO.Net {
    /// <summary>
    /// Values run without gaps from 0 to 157, each used once, giving 158 members, so a new command
    /// should take 158 and leave every existing number untouched. Because the numbers are explicit,
    /// moving a line does not change a member's value, but editing a number changes what that
    /// member means to any code that stores or compares it as an int.
    /// </summary>
    public enum NetCommand {
        /// <summary>
        /// As value 0 this is also default(NetCommand), so an uninitialised NetCommand field, or
        /// one left at default by a failed Enum.TryParse, reads as this member rather than as no
        /// command.
        /// </summary>
        REQ_API_DUMMY_LOGIN = 0,
        REQ_API_CREATE_PLAYER = 1,
        REQ_API_GET_PLAYER_SYNC = 2,
        REQ_API_GET_PLAYER_ASYNC = 3,
        REQ_API_TUTORIAL_STEP = 4,
        REQ_API_UPDATE_ABBREVIATED_TEAM_NAME = 5,
        REQ_API_USE_CHEER_POINT = 6,
        REQ_API_UPDATE_PLAYER_INFO = 7,
        REQ_API_UPDATE_BEGINNER_GUIDANCE_FLAG = 8,
        REQ_API_GET_CARD_LIST = 9,
        REQ_API_PROTECT_CARD = 10,
        REQ_API_UNPROTECT_CARD = 11,
        REQ_API_UPDATE_PROTECT = 12,
        REQ_API_SELL_CARD = 13,
        REQ_API_SET_LEADER = 14,
        REQ_API_UPGRADE_CARD_BY_CARD = 15,
        REQ_API_UPGRADE_CARD_BY_COACH = 16,
        REQ_API_LIMIT_UPGRADE_BY_CARD = 17,
        REQ_API_LIMIT_UPGRADE_BY_SV = 18,
        REQ_API_SPECIAL_UPGRADE = 19,
        REQ_API_INHERIT_SKILL = 20,
        REQ_API_UPGRADE_SKILL = 21,
        REQ_API_UPDATE_ORDER = 22,
        REQ_API_GET_MISSION_LIST = 23,
        REQ_API_FORWARD_INNING = 24,
        REQ_API_MISSION_GAME = 25,
        REQ_API_FORWARD_PASSED_GAME = 26,
        REQ_API_GET_MISSION_RAID_INFO = 27,
        REQ_API_GET_ITEM_LIST = 28,
        REQ_API_USE_ITEM = 29,
        REQ_API_GET_SHOP_ITEM_LIST = 30,
        REQ_API_BUY_ITEM = 31,
        REQ_API_GET_GACHA_INFO_LIST = 32,
        REQ_API_DRAW_GACHA_LOTS = 33,
        REQ_API_GET_PRESENT_LIST = 34,
        REQ_API_GAIN_PRESENT_INFO = 35,
        REQ_API_GET_FRIEND_LIST = 36,
        REQ_API_FRIEND_APPLICATION = 37,
        REQ_API_FRIEND_ANSWER = 38,
        REQ_API_FRIEND_DELETES = 39,
        REQ_API_EXEC_SPECIAL_SCOUT = 40,
        REQ_API_ADD_SPECIAL_SCOUT = 41,
        REQ_API_SHARE_SPECIAL_SCOUT = 42,
        REQ_API_CHECK_PENNANT_EVENT = 43,
        REQ_API_CHECK_PENNANT_GAME = 44,
        REQ_API_GET_PENNANT_MVP = 45,
        REQ_API_GET_PENNANT_ID = 46,
        REQ_API_GET_PENNANT_INFO = 47,
        REQ_API_GET_PENNANT_GAME_NOCHECK_LIST = 48,
        REQ_API_GET_PENNANT_GAME_LIST = 49,
        REQ_API_GET_PENNANT_CHECK_AWARD = 50,
        REQ_API_GET_PENNANT_PLAYER_SCORE = 51,
        REQ_API_GET_PENNANT_GAME_SCORE = 52,
        REQ_API_GET_PENNANT_GAME_DIGEST = 53,
        REQ_API_GET_PENNANT_INDIVISUAL_RANKING = 54,
        REQ_API_GET_PENNANT_TEAM_LIST = 55,
        REQ_API_GET_PENNANT_CARD_INFO = 56,
        REQ_API_GET_MESSAGE_BOARD_LIST = 57,
        REQ_API_WRITE_MESSAGE_BOARD_COMMENT = 58,
        REQ_API_WRITE_MESSAGE_BOARD_COMMENT_MULTI = 59,
        REQ_API_DELETE_MESSAGE_BOARD_COMMENT = 60,
        REQ_API_GET_HOMETOWN_INFO = 61,
        REQ_API_GET_GUERDON_HOMETOWN_LIST = 62,
        REQ_API_GAIN_GUERDON_HOMETOWN = 63,
        REQ_API_SCM_DUMMY_LOGIN = 64,
        REQ_API_SCM_REGULAR_LOGIN = 65,
        REQ_API_SCM_CHANGE_ACCOUNT = 66,
        REQ_API_SCM_CHANGE_ACCID = 67,
        REQ_API_SCM_CHANGE_PASSWORD = 68,
        REQ_API_GET_TEAM = 69,
        REQ_API_UPDATE_TEAM_COMMENT = 70,
        REQ_API_GET_STARTING_MEMBERS = 71,
        REQ_API_GET_ALBUM = 72,
        REQ_API_GET_APPLE_SHOP_LIST = 73,
        /// <summary>
        /// Numeric order in this enum is declaration order only and implies nothing about which of
        /// these two payment requests is sent first.
        /// </summary>
        REQ_API_IOS_PAYMENT_END = 74,
        REQ_API_IOS_PAYMENT_PRIOR_PROCESSING = 75,
        REQ_API_GET_OTHER_PLAYER_INFO = 76,
        REQ_API_GET_QUIZ_INFO = 77,
        REQ_API_QUIZ_ANSWER = 78,
        REQ_API_GAIN_LOGIN_BONUS = 79,
        REQ_API_GET_RAID_LIST_INFO = 80,
        REQ_API_GET_RAID_DETAILS_INFO = 81,
        REQ_API_GAIN_RAID_RESULT = 82,
        REQ_API_RAID_GAME_PLAY = 83,
        REQ_API_RAID_GAME_RESULT = 84,
        REQ_API_GET_RAID_RANKING_LIST = 85,
        REQ_API_GET_BOX_GACHA_INFO = 86,
        REQ_API_BOX_GACHA_DRAW_LOTS = 87,
        REQ_API_BOX_GACHA_REPLENISH = 88,
        REQ_API_BOX_GACHA_EXCHANGE = 89,
        REQ_API_RECIEVE_CAMPAIGN_PRESENT = 90,
        REQ_API_RECEIVE_SNS_ENTRY_PRESENT = 91,
        REQ_API_POST_SNS_MESSAGE = 92,
        REQ_API_PUSH_NOTIFICATION_UPDATE_DEVICE_TOKEN = 93,
        REQ_API_USER_INPUT_CHECK_TEXT = 94,
        REQ_API_DEBUG_SEND_APP_LOG = 95,
        REQ_API_UPDATE_BIRTHDAY = 96,
        REQ_API_GET_AD_BANNER_LIST = 97,
        REQ_API_CACHE_UPDATE_PLAYER_ITEM = 98,
        REQ_API_GET_ANDROID_SHOP_LIST = 99,
        REQ_API_ANDROID_PAYMENT_START = 100,
        REQ_API_ANDROID_PAYMENT_END = 101,
        REQ_API_UPDATE_WAREHOUSE_CONTROL = 102,
        REQ_API_GET_QUEST_LIST = 103,
        REQ_API_QUEST_RECEIVE_REWARD = 104,
        REQ_API_QUEST_UPDATE_STEP = 105,
        REQ_API_QUEST_UPDATE_CONDITION_COUNT = 106,
        REQ_API_GET_OWNER_VS_INFO = 107,
        REQ_API_GET_OWNER_VS_LIST = 108,
        REQ_API_PLAY_OWNER_VS_GAME = 109,
        REQ_API_GET_OWNER_VS_GAME_INFO = 110,
        REQ_API_GET_OWNER_VS_RANKING_INFO = 111,
        REQ_API_GET_OWNER_VS_PLAYER_INFO = 112,
        REQ_API_SET_OWNER_VS_COMMENT = 113,
        REQ_API_INVITE_INVITEE_LIST = 114,
        REQ_API_INVITE_REGISTER = 115,
        REQ_API_INVITE_AMENITY_LIST = 116,
        REQ_API_GET_PENNANT_COLLECTION = 117,
        REQ_API_GET_PENNANT_PLAYERS_COLLECTION = 118,
        REQ_API_GET_PENNANT_SEASON_HISTORY = 119,
        REQ_API_SEND_RAID_PUSH_NOTIFICATION = 120,
        REQ_API_PUSH_NOTIFICATION_CONTROL = 121,
        REQ_API_GET_WAREHOUSE_LIST = 122,
        REQ_API_SNS_GET_INFO = 123,
        REQ_API_UPDATE_SECRETARY_DESCRIPTION_READ_FLG = 124,
        REQ_API_GET_TUTORIAL_MISSION =125,
        REQ_API_UPDATE_CARD_PROTECT_FLG = 126,
        /// <summary>
        /// From 128 on, most members sit under short feature comments, and each feature block takes
        /// the next consecutive numbers after the previous one.
        /// </summary>
        REQ_API_GET_CARD_PROTECT_FLG = 127,

        //  ガチャ関連
        REQ_API_SELL_PRESENT_CARD       = 128,

		//  ノアIDを更新
		REQ_API_UPDATE_NOAH_ID = 129,

		// 能力爆発系
		REQ_API_EXEC_ABILITY_EXPLOSION = 130,	// 能力爆発実行
        /// <summary>
        /// Values 130 to 136 form one unbroken block for the ability-explosion feature, so a new
        /// command for it cannot be slotted in here without shifting every later number; it belongs
        /// after 157.
        /// </summary>
        REQ_API_EXEC_RELEASE_SKILL = 131,   // 開幕スキル解放
        REQ_API_GET_ABILITY_EXPLOSION_HISTORY = 132, //爆発情報の取得
        REQ_API_SHARE_ABILITY_EXPLOSION = 133, //シェアボタン押した時
        REQ_API_PICKUP_ABILITY_EXPLOSION_CARD = 134,      //能力爆発のカード再取得
        REQ_API_GET_AB_EXP_RANKING_INFO = 135,  //能力爆発ランキング情報
        REQ_API_GET_AB_EXP_INFO = 136,  //進捗度、達成数

		// ステップアップガチャ系
		REQ_API_STEP_GACHA_GET_INFO = 137,		// ステップアップガチャの情報を取得する
		/// <summary>
		/// 138 to 142 cover the step-up gacha commands with no gap, three redraw values then two
		/// BOX values; as with the ability-explosion block, a new step-up command belongs after
		/// 157, not in here.
		/// </summary>
		REQ_API_STEP_GACHA_REDRAW_DRAW = 138,	// ステップアップガチャの再抽選1回目（目玉のみ。序盤の演出は無し)
		REQ_API_STEP_GACHA_REDRAW_RETRY = 139,	// ステップアップガチャの再抽選（目玉含む）	
		REQ_API_STEP_GACHA_REDRAW_CONFIRM = 140,// ステップアップガチャの再抽選カード確定
		REQ_API_STEP_GACHA_BOX_DRAW = 141,		// ステップアップガチャのBOXガチャ抽選
		REQ_API_STEP_GACHA_BOX_REPLENISH = 142,	// ステップアップガチャのBOXガチャ補充

        //////////////////////
        // 成長期間限定系API
        //////////////////////

        /// <summary> ログインボーナス情報取得API </summary>
        REQ_API_LOGIN_BONUS_GET_INFO    = 143,

        /// <summary> メダル購入 </summary>
        REQ_API_BUY_MEDAL_ITEM = 144,

        /// <summary>
        /// Value 145, between medal purchase at 144 and order change at 146; since every number in
        /// this block is explicit, removing a neighbour leaves a gap instead of renumbering this
        /// member.
        /// </summary>
        REQ_API_GET_VARIOUS_RESULT = 145,

        /// <summary> 打順編成 </summary>
        REQ_API_CHANGE_ORDER_SET = 146,

        /// <summary> ペナントランキング情報取得 </summary>
        REQ_API_GET_PENNANT_RANKING_INFO = 147,

        /// <summary>YC購入履歴取得(SCM)</summary>
        REQ_API_SCM_GET_YC_DETAIL = 148,
        
        /// <summary>オーナートレーニング用選手一覧を取得</summary>
        REQ_API_GET_OWNER_TRAINING_CARD_LIST = 149,
        
        /// <summary>スキルコーチング</summary>
        REQ_API_UPGRADE_SKILL_BY_COACH = 150,
        
        /// <summary>オーナートレーニング選手を破壊</summary>
        REQ_API_EXEC_OWNER_TRAINING_CARD = 151,

        /// <summary>自動売却設定変更</summary>
        REQ_API_SET_AUTO_SELL = 152,

        /// <summary>サービス終了状態の確認</summary>
        REQ_API_IS_END_OF_SERVICE = 153,

        /// <summary>アイテムガチャ実行(BOXガチャ)</summary>
        REQ_API_ITEMGACHA_EXEC = 154,
        /// <summary>アイテムガチャ実行(ステップアップガチャ)</summary>
        REQ_API_ITEMGACHA_EXEC_STEP_UP = 155,
        /// <summary>レベルアップ時のアイテムガチャ</summary>
        REQ_API_MISSION_LEVELUP_ITEMGACHA = 156,
        /// <summary>レベルアップ時のアイテムガチャ(チュートリアル)</summary>
        REQ_API_MISSION_LEVELUP_ITEMGACHA_FORTUTOR = 157
    }

    /// <summary> Roc通信レベルDefine </summary>
    public enum LevelDefine {
        /// <summary>アクションポイント回復時間（秒）</summary>
        HEALING_TIME_ACTION_POINT = 180,
        /// <summary>ゲームポイント回復時間(分)</summary>
        HEALING_TIME_GAME_POINT = 9,
        /// <summary>オーナバーサスポイント回復時間(分)</summary>
        HEALING_TIME_OWNER_VS_POINT = 9,
        /// <summary>チュートリアル最大値</summary>
        TUTORIAL_COUNT_MAX = 10,
        /// <summary>通常 ペナントの順位よるプレミア（豪華賞品）値</summary>
        PENNANT_RANK_TO_PREMIA = 1,
        /// <summary>ペナントの順位よる次リーグレベルアップ</summary>
        PENNANT_RANK_LEAGUE_LEVEL_UP = 3,
        /// <summary>ペナントのリーグレベルマックス</summary>
        PENNANR_LEAFUE_LEVEL_MAX = 999,
        /// <summary>YP最大値拡張</summary>
        MAX_YP = 99999999,
        /// <summary>SP最大値拡張</summary>
        MAX_SP = 9999999,
        /// <summary>EP最大値拡張</summary>
        MAX_EP = 9999999,
        /// <summary>YC最大値拡張</summary>
        MAX_YC = 9999999,
        /// <summary>プラチナチケット最大値拡張</summary>
        MAX_PLATINUM = 99999,
        /// <summary>ゴールドチケット最大値拡張</summary>
        MAX_GOLD_TICKET = 99999,
        /// <summary>ガチャチケット1最大値拡張</summary>
        MAX_GACHA_TICKET1 = 99999,
        /// <summary>ガチャチケット2最大値拡張</summary>
        MAX_GACHA_TICKET2 = 99999,
        /// <summary>ガチャチケット3最大値拡張</summary>
        MAX_GACHA_TICKET3 = 99999,
        /// <summary>ガチャチケット4最大値拡張</summary>
        MAX_GACHA_TICKET4 = 99999,
        /// <summary>ガチャチケット5最大値拡張</summary>
        MAX_GACHA_TICKET5 = 99999,
        /// <summary>ガチャチケット6最大値拡張</summary>
        MAX_GACHA_TICKET6 = 99999,
        /// <summary>ガチャチケット7最大値拡張</summary>
        MAX_GACHA_TICKET7 = 99999,
        /// <summary>ガチャチケット8最大値拡張</summary>
        MAX_GACHA_TICKET8 = 99999,
        /// <summary>ガチャチケット9最大値拡張</summary>
        MAX_GACHA_TICKET9 = 99999,
        /// <summary>ガチャチケット10最大値拡張</summary>
        MAX_GACHA_TICKET10 = 99999,
        /// <summary>ガチャチケット11最大値拡張</summary>
        MAX_GACHA_TICKET11 = 99999,
        /// <summary>スペシャルコーチングチケットを倉庫に溜める事ができる制限値</summary>
        MAX_SPECIAL_COACHING_TICKET_COUNT = 99999,
    }

    /// <summary>ランキングボーナス一覧の制御情報</summary>
    public interface IRankBonusListControl {
        int TemplateID { get; }
        /// <summary>
        /// The five lineup slots are separate properties numbered 0 to 4 with no indexer or count,
        /// so code that walks them must name all five getters, and adding a sixth slot means
        /// changing this interface and every implementation.
        /// </summary>
        int GachaLineup_0 { get; }
        int GachaLineup_1 { get; }
        int GachaLineup_2 { get; }
        int GachaLineup_3 { get; }
        int GachaLineup_4 { get; }
        /// <summary>
        /// StartDay, EndDay and DelayDay are ulong, like the period members of IValiditySettings
        /// and IRocScmLogin.ServerTime; this interface does not fix their unit, so compare them
        /// only with values known to use the same one.
        /// </summary>
        ulong StartDay { get; }
        ulong EndDay { get; }
        ulong DelayDay { get; }
        /// <summary>
        /// The links come in pairs, URL with URLImg and BonusURL with BonusURLImg, and each pair
        /// should be read together.
        /// </summary>
        string URL { get; }
        string URLImg { get; }
        string BonusURL { get; }
        string BonusURLImg { get; }
    }

    /// <summary> 有効期間設定用インターフェース </summary>
    public interface IValiditySettings {
        /// <summary>無効設定</summary>
        int IsImpossible { get; }

        /// <summary>有効期間From</summary>
        ulong StartDay { get; }

        /// <summary>有効期間To</summary>
        ulong EndDay { get; }

        /// <summary>有効時間From</summary>
        ulong StartTime { get; }

        /// <summary>有効時間To</summary>
        ulong EndTime { get; }

        /// <summary>有効曜日</summary>
        int OfTheWeek { get; }

        /// <summary>最小値</summary>
        int MinLevel { get; }

        /// <summary>最大値</summary>
        int MaxLevel { get; }
    }

    /// <summary> ガチャ制限設定用インターフェース </summary>
    public interface IGachaLineup : IValiditySettings {
        /// <summary>
        /// Implementers must also supply every IValiditySettings member, so each lineup entry
        /// carries its own period, weekday and level limits alongside the card fields below.
        /// </summary>
        ulong PlayerTemplateID { get; }
        /// <summary>
        /// Rarity is a plain int, so comparing it with CardRarityRaw or CardRarity needs an
        /// explicit cast; no mapping between this number and either enum is fixed here.
        /// </summary>
        int Rarity { get; }
        bool IsFeatured { get; }
        /// <summary>
        /// Spelled SpecialEffectID here but SpecialEffectId on IRocCard; C# names are
        /// case-sensitive, so a class implementing both interfaces must expose two separate int
        /// properties.
        /// </summary>
        int SpecialEffectID { get; }
    }

    /// <summary> ランキング報酬用インターフェース </summary>
    public interface IRankingBonus {
        /// <summary>開始ランクNo</summary>
        int StartRank { get; }

        /// <summary>終了ランクNo</summary>
        int EndRank { get; }

        /// <summary>特別報酬１</summary>
        ulong PrizeID_0 { get; }

        /// <summary>特別報酬個数１</summary>
        int PrizeCount_0 { get; }

        /// <summary>特別報酬２</summary>
        ulong PrizeID_1 { get; }

        /// <summary>特別報酬個数２</summary>
        int PrizeCount_1 { get; }

        /// <summary>特別報酬３</summary>
        ulong PrizeID_2 { get; }

        /// <summary>特別報酬個数３</summary>
        int PrizeCount_2 { get; }

        /// <summary>特別報酬４</summary>
        ulong PrizeID_3 { get; }

        /// <summary>特別報酬個数４</summary>
        int PrizeCount_3 { get; }

        /// <summary>特別報酬５</summary>
        ulong PrizeID_4 { get; }

        /// <summary>特別報酬個数５</summary>
        int PrizeCount_4 { get; }

        /// <summary>特別報酬６</summary>
        ulong PrizeID_5 { get; }

        /// <summary>特別報酬個数６</summary>
        int PrizeCount_5 { get; }

        /// <summary>特別報酬７</summary>
        ulong PrizeID_6 { get; }

        /// <summary>特別報酬個数７</summary>
        int PrizeCount_6 { get; }

        /// <summary>特別報酬８</summary>
        ulong PrizeID_7 { get; }

        /// <summary>特別報酬個数８</summary>
        int PrizeCount_7 { get; }

        /// <summary>特別報酬９</summary>
        ulong PrizeID_8 { get; }

        /// <summary>特別報酬個数９</summary>
        int PrizeCount_8 { get; }

        /// <summary>特別報酬１０</summary>
        ulong PrizeID_9 { get; }

        /// <summary>特別報酬個数１０</summary>
        int PrizeCount_9 { get; }

        /// <summary>特別報酬１１</summary>
        ulong PrizeID_10 { get; }

        /// <summary>特別報酬個数１１</summary>
        int PrizeCount_10 { get; }

        /// <summary>特別報酬１２</summary>
        ulong PrizeID_11 { get; }

        /// <summary>特別報酬個数１２</summary>
        int PrizeCount_11 { get; }
    }

    /// <summary>アイテム使用時のプロトコルのRoc_Common部</summary>
    public interface IRocBuyShop {
        /// <summary>
        /// Unlike the other Roc interfaces, every member carries a FromInterface suffix, so
        /// ClassCodeFromInterface cannot collide with a ClassCode property that an implementing
        /// class may also declare.
        /// </summary>
        int ClassCodeFromInterface { get; }
        int NowPointFromInterface { get; }
        int UsePointFromInterface { get; }
        int BuyItemTemplateidFromInterface { get; }
        int Count1dayFromInterface { get; }
        int CountPeriodFromInterface { get; }
        RocItem[] RocItemFromInterface { get; }
    }

    /// <summary> ScmLoginAPIのRoc_Common部 </summary>
    public interface IRocScmLogin {
        /// <summary>成功エラー、ゲームアウトなど</summary>
        int ClassCode { get; }

        /// <summary>プレイヤーオブジェクトの作成が必要かどうか</summary>
        int IsCreatePlayer { get; }

        /// <summary>取得したサーバの時間</summary>
        ulong ServerTime { get; }
    }

    /// <summary> カード能力達成状況を格納するインターフェース </summary>
    public interface IRocAchievementParam {

        /// <summary> 個人達成率 </summary>
        ulong PersonalAchievementVal { get; }

        /// <summary> 全達成率 </summary>
        ulong AllAchievementVal { get; }
    }

    /// <summary>プレイヤーのカードのプロトコルの各カードが表すRoc_Common部</summary>
    public interface IRocCard {
        /// <summary>プレイヤーの正否、ゲームアウトなど</summary>
        int ClassCode { get; }

        /// <summary>カードID</summary>
        ulong CardId { get; }

        /// <summary>カード所持数</summary>
        int CardIndex { get; }

        /// <summary>カードの製造日時</summary>
        ulong CreatedDatetime { get; }

        /// <summary>ポジションID</summary>
        int PositionId { get; }

        /// <summary>打順</summary>
        int NumBattingOrder { get; }

        /// <summary>リーダーフラグ(そのカードがリーダーかどうか)</summary>
        int IsLeader { get; }

        /// <summary>カードロック(合成スキル等でロックされたかどうか)</summary>
        int IsLocked { get; }

        /// <summary>カードプロテクト</summary>
        int IsProtected { get; }

        /// <summary>カード出場フラグ(編成にそのカードが載ってるかどうか)</summary>
        int IsPut { get; }

        /// <summary>カードレベル</summary>
        int Level { get; }

        /// <summary>今のカードレベルの限界値</summary>
        int MaxLevel { get; }

        /// <summary>カード経験値</summary>
        int NowExp { get; }

        /// <summary>次の経験値の閾値</summary>
        int NextExp { get; }

        /// <summary>カードコンディション</summary>
        int Condition { get; }

        /// <summary>能力値スコア</summary>
        int[] Values { get; }

        /// <summary>凸スコア</summary>
        int Cooperation { get; }

        /// <summary>レベル依存反応速度</summary>
        int[] ReactionSpeeds { get; }

        /// <summary>TemplateIDと配番とレベルが格納されている</summary>
        RocSkill[] Skills { get; }

        /// <summary>スキル解放回数</summary>
        int SkillReleaseCount { get; }

        /// <summary>能力爆発の能力値</summary>
        int[] AbilityExplosionValues { get; }

        /// <summary>能力爆発の反応速度</summary>
        int[] AbilityExplosionReactionSpeeds { get; }

        /// <summary>能力爆発回数</summary>
        int AbilityExplosionCount { get; }

        /// <summary>現在の特殊エフェクト</summary>
        int SpecialEffectId { get; }

        /// <summary>チュートリアルでのチーム編成時に配列情報を更新したい時用</summary>
        /// <param name="_PositionId"></param>
        /// <param name="_NumBattingOrder"></param>
        /// <param name="_IsLocked"></param>
        void UpdateFromTutorialTeamEdit(int _PositionId, int _NumBattingOrder, int _IsLocked);
    }

    /// <summary>画像のバーの進捗率を作成する能力爆発条件パラメータ</summary>
    public interface IRocAdvicePlayer {
        /// <summary>プレイヤーの正否、ゲームアウトなど</summary>
        int ClassCode { get; }

        /// <summary>カードID</summary>
        ulong CardId { get; }

        /// <summary>凸スコア</summary>
        int Cooperation { get; }
        
        /// <summary>コンディション</summary>
        int Condition { get; }

        /// <summary>スキルID、配番、現在能力強化回数配列</summary>
        RocSkill[] Skills { get; }
        
        /// <summary>組み合わせ条件</summary>
        int Combination { get; }
    }

    /// <summary>能力爆発の履歴情報</summary>
    public interface IRocAbilityExplosionHistory {

        /// <summary> カードID</summary>
        ulong CardId { get; }

        /// <summary>能力爆発回数</summary>
        int Step { get; }

        /// <summary>表示する時間表記の元</summary>
        ulong CreatedDatetime { get; }
    }

    /// <summary>ランキングボーナス一覧の情報</summary>
    public interface IRocRankBonusList {
        /// <summary>ランキング順位</summary>
        int Rank { get; }

        /// <summary>スコア</summary>
        int Score { get; }
    }

    /// <summary>ステップアップガチャの結果</summary>
    public interface IRocStepUpGachaResult {
        /// <summary>
        /// ClassCode has the same name and int type as the member on IRocScmLogin, IRocCard and
        /// IRocAdvicePlayer, so one property on a class implementing several of these satisfies
        /// them all.
        /// </summary>
        int ClassCode { get; }
        int ID { get; }
        /// <summary>
        /// StepType is fully qualified because StepUpGachaType lives in the PELDETRO.StepUpGacha
        /// namespace, which this file does not import.
        /// </summary>
        PELDETRO.StepUpGacha.StepUpGachaType StepType { get; }
        /// <summary>
        /// UseValueType and UseTicketType are ints, not GachaPointType or GachaTicketType, so using
        /// them as those enums needs a cast, and casting a number that the enum does not list
        /// yields an unnamed enum value rather than an error.
        /// </summary>
        int UseValueType { get; }
        int UseTicketType { get; }
        int UseValue { get; }
        int NowValue { get; }
        int OldValue { get; }
        int RemainFirstValueCount { get; }
        int NowNumCard { get; }
        int RemainLimitedGachaCount { get; }
        int Step { get; }
    }

    /// <summary>チームの組み合わせ条件を格納するインターフェース</summary>
    public interface ITeamCombination {

        /// <summary>日数条件</summary>
        int Days { get; }

        /// <summary>回数条件（パラグラフ）</summary>
        int Paragraph { get; }

        /// <summary>回数条件（ゲーム）</summary>
        int Game { get; }

        /// <summary>
        /// The twelve Vs_ members follow one grid: group a then group b, index 1 to 3, each with an
        /// _h and a _v value; keep that order and pairing when adding or mapping them, since
        /// nothing else in the interface groups them.
        /// </summary>
        int Vs_a_1_h { get; }

        int Vs_a_1_v { get; }

        int Vs_a_2_h { get; }

        int Vs_a_2_v { get; }

        int Vs_a_3_h { get; }

        int Vs_a_3_v { get; }

        /// <summary>
        /// The b members repeat the a layout exactly, so code mapping one group to the other
        /// changes only the letter in each name.
        /// </summary>
        int Vs_b_1_h { get; }

        int Vs_b_1_v { get; }

        int Vs_b_2_h { get; }

        int Vs_b_2_v { get; }

        int Vs_b_3_h { get; }

        /// <summary>
        /// Vs_b_3_v closes the grid; with no count member, the size of twelve is known only from
        /// these declarations.
        /// </summary>
        int Vs_b_3_v { get; }
    }

    /// <summary>変更通知送信用インターフェース</summary>
    public interface ISendChangeEvent {
        /// <summary>変更通知送信</summary>
        void SendChangeEvent();
    }
}
