/*
 * Code-behind for the main window: it builds the model and its controllers, sets the window's data
 * context to the model and wires grid, log and step-list events to model updates. Selecting a step
 * runs a fixed sequence: sync the active step number, refresh the action list and mapping, merge
 * and rebuild parameters, then re-read source columns and clear the stale result grid. Parameter
 * lists are rebuilt in place, and the change handlers attached to parameters are tracked so each
 * rebuild detaches the previous ones. The log panel's height and its right-click copy text are
 * also kept here.
 */
using Avalonia;
using Avalonia.Collections;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Platform.Storage;
using Avalonia.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Common.Session;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;

namespace Qualara.SyncTool.UI.Avalonia
{
  public partial class MainWindow : Window
  {
    /// <summary>
    /// Created once per window; the Model, ModelController and HangfireSchedulerController
    /// properties below all read through this one instance.
    /// </summary>
    private readonly ModelAndControllers _modelAndControllers = new ModelAndControllers();
    private readonly ConcurrentBag<Task> _backgroundTasks = [];

    private bool _loading;
    private SyncToolLogin _login;
    private Model Model => _modelAndControllers.Model;
    private ModelController ModelController => _modelAndControllers.ModelController;
    private HangfireSchedulerController HangfireSchedulerController => _modelAndControllers.HangfireSchedulerController;
    private ActiveSessionInfo ActiveSessionInfo => Model.ActiveSessionInfo;

    public DataGridCollectionView ScheduledJobsView { get; }
    /// <summary>
    /// Every value of the ParameterType enum, exposed as a plain Array.
    /// </summary>
    public Array ParameterTypes { get; } = Enum.GetValues(typeof(ParameterType));

    /// <summary>
    /// Don't re-assign this - behaviors hold direct list references
    /// </summary>
    public ObservableCollection<ParameterInfo> ActiveStepBasicParameters { get; } = [];

    /// <summary>
    /// Don't re-assign this - behaviors hold direct list references
    /// </summary>
    public ObservableCollection<ParameterInfo> ActiveStepAdvancedParameters { get; } = [];

    /// <summary>
    /// Pairs each subscribed ParameterInfo with the exact delegate added to it, because a lambda
    /// can only be unsubscribed with the same delegate instance.
    /// </summary>
    private readonly List<(ParameterInfo Parameter, System.ComponentModel.PropertyChangedEventHandler Handler)>
      _optionParamHandlers = [];

