namespace PELDETRO.SecretScout
{
    /// <summary>
    /// スカウトの結果種別
    /// </summary>
    public enum ResultType
    {
		/// <summary>
		/// スカウト失敗
		/// </summary>
		Fail = 0,

        /// <summary>
        /// スカウト成功 (カード)
        /// </summary>
        Card,

        /// <summary>
        /// スカウト成功 (プレゼント)
        /// </summary>
        PresentBox,
    }
}
