/*
 * Tells fielders (0) apart from pitchers (1) using explicit values.
 */
namespace PELDETRO.PennantResult
{
    /// <summary>守備位置の種別</summary>
    public enum DeffencePosition
    {
        Fielder = 0,    // 野手
        Pitcher = 1,    // 投手
    }
}
