namespace PELDETRO.Pennant
{
    /// <summary>ペナントクラス種別定義</summary>
    public enum PennantClass
    {
        /// <summary>エントリーしていない状態</summary>
        NotEntry = 0,
        /// <summary>ルーキー</summary>
        Rookie,
        /// <summary>ノーマル</summary>
        Normal,
        /// <summary>プレミア</summary>
        Premiere,
    }
}
