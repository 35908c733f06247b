/*
 * Status categories for measured values; None comes first and is the default.
 */
namespace Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus
{
    public enum MeasuredValueStatus
    {
        None,
        Green,
        Yellow,
        Red,
    }
}
