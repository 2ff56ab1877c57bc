/*
 * Card states; None, value 0, is what an unset field holds.
 */
namespace PELDETRO.StepUpGacha
{
    public enum CardState
    {
        None,
        Redraw,
        Hold
    }
}
