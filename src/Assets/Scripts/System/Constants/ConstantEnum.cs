using System;

namespace PELDETRO
{
    /// <summary>
    /// None is 0, so default(GachaTimeLimitedType) reads as None.
    /// </summary>
    public enum GachaTimeLimitedType
    {
        None,
        Free,
        Point,
        Ticket
    }

    /// <summary>
    /// Values are implicit: PitcherStamina 0, PitcherBall_1 to PitcherBall_10 are 3 to 12, and
    /// Mental 19. Inserting a member shifts every later value.
    /// </summary>
    public enum BurstAbility
    {
        PitcherStamina,
        PitcherSpeed,
        PitcherPower,
        PitcherBall_1,
        PitcherBall_2,
        PitcherBall_3,
        PitcherBall_4,
        PitcherBall_5,
        PitcherBall_6,
        PitcherBall_7,
        PitcherBall_8,
        PitcherBall_9,
        PitcherBall_10,
        PitcherControl,
        FielderBatSkill,
        FielderBatPower,
        FielderRun,
        FielderThrow,
        FielderDefence,
        Mental,

        /// <summary>
        /// This is 20, one past Mental. It counts all members above it, not the ten ball slots.
        /// PlayerAbility.PitcherBall_Max is 15 and SkillAbility.PitcherBall_Max is 3, so the same
        /// name carries different numbers.
        /// </summary>
        PitcherBall_Max,
    }

    /// <summary>
    /// Nothing is 0 and Straight 1, so a breaking-ball value of 0 reads as Nothing, not Straight.
    /// HSlider is 19.
    /// </summary>
    public enum BreakingBall
    {
        Nothing,
        Straight,
        Changeup,
        Slider,
        Shoot,
        Curve,
        SCurve,
        Sinker,
        Screw,
        Fork,
        SFF,
        VSlider,
        Palm,
        Knuckle,
        Cutter,
        HShoot,
        Twoseam,
        CircleC,
        Drops,
        HSlider,
    }

    /// <summary>
    /// None is 0; the five directions are 1 to 5 in declared order.
    /// </summary>
    public enum BreakingBallDir
    {
        None,
        Left,
        LeftDown,
        Down,
        RightDown,
        Right,
    };

    /// <summary>カード画像IDの種別</summary>
    public enum CardImgIDType
    {
        US_Anim_2014 = 0,
        US_Sign_2014 = 1,
        US_NowPrinting_2014 = 2,
        US_Anim_2015 = 3,
        US_Sign_2015 = 4,
        US_NowPrinting_2015 = 5,
        US_Anim_NowPrinting_2015 = 6,
        NotImplemented = 7,
    }

    /// <summary>カードのメインポジション</summary>
    public enum CardMainPosition
    {
        /// <summary>
        /// Pitcher to OutFielder are 0 to 6. Undefined is set to -1, so it stays outside that index
        /// range.
        /// </summary>
        Pitcher,
        Catcher,
        FirstBase,
        SecondBase,
        ThirdBase,
        Shortstop,
        OutFielder,
        /// <summary>未定（キレを持たない）</summary>
        Undefined = -1,
    }

    /// <summary>カードに表示するレア度</summary>
    public enum CardRarity
    {
        /// <summary>
        /// Values run 0 to 11 by position. UltraStar is 5 here but 10 in CardRarityRaw, and Legend
        /// is 10 here but 15 there, so a plain cast between the two enums gives the wrong rarity.
        /// </summary>
        Normal,
        Regular,
        Great,
        Star,
        SuperStar,
        UltraStar,   // 8/29までUltraStarで使用
        UltraStarEvent, // 9/1以降イベント衣装として適応
        UltraStarSign,   // 9/1以降配布用の特殊衣装として使用
        UltraStarAnim,   // 9/1以降復刊用の特殊衣装として使用
        UltraStarGrowth, //今回は実装しない。（2016シーズンでは使用される予定）
        Legend,         // 現状未使用。今回の機能追加では使わない。
        SLegend,
    }

    public enum CardRarityRaw
    {
        // バグりがちだけど、絶対にenum値To配列添え字として使いたい部分かつ、数値で見たほうが慣れてる人が多いだろう
        Normal = 0,
        Regular = 1,
        Great = 2,
        Star = 3,
        SuperStar = 4,
        UltraStar = 10,  // 2014生え抜き用のカードRarity（要は数値的に2015以降と同じ）
        /// <summary>
        /// Highest value. An array indexed by this enum needs at least 16 slots, with 5 to 9 and 11
        /// to 14 never used.
        /// </summary>
        Legend = 15

    }

