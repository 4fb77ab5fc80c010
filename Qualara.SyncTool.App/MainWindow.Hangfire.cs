/*
 * Drives the main window's scheduling tab, job filtering, run control, closing, result grid,
 * login, action selection and input-file handling. Scheduling goes through
 * HangfireSchedulerController: the scheduler is initialized off the UI thread, and adding a job or
 * running one now first saves the settings file, then passes its full path and the active value
 * set. Background runs are tracked in _backgroundTasks and share the cancellation source in
 * Model.TokenSource, which is swapped for a fresh one after each stop. The result grid wraps each
 * row of Model.InputSourceDataTable in a ResultRow, and progress-driven refreshes are throttled to
 * one per second. The Select Action combo shows only actions that match the chosen kind and access
 * mode, and it commits a choice only while the user has its dropdown open.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Common.Session;
using Qualara.SyncTool.Sync;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using Avalonia.Threading;

namespace Qualara.SyncTool.UI.Avalonia
{
    public partial class MainWindow : Window
    {
        #region INITIALIZATION

        /// <summary>
        /// Runs TryInitializeScheduler on a thread-pool thread so the window stays responsive, then
        /// posts back to the UI thread before touching Model or loading jobs. AllowSchedule mirrors
        /// the result, jobs are loaded only when initialization succeeded, and Information is
        /// cleared in either case.
        /// </summary>
        private void InitializeSchedule()
        {
            Task.Run(() =>
            {
                var ready = HangfireSchedulerController.TryInitializeScheduler();
                Dispatcher.UIThread.Post(async () =>
                {
                    Model.AllowSchedule = ready;
                    if (ready)
                        await HangfireSchedulerController.LoadJobsAsync();
                    Model.Information = string.Empty;
                });
            });
        }

        /// <summary>
        /// The label can still be null if this event fires before that control exists.
        /// Whitespace-only text clears the description without asking the controller to parse it.
        /// </summary>
        private void CronTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (CronDescriptionLabel == null)
                return;
            CronDescriptionLabel.Text = string.IsNullOrWhiteSpace(CronTextBox.Text)
                ? string.Empty
                : HangfireSchedulerController.GetCronDescription(CronTextBox.Text);
        }
        #endregion

        #region FILTERING


        /// <summary>
        /// Any change in one of the filter boxes reapplies ScheduleJobMatchesFilters to every row
        /// of the job view.
        /// </summary>
        private void ScheduleFilter_OnTextChanged(object sender, TextChangedEventArgs e) => ScheduledJobsView.Refresh();

        private void ScheduleClearFilters_OnClick(object sender, RoutedEventArgs e)
        {
            // Empties all six filter boxes, then refreshes the view once so every job becomes
            // visible again.
            ScheduleJobIdFilter.Text = string.Empty;
            ScheduleCronFilter.Text = string.Empty;
            ScheduleDescriptionFilter.Text = string.Empty;
            ScheduleStateFilter.Text = string.Empty;
            ScheduleLastRunFilter.Text = string.Empty;
            ScheduleNextRunFilter.Text = string.Empty;
            ScheduledJobsView.Refresh();
        }
        

        /// <summary>
        /// Row predicate for ScheduledJobsView. A job stays visible only when every non-blank
        /// filter is found case-insensitively somewhere in its matching column, and items that are
        /// not JobScheduleInfo are hidden. Dates are compared in the same short "g" text the grid
        /// shows, so a filter matches the displayed form and not the raw DateTime.
        /// </summary>
        private bool ScheduleJobMatchesFilters(object item)
        {
            if (!(item is JobScheduleInfo job))
                return false;

            return ContainsFilter(job.JobId, ScheduleJobIdFilter?.Text)
                   && ContainsFilter(job.CronExpression, ScheduleCronFilter?.Text)
                   && ContainsFilter(job.CronDescription, ScheduleDescriptionFilter?.Text)
                   && ContainsFilter(job.JobState, ScheduleStateFilter?.Text)
                   && ContainsFilter(FormatScheduleDate(job.LastExecutionTime), ScheduleLastRunFilter?.Text)
                   && ContainsFilter(FormatScheduleDate(job.NextExecutionTime), ScheduleNextRunFilter?.Text);
        }


        /// <summary>
        /// A blank or whitespace filter matches everything. The filter is trimmed but the value is
        /// not, and a null value fails any real filter because ?? -1 is below 0. Example: value
        /// "Enqueued" with filter " enq " searches for "enq", finds it at index 0, and returns
        /// true.
        /// </summary>
        private static bool ContainsFilter(string value, string filter)
        {
            if (string.IsNullOrWhiteSpace(filter))
                return true;
            return (value?.IndexOf(filter.Trim(), StringComparison.CurrentCultureIgnoreCase) ?? -1) >= 0;
        }

        /// <summary>
        /// A missing date becomes an empty string, so any non-blank date filter hides jobs that
        /// have no last or next run.
        /// </summary>
        private static string FormatScheduleDate(DateTime? value)
            => value?.ToString("g", CultureInfo.CurrentCulture) ?? string.Empty;
        #endregion

        #region ACTIONS

        /// <summary>
        /// Shared precondition for Run Now and Add Job: the settings must already have a file name,
        /// or an info dialog is shown (not awaited) and null is returned. Otherwise the current
        /// settings are written to that file first, so the absolute path handed to the scheduler
        /// points at a file that holds what is on screen.
        /// </summary>
        private string EnsureSavedSettingsPath()
        {
            if (string.IsNullOrWhiteSpace(Model.SettingFile))
            {
                Dialogs.ShowInfoAsync(this, Resources.ScheduleSaveFirst, Resources.ScheduleTabHeader);
                return null;
            }
            ModelController.WriteToSettingsFile(true);
            return Path.GetFullPath(Model.SettingFile);
        }

        private void ScheduleRunNow_OnClick(object sender, RoutedEventArgs e)
        {
            // A null path means the user was already told to save first, so there is nothing left
            // to report.
            var effectiveSettingsPath = EnsureSavedSettingsPath();
            if (effectiveSettingsPath == null)
                return;
            try
            {
                // Queues one immediate run of the saved settings file with the active value set,
                // then reloads the job list so it shows up. Failures go to the model's error list
                // and the message area, not to a dialog.
                HangfireSchedulerController.EnqueueJobNow(effectiveSettingsPath, Model.Settings.ActiveValueSetName);
                HangfireSchedulerController.LoadJobs();
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                RefreshMessages();
            }
        }

        private void ScheduleAddJob_OnClick(object sender, RoutedEventArgs e)
        {
            // Checks the cron text before saving, so an empty expression never triggers a settings
            // write.
            if (string.IsNullOrWhiteSpace(CronTextBox.Text))
            {
                Dialogs.ShowInfoAsync(this, Resources.ScheduleCronRequired, Resources.ScheduleTabHeader);
                return;
            }
            var effectiveSettingsPath = EnsureSavedSettingsPath();
            if (effectiveSettingsPath == null)
                return;
            try
            {
                // The job id is the definition identifier, an underscore and the identifier box
                // text. For example "Orders" and "nightly" give "Orders_nightly", and an empty box
                // gives "Orders_".
                var identifier = Model.Settings.DefinitionIdentifier + "_" + ScheduleIdentifierTextBox.Text;
                HangfireSchedulerController.ScheduleRecurringJob(identifier, effectiveSettingsPath, Model.Settings.ActiveValueSetName, CronTextBox.Text);
                HangfireSchedulerController.LoadJobs();
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                RefreshMessages();
            }
        }

        private void ScheduleDeleteJob_OnClick(object sender, RoutedEventArgs e)
        {
            // Does nothing unless a JobScheduleInfo row is selected. Otherwise the job is removed
            // by its JobId and the list is reloaded.
            if (!(ScheduledJobsGrid.SelectedItem is JobScheduleInfo job))
                return;
            try
            {
                HangfireSchedulerController.RemoveRecurringJob(job.JobId);
                HangfireSchedulerController.LoadJobs();
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                RefreshMessages();
            }
        }

        private void ScheduleRefresh_OnClick(object sender, RoutedEventArgs e)
            => HangfireSchedulerController.LoadJobs();

        private void ScheduleCrontab_OnClick(object sender, RoutedEventArgs e)
            => OpenInShell("https://crontab.guru/");

        private void ScheduleDashboard_OnClick(object sender, RoutedEventArgs e)
        {
            var url = HangfireSchedulerController.DashboardUrl;
            // An empty or whitespace dashboard address shows an info dialog instead of opening the
            // shell.
            if (string.IsNullOrWhiteSpace(url))
            {
                Dialogs.ShowInfoAsync(this, Resources.ScheduleNoDashboard, Resources.ScheduleTabHeader);
                return;
            }
            OpenInShell(url);
        }



        /// <summary>
        /// Flags the stop in Information and cancels the shared token, then waits for the tracked
        /// tasks so the token source can be replaced once they have wound down.
        /// </summary>
        private async void StopAction_OnClick(object sender, RoutedEventArgs e)
        {
            Model.Information = Resources.StopRequestedInfo;
            Model.TokenSource.Cancel();
            await HandleStopRequestOrWaitForTaskCompletion();
        }
        #endregion

        #region EXECUTE

        /// <summary>
        /// Rebuilds the raw input, then builds the source query limited to the step's PreviewCount.
        /// Counting and executing happen only when the selected action exists and supports a UI
        /// data table: the total is reset, set from GetSourceCount, the query runs (fetchOnly is
        /// passed through) and the grid is rebuilt. Every path returns true.
        /// </summary>
        private bool ExecuteSourceQuery(bool fetchOnly = false)
        {
            var settings = Model.Settings.ActiveStepSettings;
            //update raw data

            ModelController.BuildRawInputSource(false);
            ModelController.BuildSourceQuery(settings.PreviewCount);
            var action = Model.SelectedAction;

            if (action == null || !action.SupportUiDataTable)
                return true;

            Model.ResetTotalCount();
            Model.AddTotalCount(ModelController.GetSourceCount());
            ModelController.ExecuteSourceQuery(fetchOnly);
            RefreshResultGrid();
            return true;
        }

        /// <summary>
        /// Waits for every tracked task. Cancellation is expected and swallowed, while other
        /// exceptions still propagate after the finally block. The finally block disposes the
        /// cancelled source and installs a new one so the next run starts with an uncancelled
        /// token, then empties _backgroundTasks with TryTake until nothing is left.
        /// </summary>
        private async Task HandleStopRequestOrWaitForTaskCompletion()
        {
            try { await Task.WhenAll(_backgroundTasks.ToArray()); }
            catch (OperationCanceledException) { /* StopAction already triggered CTS; the wait is just cleanup. */ }
            finally
            {
                Model.TokenSource.Dispose();
                Model.TokenSource = new CancellationTokenSource();
                while (_backgroundTasks.TryTake(out _)) { }
            }
        }


        private bool IsOtherTasksExecuting()
        {
            // Counts only tasks that have not completed. For example two running tasks put the
            // formatted message with 2 into Information, and the method returns true.
            var incompleteCount = _backgroundTasks.Count(task => !task.IsCompleted);
            if (incompleteCount > 0)
            {
                Model.Information = string.Format(Resources.RunsInProgressFormat, incompleteCount);
                return true;
            }
            return false;
        }
        #endregion

        #region CLOSE / SAVE

        /// <summary>
        /// The first close attempt is always cancelled, and HandleCloseAsync decides what happens.
        /// When it agrees, it sets _closeConfirmed and calls Close again, which then passes
        /// straight through. _closeDialogOpen keeps repeated close clicks from stacking a second
        /// prompt while one is showing.
        /// </summary>
        private void MainWindow_OnClosing(object sender, WindowClosingEventArgs e)
        {
            if (_closeConfirmed)
                return;

            e.Cancel = true;
            if (_closeDialogOpen)
                return;
            _ = HandleCloseAsync();
        }

        private async Task HandleCloseAsync()
        {
            _closeDialogOpen = true;
            try
            {
                // Asks about running tasks only when at least one is incomplete, and the save
                // prompt comes second. Declining either one returns early and leaves the window
                // open.
                if (!_backgroundTasks.All(task => task.IsCompleted)
                    && !await Dialogs.ShowYesNoAsync(this, Resources.ConfirmCloseRunningMessage, Resources.ConfirmCloseRunningTitle))
                    return;

                if (!await PromptSaveBeforeCloseAsync())
                    return;

                _closeConfirmed = true;
                Close();
            }
            finally
            {
                // Resetting the flag in finally lets a later close attempt prompt again, even if a
                // dialog threw.
                _closeDialogOpen = false;
            }
        }

        // The close prompt of MainWindow.Prompts.cs, which also offers to keep the AI conversation.
        private Task<bool> PromptSaveBeforeCloseAsync() => ConfirmClosingUnsavedChangesAsync();
        #endregion

        #region MODEL PROPERTY CHANGED

        private void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new Settings object re-syncs the input source combos. Error and Warning changes
            // only refresh the message area and then stop.
            if (e.PropertyName == nameof(Model.Settings))
                SyncInputSourceCombos();

            if (e.PropertyName is nameof(Model.Error) or nameof(Model.Warning))
            {
                RefreshMessages();
                return;
            }

            // Only changes to the processed-row count refresh results, and at most once per
            // second. For example, after a refresh at 0 s, changes at 0.2 s and 0.7 s are skipped
            // and a change at 1.3 s refreshes. Rows changed during a skipped window appear with
            // the next accepted change.
            if (e.PropertyName != nameof(Model.UnchangedAndCommittedCount))
                return;
            var now = DateTime.Now;
            if ((now - _lastResultRefresh).TotalSeconds < 1)
                return;
            _lastResultRefresh = now;
            RefreshResultRows();
        }

        /// <summary>
        /// Light refresh used while a run is in progress. It keeps the existing ResultRow wrappers
        /// and has each one re-read its DataRow, and it falls back to a full RefreshResultGrid only
        /// when no columns exist yet or ItemsSource is not a ResultRow collection.
        /// </summary>
        private void RefreshResultRows()
        {
            var table = Model.InputSourceDataTable;
            if (table == null)
                return;
            try
            {
                if (ResultGrid.Columns.Count == 0 || ResultGrid.ItemsSource is not ObservableCollection<ResultRow> wrappers)
                {
                    RefreshResultGrid();         // first time: build columns and wrappers
                    return;
                }
                foreach (var wrapper in wrappers)
                    wrapper.RefreshFromDataRow();
                UpdateResultCountText(table);
            }
            catch { }                     // grid may momentarily differ from the table while rebuilding
        }
        #endregion

        #region GRID

        /// <summary>
        /// Full rebuild of the grid. It clears the columns and adds one read-only text column per
        /// DataTable column, bound through the row indexer "[Name]". Only the Status column gets
        /// the label converter, with the column name as its parameter. A null table clears the
        /// items, hides the count and resets _resultStep, which otherwise records the step the grid
        /// was built for.
        /// </summary>
        private void RefreshResultGrid()
        {
            RefreshMessages();
            ResultGrid.Columns.Clear();
            var table = Model.InputSourceDataTable;
            if (table == null)
            {
                ResultGrid.ItemsSource = null;
                ResultCountText.IsVisible = false;
                _resultStep = null;
                return;
            }
            _resultStep = Model.Settings.ActiveStepSettings;
            foreach (DataColumn column in table.Columns)
            {
                var converter = column.ColumnName == "Status" ? DataRowStatusLabelConverter.Instance : null;
                ResultGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = FieldLabels.ColumnHeader(column.ColumnName),
                    Binding = new Binding("[" + column.ColumnName + "]")
                    {
                        Mode = BindingMode.OneWay,
                        Converter = converter,
                        ConverterParameter = column.ColumnName
                    }
                });
            }
            ResultGrid.ItemsSource = BuildResultRows(table);
            UpdateResultCountText(table);
        }
        /// <summary>
        /// When _resultChangedOnly is set and a Status column exists, rows whose Status is exactly
        /// the string "Unchanged" are dropped. A non-string Status becomes null through "as" and is
        /// therefore kept.
        /// </summary>
        private ObservableCollection<ResultRow> BuildResultRows(DataTable table)
        {
            IEnumerable<DataRow> rows = table.Rows.Cast<DataRow>();
            if (_resultChangedOnly && table.Columns.Contains("Status"))
                rows = rows.Where(r => r["Status"] as string != "Unchanged");
            return new ObservableCollection<ResultRow>(rows.Select(r => new ResultRow(r)));
        }

        /// <summary>
        /// The count comes from the table's full row count, not from the wrappers. For example, a
        /// table of 10 rows with 7 unchanged, with changed-only on, shows 3 rows in the grid while
        /// the text is formatted with 10. A count of zero hides the text and leaves its old value
        /// in place.
        /// </summary>
        private void UpdateResultCountText(DataTable table)
        {
            var count = table?.Rows.Count ?? 0;
            ResultCountText.IsVisible = count > 0;
            if (count > 0)
                ResultCountText.Text = string.Format(Resources.PreviewRowsFormat, count);
        }
        #endregion

        #region LOGIN / LOGOUT / MENU

        /// <summary>
        /// Clears the in-memory token and overwrites the stored refresh token for this tenant and
        /// user with an empty string before logging in with errors shown.
        /// </summary>
        private async void Login_OnClick(object sender, RoutedEventArgs e)
        {
            ActiveSessionInfo.ClearToken();
            Registry.SetRefreshToken(ActiveSessionInfo.Tenant, ActiveSessionInfo.User, string.Empty);
            await PerformLogin(showErrors: true);
        }

        // The session login of MainWindow.cs (SyncToolLogin), which also initializes the steps and the schedule.
        private Task PerformLogin(bool showErrors) => LoginAsync(showErrors);

        /// <summary>
        /// Logout clears only the in-memory token and the login error. The stored refresh token is
        /// left untouched here, unlike on Login.
        /// </summary>
        private void Logout_OnClick(object sender, RoutedEventArgs e)
        {
            ActiveSessionInfo.ClearToken();
            Model.LoginError = string.Empty;
            Model.Information = Resources.LoggedOutInfo;
        }

        private void Help_OnClick(object sender, RoutedEventArgs e)
            => OpenInShell(SyncToolHelpArticles.GetGuideUrl());

        private void ActionHelp_OnClick(object sender, RoutedEventArgs e)
        {
            // Prefers the combo's current item and falls back to Model.SelectedAction. When
            // neither exists, a null action name is passed to the help lookup.
            var action = ActionsCombo.SelectedItem as BaseAction ?? Model.SelectedAction;
            OpenInShell(SyncToolHelpArticles.GetArticleUrl(action?.ActionName));
        }

        #endregion

        #region ACTIONS TAB

        // Top-level "Import" / "Advanced" options driving the filter on the Select Action combo.
        public ObservableCollection<ActionTypeOption> ActionTypes { get; } = [];

        /// <summary>
        /// Always produces exactly two options, Import first. The previous kind is read before
        /// Clear and restored by IsImport, and Import is the default when nothing was selected.
        /// </summary>
        private void RebuildActionTypes()
        {
            // Preserve current selection across rebuilds.
            var selectedIsImport = (ActionTypeCombo?.SelectedItem as ActionTypeOption)?.IsImport;

            ActionTypes.Clear();
            ActionTypes.Add(new ActionTypeOption(Resources.ActionTypeImport, true));
            ActionTypes.Add(new ActionTypeOption(Resources.ActionTypeAdvanced, false));

            if (ActionTypeCombo != null)
                ActionTypeCombo.SelectedItem = ActionTypes.FirstOrDefault(it => it.IsImport == (selectedIsImport ?? true));
        }

        // Focused view for the Select Action combo: only actions whose kind matches the
        // current kind filter, and those permitted by the current access mode.
        public ObservableCollection<BaseAction> FilteredActions { get; } = [];

        private bool IsAdministrator => Model.IsAdministrator;

        private void ActionTypeCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            RebuildFilteredActions();
            UpdateAdvancedCheckForActionType();
        }

        // Advanced actions lock the checkbox on when one is active.
        // Import actions restore user control of the toggle.
        private void UpdateAdvancedCheckForActionType()
        {
            if (AdvancedCheck == null)
                return;

            // With no combo or no selection, isAdvanced is false, so the checkbox stays enabled
            // and keeps its value.
            var isAdvanced = ActionTypeCombo?.SelectedItem is ActionTypeOption option && !option.IsImport;
            if (isAdvanced)
                AdvancedCheck.IsChecked = true;
            AdvancedCheck.IsEnabled = !isAdvanced;
        }

        // Project the full catalog down to the actions matching the selected kind and the
        // current access mode. Selection retargets to the active step's action where possible.
        private void RebuildFilteredActions()
        {
            // Starts from an empty list each time, and with no kind selected the list stays empty.
            // An action is kept only when its SupportImport equals the selected kind and the
            // desktop access policy allows it for the current administrator and setup flags.
            FilteredActions.Clear();

            var option = ActionTypeCombo?.SelectedItem as ActionTypeOption;
            if (option == null)
                return;

            var access = new SyncToolAccess(IsAdministrator, Model.AllowSetup);
            foreach (var action in Model.ImportActionsDataSource)
            {
                if (action.SupportImport != option.IsImport)
                    continue;
                if (!ActionAccessPolicy.Desktop.IsActionAllowed(action, access))
                    continue;
                FilteredActions.Add(action);
            }

            // Re-anchor the combo on the persisted action so a kind-filter switch doesn't
            // strand it on an instance the new view doesn't contain.
            if (ActionsCombo != null)
            {
                // An empty action name clears the selection, and a name missing from the filtered
                // list also leaves it null.
                var actionName = Model.Settings.ActiveStepSettings?.ActionName;
                ActionsCombo.SelectedItem = string.IsNullOrEmpty(actionName)
                    ? null
                    : FilteredActions.FirstOrDefault(a => a.ActionName == actionName);
            }
        }
        #endregion

        #region ACTIONS STEP SELECTED

        /// <summary>
        /// Does nothing without a session token. Otherwise the steps run in order: refresh the
        /// action list, update action names and instance numbers when a step is active, rebuild the
        /// destination-source mapping, merge new parameters into the active step, and rebuild the
        /// parameter view. The AI panel is wired up only for administrators and only when the panel
        /// exists.
        /// </summary>
        private void OnActionsPopulated()
        {
            if (string.IsNullOrWhiteSpace(ActiveSessionInfo.Token))
                return;

            RefreshActionList();
            if (Model.Settings.ActiveStepSettings != null)
                ModelController.UpdateActionNameAndInstanceNos();

            ModelController.BuildDestinationSourceMapping();

            MergeNewActionParametersIntoActiveStep();

            RebuildActiveStepParameters();

            if (Model.IsAdministrator && AiPanel != null)
            {
                AiPanel.RequestSaveSsd = SaveSsdAsync;
                AiPanel.Initialize(ModelController);
            }
        }
        private async void MainTabs_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so changes from selectors nested inside
            // the tabs also arrive here. Only the main tab control's own changes are handled.
            if (e.Source != MainTabs)
                return;

            if (MainTabs.SelectedContent is AiAssistantPanel)
            {
                AiPanel.OnActivated();
                return;
            }

            // Entering Execute resolves global parameters. Leaving for any other tab clears
            // ParametersResolved, so the next visit to Execute resolves them again.
            if (MainTabs.SelectedItem == ExecuteTab)
            {
                await ResolveGlobalParametersAsync();
            }
            else
            {
                Model.ParametersResolved = false;
                // Returning to the first tab refreshes the step view so a change
                // made elsewhere is reflected without re-selecting the step.
                if (MainTabs.SelectedIndex == 0)
                {
                    RefreshActiveStepView();
                }
            }
        }

        private void RefreshActiveStepView()
        {
            // Re-applies the active step: it sets the label context and assigns the same step
            // back, then rebuilds the mapping, the source columns and the mapping column
            // visibility. Without an active step it does nothing.
            var stepSettings = Model.Settings.ActiveStepSettings;
            if (stepSettings == null)
                return;
            FieldLabels.ActiveActionName = stepSettings.ActionName;
            Model.Settings.ActiveStepSettings = stepSettings;
            ModelController.BuildDestinationSourceMapping();
            RefreshSourceColumns();
            UpdateMappingColumnVisibility();
        }

        // Loaded fires AFTER the value bindings apply.
        private void ActionsCombo_OnLoaded(object sender, RoutedEventArgs e)
            => RefreshActionList();

        // Order matters: set the action-type combo first, then rebuild the filtered list.
        private void RefreshActionList()
        {
            // When the active action's kind differs from the type combo, changing that combo runs
            // its selection handler, which rebuilds the list and the checkbox state. Otherwise
            // this method does both itself.
            var active = Model.GetSelectedAction();
            if (active != null && ActionTypeCombo != null)
            {
                var option = ActionTypes.FirstOrDefault(it => it.IsImport == active.SupportImport);
                if (option != null && !Equals(ActionTypeCombo.SelectedItem, option))
                {
                    ActionTypeCombo.SelectedItem = option;
                    // The type combo's selection handler finishes the filter +
                    // selection. Doing it again here would just duplicate work.
                    return;
                }
            }
            RebuildFilteredActions();
            UpdateAdvancedCheckForActionType();   // RebuildFilteredActions can't be relied on to fire SelectionChanged for the kind cascade
        }

        // Stamped on open of the Select Action dropdown, so a pick while it is open
        // counts as a user pick.
        private void ActionsCombo_OnDropDownOpened(object? sender, EventArgs e)
            => _actionComboUserPicking = true;

        // Closing the dropdown ends the user pick.
        private void ActionsCombo_OnDropDownClosed(object? sender, EventArgs e)
            => _actionComboUserPicking = false;


        // Only commit on a user-initiated change; programmatic rebuilds/refreshes must not rebind the step.
        private void ActionsCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores changes made while settings load or while the dropdown is closed, so
            // programmatic selection from RebuildFilteredActions never rewrites the step.
            // SelectedValue must be the action name string.
            if (_loading || !_actionComboUserPicking)
                return;
            if (ActionsCombo.SelectedValue is not string actionName)
                return;

            Model.Settings.ActiveStepSettings.ActionName = actionName;
            FieldLabels.ActiveActionName = actionName;
            // The wait cursor stays until the posted work ends and is disposed in finally even
            // when the cascade throws. Errors go to the error list and the message area.
            var busy = WaitCursor();
            // Post rather than run inline, so the dropdown can close and the
            // UI settle before the cascade runs.
            Dispatcher.UIThread.Post(() =>
            {
                try
                {
                    SelectedActionChanged();
                    ModelController.RaiseUiPropertyChangedEvents();
                    RefreshPreviewGrid();
                    if (StepDetailTabs != null)
                        StepDetailTabs.SelectedIndex = 0;

                }
                catch (Exception ex)
                {
                    ModelController.AddError(ex.Message);
                    RefreshMessages();
                }
                finally { busy.Dispose(); }
            }, DispatcherPriority.Background);
        }
        #endregion

        #region INPUT

        /// <summary>
        /// SqlMode is switched off before the picker opens, so even a cancelled pick leaves the
        /// step in file mode. A pick that has no local path ends the method quietly.
        /// </summary>
        private async void LoadFile_OnClick(object sender, RoutedEventArgs e)
        {
            Model.Information = Resources.InputLoadFile;
            Model.Settings.ActiveStepSettings.SqlMode = false;
            var picked = await StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
            {
                Title = Resources.PickerSelectDataFileTitle,
                AllowMultiple = false,
                FileTypeFilter = new[] { DataFileType }
            });
            var path = picked.Count > 0 ? picked[0].TryGetLocalPath() : null;
            if (string.IsNullOrEmpty(path))
                return;
            if (!IsFileNameValid(path))
            {
                await Dialogs.ShowInfoAsync(this, Resources.InvalidFileNameError, Resources.CommonError);
                return;
            }
            // The sheet is chosen before the wait cursor appears, because it may involve a dialog.
            var chosenSheet = await SelectExcelSheetAsync(path);
            using var busy = WaitCursor();
            // Let the wait cursor render before the load starts.
            await Dispatcher.UIThread.InvokeAsync(() => { }, DispatcherPriority.Render);
            try
            {
                await WithFileBusyAsync(path, () =>
                {
                    // Sheet resolution for the load: the chosen sheet, else the file's first tab,
                    // else an empty string. The header row is suggested after the file name is set
                    // and before the action cascade and preview, and its note is shown last.
                    Model.OnTabResolver = tabs => chosenSheet ?? tabs.FirstOrDefault() ?? string.Empty;
                    SetFileName(path);
                    var headerChange = SuggestHeaderRow();
                    SelectedActionChanged();
                    RefreshPreviewGrid();
                    UpdateHeaderRowNote(headerChange);
                });
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                await Dialogs.ShowInfoAsync(this, ex.Message, Resources.CommonError);
            }
        }

        // Enter commits the typed path (folder included); Esc restores the current one.
        private void InputFilePath_OnKeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                CommitInputFilePath();
                e.Handled = true;
            }
            else if (e.Key == Key.Escape)
            {
                ResetInputFilePathBox(Model.Settings.ActiveStepSettings?.FullPath);
                e.Handled = true;
            }
        }

        // Commit on blur too, not just Enter — there's no Apply button on this tab.
        private void InputFilePath_OnLostFocus(object? sender, RoutedEventArgs e) => CommitInputFilePath();

        private HeaderRowChange SuggestHeaderRow()
            => HeaderRowSetup.Suggest(ModelController, Model.Settings.ActiveStepSettings);

        // Show why the row jumped; null text hides the line.
        private void UpdateHeaderRowNote(HeaderRowChange change)
        {
            var text = HeaderRowSetup.Describe(Model.Settings?.ActiveStepSettings, change, key => Localizer.Instance[key]);
            HeaderRowNote.Text = text;
            HeaderRowNote.IsVisible = text != null;
        }

        private void ResetInputFilePathBox(string fullPath)
            => InputFilePathBox.SetCurrentValue(TextBox.TextProperty, fullPath);

        // Commit: trim/unquote, resolve a bare file name against the current folder,
        // validate the file name, then apply.
        private async void CommitInputFilePath()
        {
            var step = Model.Settings.ActiveStepSettings;
            if (step == null)
                return;
            // Trimming happens first and quotes are removed afterward, so a path pasted with
            // quotes, such as "C:\in\a.csv", still compares and resolves. Input that is empty or
            // equal to the current path (ignoring case) only restores the displayed text.
            var typed = InputFilePathBox.Text?.Trim().Trim('"');
            if (string.IsNullOrEmpty(typed) || string.Equals(typed, step.FullPath, StringComparison.OrdinalIgnoreCase))
            {
                ResetInputFilePathBox(step.FullPath);               // normalize the displayed value
                return;
            }
            // A bare file name keeps the current folder. For example "data.csv" with folder C:\in
            // becomes C:\in\data.csv, and a typed full path is used as is.
            var fullPath = string.IsNullOrEmpty(Path.GetDirectoryName(typed)) && !string.IsNullOrEmpty(step.DirectoryName)
                ? Path.Combine(step.DirectoryName, typed)           // filename only → keep the current folder
                : typed;                                            // typed full path
            var fileNamePart = Path.GetFileName(fullPath);
            // Star and question mark are left out of the invalid characters, so a pattern such as
            // "*.csv" passes this check.
            var invalidNameChars = Path.GetInvalidFileNameChars().Where(c => c != '*' && c != '?').ToArray();  // keep wildcard syntax typable
            if (string.IsNullOrEmpty(fileNamePart) || fileNamePart.IndexOfAny(invalidNameChars) >= 0 || !IsFileNameValid(fullPath))
            {
                ResetInputFilePathBox(step.FullPath);
                await Dialogs.ShowInfoAsync(this, Resources.InvalidFileNameError, Resources.CommonError);
                return;
            }
            try
            {
                SetFileName(fullPath);
                SelectedActionChanged();
                // The settings are always updated, but the preview is rebuilt only when the first
                // match of the path, or the path itself, exists as a file.
                if (File.Exists(InputFileSet.FirstMatchOrSelf(fullPath)))
                    RefreshPreviewGrid();
                UpdateHeaderRowNote(HeaderRowChange.None);  // manual commit, no jump and no leftover note
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                await Dialogs.ShowInfoAsync(this, ex.Message, Resources.CommonError);
            }
        }

        /// <summary>
        /// The dialog starts from the step's current connection string, which is replaced only when
        /// the dialog returns true with a non-null string. SqlMode is switched on in every case,
        /// even if the dialog is cancelled.
        /// </summary>
        private async void SqlConnection_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new SqlConnectionDialog();
            dialog.LoadFrom(Model.Settings.ActiveStepSettings.ConnectionString);
            if (await dialog.ShowDialog<bool>(this) && dialog.ConnectionString != null)
                Model.Settings.ActiveStepSettings.ConnectionString = dialog.ConnectionString;
            Model.Settings.ActiveStepSettings.SqlMode = true;

        }
        #endregion
    }
}
