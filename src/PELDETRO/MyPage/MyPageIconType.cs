namespace PELDETRO.MyPage
{
    public enum MyPageIconType
    {
        /// <summary>
        /// None is set to 0 explicitly, so default(MyPageIconType) is None. The rest run Mission 1
        /// to Sns 14.
        /// </summary>
        None = 0,
        Mission,           // ミッション
        Raid,              // レイド
        Gacha,             // ガチャ
        OwnerVersus,       // オーナーバーサス
        Shop,              // ショップ
        TeamEdit,          // チーム編成
        CardMix,           // カード合成/売却
        SkillMix,          // スキル合成
        SecretaryWish,     // 秘書のお願い
        Pennant,           // ペナント
        UserPage,          // ユーザーページ
        ItemList,          // アイテム一覧
        FriendList,        // 友人一覧
        Sns,               // SNS
    };
}