    public enum EvolutionCardRarity
    {
        /// <summary>
        /// Normal to UltraStarAnimated run 0 to 6. Normal to SuperStar share values 0 to 4 with
        /// CardRarityRaw.
        /// </summary>
        Normal,//特に変化なし
        Regular, // 進化前後で見た目が変わるイベント用
        Great,//同上
        Star,//同上
        SuperStar,//同上
        UltraStarNormal,//レギュラー値極ベースの2014キャッシュカード
        UltraStarAnimated,//2014キャッシュカード＋特殊衣装のアニメーション
        /// <summary>
        /// Jumps from 6 to 10, leaving 7 to 9 unused. UltraStarSigned then follows at 11. Legend is
        /// 10 here but 15 in CardRarityRaw.
        /// </summary>
        Legend = 10,
        UltraStarSigned = 11,//2014キャッシュカード＋特殊衣装のサイン
    };

    /// <summary>カード絞込み対象種別</summary>
    public enum CardFilterType
    {
        CardMixNormal,      // 通常カード合成
        CardMixLimit,       // 限界突破
        CardMixSpacial,     // 特別強化
        CardMixSub,         // 育成素材
        SkillGrant,         // スキル継承
        SkillUp,            // スキル強化
        CardList,           // 選手一覧
        CardSell,           // カード売却
        TeamEdit,			//編成チーム一覧
        SkillExpand,        // スキル拡散
    }



    // Apiで使用する初回遷移文言の種別
    public enum FirstDescriptType {
        /// <summary>
        /// Values are implicit from 0 (Quiz) to 30 (OwnerVersusWorkout). Inserting a member
        /// renumbers every later entry.
        /// </summary>
        Quiz,				// クイズ成功
        Mypage,				// マイページ
        Hometown,			// ホームタウン
        PennantScheduleResult,	// ペナントスケジュール・試合結果
        PennantScheduleResultDetail,	// ペナントスケジュール・試合結果・詳細
        PennantMatchList,		// ペナント試合一覧
        Mission,			// ミッション一覧
        SecretScout,			// 獲得メンバー選出（ガチャ）
        UserPage,			// ユーザーページ
        CardMix,			// 通常カード合成
        CardMixLimit,		// 限界突破
        CardMixSpecial,		// 特別強化
        CardSell,			// カード売却
        PlayerList,			// 選手一覧
        SkillMixUp,			// スキル強化
        SkillMixGrant,		// スキル継承
        BattingInTeamEdit,	// 打順選択（編成）
        Raid,				// レイド
        SpecialScout,		// スペシャル・スカウト（ガチャ）
        Shop,				// ショップ
        ItemList,			// アイテム一覧
        PresentBox,			// プレゼントボックス
        FriendList,			// 友人一覧
        SecretaryWish,		// 秘書のお願い
        Invite,				// 招待
        OwnerVersus,		// オーナバーサス
        TeamEdit,            // チーム編成
        BurstTop,           // 覚醒チャレンジTOP
        SkillExpand,        // スキル拡散
        BurstChallengeFromMission,      //覚醒チャレンジ(初めて到達した時演出のみ再生)
        LeagueLevelRanking,  //リーグレベルランキング
        OwnerVersusWorkout,  // オーナーバーサスワークアウト
    }

    /// <summary>友人ユーザーの表示場所</summary>
    public enum FriendUserPlace
    {
        /// <summary>
        /// Invalid is 0, so a default-initialized place reads as Invalid.
        /// </summary>
        Invalid,
        ExchangeCard,
        Search,
        Other,
    }

    /// <summary>友人ユーザーの状態</summary>
    public enum FriendUserState
    {
        /// <summary>
        /// Invalid is 0, so a default-initialized state reads as Invalid.
        /// </summary>
        Invalid,
        SendApplied,
        ReceiveApplied,
        Friend,
    }

    public enum GachaType
    {
        /// <summary>ＳＰによる十一連ガチャ（通常ガチャがこの形）</summary>
        SP_ONE_ELEVEN = 0,

        /// <summary>YCによる単発ガチャ（チケット利用可）</summary>
        YC_ONE_WITH_TICKET = 1,

