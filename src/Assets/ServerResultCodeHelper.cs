// タイトル : DB取得結果

namespace PELDETRO.Net
{
	public static class ServerResultCodeHelper
	{
		// 変更する場合は DEBUG_STRING をCSから切り出すAPIまで作ること!!!
		private static readonly uint[] HEX_CODE_TBL = new uint[]
		{
			/* 成功 */
			0x1000,		// S_OK
			0xF000,		// S_OK

			0x1001,		// ADD_INVITE_FAIL_OVER_COUNT
			0x1002,		// ALREADY_EXIST_ALBUM

			0x8000,		// FATAL_ERROR
			0x8000,		// FAILED

			/* 環境 */
			0x8100,		// ERROR_SQL_CON
			0x8101,		// ERROR_SQL_STATEMENT
			0x8102,		// NOW_MAINTENANCE

			0x8200,		// ERROR_TEMPLATE_CON
			0x8201,		// ERROR_MEMCACHE_CON
			0x8202,		// ERROR_MEMCACHE_GET
			0x8203,		// ERROR_SESSIONVARIABLE
			0x8204,		// ERROR_MEMCACHE_UPD
			0x8205,		// ERROR_SECRETKEY

			/* バージョン不正(iOSの値を利用) */
			0x8300,		// ERROR_API_VERSION
			0x8301,		// ERROR_OS_TYPE

			/* 起動時マスター */
			0x8302,	//	ERROR_IMG_ADBANNER
			0x8303,	//	ERROR_ABUNDLE_CARD
			0x8304,	//	ERROR_ABUNDLE_PARTS
			0x8305,	//	ERROR_ABUNDLE_SV_CARD
			0x8306,	//	ERROR_PARAM_CARD
			0x8307,	//	ERROR_PARAM_OTHER
			0x8308,	//	ERROR_PARAM_GACHA
			0x8309,	//	ERROR_PARAM_LOCALIZE
			0x830A,	//	ERROR_ABUNDLE_EXPLAIN

			// 特定UIから呼ばれるAPIを修飾する
			/* api_base.h */
			0x8F00,		// ERROR_API_BASE_00
			0x8F01,		// ERROR_API_BASE_01
			0x8F02,		// ERROR_API_BASE_02
			0x8F03,		// ERROR_API_BASE_03
			0x8F04,		// ERROR_API_BASE_04
			0x8F05,		// ERROR_API_BASE_05
			0x8F06,		// ERROR_API_BASE_06
			0x8F07,		// ERROR_API_BASE_07
			0x8F08,		// ERROR_API_BASE_08
			0x8F09,		// ERROR_API_BASE_09
			0x8F0A,		// ERROR_API_BASE_0A
			0x8F0B,		// ERROR_API_BASE_0B

			/* 専用POST RM_LoginContainerAccsess	ログイン処理 */
			0x8F0C,		// ERR_PARAM_LOGIN_00
			0x8F0D,		// ERR_PARAM_LOGIN_01
			0x8F0E,		// ERR_PARAM_LOGIN_02
			0x8F0F,		// ERR_PARAM_LOGIN_03
			0x8F10,		// ERR_PARAM_LOGIN_04
			0x8F11,		// ERR_PARAM_LOGIN_05
			0x8F12,		// ERR_PARAM_LOGIN_06
			0x8F13,		// ERR_PARAM_LOGIN_07
			0x8F14,		// ERR_PARAM_LOGIN_08
			0x8F15,		// ERR_PARAM_LOGIN_09
			0x8F16,		// ERR_PARAM_LOGIN_0A
			0x8F17,		// ERR_PARAM_LOGIN_0B
			0x8F18,		// ERR_PARAM_LOGIN_0C
			0x8F19,		// ERR_PARAM_LOGIN_0D
			0x8F1A,		// ERR_PARAM_LOGIN_0E
			0x8F1B,		// ERR_PARAM_LOGIN_0F
			0x8F1C,		// ERR_PARAM_LOGIN_10
			0x8F1D,		// ERR_PARAM_LOGIN_11
			0x8F1E,		// ERR_PARAM_LOGIN_12
			0x8F1F,		// ERR_PARAM_LOGIN_13

			/* アカウント系 アカウント新規登録 */
			0x8001,		// ERROR_ACNT_CREATE_FAILED_00
			0x8002,		// ERROR_ACNT_CREATE_FAILED_01
			0x8003,		// ERROR_ACNT_CREATE_FAILED_02

			/* アカウント系 アカウント情報取得 */
			0x8004,		// ERROR_ACNT_SELECT_FAILED_00

			/* アカウント系 アカウント情報更新 */
			0x8005,		// ERROR_ACNT_UPDATE_FAILED_00
			0x8006,		// ERROR_ACNT_UPDATE_FAILED_01
			0x8007,		// ERROR_ACNT_UPDATE_FAILED_02
			0x8008,		// ERROR_ACNT_UPDATE_FAILED_03

			/* アカウント系 ログイン処理 */
			0x8009,		// ERROR_LOGIN_01
			0x800A,		// ERROR_LOGIN_02

			/* アカウント系 SCMライブラリ */
			0x800B,		// ERROR_SCM_LIB_01
			0x800C,		// ERROR_SCM_LIB_02
			0x800D,		// ERROR_SCM_LIB_03
			0x800E,		// ERROR_SCM_LIB_04
			0x800F,		// ERROR_SCM_LIB_05
			0x8010,		// ERROR_SCM_LIB_06

			/* アカウント系 変更申請 */
			0x8011,		// ERROR_ACNT_CHG_01_INSERT
			0x8012,		// ERROR_ACNT_CHG_02
			0x8013,		// ERROR_ACNT_CHG_03
			0x8014,		// ERROR_ACNT_CHG_04
			0x8015,		// ERROR_ACNT_CHG_05
			0x8016,		// ERROR_ACNT_CHG_06

			/* プレイヤー系 プレイヤー新規登録 */
			0x8017,		// ERROR_PLAYER_CREATE_FAILED_00

			/* プレイヤー系 プレイヤー情報取得 */
			0x8018,		// ERROR_PLAYER_SELECT_FAILED_00

			/* プレイヤー系 プレイヤー情報更新 */
			0x8019,		// ERROR_PLAYER_UPDATE_FAILED_00

			/* プレイヤー系 オーナー新規登録 */
			0x801A,		// ERROR_PLAYER_CREATE_FAILED_01

			/* プレイヤー系 消費処理 消費通貨は各個別のエラーコードで負けている */
			0x801B,	// CMD_CON_YC
			0x801C,	// CMD_CON_SP
			0x801D,	// CMD_CON_EP
			0x801E,	// CMD_ADD_AP_MAX
			0x801F,	// CMD_ADD_AP
			0x8020,	// CMD_CON_AP
			0x8021,	// CMD_HAS_PLAYERS
			0x8022,	// CMD_ADD_GP_MAX
			0x8023,	// CMD_ADD_GP
			0x8024,	// CMD_CON_GP
			0x8025,	// CMD_CON_GOLD
			0x8026,	// CMD_CON_PLATINUM

			/* プレイヤー系 プレイヤー情報 */
			0x8027,		// ERROR_PLAYER_INFO_00
			0x8028,		// ERROR_PLAYER_INFO_01
			0x8029,		// ERROR_PLAYER_INFO_02
			0x802A,		// ERROR_PLAYER_INFO_03
			0x802B,		// ERROR_PLAYER_INFO_04
			0x802C,		// ERROR_PLAYER_INFO_05
			0x802D,		// ERROR_PLAYER_INFO_06
			0x802E,		// ERROR_PLAYER_INFO_07
			0x802F,		// ERROR_PLAYER_INFO_08
			0x8030,		// ERROR_PLAYER_INFO_09

			/* プレイヤー系 応援Pt */
			0x8031,		// ERROR_APT_01
			0x8032,		// ERROR_APT_02
			0x8033,		// ERROR_APT_03
			0x8034,		// ERROR_APT_04
			0x8035,		// ERROR_APT_05
			0x8036,		// ERROR_APT_06
			0x8037,		// ERROR_APT_07
			0x8038,		// ERROR_APT_08
			0x8039,		// ERROR_APT_09
			0x803A,		// ERROR_APT_10
			0x803B,		// ERROR_APT_11
			0x803C,		// ERROR_APT_13
			0x803D,		// ERROR_APT_14

			/* プレイヤー系 プレイヤー引き出し */
			0x803E,	// CMD_INSERT_YP
			0x803F,	// CMD_INSERT_SP
			0x8040,	// CMD_INSERT_EP
			0x8041,	// CMD_UPDATE_AP_MAX
			0x8042,	// CMD_UPDATE_AP
			0x8043,	// CMD_UPDATE_GP_MAX
			0x8044,	// CMD_UPDATE_GP
			0x8045,	// CMD_CON_GOLD
			0x8046,	// CMD_CON_GOLD
			0x8047,	// CMD_CON_PLATINUM

			/* プレイヤー系 プレイヤー取得 */
			0x8048,		// ERROR_CLUB_TICKET_01
			0x8049,		// ERROR_CLUB_TICKET_02

			/* プレイヤー系 オーナー名 */
			0x804A,		// ERROR_OWNER_NAME_VALIDATE

			/* プレイヤー系 球団名 */
			0x804B,		// ERROR_CLUB_NAME_VALIDATE_00
			0x804C,		// ERROR_CLUB_NAME_VALIDATE_01
			0x804D,		// ERROR_CLUB_NAME_VALIDATE_02
			0x804E,		// ERROR_CLUB_NAME_VALIDATE_03

			/* 応援Pt */
			0x804F,	// ERR_APT_USE_ID
			0x8050,	// ERR_APT_USE_TEMPLATE
			0x8051,	// ERR_APT_USE_TYPE
			0x8052,	// ERR_APT_USE_TIMES

			0x8053,	// LACK_APT
			0x8054,	// ERR_REMOVE_APT
			0x8055,	// ERR_UPDATE_UMESSTYPEB

			/* 監督 */
			0x8056,	// ERR_APT_BONUS

			0x8057,	// ERR_MAX_YC
			0x8058,	// ERR_INSERT_YP_LOGIN
			0x8059,	// ERR_INSERT_SP_MAX
			0x805A,	// ERR_INSERT_EP_MAX
			0x805B,	// CMD_CON_GOLD
			0x805C,	// CMD_CON_PLATINUM

			/* プレイヤー系 ログイン時情報 */
			0x805D,	// ERR_LOGIN_01
			0x805E,	// ERR_LOGIN_02
			0x805F,	// ERR_LOGIN_03

			/* カード系 カード新規登録 */
			0x8060,		// ERROR_CARD_CREATE_FAILED_00

			/* カード系 カード情報取得 */
			0x8061,		// ERROR_CARD_SELECT_FAILED_00

			/* カード系 カード情報取得 */
			0x8062,		// ERROR_CARD_UPDATE_FAILED_00

			/* カード系 カード更新 */
			0x8063,	//	CMD_CARD_LIMIT
			0x8064,	//	CMD_CARD_FRAMECHK
			0x8065,	//	CMD_LEADER_CARD
			0x8066,	//	CMD_SELL_SHORT
			0x8067,	//	CMD_SELL_TARGET
			0x8068,	//	CMD_TARGET_INCLUDE
			0x8069,	//	CMD_CON_YP
			0x806A,	// ERR_TARGET_EXP
			0x806B,	// CMD_CARD_NOMATCH
			0x806C,	// CMD_UP_OVER
			0x806D,	// CMD_EVOLUPUTE_GM_RARE_POW
			0x806E,	// CMD_NOMATCH_MAXEVG_GM_CLUB_ID
			0x806F,	// CMD_EVOLUPUTE_GM_CAP
			0x8070,	// CMD_GM_EVOTARGET
			0x8071,	// CMD_SKILLEVO_NO_MATCH
			0x8072,	// CMD_NO_TARGET_SKILL
			0x8073,	// CMD_REACTION_SPEED_MISMATCH
			0x8074,	// CMD_REACTION_SPEED_MISMATCH_FOR_POSTION
			0x8075,	// CMD_REACTION_SPEED_MISMATCH_FOR_LINEUP

			/* カード系 カード取得 */
			0x8076,		// CMD_CARD_INSERT_FAILED_00
			0x8077,		// CMD_CARD_INSERT_FAILED_01
			0x8078,		// CMD_CARD_INSERT_FAILED_02
			0x8079,		// CMD_CARD_INSERT_FAILED_03

			/* ミッション系 ミッション新規登録 */
			0x807A,		// ERROR_MISSION_CREATE_FAILED_00

			/* ミッション系 ミッション情報取得 */
			0x807B,		// ERROR_MISSION_SELECT_FAILED_00

			/* ミッション系 ミッション情報更新 */
			0x807C,		// ERROR_MISSION_UPDATE_FAILED_00

			/* 試合進行 CMD_MATCH_NEXT_MATCH_NONE	次の試合が存在しなかった */
			0x807D,	// ERR_NEXT_MATCH_NONE

			/* 試合進行 CMD_MATCH_CANT_START	 */
			0x807E,	// ERR_MATCH_CANT_START

			/* 試合進行 　CMD_MATCH_UI_SCORE_DIFFERENCE 	イニング数が一致しなかった */
			0x807F,	// ERR_MATCH_UI_SCORE_DIFFERENCE

			/* 試合進行 CMD_MATCH_SCORE_SUBMIT	行動力が不足していた */
			0x8080,	//	CMD_MATCH_SCORE_SUBMIT

			/* 試合進行 tm_mission_event_lots_control 取得失敗 */
			0x8081,	//	ERR_MISSION_EVENT_LOTS_CONTROL

			/* 試合進行 カードが所持制限数に達していた */
			0x8082,	// ERR_MATCH_OVER_CARD

			/* 試合進行 先攻チームデータの作成に失敗 */
			0x8083,	// ERR_MATCH_FIRST_TEAM

			/* 試合進行 後攻チームデータの作成に失敗 */
			0x8084,	// ERR_MATCH_SECOND_TEAM

			/* 試合進行 試合実行結果の取得に失敗 */
			0x8085,	// ERR_MATCH_RESULT

			/* プレゼント系 プレゼント新規登録 */
			0x8086,		// ERROR_PRESENT_CREATE_FAILED_00

			/* プレゼント系 カード情報取得 */
			0x8087,		// ERROR_PRESENT_SELECT_FAILED_00

			/* プレゼント系 プレゼント情報更新 */
			0x8088,		// ERROR_PRESENT_UPDATE_FAILED_200

			/* プレゼント系 プレゼント確認 */
			0x8089,	// CMD_PRESENT_OVER_01	プレゼントが存在しない
			0x808A,	// CMD_PRESENT_OVER_02　その選手は存在しない
			0x808B,	// CMD_PRESENT_OVER_100	時間オーバー
			0x808C,	// CMD_PRESENT_CHK_ITEM	アイテムと違います
			0x808D,	// CMD_PRESENT_CHK_CARD	選手と違います

			/* アイテム系 アイテム新規登録 取得上限を考えて使われることを想定 */
			0x808E,		// ERROR_ITEM_CREATE_FAILED_00

			/* アイテム系 アイテム情報取得 */
			0x808F,		// ERROR_ITEM_SELECT_FAILED_00

			/* アイテム系 アイテム情報更新 */
			0x8090,		// ERROR_ITEM_UPDATE_FAILED_200

			/* アイテム系 アイテム使用前 */
			0x8091,	// CMD_ITEM_CHECK 使用できるタイプと違いました。
			0x8092,	// CMDB_USE_MAX
			0x8093,	// CMD_ITEM_USE_01
			0x8094,	// CMD_ITEM_USE_02

			/* ペナント系 ペナント関連 */
			0x8095,		// ERROR_PENNANT_CREATE_FAILED_00
			0x8096,		// ERROR_PENNANT_UPDATE_FAILED_00
			0x8097,		// ERROR_PENNANT_CREATE_FAILED_200
			0x8098,		// ERROR_PENNANT_UPDATE_FAILED_200

			/* ペナント系 スコアボード情報取得 */
			0x8099,	// CMD_CONF_MATCH_FAIL	対戦成績の取得失敗
			0x809A,	// CMD_TEAM_MATCH_FAIL	チーム通算成績の取得失敗
			0x809B,	// CMD_INTER_MTCH_FAIL	交流戦チーム成績の取得失敗
			0x809C,	// CMD_LEAG_HIT_FAIL	リーグ戦打者通算成績の取得失敗
			0x809D,	// CMD_LEAG_PIT_FAIL	リーグ戦投手通算成績の取得失敗
			0x809E,	// CMD_SERIES_HIT_FAIL	CT打者成績の取得失敗
			0x809F,	// CMD_SERIES_PIT_FAIL	CT投手成績の取得失敗
			0x80A0,	// CMD_CS_HIT_FAIL	CS打者成績の取得失敗
			0x80A1,	// CMD_CS_PIT_FAIL	CS投手成績の取得失敗
			0x80A2,	// CMD_DAY_HIT_FAIL	日間打者成績の取得失敗
			0x80A3,	// CMD_DAY_PIT_FAIL	日間投手成績の取得失敗
			0x80A4,	// CMD_LEAG_RANK_FAIL	リーグ戦ランキング取得失敗
			0x80A5,	// CMD_INTER_RANK_FAIL	交流戦ランキング取得失敗
			0x80A6,	// CMD_TOTAL_RANK_FAIL	個人成績ランキング取得失敗

			/* ペナント系 ペナント情報取得 */
			0x80A7,		// ERROR_PENNANT_CREATE_FAILED_201

			/* ペナント系 ペナント情報更新 */
			0x80A8,		// ERROR_PENNANT_UPDATE_FAILED_201

			/* ペナント系 ペナントリストコード */
			0x80A9,		// ERROR_PENNANT_ORDER_CHK

			/* ペナント系 ペナントアチーブメント新規登録 */
			0x80AA,		// ERROR_PENNANT_CREATE_FAILED_202

			/* ペナント系 ペナントアチーブメント情報取得 */
			0x80AB,		// ERROR_PENNANT_CREATE_FAILED_203

			/* ペナント系 ペナント用プレイヤー情報取得 */
			0x80AC,		// ERROR_PENNANT_CREATE_FAILED_204

			/* ペナント系 ペナント用プレイヤー情報更新 */
			0x80AD,		// ERROR_PENNANT_UPDATE_FAILED_204

			/* ペナント系 今回はMVPのみだが、同じ系統の関数で処理ができるので処理して良い */
			0x80AE,	// CMD_MVP_FAIL	MVP情報の取得失敗
			0x80AF,	// CMD_SCOREB_BATTER_SCOREDATA_FAIL	スコアボード打者成績の取得失敗
			0x80B0,	// CMD_SCOREB_FEEDER_SCOREDATA_FAIL	スコアボード投手成績の取得失敗
			0x80B1,	// CMD_SCOREB_BATTING_SCOREDATA_FAIL	スコアボード打撃情報の取得失敗
			0x80B2,	// CMD_DIGEST_FAIL	ダイジェストの取得失敗


			/* ペナント褒賞 */
			0x80B3,	// ERR_AWARD_SELECT
			0x80B4,	// ERR_AWARD_UPDATE
			0x80B5,	// ERR_UPPLAYER_UPDATE
			0x80B6,	// ERR_AWARD

			/* フレンド */
			0x80B7,	// CMD_FRIEND_01	フレンド枠が追加できなかった
			0x80B8,	// CMD_FRIEND_02	既にフレンドの場合
			0x80B9,	// CMD_FRIEND_03	フレンド申請失敗
			0x80BA,	// CMD_REFUSAL_FRIEND_04	フレンド枠が一杯
			0x80BB,	// CMD_FRIEND_05	すでに申請している
			0x80BC,	// CMD_FRIEND_06	フレンド情報更新失敗
			0x80BD,	// CMD_FRIEND_07	フレンドがいない（解除の失敗）
			0x80BE,	// CMD_INSERT_FRIEND_08	フレンド　取り下げが失敗
			0x80BF,	// CMD_FRIEND_11	フレンドがいない（リクエストの拒否時の失敗）
			0x80C0,	// CMD_FRIEND_09	フレンド情報更新失敗（リクエストのOK時の失敗）
			0x80C1,	// CMD_FRIEND_06	フレンド情報更新失敗（リクエストのNG時の失敗）
			0x80C2,	// CMD_FRIEND_07	フレンドがいない（申請取り下げの失敗）
			0x80C3,	// CMD_FRIEND_12	フレンド枠が一杯です（送信者枠）
			0x80C4,	// CMD_FRIEND_13	フレンド枠が一杯です（受信者枠）
			0x80C5,	// CMD_FRIEND_04	フレンドがいない（削除時の失敗）

			/* ガチャ系 */
			0x80C6,	// ERR_GACHA_CODE
			0x80C7,	// ERR_GACHA_INVALID
			0x80C8,	// ERR_GACHA_YC
			0x80C9,	// ERR_GACHA_SP
			0x80CA,	// ERR_GACHA_EP
			0x80CB,	// ERR_GACHA_PLATINUM
			0x80CC,	// ERR_GACHA_GOLD
			0x80CD,	// ERR_GACHA_PARAMS_01
			0x80CE,	// ERR_GACHA_PARAMS_02
			0x80CF,	// ERR_GACHA_LOT_CARD_ID
			0x80D0,	// ERR_GACHA_LOT
			0x80D1,	// ERR_GACHA_LOT_SELECT_CARD
			0x80D2,	// ERR_GACHA_INSERT
			0x80D3,	// ERR_GACHA_PAY_TYPE
			0x80D4,	// ERR_GACHA_NO_PAY
			0x80D5,	// ERR_GACHA_NOITEM

			/* メールポスト */
			0x80D6,	// CMD_MAILPOST_01	自分のメッセージボードに書込みできない
			0x80D7,	// CMD_MAILPOST_02
			0x80D8,	// CMD_MAILPOST_03
			0x80D9,	// CMD_MAILPOST_04
			0x80DA,	// CMD_MAILPOST_05	DB失敗
			0x80DB,	// CMD_MAILPOST_06	DB失敗
			0x80DC,	// CMD_MAILPOST_07
			0x80DD,	// CMD_MAILPOST_08
			0x80DE,	// CMD_MAILPOST_09
			0x80DF,	// CMD_MAILPOST_010

			/* ホームタウン */
			0x80E0,     // ERR_HOMETOWN_AREA_ID
			0x80E1,     // ERR_HOMETOWN_ADD_INSERT
			0x80E2,     // ERR_HOMETOWN_ADD_INSERT_ITEM
			0x80E3,     // ERR_HOMETOWN_ADD_REWARD_ITEM
			0x80E4,     // ERR_HOMETOWN_ADD_RECEIVE
			0x80E5,     // ERR_HOMETOWN_ADD_0

			/* ショップ購入 */
			0x80E6,     // ERR_SHOP_BUY_01
			0x80E7,     // ERR_SHOP_BUY_02
			0x80E8,     // ERR_SHOP_BUY_03
			0x80E9,     // ERR_SHOP_BUY_04
			0x80EA,     // ERR_SHOP_BUY_05
			0x80EB,     // ERR_SHOP_BUY_06
			0x80EC,     // ERR_SHOP_BUY_07

			/* 倉庫整理 */
			0x80ED,   // CMD_GM_TEAMPOS
			0x80EE,   // CMD_GM_STARTHKEEPING
			0x80EF,   // CMD_GM_HKEEPINGSTART
			0x80F0,   // CMD_GM_FIELDTEAMPOS
			0x80F1,   // CMD_GM_FIELD
			0x80F2,   // CMD_GM_HKEEPINGPOS
			0x80F3,   // CMD_GM_HKEEPING

			/* マル秘スカウト */
			0x80F4,   // MARUHISCOUT_PRESENT_BEFORE_NOT_FOUND
			0x80F5,   // MARUHISCOUT_PRESENT_NOTIEM
			0x80F6,   // MARUHISCOUT_DRAW_FAIL
			0x80F7,   // MARUHISCOUT_PAY_SHORTAGE
			0x80F8,   // MARUHISCOUT_PAY_FAIL
			0x80F9,   // MARUHISCOUT_SHARING_MARUHISCOUTID_NOTIEM
			0x80FA,   // MARUHISCOUT_ADDITIONAL_MARUHISCOUTID_NOTIEM
			0x80FB,   // MARUHISCOUT_MISSION_MARUHISCOUTID_NOTIEM
			0x80FC,   // MARUHISCOUT_TERM

			/* クイズ */
			0x80FD,		// ERROR_QUIZ_CREATE_FAILED_00
			0x80FE,		// ERROR_QUIZ_UPDATE_FAILED_200
			0x80FF,		// ERROR_QUIZ_SELECT_FAILED_00
			0x8400,		// ERR_QUIZ_TIME_LIMIT
			0x8401,		// ERR_QUIZ_INVALID

			//ログインボーナス
			0x8402,     // ERR_LOGINBONUS_ADD_INSERT
			0x8403,     // ERR_LOGINBONUS_ADD_INSERT_ITEM
			0x8404,     // ERR_LOGINBONUS_ADD_REWARD_ITEM
			0x8405,     // ERR_LOGINBONUS_ADD_RECEIVE
			0x8406,     // ERR_LOGINBONUS_ADD_0

			/* レイド */
			0x8407,		// ERR_RAID_UPDATE_FAILED_00
			0x8408,     // ERR_RAID_ATACK_TIMEOVER
			0x8409,		// ERR_RAID_UPDATE_FAILED_01
			0x840A,     // ERR_RAID_CREATE_FAILED_00
			0x840B,     // ERR_RAID_RANK_REGISTRATION_FAILED_00
			0x840C,     // ERR_RAID_PARTICIPATE_REGISTRATION_FAILED_00
			0x840D,     // ERR_RAID_UPDATE_RAIDHISTORY_FAILED_00
			0x840E,     // ERR_RAID_UPDATE_FAILED_02
			0x840F,     // ERR_RAID_UPDATE_FAILED_03
			0x8410,	// ERR_GM_RAID_ATACKCNT
			0x8411,	// ERR_ITEM_USE
			0x8412,	// ERR_RAID_
			0x8413,	// ERR_RAID_WARU
			0x8414,	// ERR_GP_OVER
			0x8415,	// ERR_GP_CON
			0x8416,	// ERR_PERIOD_

            /** ガチャ **/
            0x8417,     // GACHA_EXTENTION_CMP_NOT_EXIST,     // 存在してないガチャ専用マスターのバージョン

			/** ガチャラインナップ **/
            0x8418,     // HAVE_GACHALINEUP_CMP_IS_NOT_ROPPER_TYPE,    // アイテムタイプが不正
            0x8419,     // HAVE_GACHALINEUP_CMP_IS_NOT_FEATURED_CARD,    // 目玉カードが不正
            0x841A,     // HAVE_GACHALINEUP_CMP_IS_NOT_FEATURED_CARD_STOCK,    // 目玉カード初期在庫が不正
            0x841B,     // HAVE_GACHALINEUP_CMP_CANT_CRAETE_TMPLATE_CARD,    // テンプレートカードの取得に失敗しました

			/** カード **/
            0x841C,     // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_PLAYER_RARITY,  // 選手カードレアリティが不正です
            0x841D,     // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_COACH_RARITY,   // コーチカードレアリティが不正です
            0x841E,     // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_ROPPER_TYPE,    // 獲得アイテムタイプが不正です
            0x841F,     // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_EXCHANGE_CARD,  // 交換カードが不正です

			/** ガチャ補充 **/
            0x8420,     // GACHA_GACHA_REFILL_CMP_IS_NOT_RESET_TYPE,    // リセットタイプが不正です
            0x8421,     // GACHA_REFILL_CMP_IS_NOT_ZERO_DECREASE_REVICE_STOCK, // 在庫が減っていないため補充できません
            0x8422,     // GACHA_REFILL_CMP_IS_NOT_ZERO_FEATURED_PRODUCT_STOCK, // 目玉在庫が0でないため補充できません
            0x8423,     // GACHA_REFILL_CMP_IS_NOT_ZERO_REVICABLE_MAX, // 残り補充回数が0のため補充できません
            0x8424,     // GACHA_REFILL_CMP_IS_NONE_IN_STOCK, // 在庫不足のため抽選できません
            0x8425,     // GACHA_REFILL_CMP_MISMATCH_RARITY_STOCK_SUM, // レアリティ内在庫の合計が不正です
            0x8426,     // GACHA_REFILL_CMP_FAILED_TO_SELECT_FROM_RARITY_STOCK_LIST, // レアリティ内在庫の抽選に失敗しました

            /* twitter連携 */
            0x8427, // ERR_TWITTER_INSERT
            0x8428, // ERR_TWITTER_MESSAGE

            /* facebook連携 */
            0x8429, // ERR_FACEBOOK_INSERT
            0x842A, // ERR_FACEBOOK_MESSAGE

            /* sns連携 */
            0x842B, // ERR_PRESENTBOX_INSERT

            /* キャンペーン */
            0x842C,     // CAGE_ALREADY_USED,  // 既に使用されたシリアル
            0x842D,     // CAGE_NOT_EXIST_USER,    // 存在しないシリアル
            0x842E,     // CAGE_BAD_REQUEST,   // パラメーター不足
            0x842F,     // CAGE_NOT_FOUND, // ステータスコードが404
            0x8430,     // CAGE_SERVER_ERROR,  // ステータスコードが500
            0x8431,     // CAGE_PARSE_JSON,    // JSONデコードエラー
            0x8432,     // CAGE_NOT_REGISTER_MAIL_ADDRESS, // ユーザー登録してない
            0x8433,     // CAGE_OTHER_ERROR,   // それ以外のエラー

            /* ロッカールーム */
            0x8434, // ACCOUNT_LOCKER_FULL_ERROR,		// 更衣室が一杯。

            /* 逆マイページガイド変更 */
            0x8435, // ERROR_INVERT_GUIDE_01,    // 選択されたプロ選手は誘導強化済みです。
            0x8436, // ERROR_INVERT_GUIDE_02,    // 変更の対象ではありません。
            0x8437, // ERROR_INVERT_GUIDE_03,    // 選択された選手の誘導強化矢印はすでに消えています。

            0x8438,
            0x8439,
            0x843A,
            0x843B,
		};