    private void RebuildActiveStepParameters()
    {
      // Detach the previous rebuild's handlers first; otherwise every rebuild would stack another
      // subscription and old parameters would keep reacting to edits.
      foreach ((ParameterInfo param, System.ComponentModel.PropertyChangedEventHandler handler) in _optionParamHandlers)
        param.PropertyChanged -= handler;
      _optionParamHandlers.Clear();

      ActiveStepBasicParameters.Clear();
      ActiveStepAdvancedParameters.Clear();

      StepSettings step = Model.Settings?.ActiveStepSettings;
      // With no active step, both lists stay empty and no handlers are attached.
      if (step == null) return;

      // Runs before the loop below reads IsHidden and IsBasic on the step's parameters.
      ModelController.SyncActiveStepParameterMetadata();

      // Visible parameters are sorted by ParameterDisplayOrder, then split by IsBasic, so any
      // non-basic parameter lands in the advanced list.
      foreach (ParameterInfo info in step.Parameters.OrderBy(it => it, ParameterDisplayOrder.Instance))
      {
        if (info.IsHidden) continue;
        (info.IsBasic ? ActiveStepBasicParameters : ActiveStepAdvancedParameters).Add(info);
      }

      // Re-read the source columns whenever the "Header row" flag changes.
      ParameterInfo headerRow = step.GetParameterInfo(BaseImportActionParameterNames.HeaderRow);
      if (headerRow != null)
      {
        System.ComponentModel.PropertyChangedEventHandler headerRowHandler = (_, e) =>
        {
          // Only a change to the value itself triggers the reload; other property notifications
          // are ignored.
          if (e.PropertyName != nameof(ParameterInfo.ParameterValue)) return;
          // The reload is posted to the UI dispatcher instead of running inside the
          // property-change notification.
          Dispatcher.UIThread.Post(async () =>
          {
            await WithFileBusyAsync(ActiveInputFile(), () =>
            {
              // The cached source table is dropped before the columns are re-read under the new
              // header-row setting.
              Model.InputSourceDataTable = null;
              RefreshSourceColumns();
              // The preview grid is refreshed only when the input file exists.
              if (File.Exists(ActiveInputFile())) RefreshPreviewGrid();
              UpdateHeaderRowNote(HeaderRowChange.None);
            });
          });
        };
        headerRow.PropertyChanged += headerRowHandler;
        _optionParamHandlers.Add((headerRow, headerRowHandler));
      }

      // Option parameters are appended after the step's own advanced parameters, and each one
      // pushes its value back through WriteBack whenever ParameterValue changes.
      foreach (OptionParameterAdapter.OptionParam option in OptionParameterAdapter.Build(Model))
      {
        OptionParameterAdapter.OptionParam op = option; // capture
        System.ComponentModel.PropertyChangedEventHandler handler = (_, e) =>
        {
          if (e.PropertyName == nameof(ParameterInfo.ParameterValue))
            op.WriteBack();
        };
        op.Parameter.PropertyChanged += handler;
        _optionParamHandlers.Add((op.Parameter, handler));
        ActiveStepAdvancedParameters.Add(op.Parameter);
      }

      // Separators are marked only after both lists are complete, including the appended option
      // parameters.
      ParameterInfo.MarkSeparator(ActiveStepBasicParameters);
      ParameterInfo.MarkSeparator(ActiveStepAdvancedParameters);
    }

    /// <summary>
    /// Expression-bodied, so each read builds a new FilePickerFileType.
    /// </summary>
    private static FilePickerFileType SsdFileType => new(Resources.FileTypeSsd)
    {
      Patterns = ["*.ssd"]
    };

    private static FilePickerFileType DataFileType => new(Resources.FileTypeDataFiles)
    {
      Patterns = ["*.csv", "*.txt", "*.xls", "*.xlsx", "*.xml"]
    };

    public MainWindow()
    {
      // A getter-only property, so it must be assigned in the constructor; the filter decides per
      // job whether it shows in the grid.
      ScheduledJobsView = new DataGridCollectionView(Model.ScheduledJobs) { Filter = ScheduleJobMatchesFilters };

      InitializeComponent();
      // Bindings resolve against the model, not against the window.
      DataContext = Model;
      SetInputSourceComboItems();
      RebuildActionTypes();
      InitializeLanguageSelector();

      string version = System.Reflection.Assembly.GetEntryAssembly()
          ?.GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>()?.InformationalVersion;
      // Keeps only the text before '+', e.g. "2.3.1+abc" becomes "2.3.1"; the version is left off
      // the title when blank or "1.0.0".
      version = version?.Split('+')[0];
      if (!string.IsNullOrWhiteSpace(version) && version != "1.0.0") Title += " " + version;
      string commit = SyncToolVersion.Commit;
      if (commit != null) Title += $" ({commit})";
      if (WindowsHelperAssembly.IsAvailable) Title += " (Windows)";
      Closing += MainWindow_OnClosing;
      // Tunnel routing with handledEventsToo lets a press anywhere on the log tabs reach the
      // expand handler.
      LogTabs.AddHandler(PointerPressedEvent, LogTabs_OnPointerPressed, RoutingStrategies.Tunnel, true);
      // tunnel + handledEventsToo: grid rows/cells would otherwise mark the press as handled before the bubble reaches us
      PreviewGrid.AddHandler(PointerPressedEvent, DataGrid_OnPointerPressed, RoutingStrategies.Tunnel, true);
      ResultGrid.AddHandler(PointerPressedEvent, DataGrid_OnPointerPressed, RoutingStrategies.Tunnel, true);
      ConfiguredPreviewGrid.AddHandler(PointerPressedEvent, DataGrid_OnPointerPressed, RoutingStrategies.Tunnel, true);

      // The same hover scroll bar behavior is attached to six grids.
      DataGridHoverScrollBars.Attach(PreviewGrid);
      DataGridHoverScrollBars.Attach(MappingGrid);
      DataGridHoverScrollBars.Attach(StepParamsGrid);
      DataGridHoverScrollBars.Attach(ResultGrid);
      DataGridHoverScrollBars.Attach(ScheduledJobsGrid);
      DataGridHoverScrollBars.Attach(ConfiguredPreviewGrid);
      Model.PropertyChanged += Model_OnPropertyChanged;
      // Each change to the action source posts one OnActionsPopulated call at Background priority,
      // so it runs after higher-priority pending work.
      Model.ImportActionsDataSource.CollectionChanged += (_, _) =>
          Dispatcher.UIThread.Post(OnActionsPopulated, DispatcherPriority.Background);
    }

