namespace PELDETRO.Net
{
    /// <summary>
    /// ログインボーナス情報取得(ReqApiLoginBonusGetInfo.is_limited_day)で指定する種別.
    /// 0 は通常のログインボーナス.
    /// </summary>
    public enum YTSEventLoginBonusStateType
    {
        /// <summary>期間限定(イベント)ログインボーナス</summary>
        Open = 1,
    }
}