		// デバッグ用documentに出力するために使用している
		private static readonly string[] DEBUG_STRING_TBL = new string[]
		{
			/* 成功 */
			"基本的な成功",
			"MASK値",

			/* 結果 */
			"招待者への付与は回数制限オーバーで失敗",
			"すでにアルバムに存在するカードを追加しようとした",

			/* 致命的な失敗 */
			"致命的な失敗",
			"失敗（DBアクセスエラーなど無条件エラー）",

			/* 環境 */
			"MySQLに接続できませんでした",
			"MySQLの構文エラー",
			"メンテナンス中です",

			/* S2Sに関わる処理 */
			"PHPのTemplateデータに接続できませんでした",
			"memcache接続エラー",
			"memcache取得エラー",
			"セッションエラー",
			"memcache更新エラー",
			"シークレットキー認証エラー",

			/* バージョン不正(iOSの値を利用) */
			"APIバージョンが不正です",
			"OSの値が不正です",

			/* 起動時マスター */
			"img_adbanner が不正です",
			"abundle_card が不正です",
			"abundle_parts が不正です",
			"abundle_sv_card が不正です",
			"param_card が不正です",
			"param_other が不正です",
			"param_gacha が不正です",
			"param_loczlize が不正です",
			"abundle_explain が不正です",

			// 特定UIから呼ばれるAPIを修飾する
			/* api_base.h */
			"リクエスト値が正常ではありません api_base 00",
			"リクエスト値が正常ではありません api_base 01",
			"リクエスト値が正常ではありません api_base 02",
			"リクエスト値が正常ではありません api_base 03",
			"リクエスト値が正常ではありません api_base 04",
			"リクエスト値が正常ではありません api_base 05",
			"リクエスト値が正常ではありません api_base 06",
			"リクエスト値が正常ではありません api_base 07",
			"リクエスト値が正常ではありません api_base 08",
			"リクエスト値が正常ではありません api_base 09",
			"リクエスト値が正常ではありません api_base 0a",
			"リクエスト値が正常ではありません api_base 0b",

			/* 専用POST RM_LoginContainerAccsess	ログイン処理 */
			"リクエスト値が正常ではありません 専用POST 00",
			"リクエスト値が正常ではありません 専用POST 01",
			"リクエスト値が正常ではありません 専用POST 02",
			"リクエスト値が正常ではありません 専用POST 03",
			"リクエスト値が正常ではありません 専用POST 04",
			"リクエスト値が正常ではありません 専用POST 05",
			"リクエスト値が正常ではありません 専用POST 06",
			"リクエスト値が正常ではありません 専用POST 07",
			"リクエスト値が正常ではありません 専用POST 08",
			"リクエスト値が正常ではありません 専用POST 09",
			"リクエスト値が正常ではありません 専用POST 0a",
			"リクエスト値が正常ではありません 専用POST 0b",
			"リクエスト値が正常ではありません 専用POST 0c",
			"リクエスト値が正常ではありません 専用POST 0d",
			"リクエスト値が正常ではありません 専用POST 0e",
			"リクエスト値が正常ではありません 専用POST 0f",
			"リクエスト値が正常ではありません 専用POST 10",
			"リクエスト値が正常ではありません 専用POST 11",
			"リクエスト値が正常ではありません 専用POST 12",
			"リクエスト値が正常ではありません 専用POST 13",

			"アカウント作成失敗",
			"アカウント情報の取得失敗",
			"アカウント情報の更新失敗",
			"アカウント不整合",

			/* ***** */
			"アカウント ログイン",
			"SCMデータをDBに設定できませんでした",
			"SCM  アカウントを取得できませんでした",
			"SCM  アカウント作成失敗",
			"SCM  ダミーユーザ設定ができませんでした",
			"SCM  IDもしくはパスワードが違います",

			// アカウント変更
			"アカウント ログインが存在します",
			"アカウント変更 更新失敗",
			"アカウント変更処理 申請中です",
			"アカウント停止中です",
			"パスワード変更制限回数に達した",
			"SCM すでに本登録状態です",

			/* プレイヤー系 */
			"プレイヤー作成失敗",
			"プレイヤーデータの取得失敗",
			"プレイヤーデータの更新失敗",
			"すでに存在するので作成できない",

			/* プレイヤー系 消費処理 消費通貨は各個別のエラーコードで負けている */
			"YPが足りません",	// CMD_CON_YC,
			"SPが足りません",	// CMD_CON_SP,
			"EPが足りません",	// CMD_CON_EP,
			"APが最大値です",	// CMD_ADD_AP,
			"APの更新に失敗しました。",	// CMD_ADD_AP_MAX,
			"APが足りません",	// CMD_CON_AP,
			"プレイヤがいません。",	// CMD_HAS_PLAYERS,
			"GPが最大値です",	// CMD_ADD_GP = 0x8021,
			"GPの更新に失敗しました。",	// CMD_ADD_GP,
			"GPが足りません",	// CMD_CON_GP,

			"ゴールドチケットが足りません",	// CMD_CON_GOLD,
			"プラチナチケットが足りません",	// CMD_CON_PLATINUM,

			// プレイヤー情報
			"オーナー名に不正な文字が含まれています",
			"球団名に不正な文字が含まれています",
			"球団名略称が不正です",
			"球団名略称に不正な文字が含まれています",

			// プレイヤー系
			"応援Pt使用アイテムIDが不正です",
			"応援Pt使用アイテムのテンプレートが不正です",
			"応援Pt使用アイテムタイプが不正です",
			"応援Pt使用回数制限を超えています",
			"応援Ptが不足しています",
			"応援Ptの更新に失敗しました",
			"未読メッセージ数の更新に失敗しました",

			// 応援Pt
			"使用したYCを追加できませんでたした",		// ERR_APT_USE_ID
			"YPの所持上限を超えて引き出すことはできません",	// CMD_INSERT_YP
			"SPの所持上限を超えて引き出すことはできません",	//	CMD_INSERT_SP,
			"EPの所持上限を超えて引き出すことはできません",	//	CMD_INSERT_EP,
			"アイテム数が最大です",    // CMD_UPDATE_AP
			"プラチナチケットが足りません",	// CMD_CON_GOLD
			"ログイン情報の取得失敗",    // ERR_LOGIN_01
			"ログイン情報の更新失敗",    // ERR_LOGIN_02
			"キャッシュのログイン日数が不正",    // ERR_LOGIN_01

			/* カード系 */
			"カード作成失敗",    // ERROR_CARD_CREATE_FAILED_00
			// カード系
			"カード取得失敗",   // ERROR_CARD_SELECT_FAILED_00

			// カード更新
			"カード更新失敗",    // ERROR_CARD_UPDATE_FAILED_00
			"所持限度数を超えて取得しようとした",    // CMD_CARD_LIMIT
			"カード枠が存在しなかった",    // CMD_CARD_FRAMECHK
			"リーダーカードが存在しなかった",    // CMD_LEADER_CARD
			"所持数より多くのカードを売却しようとした",    // CMD_SELL_SHORT
			"売却できないカードを売却しようとした",    // CMD_SELL_TARGET
			"合成対象のカードがターゲットに含まれている",    // CMD_TARGET_INCLUDE
			"YPが不足している",    // CMD_CON_YP
			"経験値加算用アイテムではない",    /**/ // ERR_TARGET_EXP
			"カードが一致しない",    // CMD_CARD_NOMATCH
			"制限より多くレベルをあげようとした",    // CMD_UP_OVER
			"監督カードのレアリティが不正",    // CMD_EVOLUPUTE_GM_RARE_POW
			"監督カードの球団ID一致しない",    // CMD_NOMATCH_MAXEVG_GM_CLUB_ID
			"監督カード数が不足している",    // CMD_EVOLUPUTE_GM_CAP
			"上限進化用アイテムではない",    // CMD_GM_EVOTARGET
			"特殊進化用アイテムではない",    // CMD_SKILLEVO_NO_MATCH
			"合成元カードに同じIDのスキルが存在する",    // CMD_NO_TARGET_SKILL
			"対象カードが指定されたスキルを所持していない",  //	CMD_REACTION_SPEED
			"反応速度が要求値に達していないカード編成を行おうとした",  //CMD_REACTION_SPEED_MISMATCH,
			"割り当てられないポジションがあるカード編成を行おうとした",  //	CMD_REACTION_SPEED_MISMATCH_FOR_POSTION,	//	ポジションに合わせて自動で作成できない,
			"割り当てられない打順があるカード編成を行おうとした",  //CMD_REACTION_SPEED_MISMATCH_FOR_LINEUP	//	打順に応じたカードを持っていないと組めない

			// カード取得
			"tm_players 取得エラー",   // CMD_CARD_INSERT_FAILED_00
			"tm_skill 取得エラー",   // CMD_CARD_INSERT_FAILED_01
			"カードの情報の枠追加失敗",   // CMD_CARD_INSERT_FAILED_02
			"カードのIDと違います",   // CMD_CARD_INSERT_FAILED_03
			// カード系
			"カード上限をこれ以上増やせません",   // ERROR_CARD_SELECT_FAILED_00

			// ミッション
			"ミッション作成失敗",   // ERROR_MISSION_CREATE_FAILED_00
			"ミッション取得失敗",   // ERROR_MISSION_SELECT_FAILED_00
			"ミッションド更新失敗",   // ERROR_MISSION_UPDATE_FAILED_00

			/* スケジュール系*/
			"次の試合が存在しなかった",    // CMD_MATCH_NEXT_MATCH_NONE
			"開始不可、試合終了状態の試合を進行しようとした",    // CMD_MATCH_CANT_START
			"イニング数が一致しなかった",    // CMD_MATCH_UI_SCORE_DIFFERENCE
			"行動力が不足していた",    // CMD_MATCH_SCORE_SUBMIT
			"tm_mission_event_lots_control 取得失敗",    // CMD_MISSION_EVENT_LOTS_CONTROL
			"カードが所持制限に達している状態で試合を進行しようとした",    // CMD_MATCH_OVER_CARD
			"先攻チームデータの作成に失敗", "後攻チームデータの作成に失敗", "試合実行結果の取得に失敗",

			// プレゼント
			"プレゼントの情報の枠追加失敗",   // ERROR_PRESENT_CREATE_FAILED_00
			"プレゼントの情報の取得失敗",   // ERROR_PRESENT_SELECT_FAILED_00
			"プレゼントの情報の更新失敗",   // ERROR_PRESENT_UPDATE_FAILED_200

			// プレゼントの情報の更新失敗
			"プレゼントが存在しません（期間切れ）",   // CMD_PRESENT_OVER_01
			"プレゼントがアイテムと違いました",   // CMD_PRESENT_OVER_02
			"プレゼントが選手と違いました",   // CMD_PRESENT_OVER_100
			"プレゼントが選手と違いました",   // CMD_PRESENT_CHK_ITEM
			"プレゼント 時間オーバー",   // CMD_PRESENT_CHK_CARD

			// アイテム
			"アイテムの情報の枠追加失敗",   // ERROR_ITEM_CREATE_FAILED_00
			"アイテムの情報の取得失敗",   // ERROR_ITEM_SELECT_FAILED_00
			"アイテムの情報の更新失敗",   // ERROR_ITEM_UPDATE_FAILED_200

			// アイテム系の更新
			"アイテムが使えるタイプと違いました。",  //CMD_ITEM_CHECK,
			"アイテムの使用制限数を超えています",  // CMD_ITEM_USE_MAX,
			"アイテムを使うことができませんでした",  // CMD_ITEM_USE_01,
			"アイテムの所持最大数です",  // CMD_ITEM_USE_02

			/* ペナント系 */
			"ペナントマネージャ初期化失敗",    //ERROR_PENNANT_CREATE_FAILED_00,
			"ペナント処理開始情報書き込み失敗",    // ERROR_PENNANT_UPDATE_FAILED_00
			"ペナント処理開始情報書き込み失敗",    // ERROR_PENNANT_CREATE_FAILED_200
			"ペナント情報更新失敗",    // ERROR_PENNANT_UPDATE_FAILED_200
			"対戦成績情報の取得失敗",    // CMD_CONF_MATCH_FAIL
			"チーム通算成績の取得失敗",    // CMD_TEAM_MATCH_FAIL
			"交流戦チーム成績の取得失敗",    // CMD_INTER_MTCH_FAIL
			"リーグ戦打者通算成績の取得失敗",    // CMD_LEAG_HIT_FAIL
			"リーグ戦投手通算成績の取得失敗",    // CMD_LEAG_PIT_FAIL
			"CT打者成績の取得失敗",    // CMD_SERIES_HIT_FAIL
			"CT投手成績の取得失敗",    // CMD_SERIES_PIT_FAIL
			"CS打者成績の取得失敗",    // CMD_CS_HIT_FAIL
			"CS投手成績の取得失敗",    // CMD_CS_PIT_FAIL
			"日間打者成績の取得失敗",    // CMD_DAY_HIT_FAIL
			"日間投手成績の取得失敗",    // CMD_DAY_PIT_FAIL
			"リーグ戦ランキング取得失敗",    // CMD_LEAG_RANK_FAIL
			"交流戦ランキング取得失敗",    // CMD_INTER_RANK_FAIL
			"個人成績ランキング取得失敗",    // CMD_TOTAL_RANK_FAIL
			"試合確認情報の取得失敗",    // ERROR_PENNANT_CREATE_FAILED_201
			"イベント確認情報の更新失敗",    // ERROR_PENNANT_UPDATE_FAILED_201
			"試合確認情報の更新失敗",    // ERROR_PENNANT_UPDATE_FAILED_201
			"試合結果リストの取得失敗",    // ERROR_PENNANT_ORDER_CHK,
			"ペナント用プレイヤー情報の取得失敗",    // ERROR_PENNANT_CREATE_FAILED_204
			"MVP情報の取得失敗",    // CMD_MVP_FAIL
			"スコアボード打者成績の取得失敗",    // CMD_SCOREB_BATTER_SCOREDATA_FAIL
			"スコアボード投手成績の取得失敗",    // CMD_SCOREB_FEEDER_SCOREDATA_FAIL
			"スコアボード打撃情報の取得失敗",    // CMD_SCOREB_BATTING_SCOREDATA_FAIL
			"ダイジェストの取得失敗",    // CMD_DIGEST_FAIL
			"ペナント褒賞リストの取得失敗",    // ERR_AWARD_SELECT
			"ペナント褒賞の更新失敗",    // ERR_AWARD_UPDATE,
			"ペナント用プレイヤー情報の更新失敗",    // ERR_UPPLAYER_UPDATE
			"ペナント褒賞の付与失敗",    // ERR_AWARD
			"フレンド枠追加失敗",    // CMD_FRIEND_01
			"すでにフレンドです",    // CMD_FRIEND_02
			"フレンド申請失敗",    // CMD_FRIEND_03
			"フレンド枠が一杯です",    // CMD_REFUSAL_FRIEND_04
			"すでに申請しています",    // CMD_FRIEND_05
			"フレンド情報更新失敗",    // CMD_FRIEND_06
			"フレンドがいません",    // CMD_FRIEND_07
			"フレンド 取り下げが失敗しました。",    // CMD_INSERT_FRIEND_08
			"フレンドがいません（リクエストの拒否時の失敗）⑪",    // CMD_FRIEND_11
			"フレンド情報更新失敗（リクエストのOK時の失敗）⑨",    // CMD_FRIEND_09
			"フレンドがいません（申請取り下げの失敗）⑥⑦",    // CMD_FRIEND_07
			"フレンド枠が一杯です（送信者枠）",    // CMD_FRIEND_12
			"フレンド枠が一杯です（受信者枠）",    // CMD_FRIEND_13
			"フレンドがいません（削除時の失敗）④",    // CMD_FRIEND_04
			"指定されたガチャIDが存在しません",    // ERR_GACHA_CODE
			"指定されたガチャIDが無効です",    // ERR_GACHA_INVALID
			"YCが不足しています",    // ERR_GACHA_YC
			"SPが不足しています",    // ERR_GACHA_SP
			"EPが不足しています",    // ERR_GACHA_EP
			"プラチナチケットが不足しています",    // ERR_GACHA_PLATINUM
			"ゴールドチケットチケットが不足しています",    // ERR_GACHA_GOLD
			"テンプレート：消費通貨が未定義です",    //ERR_GACHA_PARAMS_01
			"テンプレート：レアリティ確率の合計値が0です",    // ERR_GACHA_PARAMS_02
			"テンプレート：選手カードが存在しません",    // ERR_GACHA_LOT_CARD_ID
			"レアリティの抽選に失敗しました",    // ERR_GACHA_LOT
			"抽選できるカードが存在しません",    // ERR_GACHA_LOT_SELECT_CARD
			"カードの抽選に失敗しました",    // ERR_GACHA_INSERT
			"抽選結果の反映が失敗しました",    // ERR_GACHA_PAY_TYPE
			"指定消費タイプが不正です",    // ERR_GACHA_NO_PAY
			"支払いが行われていません",    // ERR_GACHA_NOITEM
			"獲得景品IDが不正です",    // CMD_MAILPOST_01
			"自分のメッセージボードに書込みできません",    // CMD_MAILPOST_02
			"DBの結果が存在しません",    // CMD_MAILPOST_03
			"メッセージボードの所有者が存在しません",    // CMD_MAILPOST_04
			"削除対象のメッセージは存在しません",    //CMD_MAILPOST_05
			"他プレイヤのメッセージボードのメッセージ削除に失敗しました",    // CMD_MAILPOST_06
			"メッセージが最大文字数を超えています",    // CMD_MAILPOST_07
			"NGワードメッセージログの出力に失敗しました",    // CMD_MAILPOST_08
			"NGワードログの出力に失敗しました",    // CMD_MAILPOST_09
			"ホームタウン エリアIDがおかしいです",    // ERR_HOMETOWN_AREA_ID,
			"ホームタウン の経験値追加失敗",    // ERR_HOMETOWN_ADD_INSERT
			"ホームタウン の報酬枠の追加失敗",    // ERR_HOMETOWN_ADD_INSERT_ITEM
			"ホームタウン の報酬の追加失敗",    // ERR_HOMETOWN_ADD_REWARD_ITEM
			"ホームタウン の受取失敗",    // ERR_HOMETOWN_ADD_RECEIVE,
			"ホームタウン の報酬アイテがありません。",    // ERR_HOMETOWN_ADD_0
			"ショップ購入 そのアイテムは存在しません",    // ERR_SHOP_BUY_01,
			"ショップ購入 非表示アイテムです",    // ERR_SHOP_BUY_02,
			"ショップ購入 期間が過ぎている商品です",    // ERR_SHOP_BUY_03
			"ショップ購入 YCが足りません",    // ERR_SHOP_BUY_04
			"ショップ購入 更新失敗",    // ERR_SHOP_BUY_05
			"ショップ購入 購入制限にひっかかりました。",    // ERR_SHOP_BUY_06
			"ショップ購入 SCM YC購入処理に失敗しました。",    // ERR_SHOP_BUY_07
			"主守備位置が投手の選手を野手のポジションに設定しようとした",    // CMD_GM_TEAMPOS
			"適性がスターターの投手をスターター以外にセットしようとした",    // CMD_GM_STARTHKEEPING
			"適正がスターターではない投手をスターターにセットしようとした",    // CMD_GM_HKEEPINGSTART
			"主守備位置が野手の選手を投手のポジションに設定しようとした",    // CMD_GM_FIELDTEAMPOS
			"マル秘スカウトファイルがプレゼントボックスに存在しなかった",    //MARUHISCOUT_PRESENT_BEFORE_NOT_FOUND
			"マル秘スカウトファイルのIDではない",    // MARUHISCOUT_PRESENT_NOTIEM
			"ベテランスカウトだが抽選が失敗した",    // MARUHISCOUT_DRAW_FAIL
			"YCの残高が不足している",    // MARUHISCOUT_PAY_SHORTAGE
			"YCの支払いが正常に行われなかった",    // MARUHISCOUT_PAY_FAIL
			"共有するマル秘スカウトIDがセッションに登録されていない",    // MARUHISCOUT_SHARING_MARUHISCOUTID_NOTIEM
			"追加するマル秘スカウトIDがセッションに登録されていない",    // MARUHISCOUT_ADDITIONAL_MARUHISCOUTID_NOTIEM
			"ミッションで取得したマル秘スカウトIDがセッションに登録されてない",    // MARUHISCOUT_MISSION_MARUHISCOUTID_NOTIEM
			"プレゼントボックス経由での実行時に利用期限切れだった",    // MARUHISCOUT_TERM
			"クイズの保存領域追加に失敗",    // ERROR_QUIZ_CREATE_FAILED_00
			"クイズの情報更新に失敗",    // ERROR_QUIZ_UPDATE_FAILED_200
			"クイズの情報が存在しません",    // ERROR_QUIZ_SELECT_FAILED_00
			"クイズが時間切れです",    // ERR_QUIZ_TIME_LIMIT
			"クイズが無効です",    // ERR_QUIZ_INVALID

           	//ログインボーナス
			"ログインボーナスの報酬枠の追加失敗",    // ERR_LOGINBONUS_ADD_INSERT
			"ログインボーナスの報酬の追加失敗",    // ERR_LOGINBONUS_ADD_INSERT_ITEM
			"ログインボーナス の受取失敗",    // ERR_LOGINBONUS_ADD_RECEIVE
			"ログインボーナスの報酬アイテがありません。",    // ERR_LOGINBONUS_ADD_0

			/* レイド */
			"レイド 攻撃情報の更新失敗",    // ERR_RAID_UPDATE_FAILED_00
			"レイド 攻撃 タイムアップ",    // ERR_RAID_ATACK_TIMEOVER
			"レイド 攻撃 Player情報の更新失敗",    // ERR_RAID_UPDATE_FAILED_01
			"レイド レイドID作成失敗",    // ERR_RAID_CREATE_FAILED_00
			"レイド gm_player_raid_infoの更新失敗",    // ERR_RAID_RANK_REGISTRATION_FAILED_00
			"レイド 参加者登録失敗",    // ERR_RAID_PARTICIPATE_REGISTRATION_FAILED_00
			"レイド EP/SP 履歴更新失敗",    // ERR_RAID_UPDATE_RAIDHISTORY_FAILED_00
			"レイド EP/SP更新失敗",    // ERR_RAID_UPDATE_FAILED_02
			"レイド 戦が終了しています",    // ERR_RAID_UPDATE_FAILED_03
			"レイド アイテムの使用制限の為 試合できません",  // ERR_GM_RAID_ATACKCNT
			"レイド 対戦チームがいない",  //	ERR_ITEM_USE
			"レイド 参加していないレイド報酬受け取りしたため失敗",  ///	ERR_RAID_
			"レイド 多重報酬受け取り失敗",  // ERR_RAID_WARU,
			"レイド GPが回復していて、アイテムが使えない",  //	ERR_GP_OVER
			"レイド GPがたりません",  //	ERR_GP_CON
			"レイド 受取期間が過ぎました",  //	ERR_PERIOD_

            "指定されたガチャバージョンが存在しません",    // GACHA_EXTENTION_CMP_NOT_EXIST,     // 存在してないガチャ専用マスターのバージョン
            "アイテムタイプが不正です",    // HAVE_GACHALINEUP_CMP_IS_NOT_ROPPER_TYPE,    // アイテムタイプが不正
            "目玉カードが不正です",    // HAVE_GACHALINEUP_CMP_IS_NOT_FEATURED_CARD,    // 目玉カードが不正
            "目玉カード初期在庫が不正です",    // HAVE_GACHALINEUP_CMP_IS_NOT_FEATURED_CARD_STOCK,    // 目玉カード初期在庫が不正
            "テンプレートカードの取得に失敗しました",    // HAVE_GACHALINEUP_CMP_CANT_CRAETE_TMPLATE_CARD,    // テンプレートカードの取得に失敗しました

			/** カード **/
            "選手カードレアリティが不正です",    // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_PLAYER_RARITY,  // 選手カードレアリティが不正です
            "コーチカードレアリティが不正です",    // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_COACH_RARITY,   // コーチカードレアリティが不正です
            "獲得アイテムタイプが不正です",    // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_ROPPER_TYPE,    // 獲得アイテムタイプが不正です
            "交換カードが不正です",    // HAVE_GACHALINEUP_CARDID_CMP_IS_NOT_EXCHANGE_CARD,  // 交換カードが不正です

			/** ガチャ補充 **/
            "リセットタイプが不正です",    // GACHA_GACHA_REFILL_CMP_IS_NOT_RESET_TYPE,    // リセットタイプが不正です
            "在庫が減っていないため補充できません",    // GACHA_REFILL_CMP_IS_NOT_ZERO_DECREASE_REVICE_STOCK, // 在庫が減っていないため補充できません
            "目玉在庫が0でないため補充できません",    // GACHA_REFILL_CMP_IS_NOT_ZERO_FEATURED_PRODUCT_STOCK, // 目玉在庫が0でないため補充できません
            "残り補充回数が0のため補充できません",    // GACHA_REFILL_CMP_IS_NOT_ZERO_REVICABLE_MAX, // 残り補充回数が0のため補充できません
            "在庫不足のため抽選できません",    // GACHA_REFILL_CMP_IS_NONE_IN_STOCK, // 在庫不足のため抽選できません
            "レアリティ内在庫の合計が不正です",    // GACHA_REFILL_CMP_MISMATCH_RARITY_STOCK_SUM, // レアリティ内在庫の合計が不正です
            "レアリティ内在庫の抽選に失敗しました",    // GACHA_REFILL_CMP_FAILED_TO_SELECT_FROM_RARITY_STOCK_LIST, // レアリティ内在庫の抽選に失敗しました

            /* twitter連携 */
            "Twitter 連携失敗", // ERR_TWITTER_INSERT
            "Twitter メッセージ送信失敗", // ERR_TWITTER_MESSAGE

            /* facebook連携 */
            "Facebook 連携失敗", // ERR_FACEBOOK_INSERT
            "Facebook メッセージ送信失敗", // ERR_FACEBOOK_MESSAGE

            /* sns連携 */
            "SNS プレゼント追加失敗", // ERR_PRESENTBOX_INSERT
            /* キャンペーン */
            "既に利用されたキャンペーンIDとシリアルの組み合わせ",     // CAGE_ALREADY_USED,  // 既に使用されたシリアル
            "存在しないキャンペーンIDとシリアルの組み合わせ",     // CAGE_NOT_EXIST_USER,    // 存在しないシリアル
            "リクエストパラメータの不足かキャンペーンIDが存在しない",     // CAGE_BAD_REQUEST,   // パラメーター不足
            "想定しないHTTPステータスコード",     // CAGE_NOT_FOUND, // ステータスコードが404
            "JSONデコード失敗",     // CAGE_PARSE_JSON,    // JSONデコードエラー
            "そのメールアドレスは使用されています。iOSもしくはAndroidで使われています",     // CAGE_NOT_REGISTER_MAIL_ADDRESS, // ユーザー登録してない
            /* ロッカールーム */
            "ロッカールームが一杯です", // ACCOUNT_LOCKER_FULL_ERROR,		//!< 更衣室が一杯。
            /** 逆マイページガイド変更 **/
			"既に1回変更しています", // ERROR_INVERT_GUIDE_01,    // 選択されたプロ選手は誘導強化済みです。
			"情報が変更されていません", // ERROR_INVERT_GUIDE_02,    // 変更の対象ではありません。
			"マイページ誘導強化対象のプレイヤ（経験値=0）ではありません", // ERROR_INVERT_GUIDE_03,    // 選択された選手の誘導強化矢印はすでに消えています。
			"マイページ誘導強化の矢印が既に消えています",

			"ガチャ専用チケットが不足しています",
			"ガチャ専用チケットが追加に失敗しました",
			"対戦相手が見つからないので試合をしなかった",
			"既に回復しているので回復できません",
			"アイテムの使用制限を超えました",
			"対戦相手のクラスが変動したため試合をしなかった",
			"対戦ポイントが足りないので試合をしなかった",
			"対人ptが最大値です",
			"対人ptの更新に失敗しました",
			"対人ptが足りません",
			"招待：招待の期間ではありません",
			"招待：該当のPlayerはいません",
			"招待：すでに招待されています",
			"取得リストタイプが不正です",
			"更新する条件IDが不正です",
			"クエストデータ取得が失敗しました",
			"達成済みではないクエスト報酬を受け取ろうとしました",
			"クエストテンプレートIDが不正です",
			"クエスト開始前に条件評価できません",
			"子クエストの親クエストが存在しません",
			"クエスト操作テンプレートが存在しません",
			"クエストが使用不可です",
			"クエスト期間外です",
			"YC回数限定ガチャの残り回数がありません",
			"これ以上救援依頼できません",
			"救援依頼できる仲間がいません",
			"倉庫上限をこれ以上増やせません",
			"ガチャ期間外です",
			"テンプレートが存在しません",
			"抽選確率の合計が不正です",
			"抽選が失敗しました",
			"期限切れクエスト報酬を受け取ろうとしました",
			"特別指導券が追加に失敗しました",
			"能力爆発可能期間ではありません",
			"YCが不足しています",
			"YCの決済処理に失敗しました",
			"特別指導券が不足しています",
			"コーチカードDXが不足しています",
			"覚醒していません",
			"同じ選手が登録されています。",
			"能力爆発チャレンジ可能な選手を所持していません",
			"これ以上能力爆発チャレンジ可能な選手を所持していません。候補者リストアップを中止します。",
			"ステップアップガチャ期間外です",
			"ショップ購入 メダルが足りません",
			"現在集計中です",
			"SCMとの接続が失敗しました",
			"SCMエラーが発生しました",
			"これ以上スキル強化できません。新たに選手を選択してください。 ",
			"該当選手がプレゼントボックスに入っています。育成を続けるには、プレゼントボックスから引き出しておく必要があります。",
			"育成可能回数が足りません",
			"これ以上育成できません",
			"イベント期間外です。マイページに戻ります。",
			"特別指導券で実践指導できない期間です",
			"必要になる特別指導券の枚数が変わりました。",
		};