        /// <summary>YCによる十一連ガチャ（チケット利用可）</summary>
        YC_ELEVEN_WITH_TICKET = 2,

        /// <summary>YCによる単発ガチャ（チケット利用不可）</summary>
        YC_ONE = 3,

        /// <summary>YCによる十一連ガチャ（チケット利用不可）</summary>
        YC_ELEVEN = 4,

        /// <summary>チケットによる単発ガチャのみ</summary>
        TICKET_ONLY = 5,

        /// <summary>
        /// 回数限定ガチャ
        /// (マスタ側の値は"5"だが、混乱を避けるためにあえてここで6を定義する）
        /// </summary>
        YC_TIMES_LIMITED = 6,

        /// <summary>
        /// 時間限定ガチャ
        /// (マスタ側の値は"6"だが、混乱を避けるためにあえてここで7を定義する）
        /// </summary>
        TIME_LIMITED = 7,
    }

    /// <summary>
    /// Values run None 0 to Special11 13 in the same order as ItemUseType.ScoutTicketPlatinum to
    /// ScoutTicketSpecial11. Those sit 99 higher: Gold is 2 here and 101 there.
    /// </summary>
    public enum GachaTicketType
    {
        None,
        Platinum,
        Gold,
        Special1,
        Special2,
        Special3,
        Special4,
        Special5,
        Special6,
        Special7,
        Special8,
        Special9,
        Special10,
        Special11,
    }

    public enum GachaPointType{

        /// <summary>
        /// None is 0, so default(GachaPointType) reads as None.
        /// </summary>
        None,
        YC,
        SP,
        EP
    }    

    /// <summary>生成モード</summary>
    public enum GenerateMode
    {
        LevelMin,
        LevelUpperMax,
    }
    
    /// <summary>
    /// GetRarityRate takes CardRarityRaw, whose values are 0 to 4, 10 and 15, not the 0 to 11 of
    /// CardRarity.
    /// </summary>
    public interface IGacha {
        /// <summary> ガチャマスタＩＤ(固有値) </summary>
        int ID { get; }

        /// <summary> ガチャタイプ </summary>
        GachaType Type { get; }

        /// <summary> ガチャチケットタイプ </summary>
        GachaTicketType TicketType { get; }

        /// <summary> 画面表示優先Ｎｏ． </summary>
        int ViewPriority { get; }

        /// <summary> ガチャ画像表示情報URL </summary>
        string ImgURL { get; }

        /// <summary> ガチャURL </summary>
        string PageURL { get; }

        /// <summary> ガチャURL情報有無 </summary>
        bool IsHavePageURL { get; }

        /// <summary> 抽選確率表示のＯＮ、ＯＦＦ </summary>
        bool IsDispGachaRate { get; }

        /// <summary> 2種類以上の抽選確率表示があるか </summary>
        bool IsDispTwoRate { get; }

        /// <summary>ガチャ抽選結果</summary>
        PELDETRO.Net.RocGachaPrizeWinner[] GetUserLog { get; }

		/// <summary>ランクから出現確率を取得</summary>
		float GetRarityRate(CardRarityRaw r);
    }    

    /// <summary>どの画面でも使う、部分的にリロードする関数インターフェース</summary>
    public interface IViewReloadable {
        void Reload();
    }

    /// <summary>
    /// Values are explicit and have gaps: 3, 8 and 9, 14 to 19, and 21 to 29 have no member.
    /// Enum.IsDefined is false for those.
    /// </summary>
    public enum ItemCategory
    {
        /// <summary>その他アイテム</summary>
        Other           =  0,

        /// <summary>ポイントアイテム</summary>
        Point           =  1,

        /// <summary>回復ポイントアイテム</summary>
        RecoveryPoint   =  2,

        /// <summary>育成カード用コンディション上昇アイテム</summary>
        ConditionUp     =  4,

        /// <summary>育成カード用容量拡張アイテム</summary>
        CapacityUpCard  =  5,

        /// <summary>倉庫用容量UPアイテム</summary>
        CapacityUpWarehouse = 6,

        /// <summary>スカウトチケット</summary>
        ScoutTicket = 7,

        /// <summary> 監督カード </summary>
        SupervisorCard = 10,

        /// <summary>コーチカード</summary>
        CoachCard = 11,

        /// <summary>コーチカードDX</summary>
        CoachCardDX = 12,

