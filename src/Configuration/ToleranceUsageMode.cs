/*
 * Two tolerance usage modes; LocalizableEnumConverter supplies their display text.
 */
using System.ComponentModel;
using Zenlelio.WELVIREL.PiWeb.Common.Localization;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Configuration
{
    [TypeConverter(typeof(LocalizableEnumConverter))]
    public enum ToleranceUsageMode
    {
        /// <summary>
        /// Zero, so an unset field of this type means NominalValue.
        /// </summary>
        NominalValue = 0,
        MiddleOfTolerance = 1
    }
}