		/** ローカライズ情報 */
		private static readonly string[] LOCALIZE_KEY_TBL = new string[]
		{
			/** 成功 */
			"ERR_ID_1000",            // S_OK
			"ERR_ID_F000",            // S_OK

			"ERR_ID_1001",            // ADD_INVITE_FAIL_OVER_COUNT
			"ERR_ID_1002",            // ALREADY_EXIST_ALBUM

			"ERR_ID_8000",		// FATAL_ERROR
			"ERR_ID_8000",		// FAILED

			/* 環境 */
			"ERR_ID_8100",             // ERROR_SQL_CON
			"ERR_ID_8101",       // ERROR_SQL_STATEMENT
			"ERR_ID_8102",           // デバッグ用 メンテナンス

			"ERR_ID_8200",        // ERROR_TEMPLATE_CON
			"ERR_ID_8201",        // ERROR_MEMCACHE_CON
			"ERR_ID_8202",        // ERROR_MEMCACHE_GET
			"ERR_ID_8203",     // ERROR_SESSIONVARIABLE
			"ERR_ID_8204",        // ERROR_MEMCACHE_UPD
			"ERR_ID_8205",           // ERROR_SECRETKEY

			/* バージョン不正(iOSの値を利用) */
			"ERR_ID_8300",				// 変更してはいけませんERROR_API_VERSION,
			"ERR_ID_8301",						// 変更してはいけませんERROR_OS_TYPE,

			/* 起動時マスター */
			"ERR_ID_8302",	// ERROR_IMG_ADBANNER
			"ERR_ID_8303",	// ERROR_ABUNDLE_CARD
			"ERR_ID_8304",	// ERROR_ABUNDLE_PARTS
			"ERR_ID_8305",	// ERROR_ABUNDLE_SV_CARD
			"ERR_ID_8306",	// ERROR_PARAM_CARD
			"ERR_ID_8307",	// ERROR_PARAM_OTHER
			"ERR_ID_8308",	// ERROR_PARAM_GACHA
			"ERR_ID_8309",	// ERROR_PARAM_LOCALIZE
			"ERR_ID_830A",	// ERROR_ABUNDLE_EXPLAIN


			/* api_base.h */
 			"ERR_ID_8F00",	// ERROR_API_BASE_00
			"ERR_ID_8F01",	// ERROR_API_BASE_01
			"ERR_ID_8F02",	// ERROR_API_BASE_02
			"ERR_ID_8F03",	// ERROR_API_BASE_03
			"ERR_ID_8F04",	// ERROR_API_BASE_04
			"ERR_ID_8F05",	// ERROR_API_BASE_05
			"ERR_ID_8F06",	// ERROR_API_BASE_06
			"ERR_ID_8F07",	// ERROR_API_BASE_07
			"ERR_ID_8F08",	// ERROR_API_BASE_08
			"ERR_ID_8F09",	// ERROR_API_BASE_09
			"ERR_ID_8F0A",	// ERROR_API_BASE_0A
			"ERR_ID_8F0B",	// ERROR_API_BASE_0B

			"ERR_ID_8F0C",	// ERR_PARAM_LOGIN_00
			"ERR_ID_8F0D",	// ERR_PARAM_LOGIN_01
			"ERR_ID_8F0E",	// ERR_PARAM_LOGIN_02
			"ERR_ID_8F0F",	// ERR_PARAM_LOGIN_03
			"ERR_ID_8F10",	// ERR_PARAM_LOGIN_04
			"ERR_ID_8F11",	// ERR_PARAM_LOGIN_05
			"ERR_ID_8F12",	// ERR_PARAM_LOGIN_06
			"ERR_ID_8F13",	// ERR_PARAM_LOGIN_07
			"ERR_ID_8F14",	// ERR_PARAM_LOGIN_08
			"ERR_ID_8F15",	// ERR_PARAM_LOGIN_09
			"ERR_ID_8F16",	// ERR_PARAM_LOGIN_0A
			"ERR_ID_8F17",	// ERR_PARAM_LOGIN_0B
			"ERR_ID_8F18",	// ERR_PARAM_LOGIN_0C
			"ERR_ID_8F19",	// ERR_PARAM_LOGIN_0D
			"ERR_ID_8F1A",	// ERR_PARAM_LOGIN_0E
			"ERR_ID_8F1B",	// ERR_PARAM_LOGIN_0F
			"ERR_ID_8F1C",	// ERR_PARAM_LOGIN_10
			"ERR_ID_8F1D",	// ERR_PARAM_LOGIN_11
			"ERR_ID_8F1E",	// ERR_PARAM_LOGIN_12
			"ERR_ID_8F1F",	// ERR_PARAM_LOGIN_13

			/* アカウント系 アカウント新規登録 */
			"ERR_ID_8001",           // ERROR_ACNT_CREATE_FAILED_00
			"ERR_ID_8002",           // ERROR_ACNT_CREATE_FAILED_01
			"ERR_ID_8003",           // ERROR_ACNT_CREATE_FAILED_02

			/* アカウント系 アカウント情報取得 */
			"ERR_ID_8004",           // ERROR_ACNT_SELECT_FAILED_00

			/* アカウント系 アカウント情報更新 */
			"ERR_ID_8005",           // ERROR_ACNT_UPDATE_FAILED_00
			"ERR_ID_8006",           // ERROR_ACNT_UPDATE_FAILED_01
			"ERR_ID_8007",           // ERROR_ACNT_UPDATE_FAILED_02
			"ERR_ID_8008",           // ERROR_ACNT_UPDATE_FAILED_03

			/* アカウント系 ログイン処理 */
			"ERR_ID_8009",           // ERROR_LOGIN_01
			"ERR_ID_800A",           // ERROR_LOGIN_02

			/* アカウント系 SCMライブラリ */
			"ERR_ID_800B",         // ERROR_SCM_LIB_01
			"ERR_ID_800C",         // ERROR_SCM_LIB_02
			"ERR_ID_800D",         // ERROR_SCM_LIB_03
			"ERR_ID_800E",         // ERROR_SCM_LIB_04
			"ERR_ID_800F",         // ERROR_SCM_LIB_05
			"ERR_ID_8010",         // ERROR_SCM_LIB_06

			/* アカウント系 変更申請 */
			"ERR_ID_8011",     // ERROR_ACNT_CHG_01_INSERT
			"ERR_ID_8012",            // ERROR_ACNT_CHG_02
			"ERR_ID_8013",            // ERROR_ACNT_CHG_03
			"ERR_ID_8014",            // ERROR_ACNT_CHG_04
			"ERR_ID_8015",            // ERROR_ACNT_CHG_05
			"ERR_ID_8016",            // ERROR_ACNT_CHG_06

			/* プレイヤー系 プレイヤー新規登録 */
			"ERR_ID_8017",         // ERROR_PLAYER_CREATE_FAILED_00

			/* プレイヤー系 プレイヤー情報取得 */
			"ERR_ID_8018",         // ERROR_PLAYER_SELECT_FAILED_00

			/* プレイヤー系 プレイヤー情報更新 */
			"ERR_ID_8019",         // ERROR_PLAYER_UPDATE_FAILED_00

			/* プレイヤー系 オーナー新規登録 */
			"ERR_ID_801A",         // ERROR_PLAYER_CREATE_FAILED_01

			/* プレイヤー系 消費処理 消費通貨は各個別のエラーコードで負けている */
			"ERR_ID_801B",          // CMD_CON_YC,
			"ERR_ID_801C",          // CMD_CON_SP,
			"ERR_ID_801D",          // CMD_CON_EP,
			"ERR_ID_801E",      // CMD_ADD_AP_MAX,
			"ERR_ID_801F",          // CMD_ADD_AP,
			"ERR_ID_8020",          // CMD_CON_AP,
			"ERR_ID_8021",     // CMD_HAS_PLAYERS,
			"ERR_ID_8022",      // CMD_ADD_GP_MAX
			"ERR_ID_8023",          // CMD_ADD_GP
			"ERR_ID_8024",          // CMD_CON_GP
			"ERR_ID_8025",        // CMD_CON_GOLD
			"ERR_ID_8026",    // CMD_CON_PLATINUM

			/* プレイヤー系 プレイヤー情報 */
			"ERR_ID_8027",         // ERROR_PLAYER_INFO_00
			"ERR_ID_8028",         // ERROR_PLAYER_INFO_01
			"ERR_ID_8029",         // ERROR_PLAYER_INFO_02
			"ERR_ID_802A",         // ERROR_PLAYER_INFO_03
			"ERR_ID_802B",         // ERROR_PLAYER_INFO_04
			"ERR_ID_802C",         // ERROR_PLAYER_INFO_05
			"ERR_ID_802D",         // ERROR_PLAYER_INFO_06
			"ERR_ID_802E",         // ERROR_PLAYER_INFO_07
			"ERR_ID_802F",         // ERROR_PLAYER_INFO_08
			"ERR_ID_8030",         // ERROR_PLAYER_INFO_09

			/* プレイヤー系 応援Pt */
			"ERR_ID_8031",         // ERROR_APT_01
			"ERR_ID_8032",         // ERROR_APT_02
			"ERR_ID_8033",         // ERROR_APT_03
			"ERR_ID_8034",         // ERROR_APT_04
			"ERR_ID_8035",         // ERROR_APT_05
			"ERR_ID_8036",         // ERROR_APT_06
			"ERR_ID_8037",         // ERROR_APT_07
			"ERR_ID_8038",         // ERROR_APT_08
			"ERR_ID_8039",         // ERROR_APT_09
			"ERR_ID_803A",         // ERROR_APT_10
			"ERR_ID_803B",         // ERROR_APT_11
			"ERR_ID_803C",         // ERROR_APT_13
			"ERR_ID_803D",         // ERROR_APT_14

			/* プレイヤー系 プレイヤー引き出し */
			"ERR_ID_803E",        // CMD_INSERT_YP,
			"ERR_ID_803F",        // CMD_INSERT_SP,
			"ERR_ID_8040",        // CMD_INSERT_EP,
			"ERR_ID_8041",    // CMD_UPDATE_AP_MAX,
			"ERR_ID_8042",        // CMD_UPDATE_AP,
			"ERR_ID_8043",    // CMD_UPDATE_GP_MAX,
			"ERR_ID_8044",        // CMD_UPDATE_GP,
			"ERR_ID_8045",         // CMD_CON_GOLD
			"ERR_ID_8046",         // CMD_CON_GOLD
			"ERR_ID_8047",     // CMD_CON_PLATINUM

			/* プレイヤー系 プレイヤー取得 */
            "ERR_ID_8048",      // ERROR_CLUB_TICKET_01
			"ERR_ID_8049",      // ERROR_CLUB_TICKET_02

			/* プレイヤー系 オーナー名 */
            "ERR_ID_804A",   // ERROR_OWNER_NAME_VALIDATE

			/* プレイヤー系 球団名 */
			"ERR_ID_804B",  // ERROR_CLUB_NAME_VALIDATE_00
			"ERR_ID_804C",  // ERROR_CLUB_NAME_VALIDATE_01
			"ERR_ID_804D",  // ERROR_CLUB_NAME_VALIDATE_02
			"ERR_ID_804E",  // ERROR_CLUB_NAME_VALIDATE_03

			/* 応援Pt */
			"ERR_ID_804F",        // ERR_APT_USE_ID,
			"ERR_ID_8050",  // ERR_APT_USE_TEMPLATE,
			"ERR_ID_8051",      // ERR_APT_USE_TYPE,
			"ERR_ID_8052",     // ERR_APT_USE_TIMES

			"ERR_ID_8053",                // LACK_APT
			"ERR_ID_8054",          // ERR_REMOVE_APT
			"ERR_ID_8055",   // ERR_UPDATE_UMESSTYPEB,

			/* 監督 */
			"ERR_ID_8056",  // ERR_APT_BONUS

			"ERR_ID_8057",    // CMD_MAX_YC,
			"ERR_ID_8058",    // ERR_INSERT_YP_LOGIN,
			"ERR_ID_8059",  // ERR_INSERT_SP_MAX,
			"ERR_ID_805A",  // ERR_INSERT_EP_MAX,
			"ERR_ID_805B",         // CMD_CON_GOLD
			"ERR_ID_805C",     // CMD_CON_PLATINUM

			/* プレイヤー系 ログイン時情報 */
			"ERR_ID_805D",             // ERR_LOGIN_01
			"ERR_ID_805E",             // ERR_LOGIN_02
			"ERR_ID_805F",             // ERR_LOGIN_03

			/* カード系 カード新規登録 */
			"ERR_ID_8060",           // ERROR_CARD_CREATE_FAILED_00

			/* カード系 カード情報取得 */
			"ERR_ID_8061",           // ERROR_CARD_SELECT_FAILED_00

			/* カード系 カード情報取得 */
			"ERR_ID_8062",           // ERROR_CARD_UPDATE_FAILED_00

			/* カード系 カード更新 */
			"ERR_ID_8063",          // CMD_CARD_LIMIT
			"ERR_ID_8064",       // CMD_CARD_FRAMECHK
			"ERR_ID_8065",         // CMD_LEADER_CARD
			"ERR_ID_8066",          // CMD_SELL_SHORT
			"ERR_ID_8067",         // CMD_SELL_TARGET
			"ERR_ID_8068",      // CMD_TARGET_INCLUDE
			"ERR_ID_8069",              // CMD_CON_YP
			"ERR_ID_806A",          // ERR_TARGET_EXP
			"ERR_ID_806B",        // CMD_CARD_NOMATCH
			"ERR_ID_806C",             // CMD_UP_OVER
			"ERR_ID_806D",   // CMD_EVOLUPUTE_GM_RARE_POW
			"ERR_ID_806E",   // CMD_NOMATCH_MAXEVG_GM_CLUB_ID
			"ERR_ID_806F",        // CMD_EVOLUPUTE_GM_CAP
			"ERR_ID_8070",            // CMD_GM_EVOTARGET
			"ERR_ID_8071",       // CMD_SKILLEVO_NO_MATCH
			"ERR_ID_8072",         // CMD_NO_TARGET_SKILL
			"ERR_ID_8073",         // CMD_REACTION_SPEED_MISMATCH
			"ERR_ID_8074",         // CMD_REACTION_SPEED_MISMATCH_FOR_POSTION
			"ERR_ID_8075",         // CMD_REACTION_SPEED_MISMATCH_FOR_LINEUP

			/* カード系 カード取得 */
			"ERR_ID_8076",           // CMD_CARD_INSERT_FAILED_00
			"ERR_ID_8077",           // CMD_CARD_INSERT_FAILED_01
			"ERR_ID_8078",           // CMD_CARD_INSERT_FAILED_02
			"ERR_ID_8079",           // CMD_CARD_INSERT_FAILED_03

			/* ミッション系 ミッション新規登録 */
			"ERR_ID_807A",          // ERROR_MISSION_CREATE_FAILED_00

			/* ミッション系 ミッション情報取得 */
			"ERR_ID_807B",          // ERROR_MISSION_SELECT_FAILED_00

			/* ミッション系 ミッション情報更新 */
			"ERR_ID_807C",          // ERROR_MISSION_UPDATE_FAILED_00

			/* 試合進行 CMD_MATCH_NEXT_MATCH_NONE	次の試合が存在しなかった */
			"ERR_ID_807D",     // ERR_NEXT_MATCH_NONE

			/* 試合進行 CMD_MATCH_CANT_START	 */
			"ERR_ID_807E",        // ERR_MATCH_CANT_START

			/* 試合進行 　CMD_MATCH_UI_SCORE_DIFFERENCE 	イニング数が一致しなかった */
			"ERR_ID_807F",   // ERR_MATCH_UI_SCORE_DIFFERENCE

			/* 試合進行 CMD_MATCH_SCORE_SUBMIT	行動力が不足していた */
			"ERR_ID_8080",      // CMD_MATCH_SCORE_SUBMIT

			/* 試合進行 tm_mission_event_lots_control 取得失敗 */
			"ERR_ID_8081",  // ERR_MISSION_EVENT_LOTS_CONTROL

			/* 試合進行 カードが所持制限数に達していた */
			"ERR_ID_8082",         // ERR_MATCH_OVER_CARD

			/* 試合進行 先攻チームデータの作成に失敗 */
			"ERR_ID_8083",        // ERR_MATCH_FIRST_TEAM

			/* 試合進行 後攻チームデータの作成に失敗 */
			"ERR_ID_8084",       // ERR_MATCH_SECOND_TEAM

			/* 試合進行 試合実行結果の取得に失敗 */
			"ERR_ID_8085",            // ERR_MATCH_RESULT

			/* プレゼント系 プレゼント新規登録 */
			"ERR_ID_8086",      // ERROR_PRESENT_CREATE_FAILED_00

			/* プレゼント系 カード情報取得 */
			"ERR_ID_8087",      // ERROR_PRESENT_SELECT_FAILED_00

			/* プレゼント系 プレゼント情報更新 */
			"ERR_ID_8088",     // ERROR_PRESENT_UPDATE_FAILED_200

			/* プレゼント系 プレゼント確認 */
			"ERR_ID_8089",     // CMD_PRESENT_OVER_01	プレゼントが存在しない
			"ERR_ID_808A",     // CMD_PRESENT_OVER_02　その選手は存在しない
			"ERR_ID_808B",        // CMD_PRESENT_OVER_100	時間オーバー
			"ERR_ID_808C",        // CMD_PRESENT_CHK_ITEM	アイテムと違います
			"ERR_ID_808D",        // CMD_PRESENT_CHK_CARD	選手と違います

			/* アイテム系 アイテム新規登録 取得上限を考えて使われることを想定 */
			"ERR_ID_808E",         // ERROR_ITEM_CREATE_FAILED_00

			/* アイテム系 アイテム情報取得 */
			"ERR_ID_808F",         // ERROR_ITEM_SELECT_FAILED_00

			/* アイテム系 アイテム情報更新 */
			"ERR_ID_8090",        // ERROR_ITEM_UPDATE_FAILED_200

			/* アイテム系 アイテム使用前 */
			"ERR_ID_8091",      // CMD_ITEM_CHECK 使用できるタイプと違いました。
			"ERR_ID_8092",        // CMD_ITEM_USE_MAX
			"ERR_ID_8093",     // CMD_ITEM_USE_01
			"ERR_ID_8094",     // CMD_ITEM_USE_02

			/* ペナント系 ペナント関連 */
			"ERR_ID_8095",      // ERROR_PENNANT_CREATE_FAILED_00
			"ERR_ID_8096",      // ERROR_PENNANT_UPDATE_FAILED_00
			"ERR_ID_8097",     // ERROR_PENNANT_CREATE_FAILED_200
			"ERR_ID_8098",     // ERROR_PENNANT_UPDATE_FAILED_200

			/* ペナント系 スコアボード情報取得 */
			"ERR_ID_8099",     // CMD_CONF_MATCH_FAIL	対戦成績の取得失敗
			"ERR_ID_809A",     // CMD_TEAM_MATCH_FAIL	チーム通算成績の取得失敗
			"ERR_ID_809B",     // CMD_INTER_MTCH_FAIL	交流戦チーム成績の取得失敗
			"ERR_ID_809C",       // CMD_LEAG_HIT_FAIL	リーグ戦打者通算成績の取得失敗
			"ERR_ID_809D",       // CMD_LEAG_PIT_FAIL	リーグ戦投手通算成績の取得失敗
			"ERR_ID_809E",     // CMD_SERIES_HIT_FAIL	CT打者成績の取得失敗
			"ERR_ID_809F",     // CMD_SERIES_PIT_FAIL	CT投手成績の取得失敗
			"ERR_ID_80A0",         // CMD_CS_HIT_FAIL	CS打者成績の取得失敗
			"ERR_ID_80A1",         // CMD_CS_PIT_FAIL	CS投手成績の取得失敗
			"ERR_ID_80A2",        // CMD_DAY_HIT_FAIL	日間打者成績の取得失敗
			"ERR_ID_80A3",        // CMD_DAY_PIT_FAIL	日間投手成績の取得失敗
			"ERR_ID_80A4",      // CMD_LEAG_RANK_FAIL	リーグ戦ランキング取得失敗
			"ERR_ID_80A5",     // CMD_INTER_RANK_FAIL	交流戦ランキング取得失敗
			"ERR_ID_80A6",     // CMD_TOTAL_RANK_FAIL	個人成績ランキング取得失敗

			/* ペナント系 ペナント情報取得 */
			"ERR_ID_80A7",     // ERROR_PENNANT_CREATE_FAILED_201

			/* ペナント系 ペナント情報更新 */
			"ERR_ID_80A8",     // ERROR_PENNANT_UPDATE_FAILED_201

			/* ペナント系 ペナントリストコード */
			"ERR_ID_80A9",     // ERROR_PENNANT_ORDER_CHK

			/* ペナント系 ペナントアチーブメント新規登録 */
			"ERR_ID_80AA",     // ERROR_PENNANT_CREATE_FAILED_202

			/* ペナント系 ペナントアチーブメント情報取得 */
			"ERR_ID_80AB",     // ERROR_PENNANT_CREATE_FAILED_203

			/* ペナント系 ペナント用プレイヤー情報取得 */
			"ERR_ID_80AC",     // ERROR_PENNANT_CREATE_FAILED_204

			/* ペナント系 ペナント用プレイヤー情報更新 */
			"ERR_ID_80AD",     // ERROR_PENNANT_UPDATE_FAILED_204

			/* ペナント系 今回はMVPのみだが、同じ系統の関数で処理ができるので処理して良い */
			"ERR_ID_80AE",    // CMD_MVP_FAIL
			"ERR_ID_80AF",            // CMD_SCOREB_BATTER_SCOREDATA_FAIL
			"ERR_ID_80B0",            // CMD_SCOREB_FEEDER_SCOREDATA_FAIL
			"ERR_ID_80B1",           // CMD_SCOREB_BATTING_SCOREDATA_FAIL
			"ERR_ID_80B2",         // CMD_DIGEST_FAIL

			/* ペナント褒賞 */
			"ERR_ID_80B3",        // ERR_AWARD_SELECT
			"ERR_ID_80B4",        // ERR_AWARD_UPDATE
			"ERR_ID_80B5",     // ERR_UPPLAYER_UPDATE
			"ERR_ID_80B6",               // ERR_AWARD

			/* フレンド */
			"ERR_ID_80B7",           // CMD_FRIEND_01	フレンド枠が追加できなかった
			"ERR_ID_80B8",           // CMD_FRIEND_02	既にフレンドの場合
			"ERR_ID_80B9",           // CMD_FRIEND_03	フレンド申請失敗
			"ERR_ID_80BA",   // CMD_REFUSAL_FRIEND_04	フレンド枠が一杯
			"ERR_ID_80BB",           // CMD_FRIEND_05	すでに申請している
			"ERR_ID_80BC",           // CMD_FRIEND_06	フレンド情報更新失敗
			"ERR_ID_80BD",           // CMD_FRIEND_07	フレンドがいない（解除の失敗）
			"ERR_ID_80BE",    // CMD_INSERT_FRIEND_08	フレンド　取り下げが失敗
			"ERR_ID_80BF",           // CMD_FRIEND_11	フレンドがいない（リクエストの拒否時の失敗）
			"ERR_ID_80C0",           // CMD_FRIEND_09	フレンド情報更新失敗（リクエストのOK時の失敗）
			"ERR_ID_80C1",           // CMD_FRIEND_06	フレンド情報更新失敗（リクエストのNG時の失敗）
			"ERR_ID_80C2",           // CMD_FRIEND_07	フレンドがいない（申請取り下げの失敗）
			"ERR_ID_80C3",           // CMD_FRIEND_12	フレンド枠が一杯です（送信者枠）
			"ERR_ID_80C4",           // CMD_FRIEND_13	フレンド枠が一杯です（受信者枠）
			"ERR_ID_80C5",           // CMD_FRIEND_04	フレンドがいない（削除時の失敗）

			/* ガチャ系 */
			"ERR_ID_80C6",      // ERR_GACHA_CODE
			"ERR_ID_80C7",   // ERR_GACHA_INVALID
			"ERR_ID_80C8",        // ERR_GACHA_YC
			"ERR_ID_80C9",        // ERR_GACHA_SP
			"ERR_ID_80CA",        // ERR_GACHA_EP
			"ERR_ID_80CB",  // ERR_GACHA_PLATINUM
			"ERR_ID_80CC",      // ERR_GACHA_GOLD
			"ERR_ID_80CD", // ERR_GACHA_PARAMS_01
			"ERR_ID_80CE",     // ERR_GACHA_PARAMS_02
			"ERR_ID_80CF",       // ERR_GACHA_LOT_CARD_ID
			"ERR_ID_80D0",               // ERR_GACHA_LOT
			"ERR_ID_80D1",   // ERR_GACHA_LOT_SELECT_CARD
			"ERR_ID_80D2",            // ERR_GACHA_INSERT
			"ERR_ID_80D3",          // ERR_GACHA_PAY_TYPE
			"ERR_ID_80D4",            // ERR_GACHA_NO_PAY
			"ERR_ID_80D5",            // ERR_GACHA_NOITEM

			/* メールポスト */
			"ERR_ID_80D6",     // CMD_MAILPOST_01	自分のメッセージボードに書込みできない
			"ERR_ID_80D7",     // CMD_MAILPOST_02
			"ERR_ID_80D8",     // CMD_MAILPOST_03
			"ERR_ID_80D9",     // CMD_MAILPOST_04
			"ERR_ID_80DA",     // CMD_MAILPOST_05	DB失敗
			"ERR_ID_80DB",     // CMD_MAILPOST_06	DB失敗
			"ERR_ID_80DC",     // CMD_MAILPOST_07
			"ERR_ID_80DD",     // CMD_MAILPOST_08
			"ERR_ID_80DE",     // CMD_MAILPOST_09
			"ERR_ID_80DF",    // CMD_MAILPOST_010

			/* ホームタウン */
			"ERR_ID_80E0",        // ERR_HOMETOWN_AREA_ID,
			"ERR_ID_80E1",     // ERR_HOMETOWN_ADD_INSERT
			"ERR_ID_80E2", // ERR_HOMETOWN_ADD_INSERT_ITEM
			"ERR_ID_80E3", // ERR_HOMETOWN_ADD_REWARD_ITEM
			"ERR_ID_80E4",    // ERR_HOMETOWN_ADD_RECEIVE,
			"ERR_ID_80E5",          // ERR_HOMETOWN_ADD_0

			/* ショップ購入 */
			"ERR_ID_80E6",     // ERR_SHOP_BUY_01,
			"ERR_ID_80E7",     // ERR_SHOP_BUY_02,
			"ERR_ID_80E8",     // ERR_SHOP_BUY_03
			"ERR_ID_80E9",     // ERR_SHOP_BUY_04
			"ERR_ID_80EA",     // ERR_SHOP_BUY_05
			"ERR_ID_80EB",     // ERR_SHOP_BUY_06
			"ERR_ID_80EC",     // ERR_SHOP_BUY_07

			/* 倉庫整理 */
			"ERR_ID_80ED",              // CMD_GM_TEAMPOS
			"ERR_ID_80EE",        // CMD_GM_STARTHKEEPING
			"ERR_ID_80EF",        // CMD_GM_HKEEPINGSTART
			"ERR_ID_80F0",         // CMD_GM_FIELDTEAMPOS
			"ERR_ID_80F1",                //=CMD_GM_FIELD
			"ERR_ID_80F2",          //CMD_GM_HKEEPINGPOS
			"ERR_ID_80F3",             // CMD_GM_HKEEPING

			/* マル秘スカウト */
			"ERR_ID_80F4",	// MARUHISCOUT_PRESENT_BEFORE_NOT_FOUND
			"ERR_ID_80F5",	// MARUHISCOUT_PRESENT_NOTIEM
			"ERR_ID_80F6",	// MARUHISCOUT_DRAW_FAIL
			"ERR_ID_80F7",	// MARUHISCOUT_PAY_SHORTAGE
			"ERR_ID_80F8",	// MARUHISCOUT_PAY_FAIL
			"ERR_ID_80F9",	// MARUHISCOUT_SHARING_MARUHISCOUTID_NOTIEM
			"ERR_ID_80FA",	// MARUHISCOUT_ADDITIONAL_MARUHISCOUTID_NOTIEM
			"ERR_ID_80FB",	// MARUHISCOUT_MISSION_MARUHISCOUTID_NOTIEM
			"ERR_ID_80FC",	// MARUHISCOUT_TERM

			/* クイズ */
			"ERR_ID_80FD",     // ERROR_QUIZ_CREATE_FAILED_00
			"ERR_ID_80FE",    // ERROR_QUIZ_UPDATE_FAILED_200
			"ERR_ID_80FF",     // ERROR_QUIZ_SELECT_FAILED_00
			"ERR_ID_8400",             // ERR_QUIZ_TIME_LIMIT
			"ERR_ID_8401",                // ERR_QUIZ_INVALID

			//ログインボーナス
			"ERR_ID_8402",     	// ERR_LOGINBONUS_ADD_INSERT
			"ERR_ID_8403",  // ERR_LOGINBONUS_ADD_INSERT_ITEM
			"ERR_ID_8404",  // ERR_LOGINBONUS_ADD_REWARD_ITEM
			"ERR_ID_8405",    	// ERR_LOGINBONUS_ADD_RECEIVE,
			"ERR_ID_8406",          	// ERR_LOGINBONUS_ADD_0

			/* レイド */
			"ERR_ID_8407",	// ERR_RAID_UPDATE_FAILED_00
			"ERR_ID_8408",	// ERR_RAID_ATACK_TIMEOVER
			"ERR_ID_8409",	// ERR_RAID_UPDATE_FAILED_01
			"ERR_ID_840A",	// ERR_RAID_CREATE_FAILED_00
			"ERR_ID_840B",	// ERR_RAID_RANK_REGISTRATION_FAILED_00
			"ERR_ID_840C",	// ERR_RAID_PARTICIPATE_REGISTRATION_FAILED_00
			"ERR_ID_840D",	// ERR_RAID_UPDATE_RAIDHISTORY_FAILED_00
			"ERR_ID_840E",	// ERR_RAID_UPDATE_FAILED_02
			"ERR_ID_840F",	// ERR_RAID_UPDATE_FAILED_03
			"ERR_ID_8410",	// ERR_GM_RAID_ATACKCNT
			"ERR_ID_8411",	// ERR_ITEM_USE
			"ERR_ID_8412",	// ERR_RAID_
			"ERR_ID_8413",	// ERR_RAID_WARU
			"ERR_ID_8414",	// ERR_GP_OVER
			"ERR_ID_8415",	// ERR_GP_CON
			"ERR_ID_8416",	// ERR_PERIOD_

			"ERR_ID_8417",   // 存在してないガチャ専用マスターのバージョン

    		/** ガチャラインナップ **/
			"ERR_ID_8418", // アイテムタイプが不正
			"ERR_ID_8419", // 目玉カードが不正
			"ERR_ID_841A", // 目玉カード初期在庫が不正
			"ERR_ID_841B", // テンプレートカードの取得に失敗しました

				/** カード **/
			"ERR_ID_841C", // 選手カードレアリティが不正です
			"ERR_ID_841D", // コーチカードレアリティが不正です
			"ERR_ID_841E", // 獲得アイテムタイプが不正です
			"ERR_ID_841F", // 交換カードが不正です

			/** ガチャ補充 **/
			"ERR_ID_8420", // リセットタイプが不正です
			"ERR_ID_8421", // 在庫が減っていないため補充できません
			"ERR_ID_8422", // 目玉在庫が0でないため補充できません
			"ERR_ID_8423", // 残り補充回数が0のため補充できません
			"ERR_ID_8424", // 在庫不足のため抽選できません
			"ERR_ID_8425", // レアリティ内在庫の合計が不正です
			"ERR_ID_8426" , // レアリティ内在庫の抽選に失敗しました

            /* twitter連携 */
			"ERR_ID_8427", // Twitter 連携失敗
			"ERR_ID_8428", // Twitter メッセージ送信失敗

            /* facebook連携 */
			"ERR_ID_8429", // Facebook 連携失敗
			"ERR_ID_842A", // Facebook メッセージ送信失敗

            /* sns連携 */
			"ERR_ID_842B", // SNS プレゼント追加失敗

            /* キャンペーン */
            "ERR_ID_842C", 	 // 既に使用されたシリアル
            "ERR_ID_842D",    // 存在しないシリアル
            "ERR_ID_842E",   	 // パラメーター不足
            "ERR_ID_842F", 	  	 // ステータスコードが404
            "ERR_ID_8430",  	 // ステータスコードが500
            "ERR_ID_8431",    	 // JSONデコードエラー
            "ERR_ID_8432",	// ユーザー登録してない
            "ERR_ID_8433",   	// それ以外のエラー
            /**< ロッカールーム **/
			"ERR_ID_8434", // ACCOUNT_LOCKER_FULL_ERROR,		//!< 更衣室が一杯。
            /** 逆マイページガイド変更 **/
			"ERR_ID_8435", // ERROR_INVERT_GUIDE_01,    // 選択されたプロ選手は誘導強化済みです。
			"ERR_ID_8436", // ERROR_INVERT_GUIDE_02,    // 変更の対象ではありません。
			"ERR_ID_8437", // ERROR_INVERT_GUIDE_03,    // 選択された選手の誘導強化矢印はすでに消えています。

			"ERR_ID_8438",
			"ERR_ID_8439",
			"ERR_ID_843A",
			"ERR_ID_843B",
		};

