using System.Data.Common;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// Secrets of the definitions (passwords, API keys, tokens) live in a credential store and the
    /// definition keeps a "cred:&lt;key&gt;" reference. On Windows the store is the Windows Credential
    /// Manager of the helper assembly; elsewhere a file under the user's local application data.
    /// </summary>
    public static class CredentialManager
    {
        public const string CredRefPrefix = "cred:";

        private static readonly Lazy<ICredentialStore> _defaultStore = new(CreatePersistentStore);
        private static volatile ICredentialStore _store;

        private static readonly string[] SecretNameParts = { "password", "pwd", "secret", "apikey", "accountkey", "token", "passphrase", "sharedaccesssignature" };
        private static readonly string[] ServerKeys = { "data source", "server", "address", "addr", "network address", "host" };
        private static readonly string[] UserKeys = { "user id", "uid", "user", "username", "user name" };
        private static readonly string[] PasswordKeys = { "password", "pwd" };

        public static ICredentialStore Store
        {
            get => _store ?? _defaultStore.Value;
            set => _store = value ?? throw new ArgumentNullException(nameof(value));
        }

        public static ICredentialStore CreatePersistentStore()
        {
            var type = WindowsHelperAssembly.GetType("Qualara.SyncTool.Common.WindowsCredentialStore");
            return type != null && Activator.CreateInstance(type) is ICredentialStore store ? store : new FileCredentialStore();
        }

        /// <summary>The stored secret, or null when the store has none under that name.</summary>
        public static string GetPassword(string credentialName)
        {
            try
            {
                return Store.GetPassword(credentialName);
            }
            catch (InvalidOperationException)
            {
                return null;
            }
        }

        public static void Save(string credentialName, string password, string userName = null) => Store.Save(credentialName, password, userName);

        /// <summary>A "cred:&lt;key&gt;" value becomes the stored secret; any other value is returned as it is.</summary>
        public static string ResolveIfCredRef(string value)
        {
            return value != null && value.StartsWith(CredRefPrefix, StringComparison.OrdinalIgnoreCase)
                ? GetPassword(value.Substring(CredRefPrefix.Length))
                : value;
        }

        /// <summary>
        /// A connection string with a server and a user but no password gets the password stored for
        /// that server and user. Anything else is returned unchanged.
        /// </summary>
        public static string ResolveConnectionStringPassword(string connectionString)
        {
            var parts = Parse(connectionString);
            if (parts == null || Find(parts, PasswordKeys) != null)
            {
                return connectionString;
            }
            var server = Find(parts, ServerKeys);
            var user = Find(parts, UserKeys);
            if (string.IsNullOrEmpty(server) || string.IsNullOrEmpty(user))
            {
                return connectionString;
            }
            var password = GetPassword(ConnectionKey(server, user));
            if (password == null)
            {
                return connectionString;
            }
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            builder["Password"] = password;
            return builder.ConnectionString;
        }

        /// <summary>
        /// Moves a plain password out of a connection string into the store, keyed by server and user.
        /// Returns the connection string without it, whether it moved, and the key.
        /// </summary>
        public static (string, bool, string) MigrateConnectionStringPassword(string connectionString)
        {
            var parts = Parse(connectionString);
            var password = parts == null ? null : Find(parts, PasswordKeys);
            var server = parts == null ? null : Find(parts, ServerKeys);
            var user = parts == null ? null : Find(parts, UserKeys);
            if (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(server) || string.IsNullOrEmpty(user)
                || password.StartsWith(CredRefPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return (connectionString, false, null);
            }
            var key = ConnectionKey(server, user);
            Save(key, password, user);
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            foreach (var passwordKey in PasswordKeys)
            {
                builder.Remove(passwordKey);
            }
            return (builder.ConnectionString, true, key);
        }

        public static bool IsSecretParameterName(string parameterName)
        {
            if (string.IsNullOrWhiteSpace(parameterName))
            {
                return false;
            }
            var name = Regex.Replace(parameterName, @"[\s_\-]", "").ToLowerInvariant();
            return SecretNameParts.Any(name.Contains);
        }

        public static string StandaloneSecretKey(string server, string user, string scope, string parameterName)
        {
            return string.Join(":", new[] { "QualaraSyncTool", server, user, scope, parameterName }.Where(it => !string.IsNullOrWhiteSpace(it)));
        }

        /// <summary>
        /// Moves a plain secret into the store under <paramref name="key"/> and returns its reference;
        /// an empty value or one that already is a reference is left as it is.
        /// </summary>
        public static (string, bool, string) MigrateStandaloneSecret(string value, string key)
        {
            if (string.IsNullOrEmpty(value) || value.StartsWith(CredRefPrefix, StringComparison.OrdinalIgnoreCase))
            {
                return (value, false, null);
            }
            Save(key, value);
            return (CredRefPrefix + key, true, key);
        }

        /// <summary>The first value found: the environment variable, the stored credential, then the fallback.</summary>
        public static string ResolveSharedSecret(string environmentVariable, string credentialName, Func<string> fallback)
        {
            var value = Environment.GetEnvironmentVariable(environmentVariable);
            if (string.IsNullOrWhiteSpace(value))
            {
                value = GetPassword(credentialName);
            }
            return string.IsNullOrWhiteSpace(value) ? ResolveIfCredRef(fallback?.Invoke()) : value;
        }

        private static string ConnectionKey(string server, string user) => $"QualaraSyncTool:{server}:{user}";

        private static Dictionary<string, string> Parse(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString) || !connectionString.Contains('='))
            {
                return null;
            }
            try
            {
                var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
                return builder.Keys.Cast<string>().ToDictionary(it => it.ToLowerInvariant(), it => builder[it]?.ToString());
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static string Find(Dictionary<string, string> parts, string[] keys) =>
            keys.Select(it => parts.TryGetValue(it, out var value) ? value : null).FirstOrDefault(it => it != null);
    }
}
