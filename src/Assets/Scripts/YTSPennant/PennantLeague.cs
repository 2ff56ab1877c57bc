/*
 * Names the two premiere leagues: A is 0, B is 1.
 */
namespace PELDETRO.Pennant
{
    /// <summary>プレミアのリーグ定義</summary>
    public enum PennantLeague
    {
        A = 0,
        B,
    }
} // YTS.Pennant
