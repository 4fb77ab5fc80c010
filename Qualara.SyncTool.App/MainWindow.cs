/*
 * Holds the main window's compare, login and Excel sheet selection flows, along with small helper
 * types for display and busy tracking. StartCompare checks for other running tasks and prepares
 * the selected value set. It then marks the model compare-only, runs the source query, dispatches
 * Process and refreshes the result grid. LoginAsync replaces any earlier login object and
 * initializes the controller only once a session token exists. Every login failure clears the
 * token and fills Model.LoginError, except a silent generic failure, which is only logged.
 * SelectExcelSheetAsync decides which sheet an Excel path should be read from.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Authentication;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Threading;
using Qualara.SyncTool.ApiFacades;
using Qualara.SyncTool.Common.Session;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class MainWindow : Window
    {
        /// <summary>Orders parameters the way they are shown in the parameter grids.</summary>
        private sealed class ParameterDisplayOrder : IComparer<ParameterInfo>
        {
            /// <summary>
            /// A single shared instance works because the comparer holds no state and only forwards
            /// to ParameterInfo.CompareForDisplay.
            /// </summary>
            public static readonly ParameterDisplayOrder Instance = new();

            public int Compare(ParameterInfo? x, ParameterInfo? y) => ParameterInfo.CompareForDisplay(x, y);
        }

        /// <summary>
        /// Each option record overrides ToString to return its DisplayName, so any control that
        /// renders an item through ToString shows that label.
        /// </summary>
        private sealed record LanguageOption(string DisplayName, string CultureName)
        {
            public override string ToString() => DisplayName;
        }

        public sealed record ActionTypeOption(string DisplayName, bool IsImport)
        {
            public override string ToString() => DisplayName;
        }

        public sealed record CharacterSetOption(string DisplayName, string CodePage)
        {
            public override string ToString() => DisplayName;
        }

        public sealed record TextFileTypeOption(string DisplayName, FileType FileType)
        {
            public override string ToString() => DisplayName;
        }

        /// <summary>Ends one busy period of the window when disposed (only once).</summary>
        private sealed class BusyScope : IDisposable
        {
            private readonly MainWindow _window;
            /// <summary>
            /// Keeps a repeated Dispose from decrementing _busyCount a second time.
            /// </summary>
            private bool _disposed;

            public BusyScope(MainWindow window)
            {
                _window = window;
            }

            public void Dispose()
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;
                // The constructor does not raise the count, so the matching increment must happen
                // before this scope is created.
                _window._busyCount--;
                _window.UpdateBusyIndicator();
            }
        }

        /// <summary>
        /// Compares the selected step against its destination without executing it,
        /// then refreshes the result grid. Errors are recorded and shown to the user.
        /// </summary>
        private async void StartCompare()
        {
            if (IsOtherTasksExecuting())
            {
                return;
            }

            // A false result means the value set is not ready, and the method stops before the
            // cursor or model are touched.
            if (await PrepareSelectedValueSetForRunAsync() == false)
            {
                return;
            }

            // Every return and exception inside this block still disposes the wait cursor.
            using (WaitCursor())
            {
                try
                {
                    ProcessStartRequested(Resources.ProcessCompare);
                    Qualara.SyncTool.Common.Model.StartUpTime = DateTime.Now;
                    // Set before the source query and Process run, so that this run only compares.
                    Model.OnlyCompare = true;

                    var cancel = false;
                    ModelController.ThrowIfFileModeAndInputFileDoesNotExists(out cancel);

                    // A cancelled check returns early, so the result grid is not refreshed.
                    if (cancel)
                    {
                        return;
                    }

                    // When the query returns false, Process is skipped, but the wait and the grid
                    // refresh below still run.
                    if (ExecuteSourceQuery(false))
                    {
                        await StartDispatchOperation(Process);
                    }

                    await HandleStopRequestOrWaitForTaskCompletion();
                    RefreshResultGrid();
                }
                catch (Exception ex)
                {
                    // The error is stored in the controller first and then shown to the user.
                    ModelController.AddError(ex.Message);
                    await Dialogs.ShowInfoAsync(this, ex.Message, Resources.ErrorDuringCompareTitle);
                }
            }
        }

        /// <summary>
        /// Logs in (letting the user choose the organisational unit when several are
        /// available) and, once a session token exists, initializes the controller,
        /// selects the stored step and sets up the schedule.
        /// </summary>
        /// <param name="showErrors">False for a silent login: failures are only logged.</param>
        private async Task LoginAsync(bool showErrors)
        {
            // Clears the message from any earlier attempt before this one starts.
            Model.LoginError = string.Empty;

            try
            {
                using (WaitCursor())
                {
                    LogInfo(Resources.LoginStartedInfo);
                    // Disposes the previous login, so each call works with a fresh SyncToolLogin.
                    _login?.Dispose();
                    _login = new SyncToolLogin(Model, true, null);
                    await _login.LoginAsync((orgUnits, current) => Dialogs.ShowListSelectAsync(this, Resources.ChooseOrgUnitTitle, orgUnits, current), Resources.NoPermissionToUseSyncTool);
                    LogInfo(Resources.LoginCompletedInfo);
                }

                // The login can finish without a token, and the window then stays uninitialized
                // with no error set.
                if (string.IsNullOrWhiteSpace(ActiveSessionInfo.Token))
                {
                    return;
                }

                await StartDispatchOperation(() => ModelController.Initialize());

                ModelController.RaiseUiPropertyChangedEvents();
                StepsList.SelectedItem = Model.Settings.GetSelectedStepSettings();
                Model.LoginError = string.Empty;
                Model.ClearErrorsAndWarnings();
                InitializeSchedule();
                // Posted at Background priority, so OnActionsPopulated runs after the UI work
                // already queued at higher priority.
                Dispatcher.UIThread.Post(OnActionsPopulated, DispatcherPriority.Background);
            }
            catch (OneTimePasswordRequiredException ex)
            {
                // Clearing the token keeps a partial session from counting as logged in.
                ActiveSessionInfo.Token = null;
                Model.LoginError = ex.IsInvalid ? Resources.LoginOneTimePasswordInvalid : Resources.LoginOneTimePasswordRequired;

                if (showErrors == false)
                {
                    Model.Logger.Error("Silent login needs a 2FA code: " + ex.Message);
                }

                // The one-time-password box gets focus even during a silent login.
                OneTimePasswordBox.Focus();
            }
            catch (Exception ex)
            {
                ActiveSessionInfo.Token = null;

                if (showErrors == false)
                {
                    Model.Logger.Error($"Silent login failed: {ex}");
                    return;
                }

                var invalidCredentials = false;

                // Walks the InnerException chain, so a wrapped InvalidCredentialException, such as
                // one inside an AggregateException, still gives the short credentials message.
                for (var inner = ex; inner != null; inner = inner.InnerException)
                {
                    if (inner is InvalidCredentialException)
                    {
                        invalidCredentials = true;
                        break;
                    }
                }

                if (invalidCredentials)
                {
                    Model.LoginError = Resources.LoginInvalidCredentials;
                }
                else
                {
                    // Any other failure shows the full exception text, including the stack trace,
                    // and records the error in the model.
                    Model.LoginError = ex.ToString();
                    Model.AddError(ex);
                }
            }
        }

        /// <summary>
        /// Returns the sheet to read from an Excel file: null for other files or
        /// unreadable workbooks, the only sheet when there is one, otherwise the sheet
        /// the user picks in the sheet dialog.
        /// </summary>
        private async Task<string?> SelectExcelSheetAsync(string path)
        {
            // The extension includes the dot, and a path without one yields an empty string that
            // matches neither check.
            var extension = Path.GetExtension(path);

            if (extension.Equals(".xls", StringComparison.OrdinalIgnoreCase) == false
                && extension.Equals(".xlsx", StringComparison.OrdinalIgnoreCase) == false)
            {
                return null;
            }

            IReadOnlyList<string> sheetNames;

            try
            {
                // The data source is disposed before any dialog opens, so the workbook is not held
                // open while the user chooses.
                using (var source = new ExcelFileDataSource(new FileDataSourceOptions { FilePath = path }))
                {
                    sheetNames = source.GetSheetNames();
                }
            }
            catch
            {
                // An unreadable workbook returns null, the same as a non-Excel file.
                return null;
            }

            if (sheetNames.Count <= 1)
            {
                // With zero sheets this returns null, and with exactly one it returns that name
                // without asking the user.
                return sheetNames.Count == 1 ? sheetNames[0] : null;
            }

            // Returns whatever value the sheet dialog closes with.
            return await new ExcelSheetDialog(sheetNames).ShowDialog<string>(this);
        }
    }
}
