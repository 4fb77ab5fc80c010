/*
 * Edits the steps of a sync definition in the main window: it manages the step list, previews raw
 * and configured input data, maps source columns to destination columns and checks C# mapping
 * expressions. Button handlers call ModelController to rebuild the input source, source query,
 * mappings and parameters, then refresh the preview grids, which get one text column per DataTable
 * column. The grid combo boxes share the _gridComboEditing flag, which is set while a dropdown is
 * open, so only user picks write back to mappings, parameter rows or step settings. Re-selection
 * after rebinding and tab choice are posted to the UI dispatcher at background priority.
 * Expression boxes get an instant syntax verdict plus a debounced full type check off the UI
 * thread, cached per expression text in SemanticExpressionErrors.
 */
using System.Data;
using System.Text.RegularExpressions;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.VisualTree;
using Qualara.SyncTool.Actions.ExecuteCustomSqlAction;
using Qualara.SyncTool.Actions.ProductsImportAction;
using Qualara.SyncTool.CSharpExpressions;
using Qualara.SyncTool.Sync.BaseClasses;
using NLog;
using SyncTool.Sync.BaseClasses;


namespace Qualara.SyncTool.UI.Avalonia;

public partial class MainWindow
{
    private async void ShowInputData_OnClick(object sender, RoutedEventArgs e)
    {
        // Global parameters must resolve before the input can be read; a cancelled or failed
        // resolution aborts without touching the preview.
        if (!await ResolveGlobalParametersAsync())
        {
            return;
        }

        // The error count is taken first so a new error logged by the build, rather than thrown,
        // can still be shown; e.g. 3 errors before and 4 after shows Errors[^1].
        var errorsBefore = Model.Errors.Count;
        using (WaitCursor())
        {
            try
            {
                // The build and refresh run while the active input file is marked busy; a thrown
                // exception is logged as a model error, shown in a dialog, and ends the handler.
                await WithFileBusyAsync(ActiveInputFile(), () =>
                {
                    ModelController.BuildRawInputSource(true);
                    RefreshPreviewGrid();
                    RefreshMappingSourceSelections();
                });
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                RefreshMessages();
                await Dialogs.ShowInfoAsync(this, ex.Message, Resources.CommonError);
                return;
            }
            if (Model.Errors.Count > errorsBefore)
            {
                await Dialogs.ShowInfoAsync(this, Model.Errors[^1], Resources.CommonError);
            }
        }
    }

    private void NativeReader_OnIsCheckedChanged(object sender, RoutedEventArgs e)
    {
        UpdateMappingColumnVisibility();
    }

    private void MappingGrid_OnLoaded(object sender, RoutedEventArgs e)
    {
        // Identifier mappings are sorted first before column visibility and combo selections are
        // applied to the freshly loaded grid.
        ModelController.SortDestinationMappingsIdentifierFirst();
        UpdateMappingColumnVisibility();
        RefreshMappingSourceSelections();
    }

    private void AdvancedCheck_OnIsCheckedChanged(object sender, RoutedEventArgs e)
    {
        // A null or unchecked state both count as off, since only an explicit true enables
        // advanced mapping.
        _showAdvancedMapping = (sender as CheckBox)?.IsChecked == true;
        UpdateMappingColumnVisibility();
        // Hiding advanced columns can also hide the selected tab, so a visible one is picked
        // again.
        SelectVisibleStepDetailTab();
    }