		/** 復帰方法 */
		private static readonly ServerDefine[] TYPE_TBL = new ServerDefine[]
		{
			/* 成功 */
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* 結果 */
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* 致命的な失敗 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* 環境 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_THIRD,

			/* S2Sに関わる処理 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* バージョン不正 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* 起動時マスター */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* api_base.h */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* 専用POST */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* アカウント系 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* アカウント ログイン SCM */
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* アカウント変更 */
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* プレイヤー系 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* プレイヤー系 消費処理 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* プレイヤー情報 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* プレイヤー系 応援Pt */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* 応援Pt */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* カード系 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* カード更新 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* カード取得 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* ミッション */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* スケジュール系 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* プレゼント */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* アイテム */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* ペナント系 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* フレンド */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* ガチャ系 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* メールポスト */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* ホームタウン */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* ショップ購入 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* 倉庫整理 */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* マル秘スカウト */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* クイズ */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			//ログインボーナス
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* レイド */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/** ガチャ **/
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* twitter連携 facebook連携 */
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			/* sns連携 */
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* キャンペーン */
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* ロッカールーム */
			ServerDefine.TEAM_POSITION_ID_SECOND,

			/* 逆マイページガイド変更 */
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,

			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_SECOND,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
			ServerDefine.TEAM_POSITION_ID_FIRST,
		};

