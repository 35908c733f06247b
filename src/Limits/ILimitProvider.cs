/*
 * Supplies the base Tolerance and a Tolerance per limit band, looked up from a band with a usage
 * mode or from a kind with a configuration, and reports natural boundaries.
 */
using Common;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    public interface ILimitProvider
    {
        Tolerance GetTolerance();
        Tolerance GetLimit(ToleranceLimits limit, ToleranceUsageMode toleranceUsageMode);
        Tolerance GetLimit(WellKnownToleranceLimits limit, ToleranceLimitsConfiguration limitsConfiguration);
        bool IsLowerBoundaryNatural();
        bool IsUpperBoundaryNatural();
    }
}