    private void UpdateMappingColumnVisibility()
    {
        // The handler can fire before the grid exists, so this exits quietly.
        if (MappingGrid is null)
        {
            return;
        }
        var columns = MappingGrid.Columns;
        // Each index is checked against the column count because the grid may hold fewer columns
        // than the fixed index constants expect.
        foreach (var index in AdvancedMappingColumnIndices)
        {
            if (index < columns.Count)
            {
                columns[index].IsVisible = _showAdvancedMapping;
            }
        }
        // The expression column is shown only in advanced mode and only when the step does not
        // read a native file.
        var nativeSource = Model.Settings.ActiveStepSettings?.IsNativeFile == true;
        if (ColumnExpressionColumnIndex < columns.Count)
        {
            columns[ColumnExpressionColumnIndex].IsVisible = _showAdvancedMapping && !nativeSource;
        }
        if (OnlyUpdateIfMainSupplierColumnIndex < columns.Count)
        {
            columns[OnlyUpdateIfMainSupplierColumnIndex].IsVisible = _showAdvancedMapping && Model.SelectedAction is ProductsImportAction;
        }
        // The help column appears only when at least one mapping's destination column has help
        // text, so a step with no documented fields shows no empty column.
        if (FieldHelpColumnIndex < columns.Count)
        {
            columns[FieldHelpColumnIndex].IsVisible = Model.Settings.ActiveStepSettings
                ?.DestinationSourceMappings
                ?.Any(m => !string.IsNullOrEmpty(FieldLabels.HelpFor(m.DestinationColumn))) == true;
        }
    }

    private void RefreshPreviewGrid()
    {
        RefreshMessages();
        UpdateMappingColumnVisibility();
        // Old columns are cleared before the empty check so a previous table's headers never
        // remain.
        PreviewGrid.Columns.Clear();
        var table = Model.RawInputSource;
        // A null table or one with zero rows hides both label and grid and detaches the items
        // source.
        if (table is not { Rows.Count: > 0 })
        {
            PreviewLabel.IsVisible = false;
            PreviewGrid.IsVisible = false;
            PreviewGrid.ItemsSource = null;

            return;
        }

        PreviewLabel.IsVisible = true;
        PreviewGrid.IsVisible = true;
        foreach (DataColumn column in table.Columns)
        {
            // Each cell reads its value by column name through the shared converter, so the grid
            // works on DataRowView items without typed properties.
            PreviewGrid.Columns.Add(new DataGridTextColumn
            {
                Header = FieldLabels.ColumnHeader(column.ColumnName),
                Binding = new Binding { Converter = DataRowCellConverter.Instance, ConverterParameter = column.ColumnName },
            });
        }
        PreviewGrid.ItemsSource = table.DefaultView;
    }

    private void SelectedActionChanged()
    {
        var selectedAction = ModelController.SelectedAction;
        var activeStepSettings = Model.Settings.ActiveStepSettings;

        if (selectedAction is not null)
        {
            // Custom SQL actions read no input file, so the file type is reset to None before the
            // action is initialised.
            if (selectedAction is ExecuteCustomSqlAction)
            {
                activeStepSettings.FileType = FileType.None;
            }

            selectedAction.Init();
            // The rebuild runs in this order: raw input without forcing a reload, the source query
            // limited to the preview count, then destination mappings and parameters, before
            // numbering the action instances.
            ModelController.BuildRawInputSource(false);
            ModelController.BuildSourceQuery(activeStepSettings.PreviewCount);
            ModelController.BuildDestinationSourceMapping();
            ModelController.BuildParametersSource();

            ModelController.UpdateActionNameAndInstanceNos();
        }

        var selected = Model.Settings.GetSelectedStepSettings();
        if (selected is not null)
        {
            // The selected step entry takes the active step's action name so the step list shows
            // the new action.
            selected.ActionName = activeStepSettings.ActionName;
        }

        RebuildActiveStepParameters();
        EnsureParametersTabForNoInputSourceAction();
        RefreshMappingSourceSelections();
    }

    private void EnsureParametersTabForNoInputSourceAction()
    {
        // Nothing is done when no action is set or the action reads an input source.
        if (Model.Settings?.ActiveStepSettings?.ActionName is null || Model.SupportsInputSource)
        {
            return;
        }

        if (AdvancedCheck is not null)
        {
            // Advanced mode is switched on so the Parameters tab, the only useful one for such
            // actions, can be shown and selected.
            AdvancedCheck.IsChecked = true;
        }
        SelectVisibleStepDetailTab();
    }

