/*
 * Two display modes; Top is 0 and so the default value.
 */
namespace PELDETRO.StepUpGacha
{
    public enum DispMode
    {
        Top,
        Result
    }
}