        /// <summary>スキルコーチカード</summary>
        SkillCoachCard = 13,

        /// <summary>育成カード</summary>
        Card = 20,

        /// <summary> 獲得メンバー追加枠拡張チケット </summary>
        SecretScout = 30,

        /// <summary> 勲章 </summary>
        Medal = 40,


    }

    /// <summary>
    /// No member is 0, so default(ItemUseType) matches no name.
    /// </summary>
    public enum ItemUseType
    {
        GainYC = 1,
        GainYP = 2,
        GainSP = 3,
        GainEP = 4,
        GainMedal = 5,
        
        RecoveryActionPt = 10,
        RecoveryGamePt = 11,
        CapacityUpCard = 12,
        CapacityUpWarehouse = 13,
        ConditionUp = 14,
        RecoveryOwnerVSPt = 15,
        CardExp = 20,
        CardNormalEve = 21,
        CardSpEvo = 22,
        SkillExpand = 23,
        SkillUp = 24,

        RecoverActionPtMission = 30,
        ContributeUpMission = 31,
        SpUpMission = 32,
        RecoverOwnerVsPtMission = 33,

        SecretScout = 50,

        /// <summary>
        /// Each ticket value is 99 more than the matching GachaTicketType: Platinum 100 against 1,
        /// Special11 112 against 13.
        /// </summary>
        ScoutTicketPlatinum = 100,
        ScoutTicketGold = 101,
        ScoutTicketSpecial1 = 102,      // スペシャルチケット１
        ScoutTicketSpecial2 = 103,      // スペシャルチケット２
        ScoutTicketSpecial3 = 104,      // スペシャルチケット３
        ScoutTicketSpecial4 = 105,      // スペシャルチケット４
        ScoutTicketSpecial5 = 106,      // スペシャルチケット５
        ScoutTicketSpecial6 = 107,
        ScoutTicketSpecial7 = 108,
        ScoutTicketSpecial8 = 109,
        ScoutTicketSpecial9 = 110,
        ScoutTicketSpecial10 = 111,
        ScoutTicketSpecial11 = 112,
    }

    /// <summary> 試合情報の種別 </summary>
    public enum MatchInfoType {
        /// <summary> 通常 </summary>
        Normal,
        /// <summary> イベント特別表示 </summary>
        Event,
        /// <summary> 連続試合を短縮 </summary>
        Packed,
        /// <summary> ダミー </summary>
        Dummy,
    }

    ///<summary>AssetBundleを格納する部品の種別</summary>
    public enum PartsAssetBundleType{
        Title,         //Titleを格納する部品の種別
        StartEdit,     //開始編集を格納する部品の種別
        Digest,        //ダイジェストを格納する部品の種別
        HomeTown,      //ホームタウンを格納する部品の種別
        MyPage,        //マイページを格納する部品の種別
        Mission,       //ミッションを格納する部品の種別
        SecretScout,   //隠しスカウト後半演出を格納する部品の種別
        StepUpGacha,   //ステップアップガチャ後半演出を格納する部品の種別
        Workout,       //オーナーバーサスワークアウト後半演出を格納する部品の種別
        BurstChallenge,//覚醒チャレンジ後半演出を格納する部品の種別
    }

    /// <summary>
    /// Values reset twice. Mental is 100, FielderBatSkill restarts at 0, and PitcherStamina
    /// restarts at 0 again. So each fielder member equals a pitcher member: FielderBatSkill equals
    /// PitcherStamina, and FielderMental 5 equals PitcherBall_3. PitcherMental is 14 and
    /// PitcherBall_Max 15. Two members with the same value cannot both be switch case labels, and
    /// ToString on a shared value may return either name.
    /// </summary>
    public enum PlayerAbility {

        /// <summary> メンタル 共通 </summary>
        Mental = 100,

        /// <summary> 野手打力 </summary>
        FielderBatSkill = 0,

        /// <summary> 野手打撃 </summary>
        FielderBatPower,

        /// <summary> 野手走力 </summary>
        FielderRun,

        /// <summary> 野手肩力 </summary>
        FielderThrow,

        /// <summary> 野手守備 </summary>
        FielderDefence,

        /// <summary> 野手メンタル </summary>
        FielderMental,

        /// <summary> 投手スタミナ </summary>
        PitcherStamina = 0,

        /// <summary> 投手球速 </summary>
        PitcherSpeed,

