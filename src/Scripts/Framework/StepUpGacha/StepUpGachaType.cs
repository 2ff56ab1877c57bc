/*
 * Three gacha kinds valued 0 to 2; Plain is the default value.
 */
namespace PELDETRO.StepUpGacha
{
    public enum StepUpGachaType
    {
        Plain,
        Box,
        Retry
    }
}
