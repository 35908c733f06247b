/*
 * Maps a nullable measured value to a MeasuredValueStatus category.
 */
namespace Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus
{
    public interface IValueStatusProvider
    {
        MeasuredValueStatus GetStatus(double? value);
    }
}
