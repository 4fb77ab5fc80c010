/*
 * Schema name plus connection-string settings. It is serialized through Json.NET and compared by
 * value over both parts via a tuple.
 */
using Newtonsoft.Json;
using System.Diagnostics;

namespace Qualara.Core.Data.Settings
{
    [DebuggerDisplay("SchemaName {SchemaName}")]
    public class DatabaseSettings
    {
        public const string DefaultSchema = "dbo";
        public static readonly DatabaseSettings Default = new(DefaultSchema, ConnectionStringSettings.Default);
        /// <summary>
        /// Null is used as a sentinel: a context scope opened with it blocks all database access.
        /// </summary>
        public static readonly DatabaseSettings BlockAccess = null;

        [JsonConstructor]
        private DatabaseSettings()
        {
        }

        public DatabaseSettings(string schemaName, ConnectionStringSettings connectionStringSettings)
        {
            SchemaName = schemaName;
            ConnectionStringSettings = connectionStringSettings;
        }

        [JsonProperty]
        public string SchemaName { get; private set; }
        [JsonProperty]
        public ConnectionStringSettings ConnectionStringSettings { get; private set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is DatabaseSettings other && Equals(other);
        }

        protected bool Equals(DatabaseSettings other)
        {
            // When `other` is null, the nullable tuple is null, so the tuple's `Equals` returns
            // false.
            return GetState().Equals(other?.GetState());
        }

        public override int GetHashCode()
        {
            // The tuple hash combines the schema name with the connection settings' own hash.
            return GetState().GetHashCode();
        }

        private (string, ConnectionStringSettings) GetState()
        {
            return (SchemaName, ConnectionStringSettings);
        }
    }
}
