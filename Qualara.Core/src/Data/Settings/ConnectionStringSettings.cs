/*
 * Immutable connection-string choice: either use the default connection string or supply a custom
 * one. It is serialized through Json.NET attributes on private members, and it has value equality
 * over both fields.
 */
using Newtonsoft.Json;
using System;
using System.Diagnostics;

namespace Qualara.Core.Data.Settings
{
    [DebuggerDisplay("Use default: {UseDefaultConnectionString}; Custom Connection String: {CustomConnectionString} ")]
    public class ConnectionStringSettings : IEquatable<ConnectionStringSettings>
    {
        /// <summary>
        /// The shared default uses the default connection string with an empty custom string.
        /// </summary>
        public static readonly ConnectionStringSettings Default = new(true, string.Empty);

        /// <summary>
        /// The private constructor lets Json.NET build the instance and fill the private setters
        /// marked `JsonProperty`.
        /// </summary>
        [JsonConstructor]
        private ConnectionStringSettings()
        {
        }

        public ConnectionStringSettings(bool useDefaultConnectionString, string customConnectionString)
        {
            UseDefaultConnectionString = useDefaultConnectionString;
            CustomConnectionString = customConnectionString;
        }

        [JsonProperty]
        public bool UseDefaultConnectionString { get; private set; }
        [JsonProperty]
        public string CustomConnectionString { get; private set; }

        public bool Equals(ConnectionStringSettings other)
        {
            if (other is null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Custom strings are compared ordinally and case-sensitively, and two null strings
            // count as equal.
            return UseDefaultConnectionString == other.UseDefaultConnectionString && string.Equals(CustomConnectionString, other.CustomConnectionString);
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so an instance of a subclass never equals a base
            // instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((ConnectionStringSettings)obj);
        }

        public override int GetHashCode()
        {
            // The flag's hash is scaled by 397 and XORed with the string's hash; a null custom
            // string contributes 0.
            return (UseDefaultConnectionString.GetHashCode() * 397) ^ (CustomConnectionString != null ? CustomConnectionString.GetHashCode() : 0);
        }
    }
}
