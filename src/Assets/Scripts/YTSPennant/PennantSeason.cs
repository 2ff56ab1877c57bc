/*
 * Picks the current season (0) or the previous one (1).
 */
namespace PELDETRO.Pennant
{
    /// <summary>ペナントのシーズン特定用定義</summary>
    public enum PennantSeason
    {
        Now = 0,
        Before,
    }
}
