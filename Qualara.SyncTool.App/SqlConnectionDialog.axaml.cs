/*
 * Edits a SQL Server connection through a dialog. LoadFrom parses an existing string into the
 * fields. Changes to the server, authentication or certificate inputs start a background query of
 * sys.databases. OK writes an OLE DB style string and closes with true. Loads go through
 * LoadDatabasesAsync, which skips repeated inputs by comparing a signature and cancels any earlier
 * attempt through one shared CancellationTokenSource. It then shows either a combo box of names or
 * a free-text box. DatabaseTextBox holds the chosen catalog in both modes, because picking from
 * the combo copies the name into it.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class SqlConnectionDialog : Window
    {
        // Bounded so an unreachable server cannot leave the dialog enumerating forever.
        private const int DatabaseListTimeoutSeconds = 5;
        /// <summary>
        /// Returns only databases in state 0 that the login can access, sorted by name, as a single
        /// string column read by QueryDatabaseNamesAsync.
        /// </summary>
        private const string DatabaseListQuery =
            "SELECT name FROM sys.databases WHERE state = 0 AND HAS_DBACCESS(name) = 1 ORDER BY name";

        /// <summary>
        /// Belongs to the load in flight. Each new attempt cancels and replaces it, and finally
        /// clears it only if that attempt still owns it.
        /// </summary>
        private CancellationTokenSource? _databaseLoadCancellation;
        /// <summary>
        /// Holds the inputs of the last attempted load. A matching signature skips the query unless
        /// the load is forced, and a failure resets it to null.
        /// </summary>
        private string? _loadedConnectionSignature;
        /// <summary>
        /// Set while ShowDatabaseList fills the combo, so the selection made in code neither
        /// overwrites the text box nor switches modes.
        /// </summary>
        private bool _suppressDatabaseSelection;

        public SqlConnectionDialog()
        {
            InitializeComponent();

            // The returned task is discarded; query failures are caught inside LoadDatabasesAsync.
            Opened += (_, _) => LoadDatabasesAsync(false);
        }

        /// <summary>
        /// Only the OK handler assigns this, so it stays null after Cancel unless it was set
        /// earlier.
        /// </summary>
        public string? ConnectionString { get; private set; }

        public void LoadFrom(string? connectionString)
        {
            // Blank or unparsable input leaves every field as it was.
            if (string.IsNullOrWhiteSpace(connectionString))
                return;

            DbConnectionStringBuilder builder;
            try
            {
                builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            }
            catch
            {
                return;
            }

            // Get tries the synonyms in order, so "Server" wins over "Data Source" when both are
            // present.
            ServerTextBox.Text = Get(builder, "Server", "Data Source");
            DatabaseTextBox.Text = Get(builder, "Database", "Initial Catalog");
            UserTextBox.Text = Get(builder, "User Id", "UID", "User ID");
            PasswordTextBox.Text = Get(builder, "Password", "PWD");

            var integrated = Get(builder, "Integrated Security", "Trusted_Connection");
            // Integrated auth is chosen for "SSPI" or any value IsTrue accepts. A missing key
            // selects SQL authentication.
            var isIntegrated = IsTrue(integrated) ||
                               string.Equals(integrated, "SSPI", StringComparison.OrdinalIgnoreCase);
            WindowsAuthRadio.IsChecked = isIntegrated;
            SqlAuthRadio.IsChecked = !isIntegrated;

            var trust = Get(builder, "TrustServerCertificate");
            // A missing key counts as trusted, so only an explicit value like "no" clears the box.
            // This is why OK always writes the key.
            TrustCertCheck.IsChecked = string.IsNullOrEmpty(trust) || IsTrue(trust);
        }

        /// <summary>
        /// Accepts "1", or "true" and "yes" in any case. Anything else, including an empty string,
        /// is false.
        /// </summary>
        private static bool IsTrue(string value) =>
            value == "1" ||
            string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) ||
            string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Returns the first listed key that has a non-null value, or an empty string when none do.
        /// </summary>
        private static string Get(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (var key in keys)
            {
                if (builder.TryGetValue(key, out var value) && value != null)
                    return value.ToString() ?? string.Empty;
            }

            return string.Empty;
        }

        private void AuthRadio_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
        {
            var useSqlAuth = SqlAuthRadio.IsChecked == true;
            // The credential boxes are usable only under SQL authentication.
            UserTextBox.IsEnabled = useSqlAuth;
            PasswordTextBox.IsEnabled = useSqlAuth;

            // The auth mode decides which credentials are used to list the
            // databases, so switching it has to trigger a reload.
            LoadDatabasesAsync(false);
        }

        private void ConnectionField_OnLostFocus(object? sender, RoutedEventArgs e) =>
            LoadDatabasesAsync(false);

        private void TrustCertCheck_OnIsCheckedChanged(object? sender, RoutedEventArgs e) =>
            LoadDatabasesAsync(false);

        /// <summary>
        /// A forced load skips the signature check, so the same inputs are queried again.
        /// </summary>
        private void RefreshDatabases_OnClick(object? sender, RoutedEventArgs e) =>
            LoadDatabasesAsync(true);

        protected override void OnClosed(EventArgs e)
        {
            // Stops a pending load so it cannot update controls after the window is gone.
            _databaseLoadCancellation?.Cancel();
            base.OnClosed(e);
        }

        private async Task LoadDatabasesAsync(bool forceReload)
        {
            var server = ServerTextBox.Text?.Trim() ?? string.Empty;
            // Without a server, the free-text box is shown with no status message.
            if (server.Length == 0)
            {
                ShowDatabaseTextBox(null);
                return;
            }

            var windowsAuth = WindowsAuthRadio.IsChecked == true;
            var user = UserTextBox.Text ?? string.Empty;
            var password = PasswordTextBox.Text ?? string.Empty;
            var trustCertificate = TrustCertCheck.IsChecked == true;

            // Under SQL authentication the load waits until both user and password are filled in.
            // Nothing on screen changes until then.
            if (!windowsAuth && (user.Length == 0 || password.Length == 0))
                return;

            // Example: server "db1", user "sa", password "x" and trust checked give
            // "db1\nsa\nx\nTrue". Under Windows authentication the user part is "sspi" and the
            // password part is empty, so text left in the disabled boxes has no effect.
            var signature = string.Join(
                "\n",
                server,
                windowsAuth ? "sspi" : user,
                windowsAuth ? string.Empty : password,
                trustCertificate);
            if (!forceReload && signature == _loadedConnectionSignature)
                return;
            // Recorded before querying, so losing focus again with the same inputs does not start
            // a duplicate load.
            _loadedConnectionSignature = signature;

            // The old token then makes that attempt's awaited calls throw
            // OperationCanceledException, or its post-query check returns early.
            _databaseLoadCancellation?.Cancel();
            var cancellation = new CancellationTokenSource();
            _databaseLoadCancellation = cancellation;
            SetDatabaseStatus(global::Qualara.SyncTool.UI.Avalonia.Resources.SqlDialogLoadingDatabases);
            RefreshDatabasesButton.IsEnabled = false;

            try
            {
                var names = await QueryDatabaseNamesAsync(
                    server, windowsAuth, user, password, trustCertificate, cancellation.Token);
                // A cancel that arrives after the query finished still discards the result.
                if (cancellation.IsCancellationRequested)
                    return;

                if (names.Count == 0)
                    ShowDatabaseTextBox(global::Qualara.SyncTool.UI.Avalonia.Resources.SqlDialogDatabaseListEmpty);
                else
                    ShowDatabaseList(names);
            }
            catch (OperationCanceledException)
            {
                // Superseded by a newer attempt; leave the controls untouched.
            }
            catch (Exception ex)
            {
                // Allow retrying with the same credentials after a transient failure.
                _loadedConnectionSignature = null;
                // Only the first line of the error message is shown.
                ShowDatabaseTextBox(string.Format(
                    global::Qualara.SyncTool.UI.Avalonia.Resources.SqlDialogDatabaseListFailedFormat, FirstLine(ex.Message)));
            }
            finally
            {
                // An older attempt that finishes late must not clear the newer attempt's source or
                // re-enable the button while the newer one runs.
                if (ReferenceEquals(_databaseLoadCancellation, cancellation))
                {
                    _databaseLoadCancellation = null;
                    RefreshDatabasesButton.IsEnabled = true;
                }

                // Each attempt disposes only its own source.
                cancellation.Dispose();
            }
        }

        private static async Task<List<string>> QueryDatabaseNamesAsync(
            string server, bool windowsAuth, string user, string password,
            bool trustCertificate, CancellationToken cancel)
        {
            // Connects to master without pooling, giving up after DatabaseListTimeoutSeconds. The
            // command below uses the same limit.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = server,
                InitialCatalog = "master",
                TrustServerCertificate = trustCertificate,
                ConnectTimeout = DatabaseListTimeoutSeconds,
                Pooling = false
            };

            if (windowsAuth)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = user;
                builder.Password = password;
            }

            await using var connection = new SqlConnection(builder.ConnectionString);
            await connection.OpenAsync(cancel);

            await using var command = new SqlCommand(DatabaseListQuery, connection)
            {
                CommandTimeout = DatabaseListTimeoutSeconds
            };

            await using var reader = await command.ExecuteReaderAsync(cancel);
            var names = new List<string>();
            while (await reader.ReadAsync(cancel))
                names.Add(reader.GetString(0));

            return names;
        }

        private void ShowDatabaseList(List<string> databases)
        {
            // The typed catalog is kept so it stays selected once the list appears.
            var current = DatabaseTextBox.Text?.Trim() ?? string.Empty;
            var items = new List<string>(databases);
            if (current.Length > 0 &&
                !items.Any(it => string.Equals(it, current, StringComparison.OrdinalIgnoreCase)))
            {
                // Keep the configured catalog on the list instead of silently
                // replacing it when it is not (yet) enumerable, e.g. no
                // permission to open it.
                items.Insert(0, current);
            }
            // Selecting this last entry switches back to the free-text box.
            items.Add(global::Qualara.SyncTool.UI.Avalonia.Resources.SqlDialogEnterDatabaseManually);

            _suppressDatabaseSelection = true;
            DatabaseCombo.ItemsSource = items;
            // Matching ignores case. With an empty catalog nothing is selected.
            DatabaseCombo.SelectedItem = items.FirstOrDefault(it =>
                string.Equals(it, current, StringComparison.OrdinalIgnoreCase));
            _suppressDatabaseSelection = false;

            DatabaseTextBox.IsVisible = false;
            DatabaseCombo.IsVisible = true;
            SetDatabaseStatus(null);
        }

        private void ShowDatabaseTextBox(string? status)
        {
            DatabaseCombo.IsVisible = false;
            DatabaseTextBox.IsVisible = true;
            SetDatabaseStatus(status);
        }

        private void DatabaseCombo_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            if (_suppressDatabaseSelection ||
                DatabaseCombo.SelectedItem is not string selected)
                return;

            if (selected == global::Qualara.SyncTool.UI.Avalonia.Resources.SqlDialogEnterDatabaseManually)
            {
                ShowDatabaseTextBox(null);
                DatabaseTextBox.Focus();
                return;
            }

            // OK reads DatabaseTextBox, so a combo pick only counts once it is copied here.
            DatabaseTextBox.Text = selected;
        }

        private void SetDatabaseStatus(string? status)
        {
            DatabaseStatusText.Text = status ?? string.Empty;
            // An empty or null status hides the label rather than showing blank space.
            DatabaseStatusText.IsVisible = !string.IsNullOrEmpty(status);
        }

        /// <summary>
        /// Example: "Login failed.\r\nDetails" becomes "Login failed.".
        /// </summary>
        private static string FirstLine(string message) =>
            message.Split('\n')[0].TrimEnd('\r');

        private const string OleDbProvider = "MSOLEDBSQL";

        private void OkButton_OnClick(object? sender, RoutedEventArgs e)
        {
            // LoadFrom reads these keys back through its synonym lists, for example "Initial
            // Catalog" for the database.
            var builder = new DbConnectionStringBuilder
            {
                ["Provider"] = OleDbProvider,
                ["Server"] = ServerTextBox.Text ?? string.Empty,
                ["Initial Catalog"] = DatabaseTextBox.Text ?? string.Empty
            };

            if (WindowsAuthRadio.IsChecked == true)
            {
                // LoadFrom treats "yes" as integrated security, so the dialog reopens with Windows
                // authentication selected.
                builder["Trusted_Connection"] = "yes";
            }
            else
            {
                builder["UID"] = UserTextBox.Text ?? string.Empty;
                builder["PWD"] = PasswordTextBox.Text ?? string.Empty;
            }

            // When unchecked, the key is written as "no" so that LoadFrom reads it back unchecked.
            builder["TrustServerCertificate"] = TrustCertCheck.IsChecked == true ? "yes" : "no";

            ConnectionString = builder.ConnectionString;
            // The dialog result is true only on this path. Cancel closes with false and leaves
            // ConnectionString unchanged.
            Close(true);
        }

        private void CancelButton_OnClick(object? sender, RoutedEventArgs e) => Close(false);
    }
}
