/*
 * Computes a nullable limit usage for a nullable value against a limit.
 */
using Common;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    public interface ILimitUsageProvider
    {
        double? GetLimitUsage(double? value, Tolerance limit);
        double? GetLimitUsage(double? value, WellKnownToleranceLimits limit);
    }
}