    // Keeps a visible selected tab; otherwise shows the Parameters tab when it is visible, else the first visible tab
    private void SelectVisibleStepDetailTab()
    {
        if (StepDetailTabs is null)
        {
            return;
        }

        // Posting at background priority lets the visibility changes made by the caller take
        // effect before the selected tab is checked.
        global::Avalonia.Threading.Dispatcher.UIThread.Post(() =>
        {
            if (StepDetailTabs.SelectedItem is TabItem { IsVisible: true })
            {
                return;
            }
            StepDetailTabs.SelectedItem = StepParametersTab is { IsVisible: true }
                ? StepParametersTab
                : StepDetailTabs.Items.OfType<TabItem>().FirstOrDefault(it => it.IsVisible);
        }, global::Avalonia.Threading.DispatcherPriority.Background);
    }

    private void SetFileName(string fileName)
    {
        // The cached input table is dropped so the next preview reads the new file instead of
        // stale rows.
        var step = Model.Settings.ActiveStepSettings;
        Model.InputSourceDataTable = null;
        // The query is rebuilt automatically for the new file, and the native provider is switched
        // on whenever the step supports it.
        step.AutoUpdateQuery = true;
        step.FileName = fileName;
        if (step.SupportsNativeProvider)
        {
            step.UseNativeFileProvider = true;
        }
    }

    /// <summary>
    /// A non-CSV name always passes; a CSV name passes only when stripping every character outside
    /// the regex's allowed set leaves it unchanged.
    /// </summary>
    private static bool IsFileNameValid(string fileName)
    {
        var isCsv = Path.GetExtension(fileName).Equals(".csv", StringComparison.InvariantCultureIgnoreCase);
        var cleanedFileName = Regex.Replace(fileName, "[^a-zA-z0-9!@#-_ ]+", "");
        return !isCsv || cleanedFileName.Equals(fileName);
    }

    private void AddStep_OnClick(object? sender, RoutedEventArgs e)
    {
        Model.Settings.AddStep(Model);
        ModelController.UpdateActionNameAndInstanceNos();
        // Selecting the new step in the list lets the list follow the settings' own selection.
        StepsList.SelectedItem = Model.Settings.GetSelectedStepSettings();
    }

    private void RemoveStep_OnClick(object? sender, RoutedEventArgs e)
    {
        // With no steps there is nothing to remove; after removal the selected step, possibly
        // null, becomes the active one.
        if (Model.Settings.StepSettings.Count == 0)
        {
            return;
        }

        Model.Settings.RemoveStep();
        var step = Model.Settings.GetSelectedStepSettings();
        Model.Settings.ActiveStepSettings = step;
        StepsList.SelectedItem = step;
        ModelController.UpdateActionNameAndInstanceNos();
    }

    private void MoveStepUp_OnClick(object? sender, RoutedEventArgs e)
    {
        var index = StepsList.SelectedIndex;
        // Index 0 is already first and -1 means nothing is selected; e.g. moving from index 2
        // moves the step to index 1 and makes 1 active.
        if (index <= 0 || index >= Model.Settings.StepSettings.Count)
        {
            return;
        }

        var newIndex = index - 1;
        Model.Settings.StepSettings.Move(index, newIndex);
        Model.Settings.ActiveStepNo = newIndex;
        ModelController.UpdateActionNameAndInstanceNos();
        StepsList.SelectedItem = Model.Settings.GetSelectedStepSettings();
    }

    private void MoveStepDown_OnClick(object? sender, RoutedEventArgs e)
    {
        var index = StepsList.SelectedIndex;
        // The last step cannot go down; with 3 steps, index 2 returns, while index 1 moves to 2.
        if (index < 0 || index >= Model.Settings.StepSettings.Count - 1)
        {
            return;
        }

        var newIndex = index + 1;
        Model.Settings.StepSettings.Move(index, newIndex);
        Model.Settings.ActiveStepNo = newIndex;
        ModelController.UpdateActionNameAndInstanceNos();
        StepsList.SelectedItem = Model.Settings.GetSelectedStepSettings();
    }

