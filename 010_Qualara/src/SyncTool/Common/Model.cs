/*
 * Holds the state of one sync run and exposes it to bound views: the counters, the messages, the
 * settings and the selected action. Counters change only through Interlocked increment, add and
 * reset methods. Each of these raises change notifications, and most also call CalculateProgress,
 * which derives ProgressPct and EstimatedCompletionAt from a queue of pace samples. Errors,
 * warnings and info messages go through AddError, AddWarning and Info. These add a correlation
 * prefix from LogPrefix, show the newest entries as status text and write to Logger. The
 * PerformAction overloads are Hangfire job entry points that go through RunJob, which stamps run
 * ids, links cancellation and wraps failures. Assigning InputSourceDataTable clears the per-run
 * counts and messages, and ToString builds a guarded diagnostic dump.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Logging.NLog;
using Hangfire;
using Hangfire.Storage;
using NLog;

namespace Qualara.SyncTool.Common
{
    public class Model : NotificationProcess
    {
        public const int CompareFileRetentionPeriodMonths = 3;
        /// <summary>
        /// Static, so one value is shared by every Model in the process; this class only reads it,
        /// in ToString.
        /// </summary>
        public static int ExecutionCounter;
        public delegate string FileResolver(string caption, string extension);

        public delegate string TabResolver(List<string> tabs);
        /// <summary>
        /// Static and shared across instances; ToString treats null as an empty list.
        /// </summary>
        public static List<RecurringJobDto> RecurringJobs;

        private bool _allowSchedule;
        private bool _allowSetup;
        private int _changedCount;
        private int _committedCount;
        private string _compareFileName;
        private string _detailFileName;
        private int _errorCount;
        /// <summary>
        /// Null means no estimate is published; EstimatedCompletionAtFormatted then returns an
        /// empty string.
        /// </summary>
        private DateTime? _estimatedCompletionAt;
        private DataTable _inputSourceDataTable;
        private string _loginError;
        private int _newCount;
        private string _settingFile;
        /// <summary>
        /// Anchor time of the current run; default means not yet set. CalculateProgress sets it
        /// whenever the done count is zero, and the InputSourceDataTable setter resets it.
        /// </summary>
        private DateTime _startProcessing;
        /// <summary>
        /// Time of the last pace estimate; CalculateProgress skips re-estimating until
        /// EstimateEvery has passed since it.
        /// </summary>
        private DateTime _estimatedAt;
        private string _summaryFileName;
        private int _totalCount;
        private int _skippedCount;
        private int _unchangedCount;
        private int _warningCount;
        public FileResolver OnFileResolver;
        public bool ForceCompareOnly;
        public TabResolver OnTabResolver;
        private int _parallelCalls;
        public const int CustomerMaxParallelCalls = 2;
        private const int MaxInformationLength = 300; // chars; longer gets "…"
        private bool _isAdministrator;
        /// <summary>
        /// Info removes the oldest entries before adding, so Infos never holds more than this many
        /// lines.
        /// </summary>
        private const int MaxInfoEntries = 100;

        /// <summary>
        /// Supplies TargetPlatform, Tenant and Token to IsReadyForApiCall and GetEndpointInfo, and
        /// the tenant to LogPrefix.
        /// </summary>
        public ActiveSessionInfo ActiveSessionInfo { get; private set; }

        // Per-run correlation identifiers stamped onto every log line.
        public string OpId { get; set; }
        public string JobId { get; set; }
        /// <summary>
        /// Set by RunJob to "schedule &lt;recurring id&gt;", "manual" or "command line".
        /// </summary>
        public string StartedBy { get; set; }

        public readonly Qualara.Core.Contract.Logging.ILog Logger = new NlogLogger();

        /// <summary>
        /// Keyed by action name; GetAction and SelectedAction resolve the active step's ActionName
        /// here with the dictionary's default case-sensitive string comparison.
        /// </summary>
        public readonly Dictionary<string, BaseAction> Actions = new Dictionary<string, BaseAction>();

        private string _error = "";
        private string _warning = "";
        private string _information = "";
        private Settings _settings = new Settings();
        /// <summary>
        /// Time-ordered samples of (time, done count). CalculateProgress measures the pace between
        /// the oldest sample still in the window and the current count.
        /// </summary>
        private readonly Queue<(DateTime Time, int Done)> _paceSamples = new Queue<(DateTime Time, int Done)>();

        /// <summary>
        /// AddError appends here, and Error shows the newest ten entries; the InputSourceDataTable
        /// setter and ClearErrorsAndWarnings empty it.
        /// </summary>
        public readonly SyncMessageList Errors = new SyncMessageList();
        public ObservableCollection<string> Infos { get; } = new ObservableCollection<string>();
        /// <summary>
        /// Switches which counters UnchangedAndCommittedCount treats as done: compare counts while
        /// true, commit results while false.
        /// </summary>
        public bool OnlyCompare = true;

        public Dictionary<string, DestinationSourceMapping> SupportedColumns = new Dictionary<string, DestinationSourceMapping>();
        /// <summary>
        /// RunJob replaces this with a linked source. CancellationToken reads the field on each
        /// access, so a token obtained before the replacement belongs to the old source.
        /// </summary>
        public CancellationTokenSource TokenSource = new CancellationTokenSource();
        public readonly SyncMessageList Warnings = new SyncMessageList();

        public ObservableCollection<JobScheduleInfo> ScheduledJobs { get; set; } = new ObservableCollection<JobScheduleInfo>();
        public bool ValueSetIsFirst { get; set; } = true;
        public bool ValueSetIsLast { get; set; } = true;
        public int MaxParallelCallsCap { get; set; } = 2;

        public Dictionary<string, int> ColumnNameToIndexDictionary { get; } = new Dictionary<string, int>();
        public ObservableCollection<BaseAction> ImportActionsDataSource { get; } = new ObservableCollection<BaseAction>();
        public ObservableCollection<ColumnInfo> DestinationColumnSource { get; set; } = new ObservableCollection<ColumnInfo>();
        public List<string> SourceColumns { get; set; } = new List<string>();
        public ObservableCollection<ColumnInfo> SourceColumnSource { get; set; } = new ObservableCollection<ColumnInfo>();

        public Dictionary<string, int> IdentifierToRowIndexDictionary { get; set; } = new Dictionary<string, int>();
        /// <summary>
        /// A single key set shared by AddErrorOnce and AddWarningOnce, so a key used for a warning
        /// also suppresses an error with the same key. Access is guarded by locking the set itself.
        /// </summary>
        private readonly HashSet<string> _oncePerRunErrorKeys = new HashSet<string>(StringComparer.Ordinal);

        public Model()
        {
            ActiveSessionInfo = new ActiveSessionInfo(this);
        }

        public static bool SettingFileHasCredentials { get; set; }
        /// <summary>
        /// Each reset calls CalculateProgress, so once the counts that feed
        /// UnchangedAndCommittedCount reach zero, the pace anchor restarts at the current time.
        /// TotalCount is reset last.
        /// </summary>
        public void ResetRunCounts()
        {
            ResetSkippedCount();
            ResetNewCount();
            ResetChangeCount();
            ResetUnchangedCount();
            ResetCommittedCount();
            ResetWarningCount();
            ResetErrorCount();
            ResetTotalCount();
        }

        /// <summary>
        /// True only when all three session values are non-empty; a single null or empty value
        /// makes it false.
        /// </summary>
        public bool IsReadyForApiCall()
        {
            return
                !(string.IsNullOrEmpty(ActiveSessionInfo.TargetPlatform) ||
                  string.IsNullOrEmpty(ActiveSessionInfo.Tenant) ||
                  string.IsNullOrEmpty(ActiveSessionInfo.Token));
        }

        /// <summary>
        /// Unlike the EndpointInfo entry in ToString, this string includes the session token.
        /// </summary>
        public string GetEndpointInfo()
        {
            return $"TargetPlatform: {ActiveSessionInfo.TargetPlatform} Tenant: {ActiveSessionInfo.Tenant} Token: {ActiveSessionInfo.Token}";
        }

        /// <summary>
        /// Reads TokenSource on every access, so after RunJob swaps the source, new reads return
        /// the linked token.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get { return TokenSource.Token; }
        }

        public Settings Settings
        {
            get
            {
                return _settings;
            }
            set
            {
                _settings = value;
                RaisePropertyChanged(nameof(Settings));
            }
        }

        public string BatchCommand
        {
            // Builds a quoted executable path from the process's current working directory at the
            // time of the read, followed by the ExecuteModel verb and a quoted --ssdFile argument.
            get { return "\"" + Directory.GetCurrentDirectory() + @"\Qualara.SyncTool.App.exe" + "\" ExecuteModel --ssdFile=\"" + SettingFile + "\""; }
        }

        /// <summary>
        /// Path to the .ssd file this Model was loaded from.
        /// </summary>
        public string SettingFile
        {
            get
            {
                return _settingFile;
            }
            set
            {
                _settingFile = value;
                RaisePropertyChanged(nameof(SettingFile));
            }
        }


        public bool? SchedulerInitialized { get; set; }

        /// <summary>
        /// The private setter is a plain write, used only by the InputSourceDataTable reset;
        /// concurrent updates go through the Interlocked methods below.
        /// </summary>
        public int SkippedCount
        {
            get
            {
                return _skippedCount;
            }

            private set
            {
                _skippedCount = value;
                RaisePropertyChanged(nameof(SkippedCount));
                CalculateProgress();
            }
        }

        public int IncrementSkippedCount()
        {
            // Interlocked.Increment returns the new value, so parallel callers each receive a
            // distinct count.
            var returnValue = Interlocked.Increment(ref _skippedCount);
            RaisePropertyChanged(nameof(SkippedCount));
            CalculateProgress();
            return returnValue;
        }

        public void ResetSkippedCount()
        {
            Interlocked.Exchange(ref _skippedCount, 0);
            RaisePropertyChanged(nameof(SkippedCount));
            CalculateProgress();
        }

        /// <summary>
        /// The private setter neither recalculates progress nor is called in the shown code;
        /// AddTotalCount and ResetTotalCount do recalculate.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return _totalCount;
            }

            private set
            {
                _totalCount = value;
                RaisePropertyChanged(nameof(TotalCount));
            }
        }

        public int IncrementTotalCount()
        {
            return AddTotalCount(1);
        }

        /// <summary>
        /// The total may grow during a run, and each addition recalculates progress. For example,
        /// with 50 done, raising the total from 100 to 200 drops ProgressPct from 50 to 25.
        /// </summary>
        public int AddTotalCount(int countToBeAdded)
        {
            var returnValue = Interlocked.Add(ref _totalCount, countToBeAdded);
            RaisePropertyChanged(nameof(TotalCount));
            CalculateProgress();
            return returnValue;
        }

        public string AssistantStepRunning { get; set; }
        public string AssistantStepPhase { get; set; }
        public string AssistantLookup { get; set; }

        public void ResetTotalCount()
        {
            Interlocked.Exchange(ref _totalCount, 0);
            RaisePropertyChanged(nameof(TotalCount));
            CalculateProgress();
        }

        public int NewCount
        {
            get
            {
                return _newCount;
            }

            private set
            {
                _newCount = value;
                RaisePropertyChanged(nameof(NewCount));
                CalculateProgress();
            }
        }

        public int IncrementNewCount()
        {
            var returnValue = Interlocked.Increment(ref _newCount);
            RaisePropertyChanged(nameof(NewCount));
            CalculateProgress();
            return returnValue;
        }

        public void ResetNewCount()
        {
            Interlocked.Exchange(ref _newCount, 0);
            RaisePropertyChanged(nameof(NewCount));
            CalculateProgress();
        }

        public int ChangedCount
        {
            get
            {
                return _changedCount;
            }

            private set
            {
                _changedCount = value;
                RaisePropertyChanged(nameof(ChangedCount));
                CalculateProgress();
            }
        }

        public int IncrementChangeCount()
        {
            var returnValue = Interlocked.Increment(ref _changedCount);
            RaisePropertyChanged(nameof(ChangedCount));
            CalculateProgress();
            return returnValue;
        }

        public void ResetChangeCount()
        {
            Interlocked.Exchange(ref _changedCount, 0);
            RaisePropertyChanged(nameof(ChangedCount));
            CalculateProgress();
        }

        public int UnchangedCount
        {
            get
            {
                return _unchangedCount;
            }

            private set
            {
                _unchangedCount = value;
                RaisePropertyChanged(nameof(UnchangedCount));
                CalculateProgress();
            }
        }

        /// <summary>
        /// Batch form of IncrementUnchangedCount; it does not return the new value.
        /// </summary>
        public void AddUnchangedCount(int count)
        {
            Interlocked.Add(ref _unchangedCount, count);
            RaisePropertyChanged(nameof(UnchangedCount));
            CalculateProgress();
        }

        public int IncrementUnchangedCount()
        {
            var returnValue = Interlocked.Increment(ref _unchangedCount);
            RaisePropertyChanged(nameof(UnchangedCount));
            CalculateProgress();
            return returnValue;
        }

        public void ResetUnchangedCount()
        {
            Interlocked.Exchange(ref _unchangedCount, 0);
            RaisePropertyChanged(nameof(UnchangedCount));
            CalculateProgress();
        }

        /// <summary>
        /// Warnings are not part of UnchangedAndCommittedCount, so AddWarningCount skips
        /// CalculateProgress; the reset still calls it.
        /// </summary>
        public int WarningCount
        {
            get
            {
                return _warningCount;
            }

            private set
            {
                _warningCount = value;
                RaisePropertyChanged(nameof(WarningCount));
            }
        }

        public int IncrementWarningCount()
        {
            return AddWarningCount(1);
        }

        public int AddWarningCount(int countToBeAdded)
        {
            var returnValue = Interlocked.Add(ref _warningCount, countToBeAdded);
            RaisePropertyChanged(nameof(WarningCount));
            return returnValue;
        }

        public void ResetWarningCount()
        {
            Interlocked.Exchange(ref _warningCount, 0);
            RaisePropertyChanged(nameof(WarningCount));
            CalculateProgress();
        }

        public int ErrorCount
        {
            get
            {
                return _errorCount;
            }

            // Also notifies UnchangedAndCommittedCount, because errors count as done while
            // OnlyCompare is false.
            private set
            {
                _errorCount = value;
                RaisePropertyChanged(nameof(ErrorCount));
                RaisePropertyChanged(nameof(UnchangedAndCommittedCount));
            }
        }

        public int IncrementErrorCount()
        {
            var returnValue = Interlocked.Increment(ref _errorCount);
            RaisePropertyChanged(nameof(ErrorCount));
            CalculateProgress();
            return returnValue;
        }

        public void ResetErrorCount()
        {
            Interlocked.Exchange(ref _errorCount, 0);
            RaisePropertyChanged(nameof(ErrorCount));
            CalculateProgress();
        }

        public int CommittedCount
        {
            get
            {
                return _committedCount;
            }

            private set
            {
                _committedCount = value;
                RaisePropertyChanged(nameof(CommittedCount));
                CalculateProgress();
            }
        }

        public int IncrementCommittedCount()
        {
            var returnValue = Interlocked.Increment(ref _committedCount);
            RaisePropertyChanged(nameof(CommittedCount));
            CalculateProgress();
            return returnValue;
        }

        public void ResetCommittedCount()
        {
            Interlocked.Exchange(ref _committedCount, 0);
            RaisePropertyChanged(nameof(CommittedCount));
            CalculateProgress();
        }

        /// <summary>
        /// Skipped rows and commit results are not included.
        /// </summary>
        public int ComparedCount
        {
            get { return ChangedCount + UnchangedCount + NewCount; }
        }

        /// <summary>
        /// Done count for progress. With OnlyCompare true, Skipped 2, New 3, Changed 4 and
        /// Unchanged 10 give 19. With OnlyCompare false, Skipped 2, Unchanged 10, Committed 5 and
        /// Error 1 give 18, and New and Changed are ignored.
        /// </summary>
        public int UnchangedAndCommittedCount
        {
            get
            {
                return SkippedCount + (OnlyCompare
                    ? NewCount + ChangedCount + UnchangedCount
                    : UnchangedCount + CommittedCount + ErrorCount);
            }
        }

        /// <summary>
        /// Written by both CalculateProgress and SetStepProgressPct; whichever runs last determines
        /// the shown value.
        /// </summary>
        public int ProgressPct { get; private set; }

        public int ParallelCalls
        {
            get
            {
                return _parallelCalls;
            }
            set
            {
                _parallelCalls = value;
                RaisePropertyChanged(nameof(ParallelCalls));
            }
        }

        public RunGuard RunGuard { get; set; }

        public string StopReason { get; private set; }

        /// <summary>
        /// Only the first reason is kept until ClearStopReason runs. Every call cancels the
        /// TokenSource that is current at that moment.
        /// </summary>
        public void StopRun(string reason)
        {
            if (StopReason == null)
            {
                StopReason = reason;
            }

            TokenSource.Cancel();
        }

        /// <summary>
        /// Leaves TokenSource as it is; a source that was already cancelled stays cancelled.
        /// </summary>
        public void ClearStopReason()
        {
            StopReason = null;
        }

        public DateTime? EstimatedCompletionAt
        {
            get
            {
                return _estimatedCompletionAt;
            }
            private set
            {
                _estimatedCompletionAt = value;
                RaisePropertyChanged(nameof(EstimatedCompletionAt));
                RaisePropertyChanged(nameof(EstimatedCompletionAtFormatted));
            }
        }

        public string EstimatedCompletionAtFormatted
        {
            get
            {
                if (!_estimatedCompletionAt.HasValue)
                {
                    return "";
                }

                // Local time with a two-digit year and 24-hour clock.
                return _estimatedCompletionAt.Value.ToString("dd-MM-yy HH:mm");
            }
        }

        public BaseAction SelectedAction
        {
            get
            {
                // The getter yields null when there is no active step, no name or no registered
                // action with that name, because the default pair's Value is null.
                var actionName = Settings.ActiveStepSettings?.ActionName;
                if (actionName != null)
                {
                    return Actions.SingleOrDefault(ia => ia.Key == actionName).Value;
                }

                return null;
            }
            set
            {
                // Ignored when there is no active step; a null value clears the step's action
                // name. No change notification is raised here.
                var stepSettings = Settings.ActiveStepSettings;
                if (stepSettings != null)
                {
                    stepSettings.ActionName = value?.ActionName;
                }
            }
        }

        public string Information
        {
            get
            {
                return _information;
            }
            set
            {
                // Whitespace is collapsed and the text truncated before storing; the stored value
                // gets a short local-time prefix, for example "14:05: text".
                var statusLine = ToStatusLine(value);
                if (Equals(statusLine, _information))
                {
                    return;
                }

                _information = DateTime.Now.ToShortTimeString() + ": " + statusLine;
                RaisePropertyChanged(nameof(Information));
            }
        }

        /// <summary>
        /// Collapses every whitespace run, including line breaks, to one space and trims. A
        /// 350-character result is cut to its first 300 characters plus "…", which gives 301. Null
        /// or blank input becomes empty.
        /// </summary>
        private static string ToStatusLine(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return string.Empty;
            }

            var singleLine = InformationWhitespace.Replace(value, " ").Trim();
            if (singleLine.Length <= MaxInformationLength)
            {
                return singleLine;
            }

            return singleLine.Substring(0, MaxInformationLength) + "…";
        }

        public string Error
        {
            get
            {
                return _error;
            }
            // Fed only by AddError and ClearErrorsAndWarnings. ErrorCaption becomes Resource.Error
            // when there is text and empty otherwise.
            private set
            {
                if (value == _error)
                {
                    return;
                }

                _error = value;
                RaisePropertyChanged(nameof(Error));
                RaisePropertyChanged(nameof(ErrorCaption));
                ErrorCaption = string.IsNullOrEmpty(Error) ? "" : Resource.Error;
            }
        }

        public string Warning
        {
            get
            {
                return _warning;
            }
            private set
            {
                if (value == _warning)
                {
                    return;
                }

                _warning = value;
                RaisePropertyChanged(nameof(Warning));
                RaisePropertyChanged(nameof(WarningCaption));
                WarningCaption = string.IsNullOrEmpty(Warning) ? "" : Resource.Warning;
            }
        }

        public string LoginError
        {
            get
            {
                return _loginError;
            }
            set
            {
                if (value == _loginError)
                {
                    return;
                }

                _loginError = value;
                // Every new value is also echoed to the console.
                Console.WriteLine(_loginError);
                RaisePropertyChanged(nameof(LoginError));
            }
        }

        public string TableName
        {
            get
            {
                return Settings.ActiveStepSettings?.TableName;
            }
            set
            {
                // Writes through to the active step; with no active step the value is dropped.
                var stepSettings = Settings.ActiveStepSettings;
                if (stepSettings == null || value == stepSettings.TableName)
                {
                    return;
                }

                stepSettings.TableName = value;
                RaisePropertyChanged(nameof(TableName));
            }
        }

        public string ErrorCaption { get; set; }

        public string WarningCaption { get; set; }

        public bool SupportImportOrExport
        {
            get { return SupportExport || SupportImport; }
        }

        public bool SupportImportOrExportOrSqlInput
        {
            get { return SupportExport || SupportImport || SupportSqlInput; }
        }

        /// <summary>
        /// This flag and the Support* flags around it read the selected action on every access and
        /// are false when no action is selected.
        /// </summary>
        public bool SupportCompare
        {
            get { return GetSelectedAction()?.SupportCompare ?? false; }
        }

        public bool SupportImport
        {
            get { return GetSelectedAction()?.SupportImport ?? false; }
        }

        public bool SupportExecute
        {
            get { return GetSelectedAction()?.SupportExecute ?? false; }
        }

        public bool SupportSqlInput
        {
            get { return GetSelectedAction()?.SupportSqlInput ?? false; }
        }

        public bool SupportsInputSource
        {
            get { return SupportImport || SupportSqlInput; }
        }

        public bool SupportExport
        {
            get { return GetSelectedAction()?.SupportExport ?? false; }
        }

        public bool ShowResultGrid
        {
            get { return SupportImport || SupportExport; }
        }

        public string JobResultSummary
        {
            get { return GetSelectedAction()?.JobResult ?? string.Empty; }
        }

        public bool SupportFtp
        {
            get { return GetSelectedAction()?.SupportFtp ?? false; }
        }

        public bool SupportEmail
        {
            get
            {
                return GetSelectedAction()?.SupportEmail ?? false;
            }
            set
            {
                // Writes through to the selected action when there is one; the notification is
                // raised either way.
                var action = GetSelectedAction();
                if (action != null)
                {
                    action.SupportEmail = value;
                }

                RaisePropertyChanged(nameof(SupportEmail));
            }
        }

        public bool IsTestMode
        {
            get
            {
                // Stored as a step parameter rather than a field.
                return Settings.GetActiveStepBooleanParameterValue("IsTestMode", false);
            }
            set
            {
                // Looks the parameter up by exact name. SingleOrDefault throws if two parameters
                // share the name. When none exists the value is dropped, though the notification
                // is still raised.
                var parameter = Settings.GetParametersReadOnlySnapshotList()
                    .SingleOrDefault(par => par.ParameterName == "IsTestMode");
                if (parameter != null)
                {
                    parameter.ParameterValue = value ? "true" : "false";
                }

                RaisePropertyChanged(nameof(IsTestMode));
            }
        }

        public bool SupportUpload
        {
            get
            {
                // True when the action supports email; otherwise it follows SharePoint support.
                if (!(GetSelectedAction()?.SupportEmail ?? false))
                {
                    return GetSelectedAction()?.SupportSharePoint ?? false;
                }

                return true;
            }
        }

        public bool SupportSharePoint
        {
            get { return GetSelectedAction()?.SupportSharePoint ?? false; }
        }

        public DataTable InputSourceDataTable
        {
            get
            {
                return _inputSourceDataTable;
            }
            set
            {
                // Assigning a table starts a new run. Counters, estimate, parallel calls, message
                // lists and once-per-run keys are cleared before the table is stored. TotalCount
                // is left unchanged.
                NewCount = 0;
                CommittedCount = 0;
                UnchangedCount = 0;
                ChangedCount = 0;
                SkippedCount = 0;
                ErrorCount = 0;
                WarningCount = 0;
                EstimatedCompletionAt = null;
                // The counter writes above run CalculateProgress, which can seed pace samples;
                // clearing them and the start time here leaves the next progress update to
                // re-anchor the estimate.
                _paceSamples.Clear();
                _startProcessing = default;
                ParallelCalls = 0;
                Warnings.Clear();
                Errors.Clear();
                ClearOncePerRunErrorKeys();
                UiBridge.OnUI(() => Infos.Clear(), false);
                _inputSourceDataTable = value;
            }
        }

        public bool MoreThanOneStep
        {
            // MoreThanOneStep and SupportMoreThanOneStep compute the same test.
            get { return Settings.StepSettings.Count > 1; }
        }

        public bool SupportMoreThanOneStep
        {
            get { return Settings.StepSettings.Count > 1; }
        }

        public bool SupportMoreThanOneStepCompare
        {
            get { return Settings.StepSettings.Count > 1 && SupportCompare; }
        }

        public DataTable RawInputSource { get; set; }

        public bool IsReadyAndCompareFileExists
        {
            // Checks only that a name is set and that the action supports import; the file on disk
            // is not examined.
            get { return !string.IsNullOrWhiteSpace(CompareFileName) && SupportImport; }
        }

        public string CurrentInputFileName { get; set; }

        public string CompareFileName
        {
            get
            {
                return _compareFileName;
            }
            set
            {
                _compareFileName = value;
                // The three file-name setters all re-notify IsReadyAndCompareFileExists.
                RaisePropertyChanged(nameof(CompareFileName));
                RaisePropertyChanged(nameof(IsReadyAndCompareFileExists));
            }
        }

        public string SummaryFileName
        {
            get
            {
                return _summaryFileName;
            }
            set
            {
                _summaryFileName = value;
                RaisePropertyChanged(nameof(SummaryFileName));
                RaisePropertyChanged(nameof(IsReadyAndCompareFileExists));
            }
        }

        public string DetailFileName
        {
            get
            {
                return _detailFileName;
            }
            set
            {
                _detailFileName = value;
                RaisePropertyChanged(nameof(DetailFileName));
                RaisePropertyChanged(nameof(IsReadyAndCompareFileExists));
            }
        }

        public bool AllowSetup
        {
            get
            {
                return _allowSetup;
            }
            set
            {
                _allowSetup = value;
                RaisePropertyChanged(nameof(AllowSetup));
            }
        }

        public bool IsAdministrator
        {
            get
            {
                return _isAdministrator;
            }
            set
            {
                _isAdministrator = value;
                RaisePropertyChanged(nameof(IsAdministrator));
            }
        }

        public bool ParametersResolved { get; set; }

        public bool AllowSchedule
        {
            get
            {
                return _allowSchedule;
            }
            set
            {
                _allowSchedule = value;
                RaisePropertyChanged(nameof(AllowSchedule));
            }
        }

        private void CalculateProgress()
        {
            // Done is UnchangedAndCommittedCount. Zero restarts the run anchor and the sample
            // queue at now. A positive value with a known total may refresh the estimate, and the
            // percentage is always recomputed.
            int done = UnchangedAndCommittedCount;
            if (done <= 0)
            {
                if (done == 0)
                {
                    _startProcessing = DateTime.Now;
                    _paceSamples.Clear();
                    _paceSamples.Enqueue((_startProcessing, 0));
                }
            }
            else if (TotalCount > 0)
            {
                // Throttles estimates to one per EstimateEvery, except that the first estimate is
                // computed at once.
                if (!EstimatedCompletionAt.HasValue || DateTime.Now - _estimatedAt >= Model.EstimateEvery)
                {
                    var now = DateTime.Now;
                    _estimatedAt = now;

                    // Seed the ring lazily on the first tick with done>0 — anchor at _startProcessing
                    // when it is set, else at now as the best available start.
                    if (_paceSamples.Count == 0)
                        _paceSamples.Enqueue((_startProcessing == default ? now : _startProcessing, 0));

                    // A sample is added only when PaceSampleEvery has passed since the newest one,
                    // so the queue grows at most every three seconds.
                    if (now - _paceSamples.Last().Time >= PaceSampleEvery)
                        _paceSamples.Enqueue((now, done));

                    // Drops samples older than PaceWindow but always keeps two, so a baseline
                    // survives a long stall.
                    while (_paceSamples.Count > 2 && now - _paceSamples.Peek().Time > PaceWindow)
                        _paceSamples.Dequeue();

                    // Pace = units done against elapsed time across the ring's trailing window.
                    var oldest = _paceSamples.Peek();
                    // Worked case: the oldest sample is (t0, 100), now is t0+60 s and done is 400.
                    // Then deltaDone is 300, giving 0.2 s per unit. With a total of 1000, 600
                    // remain, so the estimate is now plus 120 s. With no progress since the oldest
                    // sample, the earlier estimate stays.
                    int deltaDone = done - oldest.Done;
                    if (deltaDone > 0)
                    {
                        double secondsPerUnit = (now - oldest.Time).TotalSeconds / deltaDone;
                        int remaining = Math.Max(0, TotalCount - done);
                        EstimatedCompletionAt = now.AddSeconds(remaining * secondsPerUnit);
                    }
                }
            }

            // Rounds halves away from zero, so 1 of 3 gives 33 and 2 of 3 gives 67. The clamp caps
            // the value at 100 when done exceeds the total.
            double progressValue = TotalCount > 0 ? done * 100d / TotalCount : 0;
            ProgressPct = (int)Math.Clamp(Math.Round(progressValue, 0, MidpointRounding.AwayFromZero), 0, 100);
            RaisePropertyChanged(nameof(ProgressPct));
            RaisePropertyChanged(nameof(UnchangedAndCommittedCount));
        }

        public void SetStepProgressPct(double fraction)
        {
            // The fraction is clamped to 0..1 first; for example, 0.125 gives 12.5, which rounds
            // to 13.
            ProgressPct = (int)Math.Round(Math.Clamp(fraction, 0, 1) * 100, MidpointRounding.AwayFromZero);
            RaisePropertyChanged(nameof(ProgressPct));
        }

        /// <summary>
        /// Sets the step progress and projects EstimatedCompletionAt from the time elapsed since
        /// <paramref name="startedAt"/>. Below 2% done (or when done) no estimate is published.
        /// </summary>
        public void SetStepProgressPct(double fraction, DateTime startedAt)
        {
            SetStepProgressPct(fraction);
            // Remaining time is the elapsed time times (1 - fraction) / fraction. For example, 60
            // s elapsed at 0.25 leaves 180 s.
            EstimatedCompletionAt = fraction >= 0.02 && fraction < 1
                ? (DateTime?)DateTime.Now.AddSeconds((DateTime.Now - startedAt).TotalSeconds * (1 - fraction) / fraction)
                : null;
        }

        /// <returns>
        /// The action selected in the active step settings, or <c>null</c> if no action is selected.
        /// </returns>
        public IBaseAction GetSelectedAction()
        {
            return GetAction(Settings.ActiveStepSettings?.ActionName);
        }

        /// <summary>
        /// Resolves an action by its declared ActionName from the runtime actions dictionary.
        /// </summary>
        /// <param name="actionName">
        /// The <see cref="BaseAction.ActionName"/> the action declared itself with.
        /// Returns null when the name is empty or no matching action is registered.
        /// </param>
        public IBaseAction GetAction(string actionName)
        {
            // A null or whitespace name returns null without a lookup.
            return !string.IsNullOrWhiteSpace(actionName) && Actions.TryGetValue(actionName, out var action)
                ? action
                : null;
        }

        public string PerformAction(string settingsFile)
        {
            // Runs without a Hangfire token, so RunJob links the new token source to the model's
            // current token.
            return PerformAction(settingsFile, Settings.ActiveValueSetName);
        }

        public void AddError(string msg, string scope = null)
        {
            // Uses the same text for the displayed message and the log entry.
            AddError(msg, msg, scope);
        }

        /// <summary>
        /// Adds the error only once per key until the once-per-run keys are cleared.
        /// </summary>
        public void AddErrorOnce(string key, string msg, string scope = null)
        {
            // Only the key check is locked; the message is added outside the lock, and the key
            // stays registered until the keys are cleared.
            lock (_oncePerRunErrorKeys)
            {
                if (!_oncePerRunErrorKeys.Add(key)) return;
            }

            AddError(msg, scope);
        }

        private void ClearOncePerRunErrorKeys()
        {
            lock (_oncePerRunErrorKeys)
            {
                _oncePerRunErrorKeys.Clear();
            }
        }

        private void AddError(string uiMessage, string logMessage, string scope)
        {
            // The list and the log get separate texts; for exceptions, the list gets the short
            // message and the log the full detail.
            Errors.Add(LogPrefix(scope) + " " + uiMessage);
            Error = GetLast10(Errors);
            Logger.Error($"{LogPrefix(scope)} {logMessage}");
        }

        /// <summary>
        /// Newest first, up to ten lines; with twelve entries it shows entries 12 down to 3.
        /// </summary>
        private static string GetLast10(SyncMessageList list)
        {
            return string.Join(Environment.NewLine,
                list.AsEnumerable()
                    .Reverse()
                    .Take(10)
                    .Select(err => err));
        }

        /// <summary>
        /// Adds the warning only once per key until the once-per-run keys are cleared.
        /// </summary>
        public void AddWarningOnce(string key, string msg, string scope = null)
        {
            lock (_oncePerRunErrorKeys)
            {
                if (!_oncePerRunErrorKeys.Add(key)) return;
            }

            AddWarning(msg, scope);
        }

        /// <summary>
        /// The same prefixed text goes to Warnings, the status text and the log.
        /// </summary>
        public void AddWarning(string msg, string scope = null)
        {
            var pre = LogPrefix(scope) + " " + msg;
            Warnings.Add(pre);
            Warning = GetLast10(Warnings);
            Logger.Warn($"{pre}");
        }

        public void AddError(Exception ex)
        {
            // The list shows ex.Message, while the log receives ex.ToString(), which includes the
            // stack trace and inner exceptions.
            AddError(ex.Message, ex.ToString(), null);
        }

        /// <summary>
        /// Attempts = 0 stops Hangfire from retrying a failed run; the display name is formatted
        /// from the first two arguments.
        /// </summary>
        [AutomaticRetry(Attempts = 0)]
        [JobDisplayName("{0} - {1}")]
        public string PerformAction(string settingsFile, string valueSetName)
        {
            return PerformAction(settingsFile, valueSetName, null);
        }

        [AutomaticRetry(Attempts = 0)]
        [JobDisplayName("{0} - {1}")]
        public string PerformAction(string settingsFile, string valueSetName, IJobCancellationToken jobCancellationToken)
        {
            return RunJob(jobCancellationToken, controller => controller.PerformAction(settingsFile, valueSetName));
        }

        [AutomaticRetry(Attempts = 0)]
        [JobDisplayName("{0}")]
        public string PerformActionForValueSets(string settingsFile, string[] valueSetNames, IJobCancellationToken jobCancellationToken)
        {
            return RunJob(jobCancellationToken, controller => controller.PerformActionForValueSets(settingsFile, valueSetNames));
        }

        /// <summary>
        /// The per-job frame shared by the Sync actions: stamps OpId/JobId/StartedBy, opens the NLog scope, links the
        /// cancellation token to Hangfire's shutdown token, runs the pipeline callback, and wraps failures other than
        /// cancellation in SyncToolJobException.
        /// </summary>
        private string RunJob(IJobCancellationToken jobCancellationToken, Func<ModelController, string> perform)
        {
            // The model taken from the controller is the one stamped and linked below; a null
            // model raises InvalidOperationException before any state changes.
            var controller = new ModelController(this);
            var model = controller.Model ??
                        throw new InvalidOperationException("ModelController.Model is null.");

            model.OpId = Guid.NewGuid().ToString("N");
            model.JobId = HangfireAmbient.JobId;
            // With a Hangfire job id and a recurring id X this gives "schedule X"; with a job id
            // only it gives "manual"; without a job id it gives "command line".
            model.StartedBy = model.JobId != null
                ? HangfireAmbient.RecurringJobId is { } rjId ? $"schedule {rjId}" : "manual"
                : "command line";

            // The NLog scope adds OpId and JobId to log events written during this call and is
            // disposed when the method returns or throws.
            using var _jobScope = ScopeContext.PushProperties(new[]
            {
                new KeyValuePair<string, object>("OpId", model.OpId),
                new KeyValuePair<string, object>("JobId", model.JobId),
            });

            // Linked so everything polling model.CancellationToken also fires when Hangfire signals shutdown.
            try
            {
                // Without a Hangfire token the new source is linked to the model's current token,
                // so a StopRun on the earlier source still reaches code that watches the new one.
                var hangfireToken = jobCancellationToken?.ShutdownToken ?? model.CancellationToken;
                model.TokenSource = CancellationTokenSource.CreateLinkedTokenSource(hangfireToken);
            }
            catch
            {
                // Fallback when reading the shutdown token or linking to it throws.
                model.TokenSource = CancellationTokenSource.CreateLinkedTokenSource(model.CancellationToken);
            }

            try
            {
                return perform(controller);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                throw new SyncToolJobException(ex);
            }
        }

        /// <summary>
        /// Clears the errors, warnings and info messages of previous runs.
        /// </summary>
        public void ClearErrorsAndWarnings()
        {
            // The Information status line is not cleared here.
            Errors.Clear();
            ClearOncePerRunErrorKeys();
            UiBridge.OnUI(() => Infos.Clear(), true);
            Error = string.Empty;
            Warnings.Clear();
            Warning = string.Empty;
        }

        /// <summary>
        /// Appends the message to the info list (bounded to the latest entries), shows it as the status line
        /// and writes it to the log.
        /// </summary>
        public void Info(string information, string scope = null)
        {
            var formattedLog = LogPrefix(scope) + " " + information;
            UiBridge.OnUI(() =>
            {
                while (Infos.Count >= MaxInfoEntries) Infos.RemoveAt(0);
                Infos.Add(formattedLog);
            }, false);

            // The status line is whitespace-collapsed and truncated, while the log receives the
            // full text.
            Information = formattedLog;
            Logger.Info($"{formattedLog}");
        }

        /// <summary>
        /// OpId/JobId/Tenant/TID = the run/thread correlation stamped onto every log line, followed by the optional scope.
        /// </summary>
        private string LogPrefix(string scope = null)
        {
            // Example result: "[OpId=ab12] [JobId=42] [Tenant=t1] [TID=7] [Import]". OpId and
            // JobId are omitted when blank.
            var parts = new List<string>();

            if (!string.IsNullOrWhiteSpace(OpId))
                parts.Add($"[OpId={OpId}]");

            // JobId — present only on runs dispatched through a Hangfire job.
            if (!string.IsNullOrWhiteSpace(JobId))
                parts.Add($"[JobId={JobId}]");

            // Substitutes "?" only for a null session or tenant; an empty tenant prints as is.
            var tenant = ActiveSessionInfo?.Tenant ?? "?";
            parts.Add($"[Tenant={tenant}]");

            parts.Add($"[TID={Environment.CurrentManagedThreadId}]");

            var prefix = string.Join(" ", parts);
            return string.IsNullOrWhiteSpace(scope)
                ? prefix
                : $"{prefix} [{scope}]";
        }

        /// <summary>
        /// Every risky read is guarded, so ToString never throws while the model is only partly set
        /// up. The output includes the endpoint info without the session token.
        /// </summary>
        public override string ToString()
        {
            // Entries are joined with " | ". Collections show at most 50 items, and Warnings and
            // Errors at most 10, each followed by a count of the rest.
            var parts = new List<string>
            {
                $"OpId={E(() => OpId)}",
                $"JobId={E(() => JobId)}",
                $"ActiveSessionInfo={E(() => ActiveSessionInfo)}",
                $"OnlyCompare={OnlyCompare}",
                $"AllowSetup={_allowSetup}",
                $"AllowSchedule={_allowSchedule}",
                $"ParametersResolved={ParametersResolved}",
                $"SchedulerInitialized={E(() => SchedulerInitialized)}",
                $"SettingFile={E(() => _settingFile)}",
                $"CompareFileName={E(() => _compareFileName)}",
                $"SummaryFileName={E(() => _summaryFileName)}",
                $"DetailFileName={E(() => _detailFileName)}",

                $"Total={_totalCount}",
                $"New={_newCount}",
                $"Changed={_changedCount}",
                $"Unchanged={_unchangedCount}",
                $"Committed={_committedCount}",
                $"Skipped={_skippedCount}",
                $"Warnings={_warningCount}",
                $"Errors={_errorCount}",
                $"Compared={ComparedCount}",
                $"UnchangedAndCommitted={UnchangedAndCommittedCount}",
                $"ProgressPct={ProgressPct}",
                $"StartUpTime={E(() => StartUpTime)}",
                $"EstimatedCompletionAt={E(() => _estimatedCompletionAt)} ({EstimatedCompletionAtFormatted})",

                $"SelectedAction={GuardedString(() => E(() => SelectedAction))}",
                $"SupportImport={SupportImport}",
                $"SupportExport={SupportExport}",
                $"SupportExecute={SupportExecute}",
                $"SupportCompare={SupportCompare}",
                $"SupportSqlInput={SupportSqlInput}",
                $"SupportFtp={SupportFtp}",
                $"SupportEmail={SupportEmail}",
                $"SupportSharePoint={SupportSharePoint}",
                $"SupportImportOrExport={SupportImportOrExport}",
                $"SupportImportOrExportOrSqlInput={SupportImportOrExportOrSqlInput}",
                $"Settings={E(() => Settings)}",
                $"TableName={E(() => TableName)}",
                $"IsTestMode={IsTestMode}",

                $"InputSourceDataTable={FormatDataTable(_inputSourceDataTable)}",
                $"RawInputSource={FormatDataTable(RawInputSource)}",

                $"Information={(string.IsNullOrWhiteSpace(_information) ? "<none>" : _information)}",
                $"WarningCaption={(string.IsNullOrWhiteSpace(WarningCaption) ? "<none>" : WarningCaption)}",
                $"ErrorCaption={(string.IsNullOrWhiteSpace(ErrorCaption) ? "<none>" : ErrorCaption)}",
                $"LoginError={(string.IsNullOrWhiteSpace(_loginError) ? "<none>" : _loginError)}",
                $"ExecutionCounter={ExecutionCounter}",
                $"SettingFileHasCredentials={SettingFileHasCredentials}",
                $"RecurringJobs={GuardedString(() => Bounded(RecurringJobs ?? new List<RecurringJobDto>(), 50))}",
                $"Actions={BoundedDict(Actions)}",
                $"SupportedColumns={BoundedDict(SupportedColumns)}",
                $"ScheduledJobs={Bounded(ScheduledJobs)}",
                $"ImportActionsDataSource={Bounded(ImportActionsDataSource)}",
                $"DestinationColumnSource={Bounded(DestinationColumnSource)}",
                $"SourceColumns={Bounded(SourceColumns)}",
                $"SourceColumnSource={Bounded(SourceColumnSource)}",
                $"WarningsList={Bounded(Warnings, 10)}",
                $"ErrorsList={Bounded(Errors, 10)}",
                $"ColumnNameToIndex={BoundedDict(ColumnNameToIndexDictionary)}",
                $"IdentifierToRowIndex={BoundedDict(IdentifierToRowIndexDictionary)}",

                $"TokenSource=created",
                "IsReadyForApiCall=" + (GuardedString(() => IsReadyForApiCall().ToString())),
                "EndpointInfo=" + GuardedString(() => "TargetPlatform: " + ActiveSessionInfo.TargetPlatform + " Tenant: " + ActiveSessionInfo.Tenant),
            };
            return string.Join(" | ", parts);
        }

        /// <summary>
        /// Static field set when the type's statics are initialised, so every instance reports the
        /// same time.
        /// </summary>
        public static DateTime StartUpTime = DateTime.Now;
        /// <summary>
        /// With PaceWindow at three minutes, the queue holds roughly sixty samples plus the anchor.
        /// </summary>
        private static readonly TimeSpan PaceSampleEvery = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan PaceWindow = TimeSpan.FromMinutes(3);
        private static readonly TimeSpan EstimateEvery = TimeSpan.FromSeconds(1);
        /// <summary>
        /// Matches any run of whitespace, including tabs and line breaks.
        /// </summary>
        private static readonly Regex InformationWhitespace = new(@"\s+", RegexOptions.Compiled);

        internal static string GuardedString(Func<string> read)
        {
            try
            {
                return read();
            }
            catch (Exception ex)
            {
                // A failing read yields a marker such as "<err:NullReferenceException>" instead of
                // throwing.
                return "<err:" + ex.GetType().Name + ">";
            }
        }

        internal static string E(Func<object> read)
        {
            try
            {
                // A null result is shown as the literal "null".
                return read()?.ToString() ?? "null";
            }
            catch (Exception ex)
            {
                return "<err:" + ex.GetType().Name + ">";
            }
        }

        internal static string BoundedDict<TKey, TValue>(IDictionary<TKey, TValue> dict, int limit = 50)
        {
            if (dict == null) return "null";
            try
            {
                // Takes a snapshot first; if the dictionary changes during the copy, the exception
                // is caught and turned into an error marker. For example, 53 entries with a limit
                // of 50 show 50 followed by "… (+3 more)".
                var entries = dict.ToArray();
                var shown = Math.Min(entries.Length, limit);
                var joined = string.Join("; ", entries.Take(shown).Select(kv => E(() => kv.Key) + "->" + E(() => kv.Value)));
                return entries.Length <= limit
                    ? "{" + joined + "}"
                    : $"{{{joined}; … (+{entries.Length - limit} more)}}";
            }
            catch (Exception ex)
            {
                return "<err:" + ex.GetType().Name + ">";
            }
        }

        internal static string Bounded<T>(IEnumerable<T> seq, int limit = 50)
        {
            if (seq == null) return "null";
            try
            {
                // Same snapshot and limit rule as BoundedDict, using square brackets; each item is
                // formatted through E.
                var items = seq.ToArray();
                var shown = Math.Min(items.Length, limit);
                var joined = string.Join("; ", items.Take(shown).Select(item => E(() => item)));
                return items.Length <= limit
                    ? "[" + joined + "]"
                    : $"[{joined}; … (+{items.Length - limit} more)]";
            }
            catch (Exception ex)
            {
                return "<err:" + ex.GetType().Name + ">";
            }
        }

        internal static string FormatDataTable(DataTable dt)
        {
            if (dt == null) return "null";
            // Shows only the name and the row and column counts; cell values are never printed.
            return GuardedString(() => $"DataTable(Name={dt.TableName ?? "?"}, Rows={dt.Rows?.Count ?? 0}, Cols={dt.Columns?.Count ?? 0})");
        }
    }
}
