namespace PELDETRO
{
    /// <summary>
    /// ペナント
    /// </summary>
    public static class LocalPennantRocVersion
    {
        /// <summary>
        /// ペナントROのローカルファイルバージョン
        /// 
        /// 新規に保存するRO構造化を変更したときのみ上げる。
        /// 保存済みのバージョン違いはローカルファイル削除。
        /// </summary>
        public static readonly int Version = 3;
    }
}