		/// <summary>
		/// Returns the numeric result code stored for this member; ToResult performs the reverse
		/// lookup. For a member sitting on a duplicated value, the round trip does not return the
		/// same member: starting from position 5 (0x8000), ToResult((int)e.ToDecimal()) gives back
		/// position 4.
		/// </summary>
		public static uint ToDecimal(this ServerResultCode e)
		{
			// The enum value is used as the array position with no range check. A member whose
			// value is negative, or at or beyond the table's length, throws
			// IndexOutOfRangeException instead of falling back to a default. Despite the method's
			// name, nothing is converted here: the raw uint is returned and only shows as base ten
			// when formatted, so position 0, holding 0x1000, prints as 4096.
			return HEX_CODE_TBL[(int)e];
		}

		/// <summary>
		/// Returns the ServerDefine stored for this member in the table headed as the recovery
		/// method. The entries hold TEAM_POSITION_ID_FIRST, TEAM_POSITION_ID_SECOND or
		/// TEAM_POSITION_ID_THIRD, and this method passes them through unchanged, so what each
		/// value leads to is decided by the caller.
		/// </summary>
		public static ServerDefine ToRecoverType(this ServerResultCode e)
		{
			// Indexes TYPE_TBL the same way ToDecimal indexes HEX_CODE_TBL, by the enum's value
			// with no fallback; a member past the end of this table throws
			// IndexOutOfRangeException.
			return TYPE_TBL[(int)e];
		}

