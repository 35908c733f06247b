/*
 * Decides whether a status counts as notable under an alarm policy.
 */
using System;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus
{
    public static class MeasuredValueStatusExtensions
    {

        public static bool IsNotable(this MeasuredValueStatus status, AlarmService.NotableValuePolicy policy)
        {
            // Green and None are never notable. Any policy other than the two handled ones throws
            // ArgumentException.
            switch (policy)
            {
                case AlarmService.NotableValuePolicy.OnlyRedLimitIsNotable:
                    return status == MeasuredValueStatus.Red;
                case AlarmService.NotableValuePolicy.BothLimitsAreNotable:
                    return status == MeasuredValueStatus.Yellow || status == MeasuredValueStatus.Red;
                default:
                    throw new ArgumentException($"The policy '{policy}' is not supported.");
            }
        }
    }
}