    private void ClearStep_OnClick(object? sender, RoutedEventArgs e)
    {
        var selectedStepSettings = Model.Settings.GetSelectedStepSettings();
        // Both the active and the selected step must exist, since both get their Guid reset.
        if (Model.Settings.ActiveStepSettings is null || selectedStepSettings is null)
        {
            return;
        }

        var name = selectedStepSettings.ActionName;
        // Only the step before the active one supplies a connection string; clearing step 0 leaves
        // the default.
        var prevStepSettings = Model.Settings.ActiveStepNo > 0 ? Model.Settings.StepSettings[Model.Settings.ActiveStepNo - 1] : null;
        var tmpStepSettings = new StepSettings();
        if (prevStepSettings is not null)
        {
            tmpStepSettings.ConnectionString = prevStepSettings.ConnectionString;
        }
        // The Guid is emptied on both objects as they need not be the same instance, then the
        // active step takes the blank settings with its old action name restored.
        selectedStepSettings.Guid = Guid.Empty;
        Model.Settings.ActiveStepSettings.Guid = Guid.Empty;
        Model.Settings.ActiveStepSettings.Assign(Model, tmpStepSettings);
        Model.Settings.ActiveStepSettings.ActionName = name;
        RebuildActiveStepParameters();
    }

    private void ClearAllSteps_OnClick(object? sender, RoutedEventArgs e)
    {
        // Steps are removed until one remains, that step becomes active, and it is then reset
        // through ClearStep_OnClick, which keeps its action name.
        Model.Settings.DefinitionIdentifier = string.Empty;
        while (Model.Settings.StepSettings.Count > 1)
        {
            Model.Settings.RemoveStep();
        }
        var firstStep = Model.Settings.StepSettings[Model.Settings.ActiveStepNo];
        Model.Settings.AssignActiveStep(Model, firstStep);

        ClearStep_OnClick(sender, e);

        ModelController.UpdateActionNameAndInstanceNos();
        StepsList.SelectedItem = Model.Settings.GetSelectedStepSettings();
    }

    private void AddParameter_OnClick(object? sender, RoutedEventArgs e)
    {
        // The new row starts with no name for the user to fill in the grid.
        Model.Settings.AddParameter(new GlobalParameterInfo
        {
            ParameterName = null,
        });
    }

    private void RemoveParameter_OnClick(object? sender, RoutedEventArgs e)
    {
        // Only a selected row that is a GlobalParameterInfo is removed; no selection does nothing.
        if (ParamsGrid.SelectedItem is GlobalParameterInfo selected)
        {
            Model.Settings.RemoveParameter(selected);
        }
    }

    // Selection changes of grid combos are only applied while their dropdown is open
    private void GridCombo_OnDropDownOpened(object? sender, EventArgs e) => _gridComboEditing = true;

    /// <summary>
    /// The flag is shared by the mapping source, parameter type and character set combos.
    /// </summary>
    private void GridCombo_OnDropDownClosed(object? sender, EventArgs e) => _gridComboEditing = false;