		/// <summary>
		/// Returns fixed Japanese text from DEBUG_STRING_TBL, which that table's header marks as
		/// used for debug output. It never touches Localization, so the text is the same whatever
		/// the device language, and it can be called before Localization.instance exists.
		/// </summary>
		public static string ToDebugString(this ServerResultCode e)
		{
			// Same position rule as the other tables: the message at position i belongs to the
			// member whose value is i. A value outside DEBUG_STRING_TBL throws
			// IndexOutOfRangeException.
			return DEBUG_STRING_TBL[(int)e];
		}

		/// <summary>
		/// Builds the message for display: the localized text for this member's key, with the
		/// member's numeric code inserted. Members that share a key and a code read identically;
		/// positions 4 and 5 both use "ERR_ID_8000" and both insert 32768.
		/// </summary>
		public static string ToDescription(this ServerResultCode e)
		{
			// The localized text is fetched by key and used as a composite format string, with the
			// numeric code as argument {0}. The uint prints in base ten, so the entry holding
			// 0x8F0C appears as 36620, not as 8F0C, and the default integer format adds no group
			// separators whatever the current culture. Because the text is a format string, a
			// literal brace in a translation must be doubled ({{ or }}), or string.Format throws
			// FormatException. A placeholder index above {0} also throws, since only one argument
			// is passed. A translation with no {0} simply leaves the number out.
			// Localization.instance is dereferenced on every call, so it has to be set up before
			// the first description is requested.
			return string.Format(Localization.instance.Get(LOCALIZE_KEY_TBL[(int)e]), e.ToDecimal());
		}

