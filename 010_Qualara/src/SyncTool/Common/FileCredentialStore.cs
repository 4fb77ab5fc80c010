/*
 * Keeps passwords as one JSON object that maps each credential name to its password, in a single
 * file whose path is fixed at construction. Every read and every save goes through Read and runs
 * under one lock. Save reads the whole file, changes one entry and writes the whole file back.
 */
using Newtonsoft.Json;

namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// The credential store off Windows: a JSON file, by default under the user's local application
    /// data, readable by the user only.
    /// </summary>
    public sealed class FileCredentialStore : ICredentialStore
    {
        private readonly string _filePath;
        /// <summary>
        /// This guards calls on this instance only, so two stores on the same path, or two
        /// processes, do not wait for each other.
        /// </summary>
        private readonly Lock _lock = new();

        public FileCredentialStore(string filePath = null)
        {
            // A null path picks the default,
            // <LocalApplicationData>/QualaraSyncTool/credentials.json.
            _filePath = filePath ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "QualaraSyncTool", "credentials.json");
        }

        public string GetPassword(string credentialName)
        {
            lock (_lock)
            {
                // A missing file gives an empty map, so both a missing file and an unknown name
                // end in this exception.
                return Read().TryGetValue(credentialName, out var password)
                    ? password
                    : throw new InvalidOperationException($"Credential store: credential '{credentialName}' not found in '{_filePath}'.");
            }
        }

        public void Save(string credentialName, string password, string userName = null)
        {
            lock (_lock)
            {
                var entries = Read();
                // Saving a name that already exists replaces its password.
                entries[credentialName] = password;
                // The folder may not exist before the first save.
                Directory.CreateDirectory(Path.GetDirectoryName(_filePath)!);
                File.WriteAllText(_filePath, JsonConvert.SerializeObject(entries, Formatting.Indented));
                if (!OperatingSystem.IsWindows())
                {
                    // Limits the file to read and write by its owner; Windows skips this call.
                    File.SetUnixFileMode(_filePath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
                }
            }
        }

        /// <summary>
        /// A file holding the JSON literal null also yields an empty map; malformed JSON makes
        /// JsonConvert throw.
        /// </summary>
        private Dictionary<string, string> Read() => File.Exists(_filePath)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_filePath)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();
    }
}