    private bool _actionComboUserPicking;
    private const int ColumnExpressionColumnIndex = 9;
    private const int FieldHelpColumnIndex = 15;
    private const int OnlyUpdateIfMainSupplierColumnIndex = 3;
    private bool _showAdvancedMapping;
    private bool _gridComboEditing;

    private const double ConfiguredPreviewHeight = 260;
    private bool _configuredPreviewExpanded;

    private const int ExpressionCheckDelayMs = 500;
    private DispatcherTimer _expressionCheckTimer;
    private TextBox _expressionCheckBox;

    private Settings _comboSettings;
    private StepSettings _comboStep;

    private const double CollapsedLogHeight = 36;
    private const double ExpandedLogHeight = 220;

    private void InitializeLanguageSelector()
    {
      LanguageCombo.ItemsSource = LanguageOptions;
      // Picks the option whose culture name matches the current culture, falling back to the first
      // option.
      LanguageCombo.SelectedItem = Array.Find(LanguageOptions, o => o.CultureName == Localizer.Instance.Culture.Name)
                                   ?? LanguageOptions[0];
    }

    private void SetLogExpanded(bool expanded)
    {
      double available = Bounds.Height;
      // One third of the window height, clamped to 36–220; e.g. 450 gives 150, 900 gives 220, 90
      // gives 36. Before layout, when the height is 0, it uses 220.
      double expandedHeight = available > 0 ? Math.Min(ExpandedLogHeight, Math.Max(CollapsedLogHeight, available / 3)) : ExpandedLogHeight;
      LogTabs.Height = expanded ? expandedHeight : CollapsedLogHeight;
      LogExpandToggle.Content = expanded ? "▾" : "▴";
    }

    /// <summary>
    /// Set by a right-click on a log entry and read by the copy menu item.
    /// </summary>
    private string _contextMenuLogText;
    private string _appliedValueSetName;
    private bool _resultChangedOnly;

    private StepSettings _resultStep;
    private bool _runningSteps;
    private string _contextMenuCellText;
    private object _contextMenuRowItem;
    private DataGrid _contextMenuGrid;
    private bool _closeConfirmed;
    private bool _closeDialogOpen;

    private void LogEntry_OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
      if (sender is not Control { DataContext: string text })
      {
        return;
      }
      // Only right-clicks record the text, so a left-click leaves the last recorded text in place.
      if (e.GetCurrentPoint((Visual)sender).Properties.IsRightButtonPressed)
      {
        _contextMenuLogText = text;
      }
    }

    private async void CopyLogEntry_OnClick(object sender, RoutedEventArgs e)
    {
      // Nothing is copied before any log entry has been right-clicked.
      if (_contextMenuLogText == null)
      {
        return;
      }
      var clipboard = Clipboard;
      // The window's Clipboard can be null, and the copy is skipped then.
      if (clipboard != null)
      {
        await clipboard.SetTextAsync(_contextMenuLogText);
      }
    }