        /// <summary> 投手パワー </summary>
        PitcherPower,

        /// <summary> 投手球1 </summary>
        PitcherBall_1,

        /// <summary> 投手球2 </summary>
        PitcherBall_2,

        /// <summary> 投手球3 </summary>
        PitcherBall_3,

        /// <summary> 投手球4 </summary>
        PitcherBall_4,

        /// <summary> 投手球5 </summary>
        PitcherBall_5,

        /// <summary> 投手球6 </summary>
        PitcherBall_6,

        /// <summary> 投手球7 </summary>
        PitcherBall_7,

        /// <summary> 投手球8 </summary>
        PitcherBall_8,

        /// <summary> 投手球9 </summary>
        PitcherBall_9,

        /// <summary> 投手球10 </summary>
        PitcherBall_10,

        /// <summary> 投手コントロール </summary>
        PitcherControl,

        /// <summary> 投手メンタル </summary>
        PitcherMental,

        /// <summary> 投手球のMAX数 </summary>
        PitcherBall_Max,
    }

    /// <summary>
    /// 能力ランク
    /// </summary>
    public enum PlayerAbilityRank {
        /// <summary>H地黒</summary>
        H,
        /// <summary>G茶</summary>
        G,
        /// <summary>F黄緑</summary>
        F,
        /// <summary>E黄</summary>
        E,
        /// <summary>D橙</summary>
        D,
        /// <summary>C赤</summary>
        C,
        /// <summary>B紫</summary>
        B,
        /// <summary>A水色</summary>
        A,
        /// <summary>S青 紺</summary>
        S,
        /// <summary>SS薄い水色</summary>
        SS,
        /// <summary>SSS青白地金</summary>
        SSS,
        /// <summary>S4橙金</summary>
        S4,
        /// <summary>S5黄金</summary>
        S5,
        /// <summary>S6赤金</summary>
        S6,
        /// <summary>S7緑系金</summary>
        S7,
        /// <summary>S8青金</summary>
        S8,
        /// <summary>S9黒金</summary>
        S9,
    }

    /// <summary>
    /// Explicit 0 to 6. VeryBad is 0, so an unset condition reads as VeryBad.
    /// </summary>
    public enum PlayerCondition
    {
        VeryBad = 0,
        Bad = 1,
        Normal = 2,
        Good = 3,
        VeryGood = 4,
        Excellent = 5,
        Special = 6,
    }
    public enum ProperPitcher
    {
        /// <summary>
        /// A variants are even and B variants odd, so value / 2 gives the role: Setup_B is 5, 5 / 2
        /// = 2, the same as Setup_A's 4 / 2.
        /// </summary>
        Starting_A = 0,
        Starting_B = 1,
        Relief_A = 2,
        Relief_B = 3,
        Setup_A = 4,
        Setup_B = 5,
        Closer_A = 6,
        Closer_B = 7,
    }
    public enum RecommendTeamEditMode
    {
        /// <summary>
        /// None is 0, so default(RecommendTeamEditMode) reads as None.
        /// </summary>
        None = 0,
        ForBatting = 1,
        ForPitcher = 2,
        ForFunTeam = 3,
        ForPower = 4,		//シーズン開幕の版権スキルの戦力計算用
    }

    //秘書の表情
    public enum SecretaryLookType {
        /// ガッツポーズ
        Normal,
		/// 考える
		Choice,
		/// 笑顔
		Pleasure,
		/// 残念
		Disapponted,
		/// ウインク
		Smile,
		/// 戻る
		Please
    }

    /// <summary>
    /// スキルラベルの色と同じ順番
    /// </summary>
    public enum SkillAbility {

        /// <summary> 投手スタミナ </summary>
        PitcherStamina = 0,

        /// <summary> 投手球速 </summary>
        PitcherSpeed = 1,

        /// <summary> 投手パワー </summary>
        PitcherPower = 2,

        /// <summary> 投手変化球全般 </summary>
        PitcherBall_Max = 3,

        /// <summary> 投手コントロール </summary>
        PitcherControl = 4,

        /// <summary> 野手打力 </summary>
        FielderBatSkill = 5,

        /// <summary> 野手打撃 </summary>
        FielderBatPower = 6,

        /// <summary> 野手走力 </summary>
        FielderRun = 7,

        /// <summary> 野手肩力 </summary>
        FielderThrow = 8,

