/*
 * Stores execution state as one flat map of composite string keys to string values in a JSON file,
 * with typed values kept as invariant-culture text. Every typed getter and setter builds its key
 * through Key and goes through Get or Set, which share one lock so that calls on this instance do
 * not interleave. A read loads the whole file and falls back to an empty map on any error. A write
 * reloads the file, changes one entry and writes the whole map back through a temporary file.
 */
using System.Globalization;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace Qualara.SyncTool.Sync
{
    /// <summary>
    /// Keeps the execution state in a JSON file, by default under <c>%LOCALAPPDATA%\QualaraSyncTool</c>.
    /// </summary>
    public sealed class FileExecutionStateStore : IExecutionStateStore
    {
        private const char Separator = '\u0001';

        private readonly string _filePath;
        private readonly Lock _lock = new();

        public FileExecutionStateStore(string filePath = null)
        {
            // Without a path, the file sits in a QualaraSyncTool folder under the user's local
            // application data folder, and Save creates that folder on the first write.
            _filePath = filePath ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "QualaraSyncTool", "execution-state.json");
        }

        public int GetCurrentSequenceNo(string definitionIdentifier, string tenant, string orgUnits)
        {
            // A missing entry, an unreadable file or text that is not an integer all read as 0.
            return int.TryParse(Get(Key(definitionIdentifier, tenant, orgUnits, "CurrentSequenceNo")),
                NumberStyles.Integer, CultureInfo.InvariantCulture, out var value)
                    ? value
                    : 0;
        }

        public void SetCurrentSequenceNo(string definitionIdentifier, string tenant, string orgUnits, int value)
        {
            Set(Key(definitionIdentifier, tenant, orgUnits, "CurrentSequenceNo"),
                value.ToString(CultureInfo.InvariantCulture));
        }

        public DateTimeOffset? GetDateTimeOffset(string definitionIdentifier, string tenant, string orgUnits, string key)
        {
            // The value is stored as Unix milliseconds, so it comes back with offset zero: a
            // stored 1500 gives 1.5 seconds after the Unix epoch in UTC. Anything that does not
            // parse reads as null.
            if (!long.TryParse(Get(Key(definitionIdentifier, tenant, orgUnits, key)),
                    NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
            {
                return null;
            }

            return DateTimeOffset.FromUnixTimeMilliseconds(value);
        }

        public void SetDateTimeOffset(string definitionIdentifier, string tenant, string orgUnits, string key, DateTimeOffset value)
        {
            Set(Key(definitionIdentifier, tenant, orgUnits, key),
                value.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture));
        }

        public string GetString(string definitionIdentifier, string tenant, string orgUnits, string key)
        {
            return Get(Key(definitionIdentifier, tenant, orgUnits, key));
        }

        public void SetString(string definitionIdentifier, string tenant, string orgUnits, string key, string value)
        {
            Set(Key(definitionIdentifier, tenant, orgUnits, key), value);
        }

        public int? GetEntityId(string definitionIdentifier, string tenant, string orgUnits, string key)
        {
            // Unlike GetCurrentSequenceNo, a missing or unparsable id reads as null, not 0.
            if (!int.TryParse(Get(Key(definitionIdentifier, tenant, orgUnits, key)),
                    NumberStyles.Integer, CultureInfo.InvariantCulture, out var value))
            {
                return null;
            }

            return value;
        }

        public void SetEntityId(string definitionIdentifier, string tenant, string orgUnits, string key, int value)
        {
            Set(Key(definitionIdentifier, tenant, orgUnits, key),
                value.ToString(CultureInfo.InvariantCulture));
        }

        public string GetRefreshToken(string tenant, string user)
        {
            // Refresh tokens share the map with run state. The fixed first part keeps them apart
            // from definition keys, the user takes the org-units position, and the value name is
            // empty.
            return Get(Key("REFRESHTOKEN", tenant, user, valueName: ""));
        }

        public void SetRefreshToken(string tenant, string user, string refreshToken)
        {
            Set(Key("REFRESHTOKEN", tenant, user, valueName: ""), refreshToken);
        }

        private static string Key(string definitionIdentifier, string tenant, string orgUnits, string valueName)
        {
            // string.Join turns a null part into an empty one, so parts D, T, O and X become D, T,
            // O and X with Separator between each pair.
            return string.Join(Separator, definitionIdentifier, tenant, orgUnits, valueName);
        }

        private string Get(string compositeKey)
        {
            lock (_lock)
            {
                // Because Load swallows failures, a locked or unreadable file looks the same as an
                // absent entry and yields null.
                return Load().TryGetValue(compositeKey, out var value) ? value : null;
            }
        }

        private void Set(string compositeKey, string value)
        {
            lock (_lock)
            {
                // The read goes through LoadForUpdate, not Load, so a read failure aborts the
                // write instead of saving a map that has lost every other entry.
                var map = LoadForUpdate();

                map[compositeKey] = value;

                Save(map);
            }
        }

        private Dictionary<string, string> Load()
        {
            try
            {
                return LoadForUpdate();
            }
            catch
            {
                return new Dictionary<string, string>(StringComparer.Ordinal);
            }
        }

        /// <summary>
        /// Reads the file for a write: a failure to read it (e.g. while another process holds it)
        /// propagates, so that a write never replaces stored values it could not read, while
        /// <see cref="Load"/> answers an empty map. A file that is not valid JSON holds nothing
        /// readable and is written over.
        /// </summary>
        private Dictionary<string, string> LoadForUpdate()
        {
            if (!File.Exists(_filePath))
            {
                return new Dictionary<string, string>(StringComparer.Ordinal);
            }

            var text = File.ReadAllText(_filePath);
            try
            {
                // A file holding the JSON literal null deserializes to null, hence the fallback to
                // an empty map.
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(text)
                       ?? new Dictionary<string, string>(StringComparer.Ordinal);
            }
            catch (JsonException)
            {
                return new Dictionary<string, string>(StringComparer.Ordinal);
            }
        }

        private void Save(Dictionary<string, string> map)
        {
            var directory = Path.GetDirectoryName(_filePath);

            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // The map is written to a sibling temporary file first, so the real file is swapped in
            // whole rather than left half-written if writing fails.
            var tempPath = _filePath + ".tmp";

            File.WriteAllText(tempPath, JsonConvert.SerializeObject(map, formatting: Formatting.Indented));

            if (File.Exists(_filePath))
            {
                // File.Replace needs an existing destination, which is why the first save moves
                // the temporary file into place instead.
                File.Replace(tempPath, _filePath, destinationBackupFileName: null);
            }
            else
            {
                File.Move(tempPath, _filePath);
            }
        }
    }
}
