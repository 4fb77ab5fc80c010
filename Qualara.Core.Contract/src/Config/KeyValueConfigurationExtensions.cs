/*
 * Typed readers over an IKeyValueConfiguration's dictionary. GetStringValueOrDefault is the base
 * lookup and treats a missing key the same as a null or empty value. GetStringValue and
 * GetIntValue throw when the value is absent or cannot be parsed. The OrDefault readers fall back
 * to a default instead.
 */
using System;
using System.Globalization;
using Qualara.Core.Contract.Extensions;

#nullable enable

namespace Qualara.Core.Contract.Config
{
    public static class KeyValueConfigurationExtensions
    {
        public static string GetStringValue(this IKeyValueConfiguration configuration, string key)
        {
            var value = configuration.GetStringValueOrDefault(key);
            if (value == null)
            {
                throw new ArgumentException($"No config value found by key \"{key}\"");
            }

            return value;
        }

        public static string? GetStringValueOrDefault(this IKeyValueConfiguration configuration, string key, string? @default = null) =>
            configuration.Dictionary.TryGetValue(key, out var value) && value.IsNullOrEmpty() == false
                ? value
                : @default;

        public static int GetIntValue(this IKeyValueConfiguration configuration, string key)
        {
            var value = GetStringValue(configuration, key);
            // Parses as a plain integer in the current culture, so "12" passes while "1.5" or
            // "1,000" throws.
            if (!int.TryParse(value, out var intValue))
            {
                throw new InvalidOperationException($"Config value \"{value}\" with key \"{key}\" cannot be parsed as integer");
            }

            return intValue;
        }

        public static int GetIntValueOrDefault(this IKeyValueConfiguration configuration, string key, int @default = 0)
        {
            var value = configuration.GetStringValueOrDefault(key);
            // A missing value becomes "", which TryParse rejects, so absent and malformed values
            // both yield @default.
            return !int.TryParse(value ?? "", out var intValue)
                    ? @default
                    : intValue;
        }

        public static bool GetBoolValueOrDefault(this IKeyValueConfiguration configuration, string key)
        {
            // Matching is case-insensitive, so "TRUE" counts. Any other text, such as "1" or
            // "yes", and a missing key both give false.
            var boolStringValue = configuration.GetStringValueOrDefault(key);

            // return true only if configuration value is "True"
            // box to string used for localization issues
            return string.Equals(boolStringValue, true.ToString(CultureInfo.InvariantCulture), StringComparison.InvariantCultureIgnoreCase);
        }
    }
}
