/*
 * Gives the sort icon's two display states: Low 0, High 1.
 */
namespace PELDETRO.PennantResult
{
    /// <summary>ソートアイコンの表示モード</summary>
    public enum SortArrangement
    {
        Low = 0,
        High = 1,
    }
}
