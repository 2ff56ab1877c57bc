/*
 * Ten analysis parameters valued 0 to 9, in an order unlike AdviceType, so casting by number
 * changes the name (Combination, 0, becomes Default).
 */
namespace PELDETRO.TeamEdit
{
    public enum AnalysisParams
    {
        Combination,
        Cost,
        FielderPower,
        PitcherPower,
        ProperBattingOrder,
        BatteryEvaluation,
        Condition,
        TeamColor,
        BurstCount,
        Skills
    }
}