        /// <summary> 野手守備 </summary>
        FielderDefence = 9,

        /// <summary> メンタル </summary>
        Mental = 10,

        /// <summary> 組み合わせ条件 </summary>
        Combination = 11,

        /// <summary> 共通 </summary>
        All = 12,
    }

    /// <summary>
    /// スキルの色のランク
    /// </summary>
    public enum SkillRank {

        /// <summary> D </summary>
        D = 0,

        /// <summary> C </summary>
        C = 1,

        /// <summary> B </summary>
        B = 2,

        /// <summary> A </summary>
        A = 3,

        /// <summary> S </summary>
        S = 4,

        /// <summary> SS </summary>
        SS = 5
    }

    public enum SkillType
    {
        // スキルカテゴリー
        Common = 0,// 野手・投手共通スキル
        /// <summary>
        /// Common is 0, so default(SkillType) reads as Common.
        /// </summary>
        Fielder = 1,// 野手
        Pitcher = 2,// 投手
    };

    public enum TeamID
    {
        /// <summary>
        /// Values are implicit: Lions to Eagles are 0 to 5, Dragons to BayStars 6 to 11, and
        /// Legends 12. Inserting a member shifts every later team.
        /// </summary>
        Lions,
        Hawks,
        Fighters,
        Marines,
        Buffaloes,
        Eagles,

        Dragons,
        Swallows,
        Giants,
        Tigers,
        Carp,
        BayStars,
        Legends
    }

    /// <summary>
    /// 利き手
    /// </summary>
    public enum ThrowHand
    {
        /// <summary>
        /// Explicit 0 to 2; Right is 0, so an unset hand reads as Right.
        /// </summary>
        Right = 0,
        Left = 1,
        Both = 2,
    }

    /// <summary> ユーザーの種別 </summary>
    public enum UserType {
        /// <summary> プレイヤー </summary>
	    PC, 
        /// <summary> 非プレイヤー </summary>
	    NPC,
    }

    /// <summary>
    /// None is 0, so default(YTSScene) reads as None. Other scenes follow by position, Title 1 to
    /// StepUpGacha 32.
    /// </summary>
    public enum YTSScene {
        /// <summary>なし </summary>
        None,
        /// <summary>タイトル </summary>
        Title,
        /// <summary>開始編集 </summary>
        StartEdit,
        /// <summary>チュートリアル </summary>
        Tutorial,
        /// <summary>マイページ </summary>
        Mypage,
        /// <summary>ユーザーページ </summary>
        UserPage,
        /// <summary>ホームタウン </summary>
        Hometown,
        /// <summary>ミッション </summary>
        Mission,
        /// <summary>ペナント </summary>
        Pennant,
        /// <summary>レイド </summary>
        Raid,
        /// <summary>チーム編成 </summary>
        TeamEdit,
        /// <summary>選手一覧 </summary>
        PlayerList,
        /// <summary>カード売却 </summary>
        CardSell,
        /// <summary>カード合成 </summary>
        CardMix,
        /// <summary>スキル合成 </summary>
        SkillMix,
        /// <summary>アイテム一覧 </summary>
        ItemLIst,
        /// <summary>プレゼントボックス </summary>
        PresentBox,
        /// <summary>友人一覧 </summary>
        FriendList,
        /// <summary>スカウト </summary>
        Scout,
        /// <summary>シークレットスカウト </summary>
        SecretScout,
        /// <summary>ショップ </summary>
        Shop,
        /// <summary>クイズ </summary>
        Quiz,
        /// <summary>ガチャトップ画面 </summary>
        GachaTop,
        /// <summary>BOXガチャ </summary>
        BoxGacha,
        /// <summary>設定 </summary>
        Config,
        /// <summary>オプション </summary>
        Option,
        /// <summary>秘書からのお願い </summary>
        SecretaryWish,
        /// <summary>オーナーバーサス </summary>
        OwnerVersus,
        /// <summary>ソーシャルメディア </summary>
        SNS,
        /// <summary>招待 </summary>
        Invite,
        /// <summary>
        /// 覚醒チャレンジTOP
        /// </summary>
        BurstMain,
        /// <summary>
        /// 覚醒チャレンジ
        /// </summary>
        BurstChallenge,
        /// <summary>
        /// ステップアップガチャ
        /// </summary>
        StepUpGacha,
    }

} // namespace YTS
