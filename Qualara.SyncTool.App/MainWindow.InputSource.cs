/*
 * Keeps the main window's input-source controls in step with the active step's settings, and
 * reloads the source data when the user changes them. SyncInputSourceCombos re-subscribes to
 * PropertyChanged whenever the settings object or its active step is replaced, then selects the
 * matching file type and character set. A file-type change, or an edit of fixed-width positions,
 * rebuilds the raw input source and the mapping, then refreshes the grids. Nested busy scopes
 * drive a shared wait cursor and busy bar, and large files also show an overlay while they are
 * processed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;
using Avalonia.Threading;

using Qualara.Core.Contract.Logging;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;

using FileType = SyncTool.Sync.BaseClasses.FileType;

namespace Qualara.SyncTool.UI.Avalonia;

public partial class MainWindow : Window
{
    private static readonly LanguageOption[] LanguageOptions =
    {
        new("Dansk", "da-DK"),
        new("English", "en-US")
    };

    private static readonly int[] AdvancedMappingColumnIndices = new[] { 5, 6, 7, 8, 9, 10, 11, 12 };

    private static readonly IBrush ExpressionValidBrush = new SolidColorBrush(Color.FromRgb(46, 125, 50));
    private static readonly IBrush ExpressionInvalidBrush = new SolidColorBrush(Color.FromRgb(211, 47, 47));

    /// <summary>
    /// Keys are compared ordinally, so expressions that differ only in case or culture-specific
    /// form get separate entries.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> SemanticExpressionErrors =
        new(StringComparer.Ordinal);

    private void SyncInputSourceCombos()
    {
        // Property-change events can arrive off the UI thread; the call is re-queued on the UI
        // thread because the combos may only be touched there.
        if (!Dispatcher.UIThread.CheckAccess())
        {
            Dispatcher.UIThread.Post(SyncInputSourceCombos);
            return;
        }

        var settings = Model.Settings;
        // The old instance is unsubscribed before the new one is subscribed, so a replaced
        // settings object neither keeps firing handlers nor gets a second handler.
        if (!ReferenceEquals(settings, _comboSettings))
        {
            if (_comboSettings is not null)
            {
                _comboSettings.PropertyChanged -= ComboSettings_OnPropertyChanged;
            }
            _comboSettings = settings;
            if (settings is not null)
            {
                settings.PropertyChanged += ComboSettings_OnPropertyChanged;
            }
        }
        var step = settings?.ActiveStepSettings;
        if (!ReferenceEquals(step, _comboStep))
        {
            if (_comboStep is not null)
            {
                _comboStep.PropertyChanged -= ComboStep_OnPropertyChanged;
            }
            _comboStep = step;
            if (step is not null)
            {
                step.PropertyChanged += ComboStep_OnPropertyChanged;
            }
        }

        // If ItemsSource is not a TextFileTypeOption array, the cast gives null and the selection
        // is cleared.
        FileTypeCombo.SelectedItem = (FileTypeCombo.ItemsSource as TextFileTypeOption[])
            ?.FirstOrDefault(it => it.FileType == step?.FileType);
        CharacterSetCombo.SelectedItem = CharacterSets
            .FirstOrDefault(it => it.CodePage == step?.CharacterSet);
    }

    private void ComboSettings_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // A null or empty property name means every property may have changed, so these cases also
        // trigger a re-sync.
        switch (e.PropertyName)
        {
            case nameof(Settings.ActiveStepSettings):
            case null:
            case "":
                SyncInputSourceCombos();
                break;
        }
    }

    private void ComboStep_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        switch (e.PropertyName)
        {
            case nameof(StepSettings.FileType):
            case nameof(StepSettings.CharacterSet):
            case null:
            case "":
                SyncInputSourceCombos();
                break;
        }
    }

    private void InputSourceCombo_OnAttachedToVisualTree(object sender, VisualTreeAttachmentEventArgs e)
        => SyncInputSourceCombos();


    #region  Group config: input source

    private void FileTypeCombo_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Nothing happens unless _gridComboEditing is true and the selected value is a FileType.
        if (!_gridComboEditing || sender is not ComboBox { SelectedValue: FileType selectedFileType })
            return;

        var step = Model.Settings.ActiveStepSettings;
        // Picking the type that is already set would only cause a needless reload.
        if (step.FileType == selectedFileType)
            return;

        step.FileType = selectedFileType;
        // The dialog and reload are posted so they run after this selection event finishes.
        // Switching to FixedWidth with no fields yet opens the position editor. If the user
        // confirms, that method has already reloaded, so the code returns. If the user cancels or
        // the read fails, the reload still runs with the new type.
        Dispatcher.UIThread.Post(async () =>
        {
            if (selectedFileType == FileType.FixedWidth &&
                step.FixedWidthFields.Count == 0 &&
                await EditFixedWidthFieldsAsync())
            {
                return;
            }

            ReloadInputSource();
        });
    }

    private async void FixedWidthPositions_OnClick(object sender, RoutedEventArgs e)
    {
        await EditFixedWidthFieldsAsync();
    }

    /// <summary>
    /// Returns true only when the user confirms the dialog. A read error or an empty file is shown
    /// as an error and returns false, leaving the fields unchanged.
    /// </summary>
    private async Task<bool> EditFixedWidthFieldsAsync()
    {
        var step = Model.Settings.ActiveStepSettings;
        var path = InputFileSet.FirstMatchOrSelf(step.FullPath);
        var characterSet = step.CharacterSet;
        IReadOnlyList<string> preview;
        try
        {
            preview = FixedWidthFileDataSource.ReadPreviewLines(path, characterSet, FixedWidthFileDataSource.PreviewLineCount);
        }
        catch (Exception ex)
        {
            await Dialogs.ShowInfoAsync(this, ex.Message, Resources.CommonError);
            return false;
        }

        if (preview.Count == 0)
        {
            await Dialogs.ShowInfoAsync(this, Resources.FixedWidthEmptyFile, Resources.CommonError);
            return false;
        }

        // The dialog gets the short preview first. The callback reads every line (int.MaxValue)
        // from the same path and character set only if the dialog asks for it.
        var dialog = new FixedWidthDialog(preview, step.FixedWidthFields, step.FirstRowIsHeader,
            () => FixedWidthFileDataSource.ReadPreviewLines(path, characterSet, int.MaxValue));
        if (!await dialog.ShowDialog<bool>(this))
        {
            return false;
        }

        step.FixedWidthFields = dialog.Result;
        ReloadInputSource();
        return true;
    }

    /// <summary>
    /// The order is required: the destination mapping is built from the freshly loaded raw source,
    /// and both grids display the result. The wait cursor covers all four steps.
    /// </summary>
    private void ReloadInputSource()
    {
        using var _ = WaitCursor();

        ModelController.BuildRawInputSource(fetchData: true);
        ModelController.BuildDestinationSourceMapping();
        RefreshPreviewGrid();
        RefreshMappingSourceSelections();
    }
    #endregion

    private void ProcessStartRequested(string requestName)
    {
        Model.ClearErrorsAndWarnings();
        Model.Information = string.Format(Resources.ProcessStartedFormat, requestName);
    }

    /// <summary>
    /// Runs the action on a pool thread with da-DK as both culture and UI culture, so number and
    /// date formatting follow that culture whatever the user's settings are. The finally block
    /// restores the thread's previous cultures because pool threads are reused. The cancellation
    /// token only stops the task if it is cancelled before the task starts. The task is recorded in
    /// _backgroundTasks, and the wait cursor lasts until it completes.
    /// </summary>
    private async Task StartDispatchOperation(Action action)
    {
        using var busy = WaitCursor();

        var cultureInfo = CultureInfo.GetCultureInfo("da-DK");
        var task = Task.Run(() =>
        {
            var previousCulture = CultureInfo.CurrentCulture;
            var previousUiCulture = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentCulture = cultureInfo;
                CultureInfo.CurrentUICulture = cultureInfo;
                action();
            }
            finally
            {
                CultureInfo.CurrentCulture = previousCulture;
                CultureInfo.CurrentUICulture = previousUiCulture;
            }
        }, Model.CancellationToken);
        _backgroundTasks.Add(task);
        await task;
    }

    private void LogInfo(string info)
    {
        Model.Information = info;
        ModelController.Logger.Info(info, LoggingBehaviour.Default);
    }

    private void RefreshMessages()
    {
        var warnings = Model.Warnings.ToList();
        var errors = Model.Errors.ToList();
        WarningsList.ItemsSource = warnings;
        ErrorsList.ItemsSource = errors;
        WarningsCountText.Text = $"({warnings.Count})";
        ErrorsCountText.Text = $"({errors.Count})";
    }

    /// <summary>
    /// Returns null when there is no active step or the step is not in file mode.
    /// </summary>
    private string ActiveInputFile()
    {
        var step = Model.Settings?.ActiveStepSettings;
        if (step is null || !step.FileMode)
            return null;

        return InputFileSet.FirstMatchOrSelf(step.FullPath);
    }

    /// <summary>
    /// The overlay appears only for an existing file of at least FileBusyThresholdBytes.
    /// _fileBusyCount lets nested calls share it: only the last one to finish hides it.
    /// </summary>
    private async Task WithFileBusyAsync(string path, Action work)
    {
        var show = !string.IsNullOrEmpty(path) && File.Exists(path) && new FileInfo(path).Length >= FileBusyThresholdBytes;

        using var busy = WaitCursor();

        if (show)
        {
            _fileBusyCount++;
            FileBusyFileName.Text = Path.GetFileName(path);
            FileBusyOverlay.IsVisible = true;
            // Yielding at Background priority lets the overlay render before the work runs
            // synchronously on this thread.
            await Dispatcher.UIThread.InvokeAsync(() => { }, DispatcherPriority.Background);
        }

        try
        {
            work();
        }
        finally
        {
            if (show && --_fileBusyCount == 0)
            {
                FileBusyOverlay.IsVisible = false;
            }
        }
    }

    /// <summary>
    /// Each call adds one busy level. Callers dispose the returned scope with using.
    /// </summary>
    private IDisposable WaitCursor()
    {
        _busyCount++;
        UpdateBusyIndicator();
        return new BusyScope(this);
    }

    private void UpdateBusyIndicator()
    {
        // One outstanding scope is enough to show the busy bar and wait cursor.
        var busy = _busyCount > 0;
        BusyBar.IsVisible = busy;
        Cursor = busy ? new Cursor(StandardCursorType.Wait) : Cursor.Default;
    }

    private void Actions_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Each change event posts its own call at Background priority, so OnActionsPopulated runs
        // after pending higher-priority UI work and may run more than once.
        Dispatcher.UIThread.Post(OnActionsPopulated, DispatcherPriority.Background);
    }

    private Task<string> RequestMultipleValues(IReadOnlyList<string> orgUnits, string current)
    {
        return Dialogs.ShowListSelectAsync(this, Resources.ChooseOrgUnitTitle, orgUnits, current);
    }

    private void AppInitialize()
    {
        ModelController.Initialize();
    }
}
