/*
 * Lists pennant screen filters, numbered implicitly from All = 0 upward.
 */
namespace PELDETRO.Pennant
{
    /// <summary>ペナント画面のフィルタリング種別定義</summary>
    public enum PennantFilterType
    {
        All = 0,
        Friend,
        NormalLeague,
        PlemiumLeague,
    }
}
