/*
 * Advice kinds valued 0 to 7, then 9 to 11; no member takes 8.
 */
namespace PELDETRO.TeamEdit
{
    public enum AdviceType
    {
        Default,
        FielderPower,
        PitcherPower,
        ProperBattingOrder,
        Skills,
        Combination,
        TeamColor,
        Condition,
        BatteryEvaluation = 9,
        BurstCount = 10,
        Cost = 11
    }
}
