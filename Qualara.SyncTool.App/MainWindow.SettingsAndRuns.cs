/*
 * Handles language switching, loading and saving of definition files, running steps once or for
 * every value set, editing global parameter value sets, copying result-grid cells and rows, and
 * opening compare output. Every run path goes through PrepareSelectedValueSetForRunAsync, which
 * resolves global parameters, loads the active value set and makes sure a login token exists. The
 * action itself is then started through StartDispatchOperation(Process). The fields _loading and
 * _runningSteps let ClearStaleResultGrid ignore selection changes that the program itself causes.
 * _appliedValueSetName records which value set's values are in the parameters grid, so edits are
 * committed to that set before another set's values are loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class MainWindow : Window
    {
        private void LanguageCombo_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // Returns without effect when the selection is not a LanguageOption, for example while
            // the combo is being cleared or refilled.
            if (LanguageCombo.SelectedItem is not LanguageOption option)
            {
                return;
            }

            CultureInfo culture = CultureInfo.GetCultureInfo(option.CultureName);
            // Reselecting the current language neither persists the choice nor rebuilds any lists.
            if (Equals(culture, Localizer.Instance.Culture))
            {
                return;
            }

            // The culture is switched first so that the items rebuilt below are created with the
            // new language.
            Localizer.Instance.SetCulture(culture);
            UiSettings.SaveCulture(option.CultureName);

            // Bound labels refresh through the Localizer property-changed hook, but these step names
            // and source-combo items are plain values and must be rebuilt explicitly.
            RebuildActionTypes();
            SetInputSourceComboItems();
        }

        #region SSD files

        private async void LoadSsd_OnClick(object? sender, RoutedEventArgs e)
        {
            // Both menu entries share LoadSettingsFile; they differ only in whether the
            // credentials stored in the file are used.
            await LoadSettingsFile(useFileCredentials: false);
        }

        private async void LoadSsdWithCredentials_OnClick(object? sender, RoutedEventArgs e)
        {
            await LoadSettingsFile(useFileCredentials: true);
        }

        /// <summary>
        /// Picks a file, reads it into the model and then rebuilds the dependent UI in order:
        /// property notifications, the step selection, the preview grid, the source mappings and
        /// the step parameters. When asked to, it also tries an automatic login with the file's
        /// credentials.
        /// </summary>
        private async Task LoadSettingsFile(bool useFileCredentials)
        {
            IReadOnlyList<IStorageFile> files = await StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = Resources.PickerLoadSsdTitle,
                AllowMultiple = false,
                FileTypeFilter = new[] { SsdFileType },
            });

            // A cancelled picker yields no files, and a non-local storage item yields a null path;
            // both are treated as cancel.
            string? filePath = files.Count > 0 ? files[0].TryGetLocalPath() : null;
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }

            // ReadFromSettingsFile takes no path, so the chosen path is stored on the model before
            // it is called.
            Model.SettingFile = filePath;
            using (WaitCursor())
            {
                // While _loading is set, ClearStaleResultGrid returns early, so the selection
                // changes made during the load keep the result grid.
                _loading = true;
                // Give the wait cursor a chance to render before the (potentially slow) load blocks the UI.
                await Dispatcher.UIThread.InvokeAsync(() => { }, DispatcherPriority.Render);
                try
                {
                    Settings settings = ModelController.ReadFromSettingsFile(useFileCredentials);
                    ModelController.InitializeActiveStepSettings(settings);

                    // Notifications are raised before the step is selected, so the bound lists
                    // already hold the loaded steps.
                    ModelController.RaiseUiPropertyChangedEvents();

                    StepsList.SelectedItem = Model.Settings.GetSelectedStepSettings();

                    RefreshPreviewGrid();

                    // Mappings are built before new action parameters are merged into the active
                    // step and before its parameter list is rebuilt from the merged result.
                    ModelController.BuildDestinationSourceMapping();
                    MergeNewActionParametersIntoActiveStep();
                    RebuildActiveStepParameters();

                    LogInfo(string.Format(Resources.InfoLoadedFormat, filePath));

                    // Login is attempted only for the credentials variant, and only when no
                    // session token exists yet.
                    if (useFileCredentials && string.IsNullOrWhiteSpace(ActiveSessionInfo.Token))
                    {
                        if (!ActiveSessionInfo.HasCredentials)
                        {
                            LogInfo(Resources.NoCredentialsInDefinitionInfo);
                        }
                        else
                        {
                            // A silent login is tried only when a refresh token is stored for this
                            // tenant and user; if there is none, the user is just told that
                            // automatic login is unavailable.
                            if (!string.IsNullOrWhiteSpace(Sync.Registry.GetRefreshToken(ActiveSessionInfo.Tenant, ActiveSessionInfo.User)))
                            {
                                await PerformLogin(false);
                            }

                            if (string.IsNullOrWhiteSpace(ActiveSessionInfo.Token))
                            {
                                LogInfo(Resources.AutoLoginUnavailableInfo);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is both recorded in the model's error list and shown to the user.
                    ModelController.AddError(ex);
                    await Dialogs.ShowInfoAsync(this, ex.Message, Resources.ErrorLoadingTitle);
                }
                finally
                {
                    // The flag is reset through the dispatcher at Background priority, so it drops
                    // only after pending higher-priority work queued by the load, such as the
                    // selection and binding updates, has run.
                    Dispatcher.UIThread.Post(() => _loading = false, DispatcherPriority.Background);
                }
            }
        }

        private async void SaveSsd_OnClick(object? sender, RoutedEventArgs e)
        {
            await SaveSsdAsync();
        }

        /// <summary>
        /// Opens the Save dialog and writes the current definition to the chosen file.
        /// Returns the saved file path, or null when the user cancels or the save fails.
        /// </summary>
        public async Task<string?> SaveSsdAsync()
        {
            // Saves the definition to a chosen file and reports success by returning the path.
            // Failure is detected through the error list, not through an exception.
            IStorageFile? file = await StorageProvider.SaveFilePickerAsync(new FilePickerSaveOptions
            {
                Title = Resources.PickerSaveSsdTitle,
                DefaultExtension = "ssd",
                SuggestedFileName = string.IsNullOrEmpty(Model.SettingFile) ? null : Path.GetFileName(Model.SettingFile),
                FileTypeChoices = new[] { SsdFileType },
            });

            // A cancelled dialog gives a null file, and a non-local item gives a null path; in
            // both cases nothing is written.
            string? filePath = file?.TryGetLocalPath();
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }

            // The answer decides whether credentials are written into the file.
            bool saveCredentials = await Dialogs.ShowYesNoAsync(this, Resources.SaveCredentialsPrompt, Resources.CredentialsTitle);

            Model.SettingFile = filePath;
            // An identifier is derived only when none exists, so "C:\defs\Orders.ssd" yields
            // "Orders", while an existing identifier survives a save under a new name.
            if (string.IsNullOrWhiteSpace(Model.Settings.DefinitionIdentifier))
            {
                Model.Settings.DefinitionIdentifier = Path.GetFileNameWithoutExtension(filePath);
            }

            // Done before writing, so no native-file step stores a column expression.
            ClearColumnExpressionForNativeSteps();

            // The value-set combo can still hold a stale selection that differs from the parameter
            // values currently in the grid; capture the on-screen values into the active set so that
            // local test values are saved along with the definition.
            CommitCurrentValuesToValueSet(Model.Settings.ActiveValueSetName);

            // WriteToSettingsFile is judged by the error list growing. With 3 errors before and 4
            // after, the newest entry is shown and null is returned.
            int errorCountBefore = Model.Errors.Count;
            using (WaitCursor())
            {
                ModelController.WriteToSettingsFile(saveCredentials);
            }
            RefreshMessages();

            if (Model.Errors.Count > errorCountBefore)
            {
                await Dialogs.ShowInfoAsync(this, Model.Errors[^1], Resources.CommonError);
                return null;
            }

            // A write that adds no error but leaves no file on disk is also treated as a failure.
            if (!File.Exists(filePath))
            {
                await Dialogs.ShowInfoAsync(this, filePath ?? "", Resources.ErrorLoadingTitle);
                return null;
            }

            LogInfo(string.Format(Resources.InfoSavedFormat, filePath));
            return filePath;
        }

        #endregion

        #region Processing

        private async void RunNow_OnClick(object? sender, RoutedEventArgs e)
        {
            await RunForValueSetsAsync(RunCurrentStepForActiveValueSetAsync);
        }

        /// <summary>
        /// Runs the active step for the current value set and returns whether RunForValueSetsAsync
        /// may move on to the next set.
        /// </summary>
        private async Task<bool> RunCurrentStepForActiveValueSetAsync()
        {
            if (!await PrepareSelectedValueSetForRunAsync())
            {
                return false;
            }

            ProcessStartRequested(Resources.ProcessRun);
            int errorCountBefore = Model.Errors.Count;
            using (WaitCursor())
            {
                try
                {
                    await StartDispatchOperation(Process);
                    await ShowResultIfTestModeAsync();
                    RefreshResultGrid();
                }
                catch (Exception ex)
                {
                    ModelController.AddError(ex.Message);
                    await Dialogs.ShowInfoAsync(this, ex.Message, Resources.ErrorDuringRunTitle);
                }

                StepSettings? activeStep = Model.Settings.ActiveStepSettings;
                // With 2 errors before and 3 after, the result is false unless there is no active
                // step or its "IgnoreErrors" parameter is true; a false result stops the value-set
                // loop.
                return Model.Errors.Count <= errorCountBefore || activeStep == null || activeStep.GetBooleanParameterValue("IgnoreErrors");
            }
        }

        private async void RunSelectedDb_OnClick(object? sender, RoutedEventArgs e)
        {
            await RunSelectedStepsAsync(compareOnly: false);
        }

        private async Task ShowResultIfTestModeAsync()
        {
            // In test mode the action result is collected in a buffer instead of displayed during the run;
            // show that buffer once, when the run or the single test execution has finished.
            if (!ModelController.SelectedAction.IsTestMode)
            {
                return;
            }

            // The buffered result is shown in a modal dialog, and the method waits until it is
            // closed.
            await new InputDialog { Title = Resources.ResultTitle, Text = ModelController.SelectedAction.JobResult }
                .ShowDialog(this);
        }

        private void Process()
        {
            // Runs through StartDispatchOperation as the delegate shared by every run path.
            ModelController.PerformAction();
        }

        private async void UpdateSapera_OnClick(object? sender, RoutedEventArgs e)
        {
            // Nothing runs unless the user confirms.
            if (!await ConfirmUpdateSaperaAsync())
            {
                return;
            }

            await PerformActionAsync();
        }

        private Task<bool> ConfirmUpdateSaperaAsync()
        {
            return Dialogs.ShowYesNoAsync(this, Resources.ConfirmUpdateSaperaPrompt, Resources.ConfirmUpdateSaperaTitle);
        }

        /// <summary>
        /// The Native File source and its mapping pick the column by position, so any Column Expression a
        /// step (or mapping) held is discarded before the definition is written.
        /// </summary>
        private void ClearColumnExpressionForNativeSteps()
        {
            // The active step is cleared as well as every listed step; clearing the same mapping
            // twice does no harm.
            ClearColumnExpressionIfNative(Model.Settings.ActiveStepSettings);
            foreach (StepSettings step in Model.Settings.StepSettings)
            {
                ClearColumnExpressionIfNative(step);
            }
        }

        private static void ClearColumnExpressionIfNative(StepSettings? step)
        {
            // Steps that are not native-file steps keep their column expressions.
            if (step == null || !step.IsNativeFile)
            {
                return;
            }

            foreach (DestinationSourceMapping mapping in step.DestinationSourceMappings)
            {
                mapping.ColumnExpression = null;
            }
        }

        private async void CompareSelected_OnClick(object? sender, RoutedEventArgs e)
        {
            await RunSelectedStepsAsync(compareOnly: true);
        }

        private async void UpdateSaperaSelected_OnClick(object? sender, RoutedEventArgs e)
        {
            if (!await ConfirmUpdateSaperaAsync())
            {
                return;
            }

            await RunSelectedStepsAsync(compareOnly: false);
        }

        /// <summary>
        /// Runs — or, with <paramref name="compareOnly"/>, compares — every checked step in the steps list,
        /// stopping at the first step that fails while that step itself was running without the "Ignore Errors" parameter.
        /// </summary>
        private async Task RunSelectedStepsAsync(bool compareOnly)
        {
            // No run starts while another task is executing.
            if (IsOtherTasksExecuting())
            {
                return;
            }

            await RunForValueSetsAsync(() => RunEnabledStepsForActiveValueSetAsync(compareOnly));
        }

        /// <summary>
        /// When AutoExecuteForAllValueSets is set and at least one set exists, runs the delegate
        /// once per set with that set made active. It stops on cancellation or on a false result,
        /// and always restores the previously active set afterwards. Otherwise it runs once for the
        /// current set. Example: with sets A, B and C and B active, a failure under A skips B and
        /// C, and B is active again at the end.
        /// </summary>
        private async Task RunForValueSetsAsync(Func<Task<bool>> runForActiveValueSet)
        {
            if (Model.Settings.AutoExecuteForAllValueSets)
            {
                // The names are captured before the loop, so sets added or removed during the runs
                // do not change the sequence.
                var valueSetNames = Model.Settings.GetParameterValueSetsReadOnlySnapshotList().Select(vs => vs.ValueSetName).ToList();
                if (valueSetNames.Count > 0)
                {
                    string? originalValueSet = Model.Settings.ActiveValueSetName;
                    try
                    {
                        foreach (string valueSetName in valueSetNames)
                        {
                            if (Model.TokenSource.IsCancellationRequested)
                            {
                                break;
                            }

                            Model.Settings.ActiveValueSetName = valueSetName;
                            if (!await runForActiveValueSet())
                            {
                                break;
                            }
                        }
                    }
                    finally
                    {
                        // Restored in finally, even after an exception; the original value may be
                        // null.
                        Model.Settings.ActiveValueSetName = originalValueSet;
                    }

                    return;
                }
            }

            // Reached when auto-execution is off, or when there are no value sets to iterate.
            await runForActiveValueSet();
        }

        /// <summary>
        /// Executes every enabled step in list order and returns false when the sequence was
        /// cancelled or stopped by an error.
        /// </summary>
        private async Task<bool> RunEnabledStepsForActiveValueSetAsync(bool compareOnly)
        {
            if (!await PrepareSelectedValueSetForRunAsync())
            {
                return false;
            }

            ProcessStartRequested(compareOnly ? Resources.ProcessCompare : Resources.ProcessUpdate);

            // Both flags are set on the model before any step runs, for the action to read.
            Model.OnlyCompare = compareOnly;
            Model.StartUpTime = DateTime.Now;

            // Snapshot the steps so the execution order is fixed even if the list changes while running.
            List<StepSettings> stepsToExecute = [.. Model.Settings.StepSettings];

            bool aborted = false;

            using (WaitCursor())
            {
                // _runningSteps keeps ClearStaleResultGrid from discarding each step's result
                // while the loop changes the active step.
                _runningSteps = true;
                try
                {
                    foreach (StepSettings step in stepsToExecute)
                    {
                        if (Model.TokenSource.IsCancellationRequested)
                        {
                            aborted = true;
                            break;
                        }

                        if (!step.Enabled)
                        {
                            // Disabled steps are logged under their step name, falling back to the
                            // localized action name when the name is blank.
                            string skippedStepName = string.IsNullOrWhiteSpace(step.StepName)
                                ? step.LocalizedActionName
                                : step.StepName;
                            Model.Info(string.Format(Resource.StatusStepSkippedNotEnabled, skippedStepName));
                            continue;
                        }

                        // The active index is looked up in the live list, while the loop iterates
                        // over the snapshot.
                        Model.Settings.ActiveStepNo = Model.Settings.StepSettings.IndexOf(step);
                        Model.Settings.ActiveStepSettings = step;

                        int errorCountBefore = Model.Errors.Count;

                        // When import is supported, the source query must succeed before the
                        // action runs; if it fails, the action is skipped, but the wait, the grid
                        // refresh and the error check still happen.
                        if (!Model.SupportImport || ExecuteSourceQuery(false))
                        {
                            await StartDispatchOperation(Process);
                        }
                        await HandleStopRequestOrWaitForTaskCompletion();
                        // Show the reached step's result after each step, not only once the whole sequence has finished.
                        RefreshResultGrid();

                        // Example: 5 errors before the step and 6 after, on a step without
                        // "IgnoreErrors", marks the run aborted and leaves the remaining steps
                        // unrun.
                        if (Model.Errors.Count > errorCountBefore && !step.GetBooleanParameterValue("IgnoreErrors"))
                        {
                            aborted = true;
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ModelController.AddError(ex.Message);
                    await Dialogs.ShowInfoAsync(this, ex.Message,
                        compareOnly ? Resources.ErrorDuringCompareTitle : Resources.ErrorDuringUpdateTitle);
                }
                finally
                {
                    // Reset in finally, so grid clearing on selection resumes even after an
                    // exception.
                    _runningSteps = false;
                }

                return !aborted;
            }
        }

        private async Task PerformActionAsync()
        {
            // Runs only the active step, with the same source-query precondition as the step loop
            // but without looping or an abort result.
            if (IsOtherTasksExecuting())
            {
                return;
            }

            if (!await PrepareSelectedValueSetForRunAsync())
            {
                return;
            }

            ProcessStartRequested(Resources.ProcessUpdate);
            Model.OnlyCompare = false;
            Model.StartUpTime = DateTime.Now;
            using (WaitCursor())
            {
                try
                {
                    if (!Model.SupportImport || ExecuteSourceQuery(false))
                    {
                        await StartDispatchOperation(Process);
                    }
                    await HandleStopRequestOrWaitForTaskCompletion();
                    // Show the reached step's result explicitly, mirroring RunSelectedStepsAsync.
                    RefreshResultGrid();
                }
                catch (Exception ex)
                {
                    ModelController.AddError(ex.Message);
                    await Dialogs.ShowInfoAsync(this, ex.Message, Resources.ErrorDuringUpdateTitle);
                }
            }
        }

        private async void Export_OnClick(object? sender, RoutedEventArgs e)
        {
            await PerformActionAsync();
        }

        private async void ExportSelected_OnClick(object? sender, RoutedEventArgs e)
        {
            await RunSelectedStepsAsync(compareOnly: false);
        }

        private async void Test_OnClick(object? sender, RoutedEventArgs e)
        {
            // Ignored outside test mode, or while another task is executing.
            if (!Model.IsTestMode || IsOtherTasksExecuting())
            {
                return;
            }

            if (!await PrepareSelectedValueSetForRunAsync())
            {
                return;
            }

            ProcessStartRequested(Resources.ProcessRun);
            using (WaitCursor())
            {
                try
                {
                    await StartDispatchOperation(Process);
                    await ShowResultIfTestModeAsync();
                    RefreshResultGrid();
                }
                catch (Exception ex)
                {
                    ModelController.AddError(ex.Message);
                    await Dialogs.ShowInfoAsync(this, ex.Message, Resources.ErrorDuringRunTitle);
                }
            }
        }

        #endregion

        #region Global parameter value sets

        private string BuildCurrentValuesBlob()
        {
            // Builds the stored form of the current grid values; a parameter whose value is null
            // is stored as an empty string.
            return GlobalParameterValueSetInfo.BuildValues(Model.Settings.GetParametersReadOnlySnapshotList()
                .Select(it => new KeyValuePair<string, string>(it.ParameterName, it.ParameterValue ?? string.Empty)));
        }

        private void CommitCurrentValuesToValueSet(string? valueSetName)
        {
            // No-op for a blank name or for a name that matches no existing set.
            if (string.IsNullOrWhiteSpace(valueSetName))
            {
                return;
            }

            GlobalParameterValueSetInfo? valueSet = Model.Settings.ParameterValueSets
                .FirstOrDefault(vs => vs.ValueSetName == valueSetName);
            if (valueSet != null)
            {
                valueSet.Values = BuildCurrentValuesBlob();
            }
        }

        private async void AddValueSet_OnClick(object? sender, RoutedEventArgs e)
        {
            // AcceptReturn is false, so the name is a single line.
            var dialog = new InputDialog { Title = Resources.ValueSetNameTitle, Text = string.Empty, AcceptReturn = false };
            if (!await dialog.ShowDialog<bool>(this) || string.IsNullOrWhiteSpace(dialog.Text))
            {
                return;
            }

            // The new set starts with the values currently in the grid, and its name is trimmed
            // the same way in all three places.
            Model.Settings.AddParameterValueSet(new GlobalParameterValueSetInfo
            {
                ValueSetName = dialog.Text.Trim(),
                Values = BuildCurrentValuesBlob()
            });
            Model.Settings.ActiveValueSetName = dialog.Text.Trim();
            // Marking the new set as applied makes the next switch commit later edits into it.
            _appliedValueSetName = dialog.Text.Trim();
        }

        private void RemoveValueSet_OnClick(object? sender, RoutedEventArgs e)
        {
            // Removes the active set, then activates the first remaining set and loads its values;
            // when none remains, the active name becomes null and the grid is left as it is.
            string? name = Model.Settings.ActiveValueSetName;
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }

            var valueSet = Model.Settings.GetParameterValueSetsReadOnlySnapshotList().FirstOrDefault(vs => vs.ValueSetName == name);
            if (valueSet != null)
            {
                Model.Settings.RemoveParameterValueSet(valueSet);
            }
            // Cleared before the active name changes, so a selection change fired in between
            // commits nothing: CommitCurrentValuesToValueSet ignores a null name.
            _appliedValueSetName = null;

            string? nextName = Model.Settings.GetParameterValueSetsReadOnlySnapshotList().FirstOrDefault()?.ValueSetName;
            Model.Settings.ActiveValueSetName = nextName;
            if (nextName != null)
            {
                ModelController.UpdateParameters(nextName);
            }
            _appliedValueSetName = nextName;
        }

        private void ValueSetCombo_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            // Ignores events whose new selection is not a value set, such as a cleared selection.
            if (sender is not ComboBox { SelectedItem: GlobalParameterValueSetInfo valueSet })
            {
                return;
            }

            // Example: with "Test" applied and "Prod" selected, the grid values are saved into
            // "Test", then "Prod" is loaded. Reselecting "Test" reloads its stored values without
            // committing.
            if (!string.Equals(_appliedValueSetName, valueSet.ValueSetName, StringComparison.Ordinal))
            {
                // Remember edits made to the previous value set before switching.
                CommitCurrentValuesToValueSet(_appliedValueSetName);
            }

            ModelController.UpdateParameters(valueSet.ValueSetName);
            _appliedValueSetName = valueSet.ValueSetName;
        }

        /// <summary>
        /// Makes sure the global parameters grid holds the selected value set's values and that the
        /// matching credentials are in place, before a run uses them. Returns <c>false</c> when a needed
        /// set of credentials could not be obtained, in which case the run is abandoned.
        /// </summary>
        private async Task<bool> PrepareSelectedValueSetForRunAsync()
        {
            if (!await ResolveGlobalParametersAsync())
            {
                return false;
            }

            string? valueSetName = Model.Settings.ActiveValueSetName;
            if (string.IsNullOrWhiteSpace(valueSetName))
            {
                return true;
            }

            // A plain "Run" never switches the value set combo, so gather any edited values into
            // that set first — otherwise UpdateParameters below loads the stored values and throws
            // away what the user just typed.
            if (string.Equals(_appliedValueSetName, valueSetName, StringComparison.Ordinal))
            {
                CommitCurrentValuesToValueSet(valueSetName);
            }

            ModelController.UpdateParameters(valueSetName);

            // No login is done when ApplyValueSetCredentials returns false and a token already
            // exists; otherwise a login is attempted.
            if (!ModelController.ApplyValueSetCredentials(valueSetName) && !string.IsNullOrWhiteSpace(ActiveSessionInfo.Token))
            {
                return true;
            }
            
            // First a login attempt without a typed password.
            await PerformLogin(false);
            
            if (!string.IsNullOrWhiteSpace(ActiveSessionInfo.Token))
            {
                return true;
            }

            // After the silent attempt fails, the stored refresh token for this tenant and user is
            // blanked before the password is requested.
            Sync.Registry.SetRefreshToken(ActiveSessionInfo.Tenant, ActiveSessionInfo.User, string.Empty);
            
            var dialog = new InputDialog
            {
                Title = $"{Resources.LoginHeader} — {ActiveSessionInfo.User} / {ActiveSessionInfo.Tenant}",
                Text = string.Empty,
                AcceptReturn = false,
                IsPassword = true,
                Width = 440,
                Height = 150
            };
            
            // Cancelling, or entering an empty password, abandons the run.
            if (!await dialog.ShowDialog<bool>(this) || string.IsNullOrEmpty(dialog.Text))
            {
                return false;
            }

            ActiveSessionInfo.Password = dialog.Text;
            // The typed password is placed on the session, then a login with true is attempted;
            // the run proceeds only if it produced a token.
            await PerformLogin(true);

            return !string.IsNullOrWhiteSpace(ActiveSessionInfo.Token);
        }

        /// <summary>
        /// Asks for the connection details of every file and DB connection parameter before the
        /// first run. Cancelling any of the dialogs abandons the run.
        /// </summary>
        private async Task<bool> ResolveGlobalParametersAsync()
        {
            // The flag is set only after every parameter has resolved, so a cancelled dialog makes
            // the next run ask again, starting from the first parameter.
            if (Model.ParametersResolved)
            {
                return true;
            }

            foreach (GlobalParameterInfo parameter in Model.Settings.GetParametersReadOnlySnapshotList())
            {
                // Only file and DB connection parameters need a dialog; every other type counts as
                // resolved.
                bool resolved = parameter.ParameterType switch
                {
                    ParameterType.OpenFileDialog => await PickParameterFileAsync(parameter),
                    ParameterType.DbConnectionDialog => await ResolveDbConnectionParameterAsync(parameter),
                    _ => true
                };

                if (!resolved)
                {
                    return false;
                }
            }

            Model.ParametersResolved = true;
            return true;
        }

        private async Task<bool> ResolveDbConnectionParameterAsync(ParameterInfo parameter)
        {
            var dialog = new SqlConnectionDialog { Title = Resources.SqlConnectionTitle + " — " + parameter.ParameterName };
            // The dialog starts from the parameter's current value, and the parameter is
            // overwritten only when OK returns a non-null connection string.
            dialog.LoadFrom(parameter.ParameterValue);
            if (!await dialog.ShowDialog<bool>(this) || dialog.ConnectionString == null)
            {
                return false;
            }

            parameter.ParameterValue = dialog.ConnectionString;
            return true;
        }

        #endregion

        #region Executable steps list

        /// <summary>
        /// Discards a result grid left over from a different step: it belongs to the run that fetched it,
        /// but would otherwise keep being shown under any other step the user selects.
        /// </summary>
        private void ClearStaleResultGrid()
        {
            // Program-driven selection changes during a load or a step run are ignored, as is the
            // case where there is no result to discard.
            if (_loading || _runningSteps || Model.InputSourceDataTable == null)
            {
                return;
            }

            // _resultStep is the step recorded with the shown result; selecting that step again
            // keeps the result.
            if (Model.Settings?.ActiveStepSettings == _resultStep)
            {
                return;
            }

            // The table and the total count are cleared together before the grid is redrawn empty.
            Model.InputSourceDataTable = null;
            Model.ResetTotalCount();
            RefreshResultGrid();
        }

        private void ExecuteStepsList_OnSelectionChanged(object? sender, SelectionChangedEventArgs e)
        {
            ClearStaleResultGrid();
        }

        private void ChangedOnly_OnIsCheckedChanged(object? sender, RoutedEventArgs e)
        {
            // Only a definite check enables the filter; an indeterminate state counts as off.
            _resultChangedOnly = sender is ToggleButton { IsChecked: true };
            RefreshResultGrid();
        }

        #endregion

        #region ResultGrid rows to clipboard

        /// <summary>
        /// Remembers the cell and row under the pointer when a right click occurs over the result grid,
        /// so the copy commands of the context menu act on exactly the clicked cell/row.
        /// </summary>
        private void DataGrid_OnPointerPressed(object? sender, PointerPressedEventArgs e)
        {
            // Left clicks leave the remembered target unchanged.
            if (sender is not DataGrid grid || !e.GetCurrentPoint(grid).Properties.IsRightButtonPressed)
            {
                return;
            }

            // The event source can be an element inside the cell, so the visual tree is walked up;
            // a right click outside any cell stores nulls, and both copy commands then do nothing.
            DataGridCell? cell = (e.Source as Visual)?.FindAncestorOfType<DataGridCell>();
            _contextMenuGrid = grid;
            // Text is captured only when the cell's content is a TextBlock.
            _contextMenuCellText = (cell?.Content as TextBlock)?.Text;
            _contextMenuRowItem = (cell?.FindAncestorOfType<DataGridRow>())?.DataContext;
        }

        private async void GridCopyCell_OnClick(object? sender, RoutedEventArgs e)
        {
            if (_contextMenuCellText != null && Clipboard != null)
            {
                await Clipboard.SetTextAsync(_contextMenuCellText);
            }
        }

        private async void GridCopyRow_OnClick(object? sender, RoutedEventArgs e)
        {
            if (_contextMenuGrid == null || _contextMenuRowItem == null || Clipboard == null)
            {
                return;
            }

            // Builds one tab-separated line from the visible bound columns in column order,
            // applying each binding's converter as the grid would. Example: columns keyed "Name"
            // and "Qty" on a row holding Widget and 5 produce "Widget\t5".
            var cells = new List<string>();
            foreach (DataGridColumn column in _contextMenuGrid.Columns)
            {
                // Hidden columns, and columns without a Binding, are skipped entirely instead of
                // leaving an empty field.
                if (!column.IsVisible || column is not DataGridBoundColumn { Binding: Binding binding })
                {
                    continue;
                }

                // A ResultRow is indexed by the binding's string ConverterParameter; any other row
                // item is passed to the converter whole.
                object? value = _contextMenuRowItem is ResultRow resultRow && binding.ConverterParameter is string key
                    ? resultRow[key]
                    : _contextMenuRowItem;
                if (binding.Converter != null)
                {
                    value = binding.Converter.Convert(value, typeof(object), binding.ConverterParameter, CultureInfo.CurrentCulture);
                }

                // A null value becomes an empty field, so the tab positions still line up with the
                // columns.
                cells.Add(value?.ToString() ?? string.Empty);
            }

            await Clipboard.SetTextAsync(string.Join("\t", cells));
        }

        #endregion

        #region Compare results

        /// <summary>
        /// Opens the comparison file that the last compare action wrote, with the shell's default application.
        /// </summary>
        private void OpenCompareFile_OnClick(object? sender, RoutedEventArgs e)
        {
            OpenInShell(Model.CompareFileName);
        }

        /// <summary>
        /// Opens the folder where the comparison files are written.
        /// </summary>
        private void OpenCompareFolder_OnClick(object? sender, RoutedEventArgs e)
        {
            OpenInShell(ModelController.GetCompareDirectory());
        }

        private void OpenInShell(string? path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return;
            }

            try
            {
                // UseShellExecute lets the operating system open the file or folder with its
                // associated application.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = path, UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                // The dialog task is discarded because this method is synchronous.
                _ = Dialogs.ShowInfoAsync(this, ex.Message, Resources.CommonError);
            }
        }

        #endregion
    }
}