		/// <summary>
		/// Returns the key only, without looking it up or formatting it. Being private, it is
		/// reachable only from inside this class, and ToDescription reads the table directly rather
		/// than calling it.
		/// </summary>
		private static string ToDescriptionKey(this ServerResultCode e)
		{
			// Same position rule as the other tables; a value outside LOCALIZE_KEY_TBL throws
			// IndexOutOfRangeException.
			return LOCALIZE_KEY_TBL[(int)e];
		}

		/// <summary>
		/// Reverse of ToDecimal: turns an integer result code, as received, into the enum member at
		/// the position where that code first appears in HEX_CODE_TBL. For example, 4096 (0x1000)
		/// gives the member at position 0, 32768 (0x8000) gives position 4 rather than 5, and 0
		/// gives FATAL_ERROR. The parameter is int while the table holds uint, so the comparison is
		/// done in int.
		/// </summary>
		public static ServerResultCode ToResult(int res)
		{
			// FindIndex scans HEX_CODE_TBL from the start and stops at the first match, so a value
			// listed more than once resolves to its earliest position. For example, 0x8000 (32768)
			// sits at both position 4 and position 5, and this lookup always returns position 4,
			// never 5. The table is not sorted by value (the 0x8F00 to 0x8F1F block comes before
			// 0x8001), so neither a binary search nor arithmetic on the code can stand in for this
			// scan; the cost is linear in the table length. Each uint entry is cast to int before
			// comparing. Every entry is at most 0xF000 (61440), so the cast keeps the value, and a
			// negative res can never match.
			int index = System.Array.FindIndex(HEX_CODE_TBL, code => (int)code == res);
			// FindIndex gives -1 on a miss, and the check is needed because casting -1 to the enum
			// would yield an unnamed member on which every table lookup in this class throws
			// IndexOutOfRangeException. Any res absent from the table (0, for instance) comes back
			// as ServerResultCode.FATAL_ERROR, so by the return value alone an unlisted code looks
			// the same as FATAL_ERROR itself. On a hit, the position is cast straight back to the
			// enum, which names the intended member only while the enum's members are numbered 0,
			// 1, 2 and so on, in the same order as HEX_CODE_TBL.
			return index >= 0 ? (ServerResultCode)index : ServerResultCode.FATAL_ERROR;
		}
	}
}