    // Only user picks are applied; selection changes from rebinding arrive with editing off
    private void MappingSourceCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!_gridComboEditing)
        {
            return;
        }
        if (sender is ComboBox { DataContext: DestinationSourceMapping mapping } combo)
        {
            // A null SelectedValue clears the source column of the mapping.
            mapping.SourceColumn = combo.SelectedValue as string;
        }
    }

    // Selects the source column the bound mapping refers to
    private void MappingSourceCombo_OnDataContextChanged(object sender, EventArgs e)
    {
        if (sender is not ComboBox combo)
        {
            return;
        }
        var name = (combo.DataContext as DestinationSourceMapping)?.SourceColumn;
        // The lookup matches by ColumnName in the current source column list; an empty name or no
        // match leaves the combo empty, and since editing is off this selection is not written
        // back.
        combo.SelectedItem = string.IsNullOrEmpty(name)
            ? null
            : Model.SourceColumnSource.FirstOrDefault(c => c.ColumnName == name);
    }

    // Re-applies the mapping source selections of all combos in the mapping grid
    private void RefreshMappingSourceSelections()
    {
        // Posting at background priority lets the grid create its row combos first; only combos
        // present in the visual tree are updated.
        global::Avalonia.Threading.Dispatcher.UIThread.Post(() =>
        {
            if (MappingGrid is null)
            {
                return;
            }
            foreach (var combo in MappingGrid.GetVisualDescendants().OfType<ComboBox>())
            {
                MappingSourceCombo_OnDataContextChanged(combo, EventArgs.Empty);
            }
        }, global::Avalonia.Threading.DispatcherPriority.Background);
    }

    private async void ShowConfiguredData_OnClick(object? sender, RoutedEventArgs e)
    {
        if (!await ResolveGlobalParametersAsync())
        {
            return;
        }

        var errorsBefore = Model.Errors.Count;
        using (WaitCursor())
        {
            StepSettings step;
            try
            {
                // The step is captured before the busy block so the preview uses the same
                // PreviewCount that limited the source query.
                step = Model.Settings.ActiveStepSettings!;
                await WithFileBusyAsync(ActiveInputFile(), () =>
                {
                    // The action is told a fetch starts, then raw input, the source query and its
                    // execution run in that order, filling InputSourceDataTable for the preview.
                    ModelController.SelectedAction?.FetchDataStart();
                    ModelController.BuildRawInputSource(false);
                    ModelController.BuildSourceQuery(step.PreviewCount);
                    ModelController.ExecuteSourceQuery(true);
                });
                ShowConfiguredPreview(ModelController.BuildConfiguredDataPreview(Model.InputSourceDataTable, step.PreviewCount));
            }
            catch (Exception ex)
            {
                ModelController.AddError(ex.Message);
                RefreshMessages();
                await Dialogs.ShowInfoAsync(this, ex.Message, Resources.CommonError);
                return;
            }
            // Messages are refreshed on success too, as the query can log errors without throwing;
            // a newly added one is shown in a dialog.
            RefreshMessages();
            if (Model.Errors.Count > errorsBefore)
            {
                await Dialogs.ShowInfoAsync(this, Model.Errors[^1], Resources.CommonError);
            }
        }
    }

    private void ShowConfiguredPreview(DataTable table)
    {
        ConfiguredPreviewGrid.Columns.Clear();
        foreach (DataColumn column in table.Columns)
        {
            ConfiguredPreviewGrid.Columns.Add(new DataGridTextColumn
            {
                Header = FieldLabels.ColumnHeader(column.ColumnName),
                Binding = new Binding { Converter = DataRowCellConverter.Instance, ConverterParameter = column.ColumnName },
            });
        }
        ConfiguredPreviewGrid.ItemsSource = table.DefaultView;
        // The info line shows the row count, or an empty notice when the table has zero rows, and
        // the preview is then made visible.
        ConfiguredPreviewInfo.Text = table.Rows.Count > 0 ? string.Format(Resources.MappingConfiguredPreviewRowCount, table.Rows.Count) : Resources.MappingConfiguredPreviewEmpty;
        SetConfiguredPreviewVisible(true);
    }

    private void SetConfiguredPreviewVisible(bool visible)
    {
        if (!visible)
        {
            // Hiding resets the expanded state so the next preview opens collapsed below the
            // mapping grid.
            _configuredPreviewExpanded = false;
        }
        ConfiguredPreviewHeader.IsVisible = visible;
        ConfiguredPreviewGrid.IsVisible = visible;
        ApplyConfiguredPreviewLayout(visible);
    }

    // Expanded, the preview takes the mapping grid's space; otherwise it keeps a fixed height below it
    private void ApplyConfiguredPreviewLayout(bool visible)
    {
        // Row 1 holds the mapping grid and row 3 the configured preview.
        var rows = MappingTabLayout.RowDefinitions;
        var splitStar = new GridLength(1, GridUnitType.Star);
        if (!visible)
        {
            // Hidden, the mapping grid takes all star space and the preview row shrinks to its
            // content.
            rows[1].Height = splitStar;
            rows[3].Height = GridLength.Auto;
            MappingGrid.IsVisible = true;

            return;
        }

        // Expanded, the mapping row drops to zero height and the preview takes the star space;
        // collapsed, the preview keeps ConfiguredPreviewHeight pixels.
        rows[1].Height = _configuredPreviewExpanded ? new GridLength(0) : splitStar;
        rows[3].Height = _configuredPreviewExpanded ? splitStar : new GridLength(ConfiguredPreviewHeight);
        MappingGrid.IsVisible = !_configuredPreviewExpanded;
        ConfiguredPreviewExpandButton.Content = _configuredPreviewExpanded ? Resources.MappingPreviewCollapse : Resources.MappingPreviewExpand;
    }

    private void ConfiguredPreviewExpand_OnClick(object? sender, RoutedEventArgs e)
    {
        _configuredPreviewExpanded = !_configuredPreviewExpanded;
        // Toggling always re-applies the visible layout, as the button is only reachable while the
        // preview is shown.
        ApplyConfiguredPreviewLayout(true);
    }

    private void ConfiguredPreviewClose_OnClick(object? sender, RoutedEventArgs e)
    {
        // The grid's data, columns and info text are cleared before hiding it.
        ConfiguredPreviewGrid.ItemsSource = null;
        ConfiguredPreviewGrid.Columns.Clear();
        ConfiguredPreviewInfo.Text = "";
        SetConfiguredPreviewVisible(false);
    }

    private void CSharpExpressionBox_OnTextChanged(object? sender, TextChangedEventArgs e)
    {
        if (sender is not TextBox box)
        {
            return;
        }
        // A quick verdict from syntax and cached results is shown now, while the full type check
        // waits for typing to pause.
        ShowExpressionVerdict(box, box.Text);
        ScheduleFullExpressionCheck(box);
    }

    // Shows the verdict for the expression of the bound mapping
    private void CSharpExpressionBox_OnDataContextChanged(object? sender, EventArgs e)
    {
        if (sender is TextBox box)
        {
            ShowExpressionVerdict(box, (box.DataContext as DestinationSourceMapping)?.CSharpExpression);
        }
    }

    private static void ShowExpressionVerdict(TextBox box, string? expression)
    {
        // There are four states: blank has no border or tip; a syntax error is invalid; a
        // syntactically valid text with no cached result shows a neutral checking tip; a cached
        // null means valid, anything else is the compile error.
        if (string.IsNullOrWhiteSpace(expression))
        {
            SetExpressionState(box, null, null);
            return;
        }
        if (!CSharpCodeCompiler.TryValidateSyntax(expression, out var syntaxError))
        {
            SetExpressionState(box, false, string.Format(Resources.CSharpExpressionInvalid, syntaxError));
            return;
        }
        if (!SemanticExpressionErrors.TryGetValue(expression, out var expressionError))
        {
            SetExpressionState(box, null, Resources.CSharpExpressionChecking);
            return;
        }
        SetExpressionState(box, expressionError is null, expressionError is null
            ? Resources.CSharpExpressionValid
            : string.Format(Resources.CSharpExpressionInvalid, expressionError));
    }

    private static void SetExpressionState(TextBox box, bool? isValid, string? tip)
    {
        // A null state gives a transparent border, so unchecked or blank boxes look neutral.
        box.BorderBrush = isValid switch
        {
            true => ExpressionValidBrush,
            false => ExpressionInvalidBrush,
            null => Brushes.Transparent,
        };
        ToolTip.SetTip(box, tip);
    }

    private void ScheduleFullExpressionCheck(TextBox box)
    {
        // Only the last edited box is remembered, so a pending check always targets the most
        // recent box.
        _expressionCheckBox = box;
        // The timer is created once and reused for all boxes.
        if (_expressionCheckTimer is null)
        {
            _expressionCheckTimer = new global::Avalonia.Threading.DispatcherTimer { Interval = TimeSpan.FromMilliseconds(ExpressionCheckDelayMs) };
            _expressionCheckTimer.Tick += (_, _) => RunFullExpressionCheck();
        }
        // Restarting the timer moves the check back to ExpressionCheckDelayMs after the latest
        // keystroke, debouncing fast typing.
        _expressionCheckTimer.Stop();
        _expressionCheckTimer.Start();
    }

    private void RunFullExpressionCheck()
    {
        // The timer is stopped on the first tick so each schedule runs at most one check.
        _expressionCheckTimer?.Stop();
        var box = _expressionCheckBox;
        if (box is null || string.IsNullOrWhiteSpace(box.Text))
        {
            return;
        }
        var expression = box.Text;
        // Text already in the cache or failing the syntax check needs no compilation; the quick
        // verdict already covers it.
        if (SemanticExpressionErrors.ContainsKey(expression) ||
            !CSharpCodeCompiler.TryValidateSyntax(expression, out _))
        {
            return;
        }
        // Type-checked off the UI thread
        Task.Run(() =>
        {
            CSharpCodeCompiler.TryValidateExpression(expression, out var compileError);
            // The result is cached by expression text, with null for success, so later edits back
            // to the same text are answered from the cache.
            SemanticExpressionErrors[expression] = compileError;
            global::Avalonia.Threading.Dispatcher.UIThread.Post(() =>
            {
                // The text may have moved on while compiling
                if (box.Text == expression)
                {
                    ShowExpressionVerdict(box, expression);
                }
            });
        });
    }

    private void ParameterTypeCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!_gridComboEditing)
        {
            return;
        }
        // Only a user pick while the dropdown is open changes the row's parameter type.
        if (sender is ComboBox { DataContext: ParameterInfo row } combo
            && combo.SelectedItem is ParameterType type)
        {
            row.ParameterType = type;
        }
    }

    /// <summary>
    /// The array is built once; the system option carries a null name, which CharacterSetCombo
    /// stores as the step's character set.
    /// </summary>
    public CharacterSetOption[] CharacterSets { get; } = [
        new(Resources.InputCharacterSetSystem, null),
        new(Resources.InputCharacterSetWindows, "iso-8859-1"),
        new(Resources.InputCharacterSetOem, "ibm850"),
        new(Resources.InputCharacterSetUnicode, "utf-8"),
        new(Resources.InputCharacterSetUnicodeBigEndian, "utf-16be"),
    ];

    private void CharacterSetCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (!_gridComboEditing)
        {
            return;
        }
        if (sender is ComboBox { SelectedItem: CharacterSetOption } combo)
        {
            // SelectedValue is the option's encoding name, or null for the system option.
            Model.Settings.ActiveStepSettings.CharacterSet = combo.SelectedValue as string;
        }
    }

    /// <summary>
    /// Unlike CharacterSets, this expression-bodied property builds a new array on every read.
    /// </summary>
    public TextFileTypeOption[] TextFileTypes =>
    [
        new(Resources.InputFileTypeCsv, FileType.CSV),
        new(Resources.InputFileTypeFixedWidth, FileType.FixedWidth),
    ];

    private void SetInputSourceComboItems()
    {
        // The character set list is bound only once, while the file type combo is rebound to a
        // fresh array on each call before both combos are synced to the step.
        CharacterSetCombo.ItemsSource ??= CharacterSets;
        FileTypeCombo.ItemsSource = TextFileTypes;
        SyncInputSourceCombos();
    }
}
