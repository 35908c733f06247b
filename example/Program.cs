/*
 * Reads a characteristic's attributes and its measured values from the command line, then prints
 * the tolerance, each configured limit, and each value's limit usage and status. KEY=VALUE
 * arguments fill a dictionary keyed by attribute number, which backs the one attribute provider
 * shared by the limit, usage and status providers. Every other argument is read as a number.
 * Catalog lookups always yield null, and the default tolerance limits configuration supplies the
 * limits and the usage mode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zenlelio.WELVIREL.PiWeb.Metrology.Attributes;
using Zenlelio.WELVIREL.PiWeb.Metrology.Configuration;
using Zenlelio.WELVIREL.PiWeb.Metrology.Limits;
using Zenlelio.WELVIREL.PiWeb.Metrology.ValueStatus;

namespace Zenlelio.WELVIREL.PiWeb.Metrology.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: Example KEY=VALUE... VALUE...  (a characteristic's attributes, then measured values)");
                return 1;
            }

            var attributes = new Dictionary<ushort, string>();
            var values = new List<double>();
            foreach (var arg in args)
            {
                // Splitting into at most two parts keeps any later '=' inside the value, so 5=a=b
                // stores key 5 with value a=b. A repeated key keeps its last value.
                var parts = arg.Split('=', 2);
                if (parts.Length == 2)
                    attributes[ushort.Parse(parts[0], CultureInfo.InvariantCulture)] = parts[1];
                else
                    values.Add(double.Parse(arg, CultureInfo.InvariantCulture));
            }

            var attributeValueProvider = new AttributeValueProvider(key => attributes.TryGetValue(key, out var value) ? value : null);
            var catalogEntryValueProvider = new CatalogEntryValueProvider((catalogUuid, catalogEntryKey, catalogColumnKey) => null);
            var configuration = ToleranceLimitsConfiguration.Default;
            var limitProvider = new LimitProvider(attributeValueProvider);
            var limitUsageProvider = new LimitUsageProvider(attributeValueProvider, configuration);
            var valueStatusProvider = new ValueStatusProvider(attributeValueProvider, catalogEntryValueProvider, configuration);

            var tolerance = limitProvider.GetTolerance();
            Console.WriteLine($"Tolerance: {Format(tolerance.LowerTol)} .. {Format(tolerance.UpperTol)}");
            foreach (var limits in configuration.Limits)
            {
                var limit = limitProvider.GetLimit(limits, configuration.ToleranceUsageMode);
                Console.WriteLine($"{limits.Name}: {Format(limit.LowerTol)} .. {Format(limit.UpperTol)}");
            }

            foreach (var value in values)
                Console.WriteLine($"{Format(value)}: usage {Format(limitUsageProvider.GetLimitUsage(value, tolerance))}, status {valueStatusProvider.GetStatus(value)}");

            return 0;
        }

        private static string Format(double? value)
        {
            // A null bound prints as an empty string, leaving that side of the range blank.
            return value?.ToString(CultureInfo.InvariantCulture) ?? "";
        }
    }
}