    private async void LogEntryMore_OnClick(object sender, RoutedEventArgs e)
    {
      // Uses the clicked entry's own text rather than the text recorded by the last right-click.
      if (sender is not Control { DataContext: string text })
      {
        return;
      }
      await ShowLogEntryDialog(text);
    }

    private async Task ShowLogEntryDialog(string text)
    {
      var dialog = new LogEntryDialog { Text = text };
      await dialog.ShowDialog(this);
    }

    private DateTime _lastResultRefresh = DateTime.MinValue;
    private void LogExpandToggle_OnClick(object sender, RoutedEventArgs e)
    {
      // At or below the collapsed height it expands; otherwise it collapses.
      SetLogExpanded(LogTabs.Height <= CollapsedLogHeight);
    }

    private void LogTabs_OnPointerPressed(object sender, PointerPressedEventArgs e)
    {
      // A press only ever expands the log; it never collapses an expanded log.
      if (LogTabs.Height <= CollapsedLogHeight)
      {
        SetLogExpanded(true);
      }
    }

    private async void EditRegExReplace_OnClick(object sender, RoutedEventArgs e)
    {
      Control source = sender as Control;
      object item = source?.DataContext;

      if (item is not ParameterInfo param)
        return;

      var dialog = new RegExReplaceEditorDialog(param.AdditionalData);

      bool ok = await dialog.ShowDialog<bool>(this);

      // Any result other than true leaves the parameter's AdditionalData unchanged.
      if (ok)
      {
        param.AdditionalData = dialog.ResultAdditionalData;
      }
    }

    private void MergeNewActionParametersIntoActiveStep()
    {
      if (Model.SelectedAction == null)
        return; // action list not yet populated (startup); it gets merged on the first real selection
      ModelController.BuildParametersSource();
    }

    private async void StepsList_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // IndexOf returns -1 when the active step is not in the list, and ActiveStepNo then keeps
      // its old value.
      if (Model.Settings.StepSettings.IndexOf(Model.Settings.ActiveStepSettings) is var index && index >= 0)
      {
        Model.Settings.ActiveStepNo = index;
      }

      FieldLabels.ActiveActionName = Model.Settings.ActiveStepSettings?.ActionName;
      RefreshActionList();

      ModelController.BuildDestinationSourceMapping();
      MergeNewActionParametersIntoActiveStep();
      RebuildActiveStepParameters();
      EnsureParametersTabForNoInputSourceAction();
      // Errors while re-reading source columns are reported through AddError instead of escaping
      // this async void handler.
      try
      {
        await WithFileBusyAsync(ActiveInputFile(), () =>
        {
          RefreshSourceColumns();
          UpdateHeaderRowNote(HeaderRowChange.None);
        });
      }
      catch (Exception ex)
      {
        ModelController.AddError(ex.Message);
      }

      // UI notifications are raised only after all the rebuilds above, and the stale result grid
      // is cleared last.
      ModelController.RaiseUiPropertyChangedEvents();
      ClearStaleResultGrid();
    }

    private void RefreshSourceColumns()
    {
      StepSettings step = Model.Settings?.ActiveStepSettings;
      // Returns early when there is no step, the action name is blank or the action is unknown.
      if (step == null || string.IsNullOrWhiteSpace(step.ActionName) || Model.GetAction(step.ActionName) == null)
      {
        return;
      }
      // Steps that are not native-file steps have no source columns to re-read.
      if (!step.IsNativeFile)
        return;
      try
      {
        ModelController.BuildRawInputSource(false);
      }
      catch { /* Preview is best effort here */ }
      RefreshMappingSourceSelections();
    }

    private int _busyCount;
    private const long FileBusyThresholdBytes = 1_000_000;
    private int _fileBusyCount;
  }
}
