/*
 * Runs sync configurations for one Model: it loads and saves the settings file, builds one
 * instance of every action type found in the loaded assemblies, and executes the configured steps.
 * PerformAction for a job reads the settings, applies a value set's credentials and parameters,
 * and takes process-wide job, user and folder locks held in static dictionaries. It then runs each
 * enabled step's action, and the join of their results becomes the job summary. The actions call
 * back into the same instance during a run. They fetch their source rows through a native file
 * reader or the SQL provider, then report each record's outcome, which updates the counters on
 * Model, the input grid table and a per-run compare CSV. The session identity (user, platform,
 * tenant, organizational unit) lives on the Model's ActiveSessionInfo and is shared by the
 * credential, authentication and file-naming code.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Qualara.Core.Config;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Config;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Logging.NLog;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.ApiFacades;
using Qualara.SyncTool.OleDbConnector;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using Hangfire;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Reflection;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading;
using SyncTool.Sync.BaseClasses;
using System.Xml;
using Qualara.Core.Contract.Extensions;
using System.Runtime.CompilerServices;
using Qualara.SyncTool.DataProviders;

namespace Qualara.SyncTool.Common
{
    /// <summary>
    /// Holds per-run state for one Model (compare writer, source-column owner, re-run window),
    /// while the lock dictionaries and the discovered action types are static and shared by every
    /// controller in the process. Action instances receive this controller in their constructor and
    /// use it for parameters, queries and status updates.
    /// </summary>
    public class ModelController
    {
        public const int SchedulerWorkerCount = 200;

        public ActiveSessionInfo ActiveSessionInfo => Model.ActiveSessionInfo;
        internal ISqlSourceProvider SqlSourceProvider => _sqlSourceProvider;
        /// <summary>
        /// Every SQL path goes through here (ExecuteNonQuery, ExecuteSourceQuery,
        /// ExecuteWithDataReader, GetSourceCount), so a process whose container has no SQL provider
        /// fails with the worker-location message instead of a null reference. Native file steps
        /// never call it.
        /// </summary>
        private ISqlSourceProvider RequireSqlProvider() =>
            _sqlSourceProvider ?? throw new InvalidOperationException(OleDbWorkerLocation.NotAvailableMessage);
        /// <summary>
        /// Prefix of the registry key that stores a step's last execution time; PrepareExecuteQuery
        /// appends the active step's Guid, so each step keeps its own watermark.
        /// </summary>
        internal const string LastExecutionDateTimeOffsetKey = "SyncToolLatestExecution";
        /// <summary>
        /// Compare CSV values are never escaped: WriteRowToCompareFile deletes every separator and
        /// quote character from string values before quoting them.
        /// </summary>
        private const string CompareFileSeparator = ";";
        private const string CompareFileQuote = "\"";
        /// <summary>
        /// These four names are the status columns AddStatusColumns appends, in the order of
        /// _statusColumns, and the grid updates look them up through ColumnNameToIndexDictionary.
        /// </summary>
        private const string ProcessedField = "Processed";
        private const string StatusField = "Status";
        private const string WarningField = "Warning";
        private const string ErrorField = "Error";
        private const string NewIndicatorField = "IsNew";
        //Below are all from CSV files and should be excluded from export and compare
        private const string ModifiedInfoField = "ModifiedInfo";
        /// <summary>
        /// Besides being a compare-file header, a mapping whose destination column has this name
        /// gets its values passed through the import action's identifier validation in
        /// AddRemoteColumnAndProcessCustomExpressions.
        /// </summary>
        private const string IdentifierField = "Identifier";

        /// <summary>
        /// Writer opened by OpenCompareFile and closed by CloseCompareFile; the header and row
        /// writers assume it is open.
        /// </summary>
        private StreamWriter _compareStreamWriter;
        /// <summary>
        /// Set by OpenCompareFile when it reopens this run's own existing file;
        /// WriteHeaderToCompareFile then writes no second header.
        /// </summary>
        private bool _appendingToCompareFile;
        /// <summary>
        /// Path of the last compare file this run opened; StartCompareFileRun clears it so the next
        /// open always starts a new file.
        /// </summary>
        private string _compareFileOfThisRun;

        /// <summary>
        /// Identity read from the settings file itself by ReadFromSettingsFile; UpdateParameters
        /// and the public ApplyValueSetCredentials fall back to it, and only when it is null to the
        /// current session.
        /// </summary>
        private ValueSetExecutionCredentials _settingsFileCredentials;
        public readonly ILog Logger = new NlogLogger();
        public Model Model;

        private readonly object _lockUpdateSchema = new object();

        /// <summary>
        /// Concrete action types, filled once per process by InitializeStatic under _staticLock and
        /// reused by every controller's Initialize.
        /// </summary>
        private static List<Type> _types = new List<Type>();
        private static readonly Lock _staticLock = new Lock();
        /// <summary>
        /// Serializes ReadFromSettingsFile across all controllers, since that method may also
        /// rewrite the file during password migration.
        /// </summary>
        private static readonly Lock _readFromIniFileLock = new Lock();
        /// <summary>
        /// Makes the check and clear of LockProcessingInfo.IsNew in PerformAction one atomic step
        /// across threads.
        /// </summary>
        private static readonly Lock _jobStartLock = new Lock();

        /// <summary>
        /// The container built here uses the platform current at construction and is never rebuilt;
        /// only SessionContainer follows later platform changes. Configuration and the SQL provider
        /// come from this construction-time container.
        /// </summary>
        public ModelController(Model model)
        {
            Model = model;
            _appContainer = ContainerFactory.Create(Model.ActiveSessionInfo.TargetPlatform);
            _configuration = ((IQualaraAppContainer)_appContainer).Resolve<IKeyValueConfiguration>();
            // Any resolution failure, not only a missing registration, leaves the provider null,
            // and RequireSqlProvider reports it later.
            try { _sqlSourceProvider = ((IQualaraAppContainer)_appContainer).Resolve<ISqlSourceProvider>(); }
            catch { _sqlSourceProvider = null; }   // no SQL provider registered: only native file sources work
        }

        private readonly ISqlSourceProvider _sqlSourceProvider;

        /// <summary>
        /// Cache for SessionContainer, together with the platform it was built for.
        /// </summary>
        private IAppContainer _sessionContainer;
        private string _sessionContainerPlatform;
        /// <summary>
        /// True only while PerformActionForAllValueSets is inside its own PerformAction call: that
        /// call must neither fan out again over all value sets nor reset the shared run reference
        /// time.
        /// </summary>
        private bool _runningAllValueSets;
        /// <summary>
        /// These statuses pick the job snapshot files LogJobBasedOnStatus writes; the file name is
        /// the status without spaces plus "_job.log", for example "Waiting Folder Lock" gives
        /// "WaitingFolderLock_job.log".
        /// </summary>
        private const string RunningStatus = "Running";
        private const string WaitingFolderLockStatus = "Waiting Folder Lock";
        private const string WaitingUserLockStatus = "Waiting User Lock";
        private const string WaitingJobLockStatus = "Waiting Job Lock";
        private const string FailedJobLockStatus = "Failed Job Lock";
        private const string AllScheduledStatus = "All Scheduled Jobs";

        /// <summary>
        /// One monitor object per tenant and user: every job of that user takes it after its job
        /// lock, so a user's jobs run one at a time in this process.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> _preventConcurrentExecutionByTenantUser = new();
        /// <summary>
        /// One monitor object per job key (tenant, settings file name, value set, user); removed in
        /// PerformAction's finally block when the job ends.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> _preventConcurrentExecutions = new();
        /// <summary>
        /// Registration of each queued or running job key; it is both the duplicate-start guard and
        /// the data the snapshot logs list.
        /// </summary>
        private static readonly ConcurrentDictionary<string, LockProcessingInfo> _runningJobInfo = new();
        /// <summary>
        /// Monitor objects keyed by a step's normalized folder, compared case-insensitively, so
        /// "C:\In" and "c:\in\" share one lock.
        /// </summary>
        private static readonly ConcurrentDictionary<string, object> _preventConcurrentBasedOnFolderNameExecutions = new(StringComparer.OrdinalIgnoreCase);
        // Which job instance owns each folder lock: path -> (OpId, ThreadId, owns-since)
        private static readonly ConcurrentDictionary<string, (string Owner, int Thread, DateTime Since)> _folderOwners = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Container created in the constructor; only the configuration and the SQL provider are
        /// taken from it.
        /// </summary>
        private readonly IAppContainer _appContainer;
        private readonly IKeyValueConfiguration _configuration;

        /// <summary>
        /// Step whose source the shared Model.SourceColumns were fetched for, and the source
        /// signature it had at that time; SourceColumnsAreFor compares both before mappings are
        /// pruned against those columns.
        /// </summary>
        private StepSettings _sourceColumnsStep;
        private string _sourceColumnsSourceKey;
        /// <summary>
        /// Row cap for the raw file preview, and the default row cap for
        /// ExecuteSourceQueryNativeFile when the step's PreviewCount is zero or negative.
        /// </summary>
        private const int NativeFilePreviewRowCount = 1000;

        /// <summary>
        /// These helpers only forward messages to the Model, which keeps the error and warning
        /// lists the detail file later prints.
        /// </summary>
        internal void Info(string msg, string scope = null)
        {
            Model.Info(msg, scope);
        }
        
        internal void AddWarning(string msg, string scope = null)
        {
            Model.AddWarning(msg, scope);
        }

        private void AddError(string msg, string scope = null)
        {
            Model.AddError(msg, scope);
        }

        public void AddError(Exception ex)
        {
            Model.AddError(ex);
        }

        public Settings Settings => Model.Settings;

        public BaseAction SelectedAction => Model.SelectedAction;

        public bool InteractiveMode { get; set; }

        /// <summary>
        /// This is the stored step at Settings.ActiveStepNo, which can be a different object from
        /// ActiveStepSettings: InitializeActiveStepSettings works on a copy.
        /// </summary>
        public StepSettings GetSelectedStepSettings()
        {
            return Settings.GetSelectedStepSettings();
        }

        /// <summary>Raw configuration value for <paramref name="key"/>; null if the key isn't there.</summary>
        public string GetConfigValue(string key)
            => _configuration?.Dictionary is { } dictionary && dictionary.TryGetValue(key, out var v) ? v : null;

        /// <summary>The DI container for the session's current platform; recreated whenever
        /// the platform differs from the one it was built for.</summary>
        public IAppContainer SessionContainer
        {
            // A null platform counts as "". The container is rebuilt only when the platform string
            // differs ordinally from the cached one, so "abc" after "ABC" builds a new container
            // while repeated reads of one platform reuse it.
            get
            {
                var platform = Model.ActiveSessionInfo.TargetPlatform ?? "";
                if (_sessionContainer == null
                    || !string.Equals(_sessionContainerPlatform, platform, StringComparison.Ordinal))
                {
                    _sessionContainer = ContainerFactory.Create(platform);
                    _sessionContainerPlatform = platform;
                }
                return _sessionContainer;
            }
        }

        /// <summary>
        /// Resolves from the session container, not the one built in the constructor, so services
        /// follow the current TargetPlatform.
        /// </summary>
        public T Resolve<T>()
        {
            return ((IQualaraAppContainer)SessionContainer).Resolve<T>();
        }

        /// <summary>The service of type T, or null when the session's container has none registered.</summary>
        public T? TryResolve<T>() where T : class =>
            SessionContainer.ContainsFromType(typeof(T)) ? Resolve<T>() : null;

        /// <summary>
        /// Builds the run header that heads every job result. Both parameter lists must exist or a
        /// NullReferenceException is thrown. Names containing any excluded fragment are left out,
        /// and every other value passes through the redactor. Each entry is "name=value;" and
        /// entries are joined by ",", so two parameters give "a=1;,b=2;".
        /// </summary>
        public string GetModelInfo()
        {
            // The fragments match anywhere in the name, ignoring case: "UserName" is dropped
            // because it contains "User", and "ZipCode" because it contains "Code".
            string[] notExportedParameterNames = { "Pwd", "Password", "User", "Usr", "Code" };
            var globalParameters = Settings?.GetParametersReadOnlySnapshotList();

            if (globalParameters == null)
            {
                throw new NullReferenceException("Settings.Parameters is null");
            }

            if (Settings?.ActiveStepSettings?.Parameters == null)
            {
                throw new NullReferenceException("Settings.ActiveStepSettings.Parameters is null");
            }

            string globalParameterInfo = string.Join(",", globalParameters
                .Where(par =>
                    par.ParameterName != null &&
                    par.ParameterValue != null)
                .Where(par =>
                    !notExportedParameterNames.Any(
                        value => par.ParameterName.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) >= 0))
                .Select(par => par.ParameterName + "=" + SensitiveDataRedactor.RedactParameterValue(par.ParameterName, par.ParameterValue) + ";"));

            string parameterInfo = string.Join(",", Settings.ActiveStepSettings.Parameters
                .Where(parInfo =>
                    parInfo != null &&
                    parInfo.ParameterName != null &&
                    parInfo.ParameterValue != null)
                .Where(parInfo =>
                    !notExportedParameterNames.Any(
                        value => parInfo.ParameterName.IndexOf(value, StringComparison.InvariantCultureIgnoreCase) >= 0))
                .Select(parInfo => parInfo.ParameterName + "=" + SensitiveDataRedactor.RedactParameterValue(parInfo.ParameterName, parInfo.ParameterValue) + ";")
            );

            // One line per item: settings file name, starter (or "manual"), OpId, build, step
            // count, value set, then the global and step parameter lists.
            return
                $"Loaded settings file: {Path.GetFileName(Model.SettingFile)}{Environment.NewLine}"
                + $"Started by: {Model.StartedBy ?? "manual"}{Environment.NewLine}"
                + $"OpId: {Model.OpId}{Environment.NewLine}"
                // The build that produced this run, so the job history is attributable from the log alone.
                + $"SyncTool: {SyncToolVersion.Text}{Environment.NewLine}"
                + $"Steps: {Settings.StepSettings.Count}{Environment.NewLine}"
                + $"ValueSet: {Model.Settings.ActiveValueSetName}{Environment.NewLine}"
                + $"Global parameter Values: {globalParameterInfo}"
                + $"{Environment.NewLine}Parameter Values: {parameterInfo}";
        }

        /// <summary>
        /// Runs PerformAction once per value set, in list order, and collects "[name] result" lines
        /// separated by a line break. A cancellation stops before the next value set starts, but a
        /// value set already running completes.
        /// </summary>
        private string PerformActionForAllValueSets(string settingsFile, IReadOnlyList<string> valueSetNames)
        {
            var summary = new StringBuilder();

            for (int i = 0; i < valueSetNames.Count; i++)
            {
                var valueSetName = valueSetNames[i];

                if (Model.CancellationToken.IsCancellationRequested)
                {
                    break;
                }

                if (summary.Length > 0)
                {
                    summary.AppendLine();
                }

                summary.Append($"[{valueSetName}] ");

                // With three value sets, the first iteration sets IsFirst true and IsLast false,
                // the second sets both false, and the third sets IsFirst false and IsLast true.
                Model.ValueSetIsFirst = i == 0;
                Model.ValueSetIsLast = i == valueSetNames.Count - 1;

                // Set before and cleared after each inner call, so that call neither loops over
                // all value sets itself nor replaces RunReferenceTime.
                _runningAllValueSets = true;
                try
                {
                    summary.Append(PerformAction(settingsFile, valueSetName));
                }
                catch (Exception ex)
                {
                    // Name the value set that failed, then rethrow – the whole
                    // batch stops at the first failure rather than silently
                    // moving on or reporting success.
                    throw new InvalidOperationException($"[{valueSetName}] " + ex.Message, ex);
                }
                finally
                {
                    _runningAllValueSets = false;
                }
            }

            // Both flags are restored to true so that a later single run, which never touches
            // them, counts as both first and last.
            Model.ValueSetIsFirst = true;
            Model.ValueSetIsLast = true;
            return summary.ToString();
        }

        /// <summary>
        /// One reference time is stamped here for the whole batch; the inner PerformAction calls
        /// keep it because _runningAllValueSets is set.
        /// </summary>
        public string PerformActionForValueSets(string settingsFile, IReadOnlyList<string> valueSetNames)
        {
            RuntimeParameterTokens.RunReferenceTime = DateTime.Now;
            return PerformActionForAllValueSets(settingsFile, valueSetNames);
        }

        /// <summary>
        /// Job entry point. It reads the settings, optionally fans out over all value sets, and
        /// checks and applies the value set. It builds the actions, registers the job key and
        /// refuses duplicates. It then waits for the job lock (2 h) and the user lock (5 h),
        /// initializes the step settings and parameters, and authenticates. Each enabled step runs
        /// under a folder lock. The result is the model info followed by each step's result, joined
        /// by " -&gt; ".
        /// </summary>
        public string PerformAction(string settingsFile, string valueSetName)
        {
            string ret = string.Empty;
            // A run over several value sets applies one reference instant to all of them;
            // set it here only for a plain single run.
            if (!_runningAllValueSets)
            {
                RuntimeParameterTokens.RunReferenceTime = DateTime.Now;
            }
            // Set before reading, since ReadFromSettingsFile opens Model.SettingFile; a missing
            // file continues with a fresh Settings object.
            Model.SettingFile = settingsFile;
            Settings settings = ReadFromSettingsFile(true) ?? new Settings();

            // Fan-out ignores the given valueSetName and runs every value set of the file,
            // returning the batch summary instead of a single result.
            if (!_runningAllValueSets && settings.AutoExecuteForAllValueSets)
            {
                var valueSets = settings.ParameterValueSets;
                if (valueSets != null && valueSets.Count > 0)
                {
                    return PerformActionForAllValueSets(
                        settingsFile,
                        settings.ParameterValueSets.Select(valueSet => valueSet.ValueSetName).ToList());
                }
            }

            // Jobs carry the value set by name; fail before running if it no longer exists.
            if (!string.IsNullOrWhiteSpace(valueSetName)
                && settings.ParameterValueSets?.Any(candidate => candidate.ValueSetName == valueSetName) != true)
            {
                // The value set name is compared case-sensitively; a blank name skips the check
                // and runs without a value set.
                throw new InvalidOperationException(
                    $"The value set '{valueSetName}' no longer exists in {Path.GetFileName(settingsFile)}; the job was not run. Point the job at an existing value set, or delete it.");
            }

            // Apply the value set's credentials to the loaded settings before initializing.
            ApplyValueSetCredentials(settings, valueSetName);

            // Runs after the value set's credentials are applied, so the Tenant and User read into
            // the lock keys below are the value set's identity, not the window's.
            Initialize();

            // For tenant "T1", file "C:\a\sync.xml", value set "VS" and user "u" the key is
            // "T1_sync.xml_VS_u". Only the file name is used, so equally named files in different
            // folders share one job key.
            string jobLockKey = $"{Model.ActiveSessionInfo.Tenant}_{Path.GetFileName(settingsFile)}_{valueSetName}_{Model.ActiveSessionInfo.User}";
            // Same example: the user key is "T1_u", shared by every job of that user regardless of
            // file or value set.
            string userLockKey = $"{Model.ActiveSessionInfo.Tenant}_{Model.ActiveSessionInfo.User}";
            var opId = Model.OpId; string jobId = Model.JobId;

            // GetOrAdd hands concurrent callers of one key the same object, which is what makes
            // the Monitor calls below mutually exclusive.
            object userLockObject = _preventConcurrentExecutionByTenantUser.GetOrAdd(userLockKey, _ => new object());
            object lockObject = _preventConcurrentExecutions.GetOrAdd(jobLockKey, _ => new object());
            // Concurrent callers of one key all get the same entry; under _jobStartLock only the
            // first finds IsNew still true, and the others return or throw below without touching
            // the locks.
            LockProcessingInfo lockProcessingInfo = _runningJobInfo.GetOrAdd(
                jobLockKey,
                _ => new LockProcessingInfo()
                {
                    CurrentJobId = Model.JobId,
                    QueuedTime = DateTime.Now,
                    File = Path.GetFileName(settingsFile),
                    JobLockKey = jobLockKey,
                    UserLockKey = userLockKey,
                    IsNew = true,
                    TenantName = Model.ActiveSessionInfo.Tenant,
                    CurrentThreadId = Thread.CurrentThread.ManagedThreadId,
                    OpId = opId
                }
            );

            using (_jobStartLock.EnterScope())
            {
                // A non-new entry means another PerformAction has this key registered and has not
                // yet reached its finally block.
                if (!lockProcessingInfo.IsNew)
                {
                    // The same Hangfire job id means the scheduler delivered one job twice, which
                    // is an error; a different id means another job of the same key is active, and
                    // this one returns quietly.
                    if (!string.IsNullOrEmpty(jobId) &&
                        string.Equals(lockProcessingInfo.CurrentJobId, jobId, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception("Duplicate start of already running job " + jobLockKey);
                    }

                    // This return precedes the try block, so the finally that removes the entries
                    // never runs for the refused call; the active job's entries stay.
                    return "Job " + jobLockKey + " is already scheduled";
                }

                // Cleared under the same lock as the check, so a concurrent start of this key sees
                // the entry as taken; the entry is removed again in the finally block.
                lockProcessingInfo.IsNew = false;
            }
            // From here on the try/finally guarantees the locks and dictionary entries are
            // released whatever happens.
            Logger.Debug($"[PerformAction] Process started");
            Logger.Debug($"[PerformAction] Job info: {lockProcessingInfo}");

            // Folder lock tracked across steps. Consecutive steps writing to the same
            // directory reuse the lock; switching folders (or finishing) releases it.
            string currentFolderKey = null;
            // Holds the monitor object for currentFolderKey; Monitor.Exit needs the same object
            // that was entered.
            object currentFolderLockObject = null;
            bool folderLockHeld = false;

            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                LogRunningJobs("Queue request: " + lockProcessingInfo.File);
                TrackEnter("JobLock", jobLockKey);
                lockProcessingInfo.JobLockWaitedSince = DateTime.Now;
                // Records the wait start first, so the "Waiting Job Lock" snapshot lists this job
                // while TryEnter blocks. A 2-hour timeout ends in an exception, and the finally
                // releases only what the Obtained flags say was taken.
                lockProcessingInfo.ObtainedJobLock = Monitor.TryEnter(lockObject, TimeSpan.FromHours(2));
                TrackExit("JobLock", jobLockKey, lockProcessingInfo.ObtainedJobLock);
                if (!lockProcessingInfo.ObtainedJobLock)
                {
                    throw new Exception("Could not obtain JobLock for " + jobLockKey);
                }

                TrackEnter("UserLock", userLockKey);
                lockProcessingInfo.UserLockWaitedSince = DateTime.Now;
                // Taken strictly after the job lock by every job, one fixed order for the two
                // locks. A timeout here still leaves ObtainedJobLock true, so the finally releases
                // the job lock.
                lockProcessingInfo.ObtainedUserLock = Monitor.TryEnter(userLockObject, TimeSpan.FromHours(5));
                TrackExit("UserLock", userLockKey, lockProcessingInfo.ObtainedUserLock);
                if (!lockProcessingInfo.ObtainedUserLock)
                {
                    throw new Exception("Could not obtain UserLock for " + userLockKey);
                }

                // Marks the job as running for the "Running" snapshot and records when processing
                // started, which orders entries in those snapshots.
                lockProcessingInfo.IsRunning = true;
                lockProcessingInfo.StartProcessingTime = DateTime.Now;
                // Each run names its folder and record files by its own start.
                Model.StartUpTime = DateTime.Now;
                sw.Stop();
                Logger.Debug($"Job started: {lockProcessingInfo}");
                LogRunningJobs("Job started: " + lockProcessingInfo.File);

                // Interactive mode makes BuildSourceQuery return without rewriting the stored
                // query, so a job runs each step's query exactly as saved.
                InteractiveMode = true;

                Logger.Debug($"InitializeAfterLockOnExecution");
                // Copies the loaded settings into Model.Settings with a fresh ActiveStepSettings,
                // applies parameter overwrite files and writes the session identity into the known
                // global parameters.
                InitializeActiveStepSettings(settings);

                Logger.Debug($"UpdateParameters");
                // Runs after initialization so the value set's values replace same-named global
                // parameters just loaded from the file; a blank name leaves them untouched.
                UpdateParameters(valueSetName);
                if (!string.IsNullOrWhiteSpace(valueSetName))
                {
                    // A token is fetched before any step, so a login failure with the value set's
                    // credentials fails the job before anything is read or written.
                    Logger.Debug($"Authenticate value set");
                    var authenticationFacade = Resolve<AuthenticationFacade>();
                    authenticationFacade.Init(Model);
                    authenticationFacade.GetToken();
                }

                Logger.Debug($"GetModelInfo");
                // The model info header opens the result string, and step results are appended to
                // it with " -> ".
                ret += GetModelInfo();

                // Steps run strictly in stored order, each as the active step, and a thrown
                // exception ends the job without running later steps.
                for (int i = 0; i < Settings.StepSettings.Count; i++)
                {
                    // Keep the watchdog's heartbeat alive once per step.
                    Qualara.SyncTool.OleDbConnector.WatchdogRunner.Heartbeat(opId);
                    Logger.Debug($"Processing step {i}");
                    // ActiveStepNo must be set first: GetSelectedStepSettings returns the stored
                    // step at that index.
                    Settings.ActiveStepNo = i;
                    StepSettings stepSettings = Settings.GetSelectedStepSettings();

                    // A disabled step is named by its StepName, or by its localized action name
                    // when that is blank, and the skip note joins the result like any step result.
                    if (!stepSettings.Enabled)
                    {
                        string stepName = string.IsNullOrWhiteSpace(stepSettings.StepName)
                            ? stepSettings.LocalizedActionName
                            : stepSettings.StepName;
                        var skipMessage = string.Format(Qualara.SyncTool.Properties.Resource.StatusStepSkippedNotEnabled, stepName);
                        Info(skipMessage);
                        ret += (!string.IsNullOrEmpty(ret) ? " -> " : "") + skipMessage;
                        continue;
                    }

                    // During a job the active step is the stored step object itself, not a copy,
                    // so what the action changes on it is what a later WriteToSettingsFile would
                    // save.
                    Settings.ActiveStepSettings = stepSettings;

                    // SelectedAction is resolved through the Model from the active step's action
                    // name; null means no action of that name was registered by Initialize.
                    BaseAction action = SelectedAction ?? throw new Exception(
                        $"Selected action is null at step {i} / {Settings.StepSettings.Count - 1} - ActiveStepName {Settings.ActiveStepSettings.ActionName}. " +
                        $"The action '{Settings.ActiveStepSettings.ActionName}' is not among the {Model.Actions.Count} registered actions " +
                        $"[{Model.Actions.Keys.OrderBy(k => k).AsJoinedString(null, ",")}] — its type failed to load in this process (e.g. a missing dependency such as Microsoft.PowerBI.Api); see the earlier 'GetLoadableTypes' error in the log for the underlying cause.");

                    Logger.Debug(stepSettings.ToString());
                    // Per-step reset: JobResult starts empty so it carries only this step's
                    // output, OnlyCompare comes from the forced compare flag, and the UI data
                    // table support is off for unattended runs.
                    action.JobResult = string.Empty;
                    Model.OnlyCompare = Model.ForceCompareOnly;
                    action.SupportUiDataTable = false;
                    // Each step starts without the messages of the step or value set before it, as a window run does.
                    Model.ClearErrorsAndWarnings();

                    // --- Acquire folder lock before any I/O for this step
                    string stepFolder = null;
                    // Only file steps with a path take a folder lock. All other steps leave
                    // stepFolder null, which also releases any folder lock held from an earlier
                    // step.
                    if (stepSettings.IsFile && !string.IsNullOrEmpty(stepSettings.FullPath))
                    {
                        // For "C:\In\a.csv" the lock key is "C:\In". A bare "a.csv" has an empty
                        // directory part, so it normalizes to "" and the step fails with "Folder
                        // not found".
                        stepFolder = NormalizeFolder(Path.GetDirectoryName(stepSettings.FullPath));
                        if (string.IsNullOrEmpty(stepFolder))
                        {
                            throw new Exception("Folder not found");
                        }
                    }

                    // The comparison ignores case and treats null equal to null. With steps 1 and
                    // 2 in "C:\In", step 2 keeps the lock taken by step 1. A non-file step 3 then
                    // releases it.
                    if (!string.Equals(stepFolder, currentFolderKey, StringComparison.OrdinalIgnoreCase))
                    {
                        // Folder changed: release previous lock (if any), acquire new one.
                        if (folderLockHeld && !string.IsNullOrEmpty(currentFolderKey) && currentFolderLockObject != null)
                        {
                            // The owner entry is removed before Monitor.Exit, so a waiter never
                            // sees this job as owner of a lock it no longer holds; an exit that
                            // fails because the lock is not held is swallowed.
                            try
                            {
                                Logger.Debug("Releasing FolderLock (scope change)");
                                _folderOwners.TryRemove(currentFolderKey, out _);
                                Monitor.Exit(currentFolderLockObject);
                            }
                            catch { /* already released */ }
                            finally
                            {
                                folderLockHeld = false;
                                currentFolderLockObject = null;
                                currentFolderKey = null;
                            }
                        }

                        if (!string.IsNullOrEmpty(stepFolder))
                        {
                            // The snapshot's folder fields describe the folder of the current
                            // step.
                            lockProcessingInfo.FolderLockKey = stepFolder;

                            lockProcessingInfo.FolderLockWaitedSince = DateTime.Now;
                            TrackEnter("FolderLock", stepFolder);
                            // All jobs asking for the same normalized folder receive the same
                            // monitor object from this dictionary.
                            object folderLockObject = _preventConcurrentBasedOnFolderNameExecutions.GetOrAdd(
                                stepFolder,
                                _ => new object());
                            // Bounded wait, re-entrant for the job instance that already owns the folder.
                            var folderLockObtained = false;
                            // The wait is split into 5-second slices so the current owner can be
                            // logged between them; 2 hours gives at most 1,440 slices.
                            var folderLockWaitStep = TimeSpan.FromSeconds(5);
                            var folderLockDeadline = DateTime.UtcNow + TimeSpan.FromHours(2);
                            while (!folderLockObtained && DateTime.UtcNow < folderLockDeadline)
                            {
                                // Monitor.TryEnter with zero timeout succeeds immediately when
                                // this thread already holds the monitor, since monitors are
                                // re-entrant per thread; the recorded owner decides whether to try
                                // that first.
                                if (_folderOwners.TryGetValue(stepFolder, out var owner) && owner.Owner == opId)
                                {
                                    folderLockObtained = Monitor.TryEnter(folderLockObject, TimeSpan.Zero);
                                    if (folderLockObtained) break;
                                }
                                folderLockObtained = Monitor.TryEnter(folderLockObject, folderLockWaitStep);
                                if (!folderLockObtained)
                                {
                                    string ownerText = _folderOwners.TryGetValue(stepFolder, out var waitingOwner)
                                        ? $"{waitingOwner.Owner}/T{waitingOwner.Thread} since {waitingOwner.Since:HH:mm:ss}"
                                        : "<none>";
                                    Logger.Debug($"[LOCK WAIT] FolderLock -> {stepFolder} held by {ownerText}");
                                }
                            }
                            lockProcessingInfo.ObtainedFolderLock = folderLockObtained;
                            TrackExit("FolderLock", stepFolder, folderLockObtained);

                            if (!folderLockObtained)
                            {
                                // A folder wait past the deadline fails the job, with the job's
                                // info in the message; the catch below releases the job and user
                                // locks through the finally.
                                throw new Exception($"{lockProcessingInfo}{Environment.NewLine}ERROR:{Environment.NewLine}FolderLock {stepFolder} could not be obtained.");
                            }
                            // Recorded after the monitor is entered; waiters read it for their log
                            // line and the re-entry check above, and every release path removes it
                            // before exiting.
                            _folderOwners[stepFolder] = (lockProcessingInfo.OpId, Thread.CurrentThread.ManagedThreadId, DateTime.Now);

                            currentFolderKey = stepFolder;
                            currentFolderLockObject = folderLockObject;
                            folderLockHeld = true;
                        }
                        else
                        {
                            // A step without a folder clears the snapshot's folder fields, so logs
                            // don't show a folder this job no longer holds.
                            lockProcessingInfo.FolderLockKey = null;
                            lockProcessingInfo.ObtainedFolderLock = false;
                        }
                    }
                    else
                    {
                        // Same folder as previous step: lock still held, no-op.
                        lockProcessingInfo.FolderLockKey = currentFolderKey;
                        // Same folder as before: the snapshot repeats the lock already held.
                        lockProcessingInfo.ObtainedFolderLock = folderLockHeld;
                    }
                    // --- End folder lock acquisition

                    Logger.Debug($"Before process");
                    // The watchdog runs the step and reports a stalled one.
                    WatchdogRunner.Run(action.Process, Logger, /*heartbeatKey*/ opId, /*runKeySuffix*/ HangfireAmbient.JobId ?? "unknown",
                        TimeSpan.FromSeconds(30), () => { try { AddError(Qualara.SyncTool.Properties.Resource.ErrStaTimeout, "WatchdogRunner"); } catch { } }, TimeSpan.FromMinutes(30),
                        new[] { Model.CancellationToken });
                    // By this point the step's Process call has returned through the watchdog;
                    // exceptions from it go to the catch block below.
                    Logger.Debug($"After process");
                    // Steps with an empty JobResult add nothing, so the result holds no empty " ->
                    // " segments.
                    if (!string.IsNullOrEmpty(action.JobResult))
                    {
                        ret += (!string.IsNullOrEmpty(ret) ? " -> " : "") + action.JobResult;
                    }
                }

                // End-of-job: release folder lock if still held.
                if (folderLockHeld && !string.IsNullOrEmpty(currentFolderKey) && currentFolderLockObject != null)
                {
                    // Same release order as a folder switch: owner entry first, then the monitor.
                    try
                    {
                        Logger.Debug("Releasing FolderLock (end of job scope)");
                        _folderOwners.TryRemove(currentFolderKey, out _);
                        Monitor.Exit(currentFolderLockObject);
                    }
                    catch { /* already released */ }
                    finally
                    {
                        folderLockHeld = false;
                        currentFolderLockObject = null;
                        currentFolderKey = null;
                    }
                }

                // Succeeded feeds the final "JobCompleted" snapshot line; IsRunning false drops
                // the job from the "Running" snapshot.
                lockProcessingInfo.Succeeded = true;
                lockProcessingInfo.IsRunning = false;
                Logger.Debug($"Completed: {lockProcessingInfo}");
            }
            catch (Exception ex)
            {
                // The error text carries the job's lock info and the full exception; Failed puts
                // the entry into the "Failed Job Lock" snapshot until the finally removes it.
                AddError($"{lockProcessingInfo}: Exception {ex}");
                if (lockProcessingInfo != null)
                {
                    lockProcessingInfo.Failed = true;
                }
                // Best-effort folder lock release on exception path.
                if (folderLockHeld && !string.IsNullOrEmpty(currentFolderKey) && currentFolderLockObject != null)
                {
                    // Release on the exception path too, because the folder monitor would
                    // otherwise stay held by this thread and block every later job for that
                    // folder.
                    try
                    {
                        Logger.Debug("Releasing FolderLock (exception path)");
                        _folderOwners.TryRemove(currentFolderKey, out _);
                        Monitor.Exit(currentFolderLockObject);
                    }
                    catch { /* already released */ }
                    finally
                    {
                        folderLockHeld = false;
                        currentFolderLockObject = null;
                        currentFolderKey = null;
                    }
                }
                // Rethrows the original exception; PerformActionForAllValueSets adds the value set
                // name on top of it.
                throw;
            }
            finally
            {
                // Releases only the locks that were actually entered, job lock first. A job whose
                // user-lock wait timed out still releases its job lock here.
                if (lockProcessingInfo.ObtainedJobLock)
                {
                    Logger.Debug($"Releasing JobLock");
                    Monitor.Exit(lockObject);
                }

                if (lockProcessingInfo.ObtainedUserLock)
                {
                    Logger.Debug($"Releasing UserLock");
                    Monitor.Exit(userLockObject);
                }

                // Removing both entries lets the next start of this key register a new, IsNew
                // entry; until this point every further start was refused.
                _preventConcurrentExecutions.Remove(jobLockKey);
                _runningJobInfo.Remove(jobLockKey);

                // Rewritten after removal, so these snapshots no longer list the completed job.
                LogRunningJobs($"JobCompleted {jobLockKey} + success: {lockProcessingInfo.Succeeded}");
            }

            return ret;
        }

        /// <summary>
        /// Lock enter and exit are logged in pairs so a blocked wait shows as an ENTER without a
        /// matching EXIT.
        /// </summary>
        private void TrackEnter(string lockType, string key) => Logger.Debug($"[LOCK ENTER] {lockType} -> {key}");
        private void TrackExit(string lockType, string key, bool success) => Logger.Debug($"[LOCK EXIT] {lockType} -> {key} Success={success}");

        /// <summary>
        /// Rewrites all six snapshot files on every queue, start and completion event; each file
        /// holds only the current state, not a history.
        /// </summary>
        private void LogRunningJobs(string operation)
        {
            LogJobBasedOnStatus(operation, RunningStatus);
            LogJobBasedOnStatus(operation, WaitingFolderLockStatus);
            LogJobBasedOnStatus(operation, WaitingUserLockStatus);
            LogJobBasedOnStatus(operation, WaitingJobLockStatus);
            LogJobBasedOnStatus(operation, FailedJobLockStatus);
            LogJobBasedOnStatus(operation, AllScheduledStatus);
        }
        
        /// <summary>
        /// Writes one status snapshot to logs\&lt;Status&gt;_job.log under the application base
        /// directory. Jobs are ordered by tenant descending, then by processing start. Any failure,
        /// including a directory that can't be created, becomes a warning on the model and never
        /// stops the job.
        /// </summary>
        private void LogJobBasedOnStatus(string operation, string status)
        {
            string logDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logs");
            string logFilePath = Path.Combine(logDirectory, status.Replace(" ", "") + "_job.log");
            try
            {
                Directory.CreateDirectory(logDirectory);

                DateTime logTime = DateTime.Now;
                var sb = new StringBuilder(4096);

                sb.AppendLine($"{logTime:yyyy-MM-dd HH:mm:ss.ffff} | Operation: {operation}");
                sb.AppendLine();

                // "All Scheduled Jobs" lists every registered entry. The waiting statuses list
                // entries with a wait start but no lock obtained for that lock, and "Failed Job
                // Lock" lists entries flagged Failed.
                var snapshots = _runningJobInfo.Values
                    .Where(j =>
                        (status == RunningStatus && j.IsRunning) ||
                        (status == WaitingFolderLockStatus && j.FolderLockWaitedSince.HasValue && !j.ObtainedFolderLock) ||
                        (status == WaitingJobLockStatus && j.JobLockWaitedSince.HasValue && !j.ObtainedJobLock) ||
                        (status == WaitingUserLockStatus && j.UserLockWaitedSince.HasValue && !j.ObtainedUserLock) ||
                        (status == FailedJobLockStatus && j.Failed) ||
                        (status == AllScheduledStatus))
                    .OrderByDescending(j => j.TenantName)
                    .ThenBy(j => j.StartProcessingTime)
                    .Select(j => j.ToString())
                    .ToList();

                // An empty selection still overwrites the file, so a stale list never survives
                // after the last job leaves.
                if (snapshots.Count == 0)
                {
                    sb.AppendLine("<< no running jobs >>");
                }
                else
                {
                    sb.AppendLine(status + " - jobs:");
                    sb.AppendLine(string.Join(Environment.NewLine, snapshots));
                }

                // Replace current content with the current state snapshot.
                SafeWriteAllText(logFilePath, sb.ToString());
            }
            catch (Exception ex)
            {
                AddWarning($"Failed to write running-jobs snapshot to '{logFilePath}' '{ex}'.");
            }
        }

        // Two queued jobs may write the same snapshot file at once; retry briefly on sharing violations.
        private static void SafeWriteAllText(string path, string content)
        {
            // Five attempts. The first four IOExceptions are caught and followed by sleeps of 60,
            // 120, 180 and 240 ms (600 ms in all), while an IOException on the fifth attempt
            // propagates. FileMode.Create truncates the old content, FileShare.ReadWrite lets
            // readers keep the file open, and the encoding writes UTF-8 without a BOM.
            for (int attempt = 0; attempt < 5; attempt++)
            {
                try
                {
                    using var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                    using var sw = new StreamWriter(fs, new UTF8Encoding(false));
                    sw.Write(content);
                    return;
                }
                catch (IOException) when (attempt < 4)
                {
                    Thread.Sleep(60 * (attempt + 1));
                }
            }
            using var fs2 = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            using var sw2 = new StreamWriter(fs2, new UTF8Encoding(false));
            sw2.Write(content);
        }

        /// <summary>
        /// Runs the selected action once for the current step outside of a job: no locks, no step
        /// loop, no folder handling. An active value set's parameters are applied first. The
        /// exception text is added only when no error was recorded yet, so an action that reported
        /// its own error keeps that message. Nothing is rethrown; the outcome shows in
        /// Model.Information.
        /// </summary>
        public void PerformAction()
        {
            var model = Model;
            var selectedAction = SelectedAction;
            selectedAction.JobResult = string.Empty;
            try
            {
                var valueSetName = model.Settings.ActiveValueSetName;
                if (!string.IsNullOrEmpty(valueSetName))
                {
                    UpdateParameters(valueSetName);
                }
                // IsTestMode comes from the active step's boolean parameter and is false when the
                // parameter is missing.
                selectedAction.IsTestMode = model.Settings.GetActiveStepBooleanParameterValue("IsTestMode", false);
                selectedAction.Process(model.CancellationToken);
                model.Information = Resource.StatusStepDone;
            }
            catch (Exception e)
            {
                if (string.IsNullOrEmpty(model.Error))
                {
                    model.AddError(e.ToString());
                }
                model.Information = Resource.StatusErrorOccurred;
            }
        }

        /// <summary>
        /// Returns this run's compare folder, creating it when missing. The root is the configured
        /// CompareDirectory when it is non-blank and exists, else the local default root. Below it,
        /// the run folder is named from Model.StartUpTime as ddMMyy_HHmmss, the pattern
        /// CompareRunFolderName recognizes. Calls within one run return the same folder, since
        /// StartUpTime is set once per run.
        /// </summary>
        public string GetCompareDirectory()
        {
            string compareDirFromAppSetting = _configuration.GetStringValue("CompareDirectory");

            // Fall back to the default folder when the configured value is empty,
            // not loaded yet or points to a folder that doesn't exist.
            string compareDirectory = Path.Combine(
                (!string.IsNullOrWhiteSpace(compareDirFromAppSetting) && Directory.Exists(compareDirFromAppSetting))
                    ? compareDirFromAppSetting
                    : GetRootCompareFolder(),
                Model.StartUpTime.ToString("ddMMyy_HHmmss")
            );

            if (!Directory.Exists(compareDirectory))
            {
                Directory.CreateDirectory(compareDirectory);
            }

            return compareDirectory;
        }

        /// <summary>
        /// Default compare root: a vendor folder with a SyncTool subfolder under the user's
        /// LocalApplicationData. Missing folders are created, and the returned path is always that
        /// SyncTool subfolder.
        /// </summary>
        public static string GetRootCompareFolder()
        {
            String specialPathToClientData = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
                    , "Qualara"
                );

            if (Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)))
            {
                // create directory if it does not exist
                if (!Directory.Exists(specialPathToClientData))
                {
                    Directory.CreateDirectory(specialPathToClientData);
                }
            }

            var subDir = Path.Combine(specialPathToClientData, "SyncTool");
            // Directory.CreateDirectory creates every missing parent, so this step also creates
            // the vendor folder when the check above skipped it.
            if (!Directory.Exists(subDir))
            {
                Directory.CreateDirectory(subDir);
            }

            return Path.Combine(specialPathToClientData, "SyncTool");
        }

        // a run folder is ddMMyy_HHmmss (GetCompareDirectory); the lock folders are not
        private static readonly Regex CompareRunFolderName = new Regex(@"^\d{6}_\d{6}$", RegexOptions.Compiled);

        /// <summary>
        /// Deletes compare files older than the retention period counted back from now; with a
        /// retention of 3 months, a file created four months ago is deleted and one created last
        /// week stays.
        /// </summary>
        internal void CleanupOldCompareFiles() =>
            CleanupCompareFiles(GetCompareRootFolder(), DateTime.Now.AddMonths(-Model.CompareFileRetentionPeriodMonths), Logger);

        /// <summary>
        /// Static variant of the root lookup for callers without a controller: it reads the shared
        /// configuration instance and applies the same fallback as GetCompareDirectory, but returns
        /// the root without a run subfolder.
        /// </summary>
        public static string GetCompareRootFolder()
        {
            var configurationDictionary = KeyValueConfiguration.Instance.Dictionary;
            string folder;
            configurationDictionary.TryGetValue("CompareDirectory", out folder);

            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                return GetRootCompareFolder();
            }

            return folder;
        }

        /// <summary>Ages out the compare output of one compare root. Every run gets
        /// its own folder (GetCompareDirectory); files past the retention limit are
        /// deleted, and a folder goes once nothing is left in it.</summary>
        public static void CleanupCompareFiles(string root, DateTime deleteBefore, ILog logger)
        {
            // A root that doesn't exist has nothing to clean up.
            if (!Directory.Exists(root))
            {
                return;
            }

            // Only folders named like a run folder are visited: "123456_654321" qualifies, while
            // "Locks" or "backup" are never touched.
            foreach (string folder in Directory.EnumerateDirectories(root)
                                         .Where(it => CompareRunFolderName.IsMatch(Path.GetFileName(it))))
            {
                try
                {
                    // The file list is materialized first because files are deleted while it is
                    // walked; subfolders are searched too.
                    foreach (string file in Directory.EnumerateFiles(folder, "*", SearchOption.AllDirectories).ToList())
                    {
                        DateTime creation = File.GetCreationTime(file);
                        // Creation time, not last write, decides age, and it is compared in local
                        // time against deleteBefore.
                        if (creation >= deleteBefore)
                        {
                            continue;
                        }

                        logger.Debug($"Deleting file older than retention period. FileTime {creation} FileName {file}");
                        File.Delete(file);
                    }

                    // remove the folder only once no file is left below it
                    if (!Directory.EnumerateFileSystemEntries(folder, "*", SearchOption.AllDirectories).Any(File.Exists))
                    {
                        // A folder that still holds only empty subfolders is deleted with them;
                        // any remaining file keeps the folder.
                        Directory.Delete(folder, true);
                    }
                }
                catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
                {
                    // a file is open or a writer still has the folder - retried on the next run
                    logger.Debug($"Compare cleanup skipped {folder}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Makes valueSetName the active value set and writes its values into the global
        /// parameters. A blank name does nothing. An unknown name only sets ActiveValueSetName. Two
        /// value sets with the same name make SingleOrDefault throw. The four identity parameters
        /// are written first, then every pair parsed from the value set, so a pair with an identity
        /// name overrides it.
        /// </summary>
        public void UpdateParameters(string valueSetName)
        {
            if (string.IsNullOrEmpty(valueSetName))
            {
                return;
            }

            Settings.ActiveValueSetName = valueSetName;

            var pvs = Settings.GetParameterValueSetsReadOnlySnapshotList().SingleOrDefault(pvs => pvs.ValueSetName == valueSetName);
            if (pvs == null)
            {
                return;
            }

            // The identity parameters come from the settings file when it was read, else from the
            // current session; the password field is always empty here.
            var credentials = _settingsFileCredentials ?? new ValueSetExecutionCredentials(
                ActiveSessionInfo.User ?? string.Empty,
                ActiveSessionInfo.TargetPlatform ?? string.Empty,
                ActiveSessionInfo.Tenant ?? string.Empty,
                ActiveSessionInfo.OrganizationalUnit ?? string.Empty,
                string.Empty
            );
            SetGlobalParameterValue(SystemKnownGlobalParameterNames.UserName, credentials.UserName);
            SetGlobalParameterValue(SystemKnownGlobalParameterNames.Platform, credentials.Platform);
            SetGlobalParameterValue(SystemKnownGlobalParameterNames.TenantName, credentials.Tenant);
            SetGlobalParameterValue(SystemKnownGlobalParameterNames.OrganizationalUnit, credentials.OrganizationalUnit);

            // Each parsed pair is set or added through SetGlobalParameterValue, so the name match
            // is case-insensitive.
            GlobalParameterValueSetInfo.ParseValues(pvs.Values)
                .Each(it => SetGlobalParameterValue(it.Key, it.Value));
        }

        /// <summary>
        /// Sets a global parameter by name, ignoring case ("username" updates an existing
        /// "UserName"). A missing one is added as a string parameter. Only the first match is
        /// updated if names repeat in other casing.
        /// </summary>
        private void SetGlobalParameterValue(string name, string value)
        {
            var existing = Settings.GetParametersReadOnlySnapshotList().FirstOrDefault(
                candidate => string.Equals(candidate.ParameterName, name, StringComparison.OrdinalIgnoreCase));
            if (existing == null)
            {
                Settings.AddParameter(new GlobalParameterInfo()
                {
                    ParameterName = name,
                    ParameterValue = value,
                    ParameterType = ParameterType.String
                });
                return;
            }

            existing.ParameterValue = value;
        }

        /// <summary>
        /// Applies the identity held in the current global parameters (as filled by
        /// UpdateParameters) to the session. It returns whether the identity changed, and false
        /// when the name is blank or unknown. Duplicate value set names make SingleOrDefault throw.
        /// </summary>
        public bool ApplyValueSetCredentials(string valueSetName)
        {
            if (string.IsNullOrWhiteSpace(valueSetName))
            {
                return false;
            }

            var valueSet = Settings.GetParameterValueSetsReadOnlySnapshotList().SingleOrDefault(
                candidate => candidate.ValueSetName == valueSetName);
            if (valueSet == null)
            {
                return false;
            }

            // Parameters missing an identity value fall back to the settings file's identity, or
            // to the session's own values when no file was read.
            var fallback = _settingsFileCredentials ?? new ValueSetExecutionCredentials(
                ActiveSessionInfo.User ?? string.Empty,
                ActiveSessionInfo.TargetPlatform ?? string.Empty,
                ActiveSessionInfo.Tenant ?? string.Empty,
                ActiveSessionInfo.OrganizationalUnit ?? string.Empty,
                string.Empty
            );
            return ApplyValueSetCredentials(ValueSetExecutionCredentials.FromParameters(
                Settings.GetParametersReadOnlySnapshotList(),
                fallback));
        }

        /// <summary>
        /// Used by PerformAction on freshly loaded settings before Model.Settings is filled: the
        /// credentials come straight from the value set, falling back to the identity stored in the
        /// same settings file.
        /// </summary>
        private bool ApplyValueSetCredentials(Settings settings, string valueSetName)
        {
            if (string.IsNullOrWhiteSpace(valueSetName))
            {
                return false;
            }

            var valueSet = settings.ParameterValueSets?.SingleOrDefault(
                candidate => candidate.ValueSetName == valueSetName);

            return valueSet != null && ApplyValueSetCredentials(
                ValueSetExecutionCredentials.FromValueSet(valueSet, ValueSetExecutionCredentials.FromSettings(settings)));
        }

        /// <summary>
        /// Copies a credential set into the session and reports whether the identity changed. All
        /// four fields compare ignoring case, so "T1" after "t1" counts as unchanged and keeps the
        /// token. Any real difference clears the token so the next login uses the new identity. The
        /// fields are written either way, so the session adopts the credential's casing.
        /// </summary>
        private bool ApplyValueSetCredentials(ValueSetExecutionCredentials credentials)
        {
            bool sessionChanged = !string.Equals(ActiveSessionInfo.User, credentials.UserName, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(ActiveSessionInfo.TargetPlatform, credentials.Platform, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(ActiveSessionInfo.Tenant, credentials.Tenant, StringComparison.OrdinalIgnoreCase)
                || !string.Equals(ActiveSessionInfo.OrganizationalUnit, credentials.OrganizationalUnit, StringComparison.OrdinalIgnoreCase);

            if (sessionChanged)
            {
                ActiveSessionInfo.ClearToken();
            }

            ActiveSessionInfo.User = credentials.UserName;
            ActiveSessionInfo.TargetPlatform = credentials.Platform;
            ActiveSessionInfo.Tenant = credentials.Tenant;
            ActiveSessionInfo.OrganizationalUnit = credentials.OrganizationalUnit;
            // The password is always reassigned, so a value set without a credential reference
            // leaves no password from an earlier value set behind.
            ActiveSessionInfo.Password = ResolveValueSetPassword(credentials);

            return sessionChanged;
        }

        /// <summary>
        /// Turns the value set's password reference into a password. Blank means none and null is
        /// returned. Only "cred:&lt;name&gt;" references are accepted (prefix case-insensitive): a
        /// plain value is logged and ignored, never used as a password.
        /// </summary>
        private string ResolveValueSetPassword(ValueSetExecutionCredentials credentials)
        {
            string reference = credentials.PasswordCredential;
            if (string.IsNullOrWhiteSpace(reference))
            {
                // No credential reference: the login relies on the refresh token alone.
                return null;
            }

            if (!reference.StartsWith("cred:", StringComparison.OrdinalIgnoreCase))
            {
                Logger.Warn($"{SystemKnownGlobalParameterNames.PasswordCredential} must be a 'cred:<name>' reference to a stored credential, not a password. Ignoring it for {ActiveSessionInfo.Tenant}/{credentials.UserName}.");
                return null;
            }

            // A reference the store doesn't hold yields null or empty, which is returned after the
            // warning, so the login continues with the refresh token alone.
            string password = CredentialManager.ResolveIfCredRef(reference);
            if (string.IsNullOrEmpty(password))
            {
                Logger.Warn($"{SystemKnownGlobalParameterNames.PasswordCredential} points at '{reference}', which the credential store does not have. Unattended login for {ActiveSessionInfo.Tenant}/{credentials.UserName} will fall back to the refresh token alone.");
            }

            return password;
        }

        /// <summary>The form with <c>required</c>: a missing required parameter throws.</summary>
        public string GetParameterValue(string parameterName, bool? required) => GetParameterValue(parameterName, required == true);

        /// <summary>
        /// Looks up a global parameter by exact, case-sensitive name. SingleOrDefault throws when
        /// two parameters share the name. A missing parameter gives null, or an exception when
        /// throwIfNotFound is set. "cred:" references are resolved before the value is returned.
        /// </summary>
        public string GetParameterValue(string parameterName, bool throwIfNotFound = false)
        {
            var par = Model.Settings.GetParametersReadOnlySnapshotList().SingleOrDefault(par => par.ParameterName == parameterName);
            if (throwIfNotFound && par is null)
            {
                throw new Exception("Parameter " + parameterName + " not found");
            }
            return CredentialManager.ResolveIfCredRef(par?.ParameterValue);
        }
        public bool GetBoolParameterValue(string parameterName, bool throwIfNotFound = false)
        {
            // Only values bool.TryParse accepts as true count: "True" and "true" give true, while
            // "yes", "1", a missing parameter or null all give false.
            return bool.TryParse(GetParameterValue(parameterName, throwIfNotFound), out bool tmp) && tmp;
        }
        public int GetIntParameterValue(string parameterName, bool throwIfNotFound = false)
        {
            // A missing parameter and an unparsable value both give 0, the same as an explicit
            // "0".
            return int.TryParse(GetParameterValue(parameterName, throwIfNotFound), out int n) ? n : 0;
        }

        public DateTimeOffset? GetDateTimeOffsetParameterValueOrNull(string parameterName, bool throwIfNotFound = false)
        {
            // Parsed with the current culture; a missing or unparsable value gives null, which
            // PrepareExecuteQuery reads as "not set".
            return DateTimeOffset.TryParse(GetParameterValue(parameterName, throwIfNotFound), out var offset)
                ? offset
                : null;
        }

        public DateTime? GetDateTimeParameterValueOrNull(string parameterName, bool throwIfNotFound = false)
        {
            return DateTime.TryParse(GetParameterValue(parameterName, throwIfNotFound), out var value)
                ? value
                : null;
        }

        /// <summary>
        /// Returns the import action registered under the given name, or under the active step's
        /// action name when none is given. Null means the name is blank, unknown or names a
        /// non-import action.
        /// </summary>
        public BaseImportAction GetImportAction(string actionName = null)
        {
            var selectedActionName = actionName ?? Model.Settings.ActiveStepSettings.ActionName;
            return !string.IsNullOrWhiteSpace(selectedActionName) &&
                   Model.Actions.TryGetValue(selectedActionName, out var action) &&
                   action is BaseImportAction impAction
                ? impAction
                : null;
        }

        /// <summary>
        /// Reconciles the active step's mappings with the selected import action's columns.
        /// Unsupported mappings are dropped and every supported column gets at least one mapping.
        /// Duplicates are trimmed to one per column. When the fetched source columns belong to this
        /// step, stale source references are cleared and same-named columns are mapped. Finally the
        /// list is sorted identifier-first. Non-import actions return after building only the
        /// lookup set.
        /// </summary>
        public void BuildDestinationSourceMapping()
        {
            var model = Model;
            var activeStepSettings = model.Settings.ActiveStepSettings;
            var destinationSourceMappings = activeStepSettings.DestinationSourceMappings;
            // Snapshot of the mappings before any removal; the add check below consults this set,
            // not the live list.
            var destinationSourceMappingSet = destinationSourceMappings.ToHashSet();

            if (model.SelectedAction is not IImportAction impAction) return; //There's no columns so it's irrelevant to continue

            var supportedColumns = impAction.GetColumns();
            var columnsThatSupportUpdate = impAction.GetColumnsThatSupportAllowUpdate();

            // ToList copies the matches first because the loop removes from the collection it
            // filters.
            foreach (var dsm in destinationSourceMappings.Where(dsm => !supportedColumns.Contains(dsm.DestinationColumn)).ToList())
            {
                destinationSourceMappings.Remove(dsm);
            }

            // For every supported column the grid's destination-column list gets an entry, and a
            // mapping is added when the snapshot has none. SupportAllowUpdate is true only for
            // columns the action lists as updatable.
            foreach (var column in impAction.GetColumns())
            {
                bool supportAllowUpdate = columnsThatSupportUpdate.SingleOrDefault(col => col == column) != null;
                if (model.DestinationColumnSource.All(dcs => dcs.ColumnName != column))
                {
                    model.DestinationColumnSource.Add(new ColumnInfo(column));
                }

                if (destinationSourceMappingSet.All(destinationSourceMapping => destinationSourceMapping.DestinationColumn != column))
                {
                    var newMapping = new DestinationSourceMapping(column, supportAllowUpdate, model.Settings.ActiveStepSettings);
                    destinationSourceMappings.Add(newMapping);
                }
            }

            // Destination-column entries without any mapping left are dropped, so the list mirrors
            // the mapped columns.
            foreach (var dcs in model.DestinationColumnSource
                .Where(dcs => model.Settings.ActiveStepSettings.DestinationSourceMappings.All(dsm => dsm.DestinationColumn != dcs.ColumnName)).ToList())
            {
                model.DestinationColumnSource.Remove(dcs);
            }

            // Any supported column still without a mapping gets a plain one here, with
            // SupportAllowUpdate from the updatable list.
            var toRemove = supportedColumns
                .Where(sc => destinationSourceMappings.All(dsm => dsm.DestinationColumn != sc)).ToList();

            foreach (var destColumn in toRemove)
            {
                destinationSourceMappings.Add(new DestinationSourceMapping(model.Settings.ActiveStepSettings)
                {
                    DestinationColumn = destColumn,
                    SupportAllowUpdate = columnsThatSupportUpdate.Contains(destColumn)
                });
            }

            // Destination columns that appear more than once, such as two mappings for "Name".
            var duplicateColumns = destinationSourceMappings
                .GroupBy(dsm => dsm.DestinationColumn)
                .Where(grp => grp.Count() > 1)
                .Select(grp => grp.Key)
                .ToList();

            /* Remove duplicate mappings, keeping one per destination column */
            if (duplicateColumns.Any())
            {
                HashSet<DestinationSourceMapping> toRemove1 = new();

                foreach (var dup in duplicateColumns)
                {
                    // Mappings are removed until one remains for the column. Three mappings for
                    // "Name" lose two and add two duplicate-mapping errors to the model.
                    var duplicatesToRemove =
                        destinationSourceMappings.Where(dsm => dsm.DestinationColumn == dup).ToHashSet();

                    while (duplicatesToRemove.Count() > 1)
                    {
                        var item = duplicatesToRemove.LastOrDefault();
                        toRemove1.Add(item);
                        duplicatesToRemove.Remove(item);
                        model.AddError(string.Format(Resource.ErrDuplicateMapping, dup));
                    }
                }              

                foreach (var dsm in toRemove1)
                {
                    destinationSourceMappings.Remove(dsm);
                }
            }

            // Pruning is only done against columns fetched for this step's current source; columns
            // from another step or an older path would wrongly clear valid mappings.
            if (model.SourceColumns is {Count: > 0} && SourceColumnsAreFor(Settings.ActiveStepSettings))
            {
                foreach (var destinationSourceMapping in destinationSourceMappings)
                {
                    // A source column the source doesn't have is cleared, unless it is one of the
                    // pseudo-columns the action calculates itself.
                    if (!string.IsNullOrEmpty(destinationSourceMapping.SourceColumn) 
                        && !model.SourceColumns.Contains(destinationSourceMapping.SourceColumn)
                        && !CalculatedSourceColumns.IsCalculated(destinationSourceMapping.SourceColumn))
                    {
                        destinationSourceMapping.SourceColumn = null;
                    }
                }


                // Unmapped destinations are matched by name: destination "Email" with no source
                // column is mapped to source column "Email" when the source has it.
                foreach (var destinationSourceMapping in destinationSourceMappings)
                {
                    if (string.IsNullOrEmpty(destinationSourceMapping.SourceColumn)
                        && model.SourceColumns.Contains(destinationSourceMapping.DestinationColumn))
                    {
                        destinationSourceMapping.SourceColumn = destinationSourceMapping.DestinationColumn;
                    }
                }
            }

            // Sorting also rebuilds the destination-column lookup, so it runs last, after every
            // add and remove.
            SortDestinationMappingsIdentifierFirst();
        }

        /// <summary>
        /// Puts an import step's identifier column(s) first in the mapping grid; everything
        /// else is ordered by destination column name. Only mutates the observable collection
        /// when the order actually changes, so a grid already in the right order keeps its
        /// scroll/selection.
        /// </summary>
        public void SortDestinationMappingsIdentifierFirst()
        {
            // Needs an active step and an import action; otherwise the grid is left as is.
            var step = Model.Settings.ActiveStepSettings;
            if (step == null || Model.SelectedAction is not IImportAction impAction) return;

            impAction.GetColumns();
            // The action's identifier columns decide which mappings move to the top.
            var identifierColumns = impAction.GetUiIdentifierColumns().ToHashSet();
            var collection = step.DestinationSourceMappings;

            // With identifier "Id" and columns "Zip", "Id", "age", the order is "Id", "Zip",
            // "age": identifiers first, then ordinal order, in which capitals sort before lower
            // case.
            var sorted = collection
                .OrderBy(m => identifierColumns.Contains(m.DestinationColumn) ? 0 : 1)
                .ThenBy(m => m.DestinationColumn, StringComparer.Ordinal)
                .ToList();

            if (!sorted.SequenceEqual(collection))
            {
                // Clearing and re-adding makes the grid redraw, which is why it happens only when
                // SequenceEqual finds the order changed.
                collection.Clear();
                foreach (var mapping in sorted)
                {
                    collection.Add(mapping);
                }
            }

            // The separator flag is recomputed on every call, even when the order didn't change.
            MarkIdentifierSeparator(sorted, identifierColumns);

            // Rebuild the lookup once the final order/content is in place.
            step.BuildDestinationSourceMappingByDestinationColumn();
        }

        /// <summary>
        /// Flags the row that carries the separator line beneath it — the last identifier
        /// row, unless it is the last row of the grid.
        /// </summary>
        private static void MarkIdentifierSeparator(IReadOnlyList<DestinationSourceMapping> sortedMappings, IReadOnlySet<string> identifierColumns)
        {
            // Resets every row's flag, then finds the last identifier row in sorted order.
            DestinationSourceMapping lastIdentifierRow = null;
            foreach (var mapping in sortedMappings)
            {
                mapping.ShowSeparatorBelow = false;
                if (identifierColumns.Contains(mapping.DestinationColumn)) lastIdentifierRow = mapping;
            }

            // Sorted [Id, A, B] puts the line under "Id". A grid holding only [Id] gets no line,
            // and without identifier rows no row gets one.
            if (lastIdentifierRow != null && !ReferenceEquals(lastIdentifierRow, sortedMappings[sortedMappings.Count - 1]))
            {
                lastIdentifierRow.ShowSeparatorBelow = true;
            }
        }

        /// <summary>
        /// Adds mapped columns the source doesn't select (indirectly mapped columns and
        /// expression-only mappings) to the input table, each with its Remote column.
        /// </summary>
        private void AddUnselectedMappedColumnsToInputTable(IImportAction impAction)
        {
            // Collects indirectly mapped columns (base import actions only) and expression-only
            // destinations, in that order.
            var columns = new List<string>();
            if (impAction is BaseImportAction baseAction)
                columns.AddRange(baseAction.GetIndirectlyMappedColumns());
            columns.AddRange(GetExpressionOnlyDestinationColumns()); // value-producing mappings; add a destination field for the value
            var dt = Model.InputSourceDataTable;
            bool added = false;
            foreach (var col in columns)
            {
                // Columns the query already returned are skipped, so a name is never added twice.
                if (string.IsNullOrEmpty(col) || dt.Columns.Contains(col)) continue;
                dt.Columns.Add(col);
                dt.Columns.Add(col + "Remote"); // the update logic expects both columns aside each source field
                added = true;
            }

            // Nothing added means ordinals are unchanged and the index needs no rebuild.
            if (!added) return;

            // ModifiedInfo is kept last, after the newly added pairs, as in the tables
            // AddRemoteColumnAndProcessCustomExpressions builds.
            if (dt.Columns.Contains(ModifiedInfoField))
                dt.Columns[ModifiedInfoField].SetOrdinal(dt.Columns.Count - 1);

            // Adding columns shifts ordinals, so the name-to-index map is rebuilt from scratch
            // rather than patched.
            Model.ColumnNameToIndexDictionary.Clear();
            foreach (DataColumn c in dt.Columns)
                Model.ColumnNameToIndexDictionary.Add(c.ColumnName, c.Ordinal);
        }

        /// <summary>
        /// Order of the status columns AddStatusColumns appends; also the set excluded from
        /// remote-column processing and from configured previews.
        /// </summary>
        private static readonly string[] _statusColumns = { ProcessedField, StatusField, WarningField, ErrorField };

        /// <summary>True for the columns of a raw input table that a configured preview reads:
        /// not the status, Id, ModifiedInfo or Remote columns.</summary>
        public static bool IsConfiguredPreviewColumn(string columnName) =>
            !_statusColumns.Contains(columnName)
            && columnName != "Id"
            && columnName != ModifiedInfoField
            && !columnName.EndsWith("Remote", StringComparison.Ordinal);

        /// <summary>A preview table with one column per mapped destination column, in
        /// mapping order; each row is evaluated through the same data record extensions the
        /// update uses. Empty when there is no active step, no input or no mapping.</summary>
        public System.Data.DataTable BuildConfiguredDataPreview(System.Data.DataTable inputTable, int maxRows)
        {
            // Result table for the configured preview. Values are evaluated per row through the
            // same record extensions the update uses, and the result is returned empty when there
            // is no active step, no input table or no mapped destination.
            var destination = new System.Data.DataTable();
            var stepSettings = Settings.ActiveStepSettings;
            if (stepSettings == null || inputTable == null) return destination;

            // Only mappings with a destination name and a source of some kind become preview
            // columns, in mapping order.
            var mappings = stepSettings.DestinationSourceMappings
                .Where(dsm => dsm.IsMappedToSource() && !string.IsNullOrEmpty(dsm.DestinationColumn))
                .ToList();
            if (mappings.IsEmpty()) return destination;

            foreach (var mapping in mappings)
                destination.Columns.Add(mapping.DestinationColumn);

            // Status, Id, ModifiedInfo and Remote columns are skipped, so the record holds only
            // raw source values.
            var sourceColumns = inputTable.Columns.Cast<System.Data.DataColumn>()
                .Where(it => IsConfiguredPreviewColumn(it.ColumnName)).ToList();
            // One record object is reused for every row; SetRow replaces its values.
            var record = new ArrayDataRecord(sourceColumns.Select(it => it.ColumnName).ToList());
            var sourceOrdinals = sourceColumns.Select(it => it.Ordinal).ToList();
            // The data record extensions read the ambient model controller.
            var previousModel = Sync.Extensions.OleDbDataReaderExtensions.ModelController.Value;
            // The ambient controller is swapped to this one for the duration of the loop and the
            // previous value restored in finally, so nested or concurrent callers on this async
            // flow see their own controller afterwards.
            Sync.Extensions.OleDbDataReaderExtensions.ModelController.Value = this;
            try
            {
            // At most maxRows input rows are evaluated.
            foreach (System.Data.DataRow row in inputTable.Rows.Cast<System.Data.DataRow>().Take(maxRows))
            {
                // DBNull becomes null and all other values are passed as their string form.
                record.SetRow(sourceOrdinals
                    .Select(it => row[it] == DBNull.Value ? null : row[it]?.ToString()).ToArray());
                // One value per mapping, in the same order as the preview columns were added.
                destination.Rows.Add(mappings
                    .Select(it => (object)ReadConfiguredValue(record, it)).ToArray());
            }
            }
            finally
            {
                Sync.Extensions.OleDbDataReaderExtensions.ModelController.Value = previousModel;
            }

            return destination;
        }

        /// <summary>One mapping's value out of a data record, read with the type the
        /// mapping's C# expression produces, as a string ("" for null).</summary>
        private static string ReadConfiguredValue(System.Data.IDataRecord record, DestinationSourceMapping mapping)
        {
            // Values are read by destination column name; the record extensions resolve that name
            // using the ambient controller set by the caller.
            var destinationColumn = mapping.DestinationColumn;
            // The type the mapping's C# expression compiles to picks the typed reader, so a
            // "decimal?" expression is read with GetDecimalOrNull and formatted in the current
            // culture. Anything else is read as a string.
            string value = CSharpExpressions.CSharpCodeCompiler.GetFirstCompilingValueType(mapping.CSharpExpression) switch
            {
                "decimal?"
                    => record.GetDecimalOrNull(destinationColumn)?.ToString(),
                "int?"
                    => record.GetIntOrNull(destinationColumn)?.ToString(),
                "bool?"
                    => record.GetBooleanOrNull(destinationColumn)?.ToString(),
                "DateTime?"
                    => record.GetDateTimeOrNull(destinationColumn)?.ToString(),
                _ => record.GetStringOrNull(destinationColumn),
            };
            // Null becomes "" so preview cells are never DBNull.
            return value ?? "";
        }

        /// <summary>Destination columns whose mapping is expression-only (no SourceColumn or
        /// ColumnExpression, just a CSharpExpression or ValueIfNull); no physical source column
        /// exists for those.</summary>
        private IEnumerable<string> GetExpressionOnlyDestinationColumns()
        {
            // Without an active step there are no mappings to inspect.
            var activeStepSettings = Settings.ActiveStepSettings;
            if (activeStepSettings == null)
            {
                return Enumerable.Empty<string>();
            }
            // A mapping with only CSharpExpression "1 + 1" or only a ValueIfNull qualifies; one
            // with SourceColumn "X" or a ColumnExpression does not. The sequence is lazy and
            // evaluated when the caller enumerates it.
            return activeStepSettings.DestinationSourceMappings
                .Where(dsm => string.IsNullOrEmpty(dsm.SourceColumn)
                              && string.IsNullOrEmpty(dsm.ColumnExpression)
                              && (!string.IsNullOrWhiteSpace(dsm.CSharpExpression) || !string.IsNullOrEmpty(dsm.ValueIfNull)))
                .Select(dsm => dsm.DestinationColumn);
        }

        private void MatchSourceDestinationIfNeeded(DataTable inputSourceDataTable)
        {
            var activeStepSettings = Model.Settings.ActiveStepSettings;
            if (!activeStepSettings.SqlMode) return;

            foreach (DataColumn col in inputSourceDataTable.Columns)
            {
                if (activeStepSettings.DestinationSourceMappingByDestinationColumn.TryGetValue(col.ColumnName, out DestinationSourceMapping match))
                    match.SourceColumn = col.ColumnName;
            }
        }

        /// <summary>
        /// The step's query runs with "&lt;Name&gt;" parameter tokens already replaced; a process
        /// without a SQL provider fails in RequireSqlProvider.
        /// </summary>
        public void ExecuteNonQuery()
        {
            Logger.Debug("ENTER ExecuteNonQuery");
            RequireSqlProvider().ExecuteNonQuery(this, ReplaceParameterValues(Model.Settings.ActiveStepSettings.Query));
            Model.Information = Resource.StatusScriptApplied;
        }

        /// <summary>
        /// Re-run window: when ReRunActive is set and both window ends have values,
        /// PrepareExecuteQuery uses them in place of the current time and the stored watermark.
        /// </summary>
        public bool ReRunActive { get; set; }
        public DateTimeOffset? ReRunWindowLast { get; set; }
        public DateTimeOffset? ReRunWindowCurrent { get; set; }
        public DateTime? ReRunAsOfDate { get; set; }
        /// <summary>
        /// When true, ProcessQueryResult doesn't store the current execution time as the new
        /// watermark.
        /// </summary>
        public bool SuppressExecutionWatermarkPersist { get; set; }

        /// <summary>
        /// Replaces the time tokens with single-quoted timestamps. "u" converts to UTC, so 10:00 at
        /// offset +02:00 becomes "... 08:00:00Z". The local wall-clock format keeps the offset's
        /// own clock time and has no "Z". Null input stays null.
        /// </summary>
        internal static string SetParameters(string inputText, DateTimeOffset latestExecutionDateTineOffset, DateTimeOffset currentExecutionTime, bool useLocalWallClock = false)
        {
            string Format(DateTimeOffset dto) => useLocalWallClock
                ? dto.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                : dto.ToString("u", CultureInfo.InvariantCulture);
            if (inputText == null)
            {
                return null;
            }
            // @latestExecutionTime and @lastExecutionTime are synonyms; both get the last
            // execution time.
            inputText = inputText.Replace("@latestExecutionTime", "'" + Format(latestExecutionDateTineOffset) + "'");
            inputText = inputText.Replace("@lastExecutionTime", "'" + Format(latestExecutionDateTineOffset) + "'");
            inputText = inputText.Replace("@currentExecutionTime", "'" + Format(currentExecutionTime) + "'");
            return inputText;
        }

        /// <summary>
        /// Replaces every "&lt;Name&gt;" token with the global parameter's value (name match is
        /// case-sensitive), then resolves the runtime tokens. A parameter whose value is null
        /// removes its token, since string.Replace with a null replacement deletes the match. Null
        /// input stays null.
        /// </summary>
        public string SetParameters(string inputText)
        {
            if (inputText == null)
            {
                return null;
            }
            foreach (var par in Model.Settings.GetParametersReadOnlySnapshotList())
            {
                inputText = inputText.Replace("<" + par.ParameterName + ">", par.ParameterValue);
            }

            return RuntimeParameterTokens.Resolve(inputText);
        }

        /// <summary>
        /// Source expression the identifier column is read from. "" means the identifier has no
        /// mapping. Otherwise the column expression wins over the source column, which wins over
        /// the identifier's own name. Identifier "Code" mapped from source column "EmpNo" gives
        /// "EmpNo".
        /// </summary>
        public string GetSourceNameOfIdentifier(IImportAction importAction)
        {
            if (!Model.Settings.ActiveStepSettings.DestinationSourceMappingByDestinationColumn.TryGetValue(importAction.IdentifierName, out var mapping))
            {
                return string.Empty;
            }
            return mapping.ColumnExpression ?? mapping.SourceColumn ?? importAction.IdentifierName;
        }

        /// <summary>
        /// Wraps a non-blank string in double quotes with the given prefix and suffix: ("", "X-",
        /// "+") gives "\"X-\"+". A blank string yields "", so the whole SQL fragment disappears.
        /// </summary>
        private static string FormatAsSqlString(string prefix, string str, string postFix)
        {
            return string.IsNullOrWhiteSpace(str) ? "" : prefix + CompareFileQuote + str + CompareFileQuote + postFix;
        }

        /// <summary>
        /// Makes the active step's stored parameters match the selected action's definitions by
        /// name. Missing ones are added in name order, and ones the action no longer defines are
        /// removed. Metadata is then copied from the definitions and the list sorted for display.
        /// Values of kept parameters stay untouched.
        /// </summary>
        public void BuildParametersSource()
        {
            var model = Model;
            var selectedAction = model.SelectedAction;
            var activeStepSettings = model.Settings.ActiveStepSettings;

            /* Existing parameters */
            var currentParameters = activeStepSettings.Parameters.ToHashSet();

            /* Supported parameters */
            var supportedParameters = selectedAction.GetParameters().OrderBy(pi => pi.ParameterName).ToList();
            // Names compare case-sensitively, so a stored "timeout" and a defined "Timeout" count
            // as different and the stored one is removed below.
            foreach(var parameter in supportedParameters.Where(sp => currentParameters.All(cp => sp.ParameterName != cp.ParameterName)))
            {
                activeStepSettings.Parameters.Add(parameter);
            }

            // Enumerates the snapshot set, so removing from the live collection inside the loop is
            // allowed.
            foreach (var parameter in currentParameters.Where(cp => supportedParameters.All(sp => sp.ParameterName != cp.ParameterName)))
            {
                activeStepSettings.Parameters.Remove(parameter);
            }

            // Metadata is synced before sorting because SortOrder, one of the synced fields, is
            // available to the display comparison.
            SyncActiveStepParameterMetadata();
            Sort(activeStepSettings.Parameters, ParameterInfo.CompareForDisplay);
        }

        /// <summary>
        /// Parameter definitions are code-owned: the stored parameters of the active step take
        /// type, visibility and sort order from the selected action's definitions.
        /// </summary>
        public void SyncActiveStepParameterMetadata()
        {
            // Without an active step or selected action there are no definitions to copy from.
            var activeStepSettings = Model.Settings.ActiveStepSettings;
            if (activeStepSettings == null || Model.SelectedAction == null) return;

            var definitions = Model.SelectedAction.GetParameters();
            foreach (var parameter in activeStepSettings.Parameters)
            {
                // Parameters the action doesn't define keep their stored metadata.
                var definition = definitions.FirstOrDefault(d => d.ParameterName == parameter.ParameterName);
                if (definition == null) continue;

                // Only type, visibility and sort order are copied; the stored value always stays.
                parameter.ParameterType = definition.ParameterType;
                parameter.IsBasic = definition.IsBasic;
                parameter.IsHidden = definition.IsHidden;
                parameter.SortOrder = definition.SortOrder;
            }
        }

        /// <summary>
        /// Reorders the collection in place with Move, so bound views receive move notifications
        /// instead of a reset. [C, A, B] becomes [A, C, B] after A moves to 0, then [A, B, C] after
        /// B moves to 1; C is already in place. Each IndexOf is a linear search, so the cost grows
        /// with the square of the count.
        /// </summary>
        public static void Sort<T>(ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sorted = new List<T>(collection);
            sorted.Sort(comparison);

            for (int i = 0; i < sorted.Count; i++)
            {
                collection.Move(collection.IndexOf(sorted[i]), i);
            }
        }

        /// <summary>
        /// Deserializes the settings file, or returns null when Model.SettingFile doesn't exist.
        /// The IsReadingFromIniFile flag is raised while reading and always lowered in finally.
        /// Plain-text secrets are migrated, which may rewrite the file. The file's identity is
        /// copied into the session unless the session already has credentials and the caller passed
        /// readCredentialsFromFile false. Read errors are added to the model and rethrown.
        /// </summary>
        public Settings ReadFromSettingsFile(bool readCredentialsFromFile = true)
        {
            // Read-only, but the very file a running job may be saving at the same moment.
            using var fileLock = _readFromIniFileLock.EnterScope();
            Logger.Debug($"ENTER ReadFromSettingsFile");
            if (!File.Exists(Model.SettingFile))
            {
                return null;
            }

            Settings.IsReadingFromIniFile = true;

            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                using (Stream s = File.OpenRead(Model.SettingFile))
                {
                    var ser = GetSerializer();
                    Logger.Debug($"ReadFromSettingsFile: opening & deserializing '{Model.SettingFile}'");
                    // The DataContract serializer from GetSerializer must be the one the file was
                    // written with, including its known types.
                    Settings ret = (Settings)ser.ReadObject(s);
                    // Captured before migration and before any session change: the identity
                    // exactly as stored in the file.
                    _settingsFileCredentials = ValueSetExecutionCredentials.FromSettings(ret);
                    sw.Stop();
                    Logger.Debug($"ReadFromSettingsFile: deserialized in {sw.ElapsedMilliseconds} ms");
                    // Rewrites old destination column names in every step to the current ones.
                    LegacyDestinationColumns.ApplyTo(ret.StepSettings);
                    StepSettings currentStepSetting = ret.GetSelectedStepSettings();
                    // Offers the selected step's mapped source columns in the dropdown before any
                    // schema is fetched.
                    AddMissingColumnsToColumnSourceIfNeeded(currentStepSetting);

                    // The read handle is closed before migration, because migration rewrites this
                    // same file with File.Create inside this block.
                    s.Close();

                    // Auto-migrate any plain-text passwords → Windows Credential Manager,
                    // replace the parameter values with cred: references and
                    // immediately re-save so the file is clean from the first load.
                    MigratePasswordsToCredentialManager(ret);

                    // A session that already has credentials keeps them when the caller asked not
                    // to read credentials; otherwise the file's identity replaces the session's.
                    if (Model.ActiveSessionInfo.HasCredentials && !readCredentialsFromFile) return ret;

                    ActiveSessionInfo.TargetPlatform = ret.TargetPlatform;
                    ActiveSessionInfo.Tenant = ret.Tenant;
                    ActiveSessionInfo.User = ret.User;
                    // Organizational unit id and name come from the file; the password is never
                    // read from it.
                    ActiveSessionInfo.OrganizationalUnitId = ret.OrganizationalUnitId;
                    ActiveSessionInfo.OrganizationalUnit = ret.OrganizationalUnit;

                    return ret;
                }
            }
            catch (Exception ex)
            {
                // The load error is added to the model and rethrown, and the finally lowers the
                // reading flag.
                Model.AddError(Resource.ErrCouldNotLoadSettings + Environment.NewLine + ex);
                throw;
            }
            finally
            {
                Settings.IsReadingFromIniFile = false;
            }
        }

        /// <summary>
        /// For each step with an overwrite file, the file name is expanded through parameter
        /// replacement first. An existing file overwrites the step's overwritable parameters. A
        /// missing one adds an error with the unexpanded name and lets loading continue.
        /// </summary>
        private void LoadParametersOverwritesIfNeeded(Settings settings)
        {
            foreach (var step in settings.StepSettings)
            {
                if (!string.IsNullOrEmpty(step.OverwriteParameterFile))
                {
                    string fileName = Settings.ReplaceParameterValues(step.OverwriteParameterFile);
                    if (File.Exists(fileName))
                    {
                        ReadParametersFromFile(step.Parameters, fileName);
                    }
                    else
                    {
                        Model.AddError(string.Format(Resource.ErrParamOverwriteFileMissing, step.OverwriteParameterFile));
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the source-column dropdown usable before a schema fetch: every mapped source
        /// column is offered, Clear sits at index 0, and the action's calculated columns are added.
        /// </summary>
        private void AddMissingColumnsToColumnSourceIfNeeded(StepSettings activeStepSetting)
        {
            if (activeStepSetting != null)
            {
                foreach (var dsm in activeStepSetting.DestinationSourceMappings)
                {
                    // Comparison is exact and case-sensitive, so "Name" and "name" both get
                    // entries.
                    if (!string.IsNullOrWhiteSpace(dsm.SourceColumn) && Model.SourceColumnSource.All(ci => ci.ColumnName != dsm.SourceColumn))
                    {
                        Model.SourceColumnSource.Add(new ColumnInfo(dsm.SourceColumn));
                    }
                }
            }

            // Clear is inserted only once, always as the first entry.
            if (Model.SourceColumnSource.All(ci => ci.ColumnName != Resource.Clear))
            {
                Model.SourceColumnSource.Insert(0, new ColumnInfo(Resource.Clear));
            }

            if (activeStepSetting?.ActionName != null)
            {
                OfferCalculatedSourceColumns(activeStepSetting.ActionName);
            }
        }

        /// <summary>
        /// Copies loaded settings into Model.Settings. The stored selected step is copied into a
        /// new ActiveStepSettings object, so edits to the active step don't touch the stored one
        /// until WriteToSettingsFile copies them back. Overwrite files and the session identity
        /// parameters are then applied, and the steps' action instance numbers recomputed. Null
        /// settings are ignored.
        /// </summary>
        public void InitializeActiveStepSettings(Settings settings)
        {
            if (settings == null)
            {
                return;
            }

            Logger.Debug("InitializeActiveStepSettings - started");
            Logger.Debug("InitializeActiveStepSettings - GetSelectedStep");
            StepSettings sourceStep = settings.GetSelectedStepSettings();

            Logger.Debug("InitializeActiveStepSettings - SetCredentials");
            // Credentials move first, before the settings object is assigned to the model.
            Model.Settings.SetCredentials(settings);

            Logger.Debug("InitializeActiveStepSettings - Assign ActiveStepSettings");
            // The fresh object is attached to the loaded settings before Assign, so
            // Model.Settings.Assign below carries this copy across as the active step.
            var stepSettings = new StepSettings();
            settings.ActiveStepSettings = stepSettings;
            stepSettings.Assign(Model, sourceStep);

            Logger.Debug("InitializeActiveStepSettings - ClearGuids");
            Model.Settings.ClearGuids();

            Logger.Debug("InitializeActiveStepSettings - Assign Settings");
            Model.Settings.Assign(Model, settings);

            Logger.Debug("InitializeActiveStepSettings - LoadParametersOverwritesIfNeeded");
            // Overwrite files run after Assign so they change Model.Settings, not the discarded
            // loaded object.
            LoadParametersOverwritesIfNeeded(Model.Settings);
            // Identity parameters are created when missing and always overwritten with the
            // session's current values; an organizational unit id of 0 becomes the text "0".
            Model.Settings.TryAddParameter(SystemKnownGlobalParameterNames.UserName).ParameterValue = Model.ActiveSessionInfo.User;
            Model.Settings.TryAddParameter(SystemKnownGlobalParameterNames.Platform).ParameterValue = Model.ActiveSessionInfo.TargetPlatform;
            Model.Settings.TryAddParameter(SystemKnownGlobalParameterNames.TenantName).ParameterValue = Model.ActiveSessionInfo.Tenant;
            Model.Settings.TryAddParameter(SystemKnownGlobalParameterNames.OrganizationalUnit).ParameterValue = Model.ActiveSessionInfo.OrganizationalUnit;
            Model.Settings.TryAddParameter(SystemKnownGlobalParameterNames.OrganizationalUnitId).ParameterValue = Model.ActiveSessionInfo.OrganizationalUnitId.ToString();

            UpdateActionNameAndInstanceNos();
            Logger.Debug("InitializeActiveStepSettings - completed");
        }

        /// <summary>
        /// Saves Model.Settings to Model.SettingFile. It assigns a definition identifier when
        /// missing and empties the connection-string parameter. The active step is copied back into
        /// its stored step, and identity and secrets are stored or cleared per saveCredentials.
        /// Errors are only added to the model, so callers must check the model to see a failed
        /// save.
        /// </summary>
        public void WriteToSettingsFile(bool saveCredentials)
        {
            Logger.Debug($"ENTER WriteToSettingsFile");
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                var settings = Model.Settings;

                if (string.IsNullOrEmpty(settings.DefinitionIdentifier))
                {
                    // A 16-byte Guid encodes to 24 Base64 characters ending in "=="; stripping
                    // that suffix leaves a 22-character identifier that names the registry
                    // watermarks.
                    string uniqueId = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
                    uniqueId = System.Text.RegularExpressions.Regex.Replace(uniqueId, "==$", string.Empty);
                    settings.DefinitionIdentifier = uniqueId;
                }

                // Avoid leaking a connection-string.
                GlobalParameterInfo connectionStringParameter = settings.GetParametersReadOnlySnapshotList().SingleOrDefault(par => par.ParameterName == "db_connectionstring");
                // This also empties the in-memory value, not only the saved one.
                if (connectionStringParameter != null) connectionStringParameter.ParameterValue = string.Empty; // For backwards compatibility

                // Points ActiveStepNo at the stored step when the active step object is itself in
                // the list (as during a job); a copy isn't found (-1), and the existing index is
                // kept.
                var stepIndex = settings.StepSettings.IndexOf(settings.ActiveStepSettings);
                if (stepIndex >= 0) settings.ActiveStepNo = stepIndex;

                var currentStepSetting = settings.GetSelectedStepSettings();
                // The active step's edits are copied into the stored step at that index; without
                // this the file would keep the step as it was loaded.
                if (currentStepSetting != null && settings.ActiveStepSettings != null) currentStepSetting.Assign(Model, settings.ActiveStepSettings);

                // User logged in session needed.
                string user = ActiveSessionInfo.User;
                string platform = ActiveSessionInfo.TargetPlatform;
                string tenant = ActiveSessionInfo.Tenant;
                string token = ActiveSessionInfo.Token;

                // Saving with credentials stores the session's token and identity; without, they
                // are nulled and the organizational unit id set to 0.
                SetModelCredentials(saveCredentials);

                // Without credentials, parameters of the connection-dialog type are emptied too,
                // since they can carry connection secrets.
                if (!saveCredentials)
                {
                    // If saveCredentials is false: clear any password/connection-secret parameters.
                    foreach (GlobalParameterInfo par in Model.Settings.GetParametersReadOnlySnapshotList())
                    {
                        if (par.ParameterType == ParameterType.DbConnectionDialog)
                        {
                            par.ParameterValue = string.Empty;
                        }
                    }
                }

                // Parameters flagged "forget on save" are cleared regardless of saveCredentials.
                ClearTransientParameterValues(settings);

                var ser = GetSerializer();

                var writerSettings = GetXmlWriterSettings();

                // File.Create truncates the existing file, so a serialization error part way
                // leaves a partial file.
                using (FileStream fileStream = File.Create(Model.SettingFile))
                using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, writerSettings))
                {
                    Logger.Debug($"WriteToSettingsFile: serializing to '{Model.SettingFile}'");
                    ser.WriteObject(xmlWriter, settings);
                    xmlWriter.Flush();

                    ActiveSessionInfo.Token = token;
                    ActiveSessionInfo.User = user;
                    ActiveSessionInfo.TargetPlatform = platform;
                    ActiveSessionInfo.Tenant = tenant;

                    // Lets bound views refresh the batch command built from the saved file.
                    Model.RaisePropertyChanged("BatchCommand");
                    sw.Stop();
                    Logger.Debug($"WriteToSettingsFile: completed in {sw.ElapsedMilliseconds} ms");
                }
            }
            catch (Exception ex)
            {
                Model.AddError(ex);
            }
        }

        /// <summary>
        /// The extra known types must be the same for reading, writing and fingerprinting, or
        /// stored values of those types can't round-trip.
        /// </summary>
        private static System.Runtime.Serialization.DataContractSerializer GetSerializer()
        {
            return new System.Runtime.Serialization.DataContractSerializer(
                typeof(Settings),
                new[] { typeof(ExportCustomSqlOptions), typeof(FileMode) });
        }

        /// <summary>
        /// Copies the session's token and identity into the settings when saving credentials;
        /// otherwise clears them so the file holds no identity.
        /// </summary>
        private void SetModelCredentials(bool saveCredentials)
        {
            if (saveCredentials)
            {
                Model.Settings.Token = ActiveSessionInfo.Token;
                Model.Settings.TargetPlatform = ActiveSessionInfo.TargetPlatform;
                Model.Settings.Tenant = ActiveSessionInfo.Tenant;
                Model.Settings.User = ActiveSessionInfo.User;
                Model.Settings.OrganizationalUnit = ActiveSessionInfo.OrganizationalUnit;
                Model.Settings.OrganizationalUnitId = ActiveSessionInfo.OrganizationalUnitId;
            }
            else
            {
                Model.Settings.Token = null;
                Model.Settings.TargetPlatform = null;
                Model.Settings.Tenant = null;
                Model.Settings.User = null;
                Model.Settings.OrganizationalUnit = null;
                Model.Settings.OrganizationalUnitId = 0;
            }
        }

        /// <summary>
        /// Clears the values of "forget on save" parameters of every step whose action
        /// defines them. Called in WriteToSettingsFile before serializing.
        /// </summary>
        private void ClearTransientParameterValues(Settings settings)
        {
            // Steps with no action name or an action not registered in Model.Actions are skipped,
            // since their parameter definitions are unknown.
            foreach (var step in settings.StepSettings)
            {
                if (string.IsNullOrEmpty(step.ActionName)
                    || !Model.Actions.TryGetValue(step.ActionName, out BaseAction action))
                {
                    continue;
                }

                // Names the action marks as cleared on save; the stored parameter values with
                // those names are set to null.
                var transientNames = action.GetParameters()
                    .Where(p => p.ClearValueOnSave)
                    .Select(p => p.ParameterName)
                    .ToHashSet();
                if (transientNames.Count == 0) continue;

                foreach (var par in step.Parameters)
                {
                    if (transientNames.Contains(par.ParameterName)) par.ParameterValue = null;
                }
            }
        }

        /// <summary>
        /// Serializes the current Model.Settings with the same serializer and writer settings as a
        /// save, and hashes the bytes with SHA-256. The result is 64 upper-case hex characters,
        /// identical for two calls exactly when the XML bytes are identical. Unlike
        /// WriteToSettingsFile it changes nothing on the settings first.
        /// </summary>
        public string GetSettingsFingerprint()
        {
            using var buffer = new MemoryStream();
            // The writer is disposed before ToArray so its buffered output is flushed into the
            // stream.
            using (XmlWriter writer = XmlWriter.Create(buffer, GetXmlWriterSettings()))
            {
                GetSerializer().WriteObject(writer, Model.Settings);
            }

            return Convert.ToHexString(SHA256.HashData(buffer.ToArray()));
        }

        /// <summary>
        /// Serializer for WriteParametersToFile; ReadParametersFromFile reads with an array
        /// serializer of the same element type.
        /// </summary>
        private static System.Runtime.Serialization.DataContractSerializer GetParameterSerializer()
        {
            return new System.Runtime.Serialization.DataContractSerializer(typeof(IEnumerable<ParameterInfo>));
        }

        private static void CreateEmptySchemaFile(string schemaIniFileName)
        {
            using (File.CreateText(schemaIniFileName))
            {
            }
        }

        /// <summary>
        /// Adds the "Remote" columns and processes custom expressions.
        /// </summary>
        internal void AddRemoteColumnAndProcessCustomExpressions(DataTable stuffToDisplay)
        {
            // Only import actions get Remote columns and value rules; other tables are left
            // untouched.
            if (!Model.SelectedAction.SupportImport) return;

            var activeStepSettings = Model.Settings.ActiveStepSettings;

            // The names are copied first because the loop inserts Remote columns into the same
            // collection.
            var listOfColumns = new List<string>();

            foreach (var col in stuffToDisplay.Columns)
            {
                listOfColumns.Add(((DataColumn)col).ColumnName);
            }

            // For each data column other than the status columns and "Id": apply the mapping's
            // value rules, insert a Remote twin right after it, or report the column as unmapped.
            foreach (var column in listOfColumns.Where(c => !_statusColumns.Contains(c) && c != "Id"))
            {
                // Looked up by name on every pass, because each inserted Remote column shifts the
                // columns after it one place to the right.
                int columnIndex = stuffToDisplay.Columns.IndexOf(column);
                var destColumnSource = FindMappingForDataColumn(activeStepSettings, column);

                if (destColumnSource != null)
                {
                    // Three rules, applied per row in this order: identifier validation, then
                    // ValueIfNull, then RegEx on the result.
                    bool hasRegex = !string.IsNullOrEmpty(destColumnSource.RegEx);
                    bool hasValueIfNull = !string.IsNullOrEmpty(destColumnSource.ValueIfNull);
                    bool hasIdentifier = destColumnSource.DestinationColumn == IdentifierField;

                    if (hasRegex || hasValueIfNull || hasIdentifier)
                    {
                        foreach (DataRow row in stuffToDisplay.Rows.OfType<DataRow>())
                        {
                            var originalValue = row.ItemArray[columnIndex];
                            object valueToApply = originalValue;

                            if (hasIdentifier)
                            {
                                // Identifier values are replaced by the import action's validated
                                // form; without an import action this yields null.
                                valueToApply = GetImportAction()?.GetValidatedIdentifier(valueToApply?.ToString());
                            }

                            // ValueIfNull tests the original cell, so a value the identifier
                            // validation turned into null is not replaced.
                            if (hasValueIfNull && (originalValue == null || originalValue == DBNull.Value))
                            {
                                valueToApply = destColumnSource.ValueIfNull;
                            }

                            if (hasRegex)
                            {
                                // Keeps only the first regex match. Pattern "\d+" turns "AB123C"
                                // into "123", and a value with no match becomes DBNull; a
                                // ValueIfNull default is also subject to the pattern.
                                Match match = Regex.Match((valueToApply ?? "").ToString(), destColumnSource.RegEx);
                                valueToApply = !match.Success ? DBNull.Value : match.Value;
                            }

                            // Only changed cells are written, inside BeginEdit/EndEdit; a value
                            // the column rejects adds an error and leaves the cell unchanged.
                            if (!Equals(valueToApply, originalValue))
                            {
                                try
                                {
                                    row.BeginEdit();
                                    row[column] = valueToApply;
                                    row.EndEdit();
                                }
                                catch
                                {
                                    AddError(string.Format(Resource.ErrUpdatingUiField, valueToApply));
                                }
                            }
                        }                        
                    }

                    // The Remote twin sits directly after its source column, the layout the update
                    // code and the compare file expect.
                    stuffToDisplay.Columns.Add(column + "Remote").SetOrdinal(columnIndex + 1);
                }
                else
                {
                    // A data column with no matching mapping gets no Remote twin and reports an
                    // error; its values stay in the table.
                    AddError(string.Format(Resource.ErrIgnoringUnmappedColumn, column));
                }
            }

            // this column only has a meaning in compare file, but it needs to be here when export runs too and whether
            // it's compare file or chunked file both iterate all Columns either way we just append it all the way at the end for both compare and export entities.
            stuffToDisplay.Columns.Add(ModifiedInfoField);
        }

        /// <summary>
        /// A mapping for a data column: first by destination name, else by source column name
        /// ignoring case, but only when exactly one mapping uses that source; two mappings on one
        /// source column count as unmapped.
        /// </summary>
        private static DestinationSourceMapping FindMappingForDataColumn(StepSettings activeStepSettings, string column)
        {
            if (activeStepSettings.DestinationSourceMappingByDestinationColumn.TryGetValue(column, out DestinationSourceMapping mapping))
                return mapping;

            // Fall back to the source column.
            var candidates = activeStepSettings.DestinationSourceMappings
                .Where(dsm => string.Equals(dsm.SourceColumn, column, StringComparison.OrdinalIgnoreCase))
                .ToList();

            return candidates.Count == 1 ? candidates[0] : null;
        }

        /// <summary>
        /// Column of the input table that holds a destination value. The destination name is used
        /// when the table has it, else the mapping's source column, else the destination name
        /// again. Destination "FirstName" mapped from "fname" in a table that has only "fname"
        /// gives "fname".
        /// </summary>
        private string GetDataColumnName(string destinationColumn)
        {
            if (Model.ColumnNameToIndexDictionary.ContainsKey(destinationColumn))
                return destinationColumn;

            var sourceColumn = Settings.ActiveStepSettings != null &&
                               Settings.ActiveStepSettings.DestinationSourceMappingByDestinationColumn
                                   .TryGetValue(destinationColumn, out var mapping)
                ? mapping.SourceColumn
                : null;

            return !string.IsNullOrEmpty(sourceColumn) ? sourceColumn : destinationColumn;
        }

        public void AddError(string error)
        {
            Model.AddError(error);
        }

        /// <summary>
        /// Appends Processed, Status, Warning and Error to the table for import actions only; other
        /// actions get no status columns.
        /// </summary>
        internal void AddStatusColumns(DataTable stuffToDisplay)
        {
            if (!SelectedAction.SupportImport)
            {
                return;
            }

            foreach (string column in _statusColumns)
            {
                stuffToDisplay.Columns.Add(column); // we add these columns whatsoever since export entity will also have these columns and their values will be incorrect for compare.
            }
        }

        /// <summary>
        /// Numbers steps per action name in step order: steps [Import, Export, Import] get 1, 1 and
        /// 2. The stored step with the active step's Guid first takes over the active step's action
        /// name. A step with a null action name ends the pass, leaving later steps with their old
        /// numbers.
        /// </summary>
        public void UpdateActionNameAndInstanceNos()
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            var activeStepSettings = Settings.ActiveStepSettings;

            foreach (StepSettings stepSettings in Settings.StepSettings)
            {
                if (stepSettings.ActionName == null)
                {
                    return; // Can happen while loading settings;
                }

                if (activeStepSettings != null && stepSettings.Guid == activeStepSettings.Guid)
                {
                    if (activeStepSettings.ActionName != stepSettings.ActionName)
                    {
                        stepSettings.ActionName = activeStepSettings.ActionName;
                    }
                }

                // TryAdd starts a new name at 0 and the next line increments it, so the first
                // instance of a name gets 1.
                dictionary.TryAdd(stepSettings.ActionName, 0);
                dictionary[stepSettings.ActionName] = dictionary[stepSettings.ActionName] + 1;
                stepSettings.ActionInstanceNo = dictionary[stepSettings.ActionName];
            }
        }

        /// <summary>
        /// Reads the file, then builds the action instances. A missing file gives a new empty
        /// Settings. The returned settings are not assigned to the model; callers do that, for
        /// example through InitializeActiveStepSettings.
        /// </summary>
        public Settings InitializeAndReadFromSettingsFile(bool readCredentialsFromFile = true)
        {
            Settings retSettings = ReadFromSettingsFile(readCredentialsFromFile);
            if (retSettings == null)
            {
                retSettings = new Settings();
            }

           
            // Actions are built after reading so their constructors find the session identity
            // already set from the file.
            Initialize();

            return retSettings;
        }

        /// <summary>Scans loaded settings for plain-text password parameter values,
        /// moves them to Windows Credential Manager,
        /// replaces the parameter value with a "cred:&lt;key&gt;" store-reference,
        /// then re-saves the settings file so no plain text remains in it.</summary>
        private void MigratePasswordsToCredentialManager(Settings settings)
        {
            // Set by any successful migration; only then is the file rewritten, once, at the end.
            bool saveNeeded = false;

            foreach (var step in settings.StepSettings)
            {
                // Per parameter, a connection-string password is tried first; a parameter whose
                // name marks it as a secret is stored under a key built from the step's server,
                // user, name and the parameter name. One parameter failing is logged and the
                // others continue.
                foreach (var par in step.Parameters)
                {
                    try
                    {
                        var (migratedConn, wasMigratedConnString, migratedKey) = CredentialManager.MigrateConnectionStringPassword(par.ParameterValue);
                        if (wasMigratedConnString)
                        {
                            par.ParameterValue = migratedConn;
                            saveNeeded = true;
                            Logger.Info($"Auto-migrated password for parameter '{par.ParameterName}' " +
                                        $"to Windows Credential Manager (keyed by server+user as '{migratedKey}'). " +
                                        $"On other machines, add this credential manually via " +
                                        $"Control Panel → Credential Manager → Windows Credentials.");
                            // A connection-string parameter already migrated skips the bare-secret
                            // check.
                            continue;
                        }
                        if (CredentialManager.IsSecretParameterName(par.ParameterName))
                        {
                            // A bare secret typed into a parameter (API key, password, login code ...).
                            var server = FindStepParamValue(step, n => n.Contains("server") || n.Contains("datasource"));
                            // User lookup: the first non-blank parameter whose lower-cased name
                            // contains "user" or ends in "uid", skipping names containing
                            // "password". "DbUser" matches while "UserPassword" doesn't.
                            var user = FindStepParamValue(step, n => (n.Contains("user") || n.EndsWith("uid")) && !n.Contains("password"));
                            // The step name scopes the key, "step" when it has none, so equal
                            // parameter names in different steps don't share a stored secret.
                            var key = CredentialManager.StandaloneSecretKey(server, user, step.StepName ?? "step", par.ParameterName);
                            var (migratedRef, wasMigratedStandalone, standaloneKey) = CredentialManager.MigrateStandaloneSecret(par.ParameterValue, key);
                            if (wasMigratedStandalone)
                            {
                                par.ParameterValue = migratedRef;
                                saveNeeded = true;
                                Logger.Info($"Auto-migrated secret parameter '{par.ParameterName}' to Windows Credential Manager " +
                                            $"(as '{standaloneKey}'). On other machines, add this credential manually via " +
                                            $"Control Panel → Credential Manager → Windows Credentials.");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Warn($"Could not migrate password for '{par.ParameterName}': {ex.Message}");
                    }
                }

                // Step-level ConnectionString (bypasses the Parameters list).
                try
                {
                    // A step's own connection string is not in its parameter list and needs its
                    // own pass.
                    var (stepConn, wasStepMigratedConnString, stepKey) = CredentialManager.MigrateConnectionStringPassword(step.ConnectionString);
                    if (wasStepMigratedConnString)
                    {
                        step.ConnectionString = stepConn;
                        saveNeeded = true;
                        Logger.Info($"Auto-migrated step ConnectionString password to Windows Credential Manager (keyed by server+user as '{stepKey}').");
                    }
                }
                catch (Exception ex) { Logger.Warn($"Could not migrate step ConnectionString: {ex.Message}"); }

                // Non-parameter secrets: export FTP password + private-key passphrase,
                // SMTP password and the SharePoint password option.
                saveNeeded |= MigrateOptionSecret(step.StepName, step.ExportCustomSqlOptions?.FtpHost, step.ExportCustomSqlOptions?.FtpUserName, "FtpPassword", step.ExportCustomSqlOptions?.FtpPassword, v => step.ExportCustomSqlOptions.FtpPassword = v);
                // MigrateOptionSecret returns before calling the setter when the current value is
                // empty, so a missing options object (null value) never reaches the setter that
                // dereferences it.
                saveNeeded |= MigrateOptionSecret(step.StepName, step.ExportCustomSqlOptions?.FtpHost, step.ExportCustomSqlOptions?.FtpUserName, "FtpPrivateKeyPassword", step.ExportCustomSqlOptions?.FtpPrivateKeyPassword, v => step.ExportCustomSqlOptions.FtpPrivateKeyPassword = v);
                saveNeeded |= MigrateOptionSecret(step.StepName, step.ExportCustomSqlOptions?.SmtpServer, step.ExportCustomSqlOptions?.SmtpUser, "SmtpPassword", step.ExportCustomSqlOptions?.SmtpPassword, v => step.ExportCustomSqlOptions.SmtpPassword = v);
                saveNeeded |= MigrateOptionSecret(step.StepName, step.SharePointOptions?.Url, step.SharePointOptions?.User, "SharePointPassword", step.SharePointOptions?.Password, v => step.SharePointOptions.Password = v);
            }

            // Secret values of the value sets migrate the same way.
            if (settings.ParameterValueSets != null)
            {
                // Each value set's secret entries are migrated inside its Values text.
                foreach (var valueSet in settings.ParameterValueSets)
                {
                    saveNeeded |= MigrateValueSetSecrets(valueSet);
                }
            }

            // Nothing migrated: the file is left byte for byte as it was.
            if (!saveNeeded) return;

            // Re-save the settings file with the cred: references in place of plain text.
            try
            {
                // Same serializer and writer settings as WriteToSettingsFile, so the rewritten
                // file stays readable by ReadFromSettingsFile.
                var ser = GetSerializer();
                var wSettings = GetXmlWriterSettings();
                // Writes the freshly loaded settings object, not Model.Settings, so the file keeps
                // the content it was read with except for the replaced secrets.
                using (FileStream fs = File.Create(Model.SettingFile))
                using (XmlWriter wr = XmlWriter.Create(fs, wSettings))
                {
                    ser.WriteObject(wr, settings);
                    wr.Flush();
                    Logger.Info($"Settings file updated — plain-text passwords replaced with Credential Manager references.");
                }
            }
            catch (Exception ex)
            {
                // The secrets are already in the store; the file keeps its plain text until a
                // later load or save succeeds.
                Logger.Warn($"Passwords migrated to Credential Manager but could not save settings file: {ex.Message}");
            }
        }

        /// <summary>Migrates one non-parameter secret if it is still plain text, keyed by
        /// server + user + step scope + field. Returns whether the value was migrated
        /// (the caller then saves the settings file).</summary>
        private bool MigrateOptionSecret(string stepScope, string server, string user, string field, string current, Action<string> setter)
        {
            // Empty or null values have nothing to migrate.
            if (string.IsNullOrEmpty(current)) return false;
            try
            {
                // A missing step name falls back to "step", so the key is still scoped.
                var key = CredentialManager.StandaloneSecretKey(server, user, stepScope ?? "step", field);
                var (migrated, changed, migratedKey) = CredentialManager.MigrateStandaloneSecret(current, key);
                if (changed)
                {
                    // Only a migrated value is written back, replacing the plain text with the
                    // store reference.
                    setter(migrated);
                    Logger.Info($"Auto-migrated option secret '{field}' to the credential store (as '{migratedKey}'). " +
                                $"On other machines, add this credential manually via Credential Manager.");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"Could not migrate option secret '{field}': {ex.Message}");
            }
            return false;
        }

        /// <summary>Migrates plain secret values of a value set (same flow as
        /// the parameter loop, the value set itself supplies host + login context);
        /// returns whether anything was replaced — the caller saves the settings.</summary>
        private static bool MigrateValueSetSecrets(GlobalParameterValueSetInfo valueSet)
        {
            // A value set without values has nothing to migrate.
            if (valueSet == null || string.IsNullOrEmpty(valueSet.Values)) return false;

            // Parsed into name/value pairs so single entries can be replaced and the Values text
            // rebuilt.
            var entries = GlobalParameterValueSetInfo.ParseValues(valueSet.Values).ToList();

            // First entry whose lower-cased name passes the test; null when none does.
            string FindSibling(Func<string, bool> nameMatches) => entries
                .FirstOrDefault(it => nameMatches(it.Key.ToLowerInvariant())).Value;
            bool any = false;
            for (int i = 0; i < entries.Count; i++)
            {
                var parameterName = entries[i].Key;
                if (!CredentialManager.IsSecretParameterName(parameterName)) continue;
                var host = FindSibling(n => n.Contains("host") || n.Contains("server"));
                // User lookup skips password names: "DbUser" qualifies, but "UserPwd" and
                // "UserPassword" don't.
                var user = FindSibling(n => (n.Contains("user") || n.EndsWith("uid")) && !n.Contains("password") && !n.EndsWith("pwd"));
                // The value set name scopes the key, or "valueset" when it has none.
                var key = CredentialManager.StandaloneSecretKey(host, user, valueSet.ValueSetName ?? "valueset", parameterName);
                var (migratedSecret, changed, _) = CredentialManager.MigrateStandaloneSecret(entries[i].Value, key);
                if (changed)
                {
                    entries[i] = new KeyValuePair<string, string>(parameterName, migratedSecret);
                    any = true;
                }
            }
            // Values is rebuilt only when at least one entry changed, so untouched value sets keep
            // their exact text.
            if (any) valueSet.Values = GlobalParameterValueSetInfo.BuildValues(entries);
            return any;
        }

        private static string FindStepParamValue(StepSettings step, Func<string, bool> nameMatches)
        {
            // First parameter with a non-blank value whose lower-cased name passes the test; its
            // value, or null.
            var par = step.Parameters.FirstOrDefault(p =>
                !string.IsNullOrEmpty(p.ParameterName)
                && !string.IsNullOrWhiteSpace(p.ParameterValue)
                && nameMatches(p.ParameterName.ToLowerInvariant()));
            return par?.ParameterValue;
        }

        public Settings LoadDataOrNewSettings()
        {
            return InitializeAndReadFromSettingsFile() ?? new Settings();
        }

        /// <summary>
        /// Rebuilds Model.Actions with one new instance of each discovered action type, passing
        /// this controller to its constructor. Abstract types and types without a (ModelController)
        /// constructor are skipped. A second type with an ActionName already taken is skipped too,
        /// so the first in _types order wins. The action picker is filled only while it is empty,
        /// so later calls leave its existing entries in place.
        /// </summary>
        public void Initialize()
        {
            // The type scan runs once per process; every later call reuses the cached list.
            InitializeStatic();

            Model.Actions.Clear();

            foreach (var actionType in _types)
            {
                if (actionType.IsAbstract || 
                    actionType.GetConstructor(new[] { typeof(ModelController) }) == null)
                    continue;

                // Progress text for the status bar while each type is instantiated.
                Model.Information = string.Format(Resource.StatusCreateInstance, actionType);

                // Instances that aren't BaseAction are skipped.
                if (Activator.CreateInstance(actionType, BindingFlags.CreateInstance, null, new object[] { this },
                        System.Globalization.CultureInfo.DefaultThreadCurrentUICulture) is not BaseAction baseAction)
                {
                    continue;
                }

                Model.Information = string.Format(Resource.StatusCreateInstanceDone, actionType);

                if (!Model.Actions.TryAdd(baseAction.ActionName, baseAction))
                {
                    Logger.Debug($"[{nameof(Initialize)}] Skipping duplicate action '{baseAction.ActionName}' from {actionType}.");
                    continue;
                }
                // The static localized-name table keeps the first name registered for each action
                // across all controllers.
                StepSettings.ActionNamesLocalized.TryAdd(baseAction.ActionName, baseAction.GetLocalizedActionName());
            }
            // The action picker is bound to the UI, so it is filled on the UI thread.
            UiBridge.OnUI(() =>
            {
                if (!Model.ImportActionsDataSource.Any())
                {
                    Model.ImportActionsDataSource.AddRange(
                        Model.Actions
                            .ToList(act => act.Value)
                            .OrderBy(a => a.LocalizedActionName));
                }
                Model.Information = Resource.StatusInitDone;
            }, true);
        }

        /// <summary>
        /// Scans all assemblies loaded at the first call for concrete BaseAction classes, keeping
        /// one type per full name when the same assembly is loaded twice. The cache is filled once;
        /// assemblies loaded later aren't scanned. An empty result leaves the cache empty, so the
        /// next call scans again.
        /// </summary>
        public void InitializeStatic()
        {
            using var lockScope = _staticLock.EnterScope();
            if (_types.Any()) return;
            Model.Information = Resource.StatusInitStatic;
            Type typeBaseAction = typeof(BaseAction);
            _types = AppDomain.CurrentDomain.GetAssemblies()
              .SelectMany(a => a.GetLoadableTypes())
              .Where(p => typeBaseAction.IsAssignableFrom(p))
              .Where(t => t.IsClass && !t.IsAbstract)
              .GroupBy(t => t.FullName)                         //prevent twin assemblies
              .Select(g => g.First())
              .ToList();
            Model.Information = Resource.StatusInitStaticDone;
        }

        private int GetRowIndex(string identifier)
        {
            // Row of the input table for a record identifier, or -1. The identifier dictionary,
            // built case-insensitively by PrepareExecuteQuery, must hold entries, and the action
            // must be an import action.
            if (!Model.IdentifierToRowIndexDictionary.Any()) return -1;
            if (SelectedAction is not IImportAction impAction) return -1;
            int rowIndex = Model.IdentifierToRowIndexDictionary.TryGetValue(identifier, out int outRowIndex) ? outRowIndex : -1;
            // A missing row is reported only when the whole source fits the preview: PreviewCount
            // 1000 with 250 rows adds an error, while PreviewCount 100 with 5000 rows stays
            // silent, since most records were never loaded.
            if (rowIndex == -1 && impAction.SupportCompare && Settings.ActiveStepSettings.PreviewCount > Model.TotalCount)
            {
                Model.AddError(string.Format(Resource.ErrCannotFindRow, identifier));
            }
            return rowIndex;
        }

        /// <summary>
        /// Stores the columns the row writer iterates, even when appending. It then writes the
        /// header: six fixed fields, then each supported column and its Remote twin. Columns {Name,
        /// Email} give
        /// "IsNew;Status;ModifiedInfo;Warning;Error;Identifier;Name;NameRemote;Email;EmailRemote".
        /// OpenCompareFile must have run first.
        /// </summary>
        public void WriteHeaderToCompareFile(Dictionary<string, DestinationSourceMapping> importOptionsSupportedColumns)
        {
            Model.SupportedColumns = importOptionsSupportedColumns;

            // When appending to this run's existing compare file, don't write the header again.
            if (_appendingToCompareFile) return;

            List<string> headerColumns = new List<string>()
            {
                NewIndicatorField,StatusField,ModifiedInfoField,WarningField,ErrorField,IdentifierField
            };

            foreach (var col in Model.SupportedColumns)
            {
                headerColumns.Add(col.Key);
                headerColumns.Add(col.Key + "Remote");
            }

            // The header fields are written unquoted.
            _compareStreamWriter.WriteLine($"{string.Join(CompareFileSeparator, headerColumns)}");
        }

        /// <summary>
        /// Opens the compare CSV for the current action and input file. The name starts with
        /// "Compare" in compare-only mode and "Process" otherwise. It is followed by step number,
        /// platform, tenant, organizational unit, action, start time, execution counter and the
        /// input file name, made into a valid file name.
        /// </summary>
        public void OpenCompareFile()
        {
            // An input file name becomes part of the name, so several input files in one run get
            // separate compare files.
            string fileLabel = string.IsNullOrEmpty(Model.CurrentInputFileName) ? "" : "_" + Model.CurrentInputFileName;
            string fileName = (Model.OnlyCompare ? "Compare" : "Process") + StringExtensions.MakeValidFileName(
                $"_{Settings.ActiveStepNo}_{ActiveSessionInfo.TargetPlatform}_{ActiveSessionInfo.Tenant}_" +
                $"{ActiveSessionInfo.OrganizationalUnit}_{SelectedAction.LocalizedActionName}_" +
                $"{Model.StartUpTime:ddMMyy_hhmmss}_{Model.ExecutionCounter}{fileLabel}.csv");
            // Append only to a file this run created itself; otherwise start a new one.
            string newPath = Path.Combine(GetCompareDirectory(), fileName);
            // Appends only when this run already opened exactly this path and the file still
            // exists; a file from another run with the same name is overwritten.
            _appendingToCompareFile = string.Equals(_compareFileOfThisRun, newPath, StringComparison.OrdinalIgnoreCase)
                && File.Exists(newPath);
            _compareFileOfThisRun = newPath;
            Model.CompareFileName = newPath;
            // A new file gets a UTF-8 BOM; appending keeps writing to the existing content. The
            // writer stays open until CloseCompareFile.
            _compareStreamWriter = new StreamWriter(Model.CompareFileName, _appendingToCompareFile, Encoding.UTF8);
        }

        /// <summary>
        /// Writes one compare row whose fields line up with WriteHeaderToCompareFile, because both
        /// walk the same Model.SupportedColumns dictionary. Each supported column contributes two
        /// fields: a modified pair (source, remote), a new value and an empty field, an unchanged
        /// pair, or two empty fields.
        /// </summary>
        public void WriteRowToCompareFile(BaseModificationInfo modificationInfo, string status, string warning, string error)
        {
            var isNew = modificationInfo.IsNew ? "true" : "false";

            // New records get the new-row prefix in front of the modification text.
            List<object> rowData = new()
            {
                isNew, status ?? "",
                (modificationInfo.IsNew ? Resource.ModInfoNewRowPrefix : "") + modificationInfo,
                warning ?? "",
                error ?? "",
                modificationInfo.Identifier ?? ""
            };

            foreach (var col in Model.SupportedColumns)
            {
                if (modificationInfo.ModifiedValues.TryGetValue(col.Key, out var pair))
                {
                    rowData.Add(pair.Key);
                    rowData.Add(pair.Value);
                }
                else if (modificationInfo.NewValues.TryGetValue(col.Key, out var value))
                {
                    rowData.Add(value);
                    rowData.Add(null);
                }
                else if (modificationInfo.UnchangedColumns.TryGetValue(col.Key, out var kvValue))
                {
                    rowData.Add(kvValue.Key);
                    rowData.Add(kvValue.Value);
                }
                else
                {
                    rowData.Add(null);
                    rowData.Add(null);
                }
            }

            // Strings lose every ";" and "\"" and are then quoted, so "a;b" is written as
            // "\"ab\""; other values such as 5 are written unquoted, and null as an empty field.
            var quotedData = string.Join(CompareFileSeparator, rowData.ToList(fieldValue => fieldValue is string fieldValueAsString
                ? (CompareFileQuote + (fieldValueAsString).Replace(CompareFileSeparator, "").Replace(CompareFileQuote, "") + CompareFileQuote)
                : ((fieldValue ?? "").ToString())));

            _compareStreamWriter.WriteLine(quotedData);
        }

        /// <summary>
        /// Records a changed record: increments the change counter and, in compare-only mode,
        /// writes a compare row with modifiedText. When the record has a grid row, it then fills
        /// the source and remote cells, sets Status "Changed" and the modification text, and
        /// updates warnings.
        /// </summary>
        public void UpdateModifiedEntityStatus(BaseModificationInfo baseModificationInfo, string modifiedText = "Modified")
        {
            Model.IncrementChangeCount();

            if (Model.OnlyCompare)
            {
                WriteRowToCompareFile(baseModificationInfo, modifiedText, "", "");
            }

            // Without a row in the input table (e.g. beyond the preview) only the counters and
            // compare file are updated.
            int rowIndex = GetRowIndex(baseModificationInfo.Identifier);
            // A record outside the loaded rows still gets its warnings counted, just without a
            // grid row to show them in.
            if (rowIndex < 0) { UpdateWarningEntityStatus(baseModificationInfo); return; }

            UpdateSourceAndRemoteValues(baseModificationInfo.ModifiedValues, rowIndex);
            FillEmptySourceAndRemoteValues(baseModificationInfo.UnchangedColumns, rowIndex);
            // The dictionary indexer throws when the table has no Status or ModifiedInfo column,
            // so AddStatusColumns and the ModifiedInfo column must be in place first.
            int columnIndex = Model.ColumnNameToIndexDictionary[StatusField];
            int modifiedInfoColIndex = Model.ColumnNameToIndexDictionary[ModifiedInfoField];
            UpdateUiTable(rowIndex,columnIndex, "Changed");
            UpdateUiTable(rowIndex, modifiedInfoColIndex, baseModificationInfo.ToString());
            UpdateWarningEntityStatus(baseModificationInfo);
        }

        /// <param name="fieldsToUpdateRemoteValue">What should be set, and also add a column named destColumn + "Remote".</param>
        private void UpdateSourceAndRemoteValues(Dictionary<string, KeyValuePair<dynamic, dynamic>> fieldsToUpdateRemoteValue, int rowIndex)
        {
            // Per field: resolve the data column, write the source value, then the remote value
            // into its Remote twin. An empty source value leaves both cells unchanged, and an
            // exception on one field is reported and the rest continue.
            foreach (var kvp in fieldsToUpdateRemoteValue)
            {
                try
                {
                    //OBS! We cannot only UPDATE the source DataTable since we always add a destinationColumn + Remote but base it on the source one, hence, we need a destinationColumn for the source too.
                    var columnName = GetDataColumnName(kvp.Key);
                    // A field with no column in the table is skipped.
                    if (!Model.ColumnNameToIndexDictionary.TryGetValue(columnName, out int columnIndex)) continue;
                    dynamic dynSourceValue = kvp.Value.Key ?? DBNull.Value;
                    dynamic dynRemoteValue = kvp.Value.Value ?? DBNull.Value;
                    if (string.IsNullOrEmpty(dynSourceValue.ToString())) continue;

                    UpdateUiTable(rowIndex, columnIndex, dynSourceValue.ToString());
                    // The remote cell is written only when the remote value is non-empty and the
                    // Remote twin exists.
                    if (!string.IsNullOrEmpty((string)dynRemoteValue.ToString()) && Model.ColumnNameToIndexDictionary.TryGetValue(columnName + "Remote", out int remoteColumnIndex))
                    {
                        UpdateUiTable(rowIndex, remoteColumnIndex, dynRemoteValue.ToString());
                    }
                }
                catch (Exception ex)
                {
                    AddError(ex.Message);
                }
            }
        }

        /// <summary>
        /// When a value in an entity is changed it might not have the same amount of columns, hence, this function fills the blanks for these columns.
        /// </summary>
        private void FillEmptySourceAndRemoteValues(Dictionary<string, KeyValuePair<dynamic, dynamic>> unchangedFields, int rowIndex)
        {
            // For unchanged fields: a cell that already has a value has it copied into an empty
            // Remote cell, since source and remote are equal. An empty cell gets both source and
            // remote filled from the pair.
            foreach (var kvp in unchangedFields)
            {
                if (!IsCellEmpty(rowIndex, kvp.Key))
                {
                    FillEmptyCell(rowIndex, kvp.Key + "Remote", CellText(rowIndex, kvp.Key));
                    continue;
                }

                FillEmptyCell(rowIndex, kvp.Key, kvp.Value.Key);
                FillEmptyCell(rowIndex, kvp.Key + "Remote", kvp.Value.Value);
            }
        }

        /// <summary>
        /// When a value in an entity is changed then some columns might not have the same amount as before the mapping change, hence, this function fills the blanks.
        /// </summary>
        private void FillEmptyNewValues(Dictionary<string, dynamic> newValues, int rowIndex)
        {
            // New records have no remote value; only empty source cells are filled.
            foreach (var kvp in newValues)
            {
                FillEmptyCell(rowIndex, kvp.Key, kvp.Value);
            }
        }

        private void FillEmptyCell(int rowIndex, string columnName, dynamic value)
        {
            // Only empty cells of existing columns are written; null or empty values are ignored.
            // A cell that already has content is never overwritten.
            var stringValue = value != null ? value.ToString() : null;

            if (string.IsNullOrEmpty(stringValue)) return;
            if (!Model.ColumnNameToIndexDictionary.TryGetValue(columnName, out int columnIndex)) return;
            if (!IsCellEmpty(rowIndex, columnName)) return;

            UpdateUiTable(rowIndex, columnIndex, stringValue);
        }

        private string CellText(int rowIndex, string columnName)
        {
            // Null when the column is unknown or the row index is out of range.
            if (!Model.ColumnNameToIndexDictionary.TryGetValue(columnName, out int columnIndex)) return null;
            try
            {
                return Model.InputSourceDataTable.Rows[rowIndex][columnIndex]?.ToString();
            }
            catch (Exception)
            {
            }
            return null;
        }

        private bool IsCellEmpty(int rowIndex, string columnName)
        {
            // An unknown column counts as not empty, so callers skip it instead of writing a cell
            // that doesn't exist.
            if (!Model.ColumnNameToIndexDictionary.TryGetValue(columnName, out int columnIndex)) return false;
            try
            {
                var value = Model.InputSourceDataTable.Rows[rowIndex][columnIndex];
                // Null, DBNull and an empty string all count as empty.
                return value == null || value == DBNull.Value || string.IsNullOrEmpty(value.ToString());
            }
            catch (Exception ex)
            {
                AddError(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes the new identifier into the Identifier cell and adds it to the index, leaving the
        /// old key, so both identifiers find the row. An unknown old identifier or an
        /// already-indexed new one leaves the index as it is.
        /// </summary>
        public void UpdateIdentifier(string oldIdentifier, string newIdentifier)
        {
            int rowIndex = GetRowIndex(oldIdentifier);

            if (rowIndex < 0) return;

            if (Model.ColumnNameToIndexDictionary.TryGetValue(IdentifierField, out int columnIndex))
            {
                Model.InputSourceDataTable.Rows[rowIndex][columnIndex] = newIdentifier;
            }

            if (!Model.IdentifierToRowIndexDictionary.ContainsKey(newIdentifier))
            {
                Model.IdentifierToRowIndexDictionary.Add(newIdentifier, rowIndex);
            }
        }

        /// <summary>
        /// Sets a cell by record identifier and column name; unknown identifiers and unknown
        /// columns are ignored.
        /// </summary>
        public void UpdateField(string identifier, string fieldName, string newValue)
        {
            int rowIndex = GetRowIndex(identifier);

            if (rowIndex < 0) return;

            if (Model.ColumnNameToIndexDictionary.ContainsKey(fieldName))
            {
                int columnIndex = Model.ColumnNameToIndexDictionary[fieldName];
                Model.InputSourceDataTable.Rows[rowIndex][columnIndex] = newValue;
            }
        }

        /// <summary>
        /// Records a new record: counts it and, in compare-only mode, writes a compare row "New". A
        /// record with a grid row also gets empty cells filled, Status "New", its modification text
        /// and its warnings.
        /// </summary>
        public void UpdateNewEntityStatus(BaseModificationInfo baseModificationInfo)
        {
            Model.IncrementNewCount();

            if (Model.OnlyCompare)
            {
                WriteRowToCompareFile(baseModificationInfo, "New", "", "");
            }

            int rowIndex = GetRowIndex(baseModificationInfo.Identifier);
            if (rowIndex < 0) { UpdateWarningEntityStatus(baseModificationInfo); return; }

            FillEmptyNewValues(baseModificationInfo.NewValues, rowIndex);
            int columnNameToIndex = Model.ColumnNameToIndexDictionary[StatusField];
            Model.InputSourceDataTable.Rows[rowIndex][columnNameToIndex] = "New";
            columnNameToIndex = Model.ColumnNameToIndexDictionary[ModifiedInfoField];
            Model.InputSourceDataTable.Rows[rowIndex][columnNameToIndex] = baseModificationInfo.ToString();
            UpdateWarningCell(baseModificationInfo, rowIndex);
        }

        /// <summary>
        /// Counts the record as new and marks its row "New", without a compare row or modification
        /// text.
        /// </summary>
        public void UpdateSkipNewEntityStatus(string identifier)
        {
            Model.IncrementNewCount();

            int rowIndex = GetRowIndex(identifier);
            if (rowIndex < 0) return;

            int columnNameToIndex = Model.ColumnNameToIndexDictionary[StatusField];
            Model.InputSourceDataTable.Rows[rowIndex][columnNameToIndex] = "New";
        }

        /// <summary>
        /// Records a written record. Its warnings are joined with ",". The committed counter and
        /// the run guard are updated, and a compare row is always written, "Ignored" when skipped
        /// and "Persisted" otherwise. The grid row, if any, gets Processed "true" and the
        /// modification text.
        /// </summary>
        public void UpdatePersistedEntityStatus(BaseModificationInfo baseModificationInfo, bool skipped)
        {
            string warningsText = baseModificationInfo.Warnings.TryGetValue(baseModificationInfo.Identifier, out var warningsOut) ? string.Join(",", warningsOut)  : string.Empty;
            Model.IncrementCommittedCount();
            Model.RunGuard?.Persisted();
            WriteRowToCompareFile(baseModificationInfo, skipped ? "Ignored" : "Persisted", warningsText, "");
            int rowIndex = GetRowIndex(baseModificationInfo.Identifier);
            if (rowIndex < 0) return;
            int columnIndex = Model.ColumnNameToIndexDictionary[ProcessedField];
            Model.InputSourceDataTable.Rows[rowIndex][columnIndex] = "true";
            columnIndex = Model.ColumnNameToIndexDictionary[ModifiedInfoField];
            Model.InputSourceDataTable.Rows[rowIndex][columnIndex] = baseModificationInfo.ToString();
            if (!string.IsNullOrWhiteSpace(warningsText)) UpdateWarningCell(baseModificationInfo, rowIndex);
        }

        /// <summary>
        /// Records a failed record: counts the error and writes a compare row with status "Error"
        /// and the message. The grid cell gets the message and the model an error. The run guard
        /// may return a reason to stop the whole run.
        /// </summary>
        public void UpdateErrorEntityStatus(BaseModificationInfo baseModificationInfo, string error)
        {
            Model.IncrementErrorCount();
            WriteRowToCompareFile(baseModificationInfo, ErrorField, "", error);

            int rowIndex = GetRowIndex(baseModificationInfo.Identifier);
            if (rowIndex < 0) return;
            int columnIndex = Model.ColumnNameToIndexDictionary[ErrorField];
            Model.InputSourceDataTable.Rows[rowIndex][columnIndex] = error;
            UpdateWarningCell(baseModificationInfo, rowIndex);
            Model.AddError(error);
            // The run guard may return a reason to stop the run.
            var stop = Model.RunGuard?.Error(error);
            if (stop != null) Model.StopRun(stop);
        }

        /// <summary>
        /// Adds the number of warnings recorded under the record's identifier to the warning total
        /// and shows them in the row's Warning cell; a record without warnings changes nothing.
        /// </summary>
        public void UpdateWarningEntityStatus(BaseModificationInfo baseModificationInfo)
        {
            if (!baseModificationInfo.Warnings.TryGetValue(baseModificationInfo.Identifier, out var warnings)) return;
            if (!warnings.Any()) return;
            Model.AddWarningCount(warnings.Count);
            int rowIndex = GetRowIndex(baseModificationInfo.Identifier);
            if (rowIndex < 0) return;
            UpdateWarningCell(baseModificationInfo, rowIndex);
        }

        /// <summary>
        /// Records an unchanged record: counts it, writes a compare row "Unchanged", and for a grid
        /// row fills empty cells and sets the status, warnings and modification text.
        /// </summary>
        public void UpdateUnchangedEntityStatus(BaseModificationInfo baseModificationInfo)
        {
            Model.IncrementUnchangedCount();

            WriteRowToCompareFile(baseModificationInfo, "Unchanged", "", "");

            int rowIndex = GetRowIndex(baseModificationInfo.Identifier);
            if (rowIndex < 0) { UpdateWarningEntityStatus(baseModificationInfo); return; }

            FillEmptySourceAndRemoteValues(baseModificationInfo.UnchangedColumns, rowIndex);
            int columnIndex = Model.ColumnNameToIndexDictionary[StatusField];
            UpdateUiTable(rowIndex, columnIndex, "Unchanged");
            UpdateWarningCell(baseModificationInfo, rowIndex);
            columnIndex = Model.ColumnNameToIndexDictionary[ModifiedInfoField];
            UpdateUiTable(rowIndex, columnIndex, baseModificationInfo.ToString());
        }

        /// <summary>
        /// A write to a row that has gone is dropped without an error.
        /// </summary>
        private void UpdateUiTable(int rowIndex, int columnIndex, string value)
        {
            try
            {
                Model.InputSourceDataTable.Rows[rowIndex][columnIndex] = value;
            }
            catch
            {
                // The row may be gone by now; the next refresh repopulates it.
            }
        }

        private void UpdateWarningCell(BaseModificationInfo baseModificationInfo, int rowIndex)
        {
            // The indexer throws when the table has no Warning column, so AddStatusColumns must
            // have run.
            int columnIndex = Model.ColumnNameToIndexDictionary[WarningField];

            if (!baseModificationInfo.Warnings.TryGetValue(baseModificationInfo.Identifier, out var warnings)) return;

            // Each call adds one to the warning total, however many warnings the record has.
            Model.AddWarningCount(1);
            // Warnings are shown joined by "," in one cell.
            UpdateUiTable(rowIndex, columnIndex, string.Join(",", warnings));
        }

        /// <summary>
        /// Appends one summary line for the current step to the run's summary file in the compare
        /// folder. The name holds platform, tenant, organizational unit and start time, so every
        /// step of one run writes to the same file.
        /// </summary>
        public void WriteAndCloseSummaryFile()
        {
            string compareDirectory = GetCompareDirectory();
            var summaryFileName = StringExtensions.MakeValidFileName($"Summary_{ActiveSessionInfo.TargetPlatform}_{ActiveSessionInfo.Tenant}_"
                              + $"{ActiveSessionInfo.OrganizationalUnit}{Model.StartUpTime:ddMMyy_hhmmss}.txt");
            Model.SummaryFileName = Path.Combine(compareDirectory, summaryFileName);

            using (StreamWriter summaryStreamWriter = new StreamWriter(Model.SummaryFileName, true, Encoding.UTF8))
            {
                WriteSummaryToStream(summaryStreamWriter);
            }
        }

        private void WriteSummaryToStream(StreamWriter summaryStreamWriter)
        {
            // SubStepName is followed by a space only when it isn't empty.
            string actionInstanceNo = SelectedAction.SubStepName + (!string.IsNullOrEmpty(SelectedAction.SubStepName) ? " " : "");
            // File-mode steps also name their source file.
            string file = Settings.ActiveStepSettings.FileMode ? Resource.SummarySourceFile + ": " + Settings.ActiveStepSettings.FileName : "";

            // One line with the action name and the total, skipped, new, changed, error, warning
            // and unchanged counts.
            string summaryText = $"{SelectedAction.LocalizedActionName} {actionInstanceNo}{file} {Resource.SummaryTotalCount}: {Model.TotalCount} " +
                                 $"{Resource.SummarySkippedCount}: {Model.SkippedCount}  {Resource.SummaryNewCount}: {Model.NewCount} {Resource.SummaryModifiedCount}: {Model.ChangedCount} " +
                                 $"{Resource.SummaryErrorCount}: {Model.ErrorCount} " +
                                 $"{Resource.SummaryWarningCount}: {Model.WarningCount} => " +
                                 $"{Resource.SummaryUnchangedCount}: {Model.UnchangedCount} ";

            summaryStreamWriter.WriteLine(summaryText);
        }

        /// <summary>
        /// Appends the run's detail block for the current step. It holds a framed title, the
        /// summary line, all errors and warnings, the mapped columns and, for query steps, the
        /// query. The file is shared by all steps of one run.
        /// </summary>
        public void WriteAndCloseDetailFile()
        {
            var activeSettings = Model.Settings.ActiveStepSettings;
            string compareDirectory = GetCompareDirectory();
            var detailFileName = StringExtensions.MakeValidFileName($"Detail_{ActiveSessionInfo.TargetPlatform}_{ActiveSessionInfo.Tenant}_"
                                 + $"{ActiveSessionInfo.OrganizationalUnit}{Model.StartUpTime:ddMMyy_hhmmss}.txt");
            Model.DetailFileName = Path.Combine(compareDirectory, detailFileName);

            using (StreamWriter detailStreamWriter = new StreamWriter(Model.DetailFileName, true,Encoding.UTF8))
            {
                // Finds the stored step with the active step's Guid to print its 1-based position;
                // a step not found prints as 1.
                StepSettings executedStep = Model.Settings.StepSettings.FirstOrDefault(step => step.Guid == activeSettings.Guid);
                int index = executedStep is null ? 1 : Model.Settings.StepSettings.IndexOf(executedStep) + 1; // 1-based index for the reader
                string actionInfo = $"{index} {activeSettings.LocalizedActionName} {activeSettings.StepName} {SelectedAction.SubStepName}";
                // The frame is four characters wider than the title so "- title -" lines up: a
                // 10-character title gets 14 dashes above and below.
                detailStreamWriter.WriteLine(new string('-', actionInfo.Length + 4));
                detailStreamWriter.WriteLine("- " + actionInfo + " -");
                detailStreamWriter.WriteLine(new string('-', actionInfo.Length + 4));
                detailStreamWriter.WriteLine(Environment.NewLine);

                WriteSummaryToStream(detailStreamWriter);

                if (Model.Errors.Any())
                {
                    detailStreamWriter.WriteLine($"{Environment.NewLine}{Resource.SummaryErrorCount}:{Environment.NewLine}{string.Join(Environment.NewLine, Model.Errors)}");
                    detailStreamWriter.WriteLine(Environment.NewLine);

                }

                if (Model.Warnings.Any())
                {
                    detailStreamWriter.WriteLine($"{Environment.NewLine}{Resource.SummaryWarningCount}:{Environment.NewLine}{string.Join(Environment.NewLine, Model.Warnings)}");
                    detailStreamWriter.WriteLine(Environment.NewLine);
                }

                detailStreamWriter.WriteLine(Resource.DetailFileMappingSetup + Environment.NewLine);

                // Only mappings with a source are listed.
                foreach (var dsm in Model.Settings.ActiveStepSettings.DestinationSourceMappings.Where(dsm => dsm.IsMappedToSource()))
                {
                    detailStreamWriter.WriteLine(dsm.ToString());
                }

                detailStreamWriter.WriteLine(Environment.NewLine);

                // File-mode steps have no query to print; the using block closes the writer on
                // this return.
                if (activeSettings.FileMode)
                {
                    return;
                }

                string query = activeSettings.Query;

                detailStreamWriter.WriteLine(query);

                detailStreamWriter.WriteLine(Environment.NewLine);
            }
        }

        /// <summary>
        /// Call at the start of each run so the first OpenCompareFile never appends to a file from
        /// an earlier run with the same name.
        /// </summary>
        public void StartCompareFileRun()
        {
            _compareFileOfThisRun = null;
        }

        /// <summary>
        /// Closing flushes the buffered rows; safe to call when no file is open.
        /// </summary>
        public void CloseCompareFile()
        {
            _compareStreamWriter?.Close();
            _compareStreamWriter = null;
        }

        /// <summary>
        /// Regenerates the step's SQL from its mappings: one "prefix + column + postfix AS
        /// destination" item per usable mapping. It selects from Model.TableName where the
        /// identifier's source is not null, with AdditionalWhere appended. Only import actions are
        /// handled. SQL mode, steps with automatic query update off, and interactive mode keep the
        /// stored query.
        /// </summary>
        public void BuildSourceQuery(int topCount)
        {
            var impAction = Model.GetSelectedAction() as IImportAction;
            if (impAction == null) return; // There's no source columns to build it with anyway.
            StepSettings stepSettings = Settings.ActiveStepSettings;
            string inputQuery = Settings.ActiveStepSettings.Query;
            // Regex.Match reports Index 0 when there is no match, and the \W in the pattern means
            // a keyword at the very start never matches. So the TOP form is used only when " TOP "
            // appears after the start and before " FROM ".
            int fromIndex = inputQuery != null ? Regex.Match(inputQuery, @"\WFROM\W", RegexOptions.IgnoreCase).Index : -1;
            // "SELECT TOP 10 a FROM t" finds TOP at 6 and FROM at 15, so the regenerated query
            // keeps a TOP clause with topCount rows.
            int topIndex = inputQuery != null ? Regex.Match(inputQuery, @"\WTOP\W", RegexOptions.IgnoreCase).Index : -1;
            //topIndex > 0 => we know SELECT is before TOP
            string queryTemplate = topIndex > 0 && topIndex < fromIndex ? "SELECT TOP {0} {1}" + Environment.NewLine + "FROM [{2}]" + Environment.NewLine + "WHERE {3} IS NOT NULL " : "SELECT {1}" + Environment.NewLine + "FROM [{2}]" + Environment.NewLine + "WHERE {3} IS NOT NULL ";

            // Leave the query as it is in SQL mode, without auto update or in interactive mode
            if (stepSettings.SqlMode || stepSettings.AutoUpdateQuery == false || InteractiveMode)
                return;

            string selectAdditions = "";
            foreach (DestinationSourceMapping columnMapping in stepSettings.DestinationSourceMappings)
            {
                // Mappings without a source column and without an expression select nothing.
                if (string.IsNullOrEmpty(columnMapping.SourceColumn) && string.IsNullOrEmpty(columnMapping.ColumnExpression))
                    continue;

                // Calculated pseudo-columns are not in the source table and are left out of the
                // SELECT.
                if (string.IsNullOrEmpty(columnMapping.ColumnExpression) && CalculatedSourceColumns.IsCalculated(columnMapping.SourceColumn))
                {
                    continue; // pseudo-column: nothing to SELECT - CalculatedSourceColumns.Produce works out its value from the other columns
                }

                // A source column missing from the source column list is left out, so the query
                // never names a column the table doesn't have.
                if (!string.IsNullOrEmpty(columnMapping.SourceColumn) && string.IsNullOrEmpty(columnMapping.ColumnExpression) && Model.SourceColumnSource.All(scs => scs.ColumnName != columnMapping.SourceColumn))
                    continue;

                // Prefix "X" on source "Code" mapped to "Id" gives "\"X\"+[Code] AS Id"; a column
                // expression replaces the bracketed column.
                var addition = $"{FormatAsSqlString("", columnMapping.Prefix, "+")}" +
                               $"{(columnMapping.ColumnExpression ?? "[" + columnMapping.SourceColumn + "]")}" +
                               $"{FormatAsSqlString("+", columnMapping.Postfix, "")} AS {columnMapping.DestinationColumn}";

                // Items are separated by ", " and each placed on its own indented line.
                selectAdditions += (selectAdditions.Length > 0 ? ", " : "") + Environment.NewLine + "   " + addition;
            }
            string sourceIdColumnName = GetSourceNameOfIdentifier(impAction);

            // A plain name is bracketed, while an expression that already contains "[" is used as
            // is.
            if (sourceIdColumnName != null && !sourceIdColumnName.Contains('['))
                sourceIdColumnName =  "[" + sourceIdColumnName + "]";

            // Parameters are TOP count, select list, table and identifier column.
            string query = string.Format(queryTemplate, topCount, selectAdditions, Model.TableName, sourceIdColumnName ?? "1 = 1");
            // AdditionalWhere is ANDed after the identifier condition.
            if (!string.IsNullOrEmpty(stepSettings.AdditionalWhere))
            {
                query += " AND " + stepSettings.AdditionalWhere;
            }

            stepSettings.Query = query;
        }

        /// <summary>
        /// Loads the active step's source schema, and up to 1000 rows when fetchData is set, into
        /// Model.RawInputSource. It refreshes the shared source column list and remembers which
        /// step it belongs to. Errors become a warning and an error on the model. The finally
        /// always restores the Clear entry and the calculated columns in the dropdown.
        /// </summary>
        public void BuildRawInputSource(bool fetchData = false)
        {
            Logger.Debug($"ENTER BuildRawInputSource(fetchData={fetchData})");
            DataTable stuffToDisplay = new DataTable();
            List<string> discoveredColumns = new List<string>();
            List<ColumnInfo> toRemoveBuffer = new List<ColumnInfo>();
            List<ColumnInfo> toAddBuffer = new List<ColumnInfo>();

            try
            {
                // Lets the action prepare for a fetch before anything is read.
                SelectedAction.FetchDataStart();

                Model.Information = Resource.StatusFetchingSchema;
                // A step without a usable connection string ends here; the finally still runs.
                if (string.IsNullOrWhiteSpace(GetActiveConnectionString()))
                {
                    return;
                }

                // A file step whose file (or first match of its pattern) is missing ends here
                // without a schema.
                if (Settings.ActiveStepSettings.FileMode
                    && (Settings.ActiveStepSettings.FileName == null || !File.Exists(InputFileSet.FirstMatchOrSelf(Settings.ActiveStepSettings.FullPath))))
                {
                    return;
                }

                bool fetched;
                // Native file steps read the file directly; all other steps need the SQL provider.
                if (IsNativeFileActive())
                {
                    PopulateRawInputFromFile(stuffToDisplay, fetchData);
                    fetched = true;
                }
                else
                {
                    if (_sqlSourceProvider == null)
                        throw new InvalidOperationException(OleDbWorkerLocation.NotAvailableMessage);
                    fetched = _sqlSourceProvider.PopulateRawInput(this, stuffToDisplay, fetchData);
                }

                // The dropdown diff is computed only when something was fetched.
                if (fetched) ComputeSourceColumnDiffs(stuffToDisplay, discoveredColumns, out toRemoveBuffer, out toAddBuffer);

                // Replaced even when nothing was fetched, in which case the list is empty.
                Model.SourceColumns = discoveredColumns.ToList();
                // Marks these columns as this step's, so BuildDestinationSourceMapping doesn't
                // prune another step's mappings against them.
                RememberSourceColumnsOwner(Settings.ActiveStepSettings);

                // Removals come first and additions are appended in name order.
                foreach (var column in toRemoveBuffer) { Model.SourceColumnSource.Remove(column); }
                foreach (var column in toAddBuffer) { Model.SourceColumnSource.Add(column); }

                Model.RawInputSource = stuffToDisplay;
                // A successful fetch clears errors and warnings left from earlier attempts.
                Model.ClearErrorsAndWarnings();

                Model.Information = Resource.StatusFetchingSchemaDone;
            }
            catch (Exception ex)
            {
                AddWarning($"BuildRawInputSource failed: {ex}");
                Model.AddError(ex);
                Model.Information = Resource.StatusFetchingSchemaFailed;
            }
            finally
            {
                if (Model.SourceColumnSource.All(scs => scs.ColumnName != Resource.Clear))
                {
                    Model.SourceColumnSource.Insert(0, new ColumnInfo(Resource.Clear));
                }

                // Runs after every outcome, including early returns and errors, so the calculated
                // columns are always offered.
                OfferCalculatedSourceColumns();
            }
        }

        /// <summary>
        /// Keeps the source column dropdown in step with the action: the columns the
        /// action itself computes belong in it, stale pseudo-columns are dropped.
        /// </summary>
        private void OfferCalculatedSourceColumns(string actionName = null)
        {
            // No action name and no active step means nothing is selected and no column is
            // calculated; otherwise the named or active import action's calculated columns are
            // used, and an empty list when it has none.
            var calculated = (actionName is null
                             && Model.Settings.ActiveStepSettings is null ? null // Nothing selected yet.
                                 : GetImportAction(actionName)?.GetCalculatedSourceColumns())
                             ?? Array.Empty<string>();

            // Calculated entries the current action doesn't produce are removed, for example after
            // switching to another action.
            foreach (var stale in Model.SourceColumnSource
                .Where(it => CalculatedSourceColumns.IsCalculated(it.ColumnName) && !calculated.Contains(it.ColumnName))
                .ToList())
                Model.SourceColumnSource.Remove(stale);
            // Missing calculated columns are appended at the end.
            foreach (var column in calculated.Where(it => Model.SourceColumnSource.All(ci => ci.ColumnName != it)))
                Model.SourceColumnSource.Add(new ColumnInfo(column));
        }

        /// <summary>
        /// Records which step the current <see cref="Model.SourceColumns"/> were fetched for.
        /// They are a property of that one step's source — paths, file type, table, query:
        /// a result arriving after a step switch must not be applied to another step.
        /// </summary>
        private void RememberSourceColumnsOwner(StepSettings step)
        {
            _sourceColumnsStep = step;
            // A null step also clears the stored signature.
            _sourceColumnsSourceKey = step == null ? null : SourceKey(step);
        }

        /// <summary>True while the shared <see cref="Model.SourceColumns"/> belong to this step's
        /// current source.</summary>
        private bool SourceColumnsAreFor(StepSettings step) =>
            step != null && ReferenceEquals(step, _sourceColumnsStep)
            && SourceKey(step) == _sourceColumnsSourceKey;

        /// <summary>A signature of the parts of the source configuration that determine the
        /// fetched columns — mode, file, table, query, header row. NOT the mappings.</summary>
        private static string SourceKey(StepSettings step) => string.Join("\u001F", step.SqlMode, step.FullPath,
            step.TableName, step.SqlMode ? step.Query : null,
            step.GetParameterValue(BaseImportActionParameterNames.HeaderRow));

        /// <summary>
        /// True while the active step reads its source natively from CSV/fixed-width/Excel
        /// (FileMode + IsNativeFile), via <see cref="DataProviders.FileDataSourceFactory"/>.
        /// </summary>
        private bool IsNativeFileActive()
        {
            // True only for a file-mode active step set to native reading; everything else goes
            // through the SQL provider.
            var step = Settings.ActiveStepSettings;
            return step != null && step.FileMode && Settings.ActiveStepSettings.IsNativeFile;
        }

        private IFileDataSource CreateNativeFileSource()
        {
            // The caller owns and disposes the returned source.
            var step = Settings.ActiveStepSettings;

            // A workbook may hold many sheets; natively we read just one. If TableName
            // is not one of this workbook's sheets, resolve one explicitly.
            if (step.FileType == global::SyncTool.Sync.BaseClasses.FileType.Excel)
                ResolveExcelSheet(step);

            // Excel sheet resolution must come first, since the factory reads the sheet from the
            // step settings.
            return FileDataSourceFactory.Create(step);
        }

        private void ResolveExcelSheet(StepSettings step)
        {
            // Opened only to list the workbook's sheets and disposed at the end of the method.
            using var excel = new ExcelFileDataSource(FileDataSourceFactory.OptionsFor(step));
            var sheets = excel.GetSheetNames();
            // A workbook without sheets keeps the stored table name.
            if (sheets.Count == 0) return;

            // Stored sheet names may end in "$", so "Data$" is compared as "Data", ignoring case.
            var current = step.TableName?.TrimEnd('$');
            // Keep a chosen sheet that exists in this workbook.
            if (!string.IsNullOrEmpty(current)
                && sheets.Any(s => string.Equals(s, current, StringComparison.OrdinalIgnoreCase)))
                return;

            // Several sheets: let the model's resolver pick one, else take the first.
            Model.TableName = sheets.Count > 1
                ? Model.OnTabResolver != null
                    ? Model.OnTabResolver(sheets.ToList())
                    : sheets[0] // first sheet for non-interactive runs
                : sheets[0];
        }

        /// <summary>
        /// The rows of a native-mode step's source, projected down to the step's
        /// mapped source columns - for the callers that iterate the source themselves.
        /// </summary>
        public void ForEachMappedRow(Action<IDataRecord> handle, CancellationToken cancellationToken)
        {
            // Streams every row of a native step's source without a row cap. Each row is projected
            // to the mapped source columns and handed to the callback. Cancellation is checked
            // between rows.
            StepSettings step = Settings.ActiveStepSettings;

            using var source = CreateNativeFileSource();
            // Mapped columns missing from the source are silently ignored here, unlike
            // ExecuteSourceQueryNativeFile, which warns about them.
            var mappedColumns = MappedColumnBuilder.Build(
                step.DestinationSourceMappings, source.GetColumns(), _ => { });

            foreach (var row in source.StreamRows(cancellationToken))
            {
                cancellationToken.ThrowIfCancellationRequested();
                handle(new MappedDataRecord(row, mappedColumns));
            }
        }

        /// <summary>
        /// Materializes a native-mode step's rows into <see cref="Model.InputSourceDataTable"/>,
        /// each projected down to the mapped source columns.
        /// </summary>
        private void ExecuteSourceQueryNativeFile()
        {
            // Loads a native step's rows into Model.InputSourceDataTable. Status columns come
            // first, then one object column per mapped destination. Rows are limited to
            // PreviewCount, or to 1000 when it is zero or less. Then Remote columns and value
            // rules are applied.
            Logger.Debug("ENTER ExecuteSourceQueryNativeFile");
            AddStatusColumns(Model.InputSourceDataTable);

            StepSettings step = Settings.ActiveStepSettings;

            using var source = CreateNativeFileSource();

            // Each mapped source column the file lacks adds a warning and is left out of the
            // projection.
            var mappedColumns = MappedColumnBuilder.Build(
                step.DestinationSourceMappings, source.GetColumns(),
                sourceColumn => AddWarning(string.Format(Resource.WarnMappedColumnMissing, sourceColumn)));

            foreach (var mapped in mappedColumns)
            {
                // A destination column already in the table is not added again.
                if (!Model.InputSourceDataTable.Columns.Contains(mapped.DestinationColumn))
                {
                    Model.InputSourceDataTable.Columns.Add(mapped.DestinationColumn, typeof(object));
                }
            }

            int previewCount = step.PreviewCount > 0 ? step.PreviewCount : NativeFilePreviewRowCount;
            int rowsFetched = 0;

            foreach (var raw in source.StreamRows(CancellationToken.None))
            {
                // The post-increment check stops before adding the (previewCount+1)-th row: with
                // PreviewCount 3, rows 1 to 3 are added and the fourth read ends the loop.
                if (rowsFetched++ >= previewCount) break;

                var projected = new MappedDataRecord(raw, mappedColumns);
                var row = Model.InputSourceDataTable.NewRow();

                for (int i = 0; i < projected.FieldCount; i++)
                {
                    // Values are copied by column name, with DBNull kept for empty fields.
                    row[projected.GetName(i)] = projected.IsDBNull(i) ? DBNull.Value : projected.GetValue(i);
                }

                Model.InputSourceDataTable.Rows.Add(row);
            }

            // Value rules and Remote columns need the data rows in place, so this runs last.
            AddRemoteColumnAndProcessCustomExpressions(Model.InputSourceDataTable);
        }

        private void PopulateRawInputFromFile(DataTable stuffToDisplay, bool fetchData)
        {
            // Raw preview: every source column as an object column and, only when fetchData is
            // set, the first 1000 rows copied by position.
            using var source = CreateNativeFileSource();

            foreach (var name in source.GetColumns())
                stuffToDisplay.Columns.Add(name, typeof(object));

            if (!fetchData) return;

            int rowsFetched = 0;
            foreach (var record in source.StreamRows(CancellationToken.None))
            {
                if (rowsFetched++ >= NativeFilePreviewRowCount) break;

                var row = stuffToDisplay.NewRow();
                for (int i = 0; i < record.FieldCount; i++)
                {
                    row[i] = record.IsDBNull(i) ? DBNull.Value : record.GetValue(i);
                }
                stuffToDisplay.Rows.Add(row);
            }
        }

        /// <summary>
        /// Diffs the dropdown against the fetched columns. Current [Clear, A, B] with fetched [B,
        /// C] removes A and adds C. With no fetched columns every entry, Clear included, is
        /// removed, and BuildRawInputSource's finally puts Clear back.
        /// </summary>
        private void ComputeSourceColumnDiffs(DataTable stuffToDisplay, List<string> discoveredColumns, out List<ColumnInfo> toRemoveBuffer, out List<ColumnInfo> toAddBuffer)
        {
            discoveredColumns.Clear();
            foreach (DataColumn col in stuffToDisplay.Columns) { discoveredColumns.Add(col.ColumnName); }

            var current = Model.SourceColumnSource.ToList();

            toRemoveBuffer = current.Where(scs => discoveredColumns.All(nc => scs.ColumnName != nc && scs.ColumnName != Resource.Clear)).ToList();
            // New columns are added sorted by name.
            List<string> toAdd = discoveredColumns.Where(nc => current.All(scs => scs.ColumnName != nc)).OrderBy(col => col).ToList();
            toAddBuffer = toAdd.Select(n => new ColumnInfo(n)).ToList();
        }

        /// <summary>
        /// Fills Model.InputSourceDataTable for the active step and indexes it. It advances the
        /// execution counter unless fetchOnly, resolves the time window and checks the input file.
        /// It then builds and runs the query and stores the new watermark. An allowed missing file
        /// returns early with a warning, and an empty query runs nothing; in both cases no
        /// watermark is written. Errors are added to the model and rethrown.
        /// </summary>
        public void ExecuteSourceQuery(bool fetchOnly = false)
        {
            Logger.Debug($"ENTER ExecuteSourceQuery(fetchOnly={fetchOnly})");
            // Also clears the model's messages and replaces the input table and identifier index
            // with empty ones.
            var tmpCurrentExecutionTimeOffset = PrepareExecuteQuery(fetchOnly, out var lastExecutionDateTimeOffsetKey, out var lastExecutionDateTimeOffset);

            // Throws for a missing input file unless the step allows running without one.
            ThrowIfFileModeAndInputFileDoesNotExists(out var succeedEvenIfNoInputFile);

            if (succeedEvenIfNoInputFile)
            {
                Model.Warnings.Add("Input file not found. Succeeding anyway due to settings. Input file: " + Settings.ActiveStepSettings.FullPath);
                return;
            }

            try
            {
                var query = GetQuery(lastExecutionDateTimeOffset, tmpCurrentExecutionTimeOffset);
                // The query isn't run and the watermark isn't stored when it comes out empty after
                // substitution.
                if (!string.IsNullOrEmpty(query))
                {
                    var fetchSw = Stopwatch.StartNew();
                    // Native file steps ignore the query text and read the file instead.
                    ExecuteSourceQuery(query);
                    // Indexes the rows, then stores the watermark; a missing identifier column
                    // throws before the watermark is stored.
                    ProcessQueryResult(fetchOnly, lastExecutionDateTimeOffsetKey, tmpCurrentExecutionTimeOffset);
                    fetchSw.Stop();
                    Logger.Debug($"ExecuteSourceQuery: done in {fetchSw.ElapsedMilliseconds} ms; rows={Model.InputSourceDataTable?.Rows?.Count}");
                }
            }
            catch (Exception ex)
            {
                Model.AddError(ex);
                throw;
            }
            Model.Information = Resource.StatusFetchingDataDone;
        }

        private void ExecuteSourceQuery(string query)
        {
            Logger.Debug("ENTER ExecuteSourceQuery(query)");
            if (IsNativeFileActive())
            {
                ExecuteSourceQueryNativeFile();
                return;
            }
            // SQL steps fill the table through the provider.
            RequireSqlProvider().FillInputSourceTable(this, query);
        }

        /// <summary>
        /// Only a changed action name refreshes the action-dependent properties.
        /// </summary>
        public void PropertyChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActionName")
            {
                RaiseUiPropertyChangedEvents();
            }
        }

        /// <summary>
        /// Raises change notifications for every property that depends on the selected action, so
        /// bound controls reevaluate visibility and content.
        /// </summary>
        public void RaiseUiPropertyChangedEvents()
        {
            Model.RaisePropertyChanged("SupportFtp");
            Model.RaisePropertyChanged("SupportSqlInput");
            Model.RaisePropertyChanged("SupportImport");
            Model.RaisePropertyChanged("SupportsInputSource");
            Model.RaisePropertyChanged("SupportExport");
            Model.RaisePropertyChanged("SupportExecute");
            Model.RaisePropertyChanged("SupportCompare");
            Model.RaisePropertyChanged("ShowResultGrid");
            Model.RaisePropertyChanged("JobResultSummary");
            Model.RaisePropertyChanged("IsTestMode");
            Model.RaisePropertyChanged("SupportUpload");
            Model.RaisePropertyChanged("SupportImportOrExport");
            Model.RaisePropertyChanged("SupportImportOrExportOrSqlInput");
            Model.RaisePropertyChanged("SupportEmail");
            Model.RaisePropertyChanged("SupportSharePoint");
            Model.RaisePropertyChanged("SelectedAction");
            Model.RaisePropertyChanged("ActiveStepSettings");
            Model.RaisePropertyChanged("IsReadyAndCompareFileExists");
            Model.RaisePropertyChanged("MoreThanOneStep");
            Model.RaisePropertyChanged("SupportMoreThanOneStep");
        }

        private string GetQuery(DateTimeOffset lastExecutionDateTimeOffset, DateTimeOffset currentExecutionTimeOffset)
        {
            string query = Settings.ActiveStepSettings.Query;
            string outputFileName = Settings.ActiveStepSettings?.ExportCustomSqlOptions?.OutputFileName;
            // The date token uses ReRunAsOfDate when set, otherwise the local date of the current
            // execution time, always as yyyy-MM-dd.
            string executionDateStr = (ReRunAsOfDate ?? currentExecutionTimeOffset.LocalDateTime)
                .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            query = SetParameters(query,
                lastExecutionDateTimeOffset,
                currentExecutionTimeOffset, useLocalWallClock: ReRunActive);
            // In the query the date is single-quoted; in the file name below it is inserted bare.
            query = query?.Replace("@currentExecutionDate", "'" + executionDateStr + "'");
            if (outputFileName != null)
            {
                outputFileName = SetParameters(outputFileName,
                    lastExecutionDateTimeOffset,
                    currentExecutionTimeOffset, useLocalWallClock: ReRunActive);
                outputFileName = outputFileName.Replace("@currentExecutionDate", executionDateStr);
                // Quotes, colons and spaces are removed from the file name, so "A B:'C'.csv"
                // becomes "ABC.csv".
                Regex rgx = new Regex("[': ]");
                outputFileName = rgx.Replace(outputFileName, "");
                // The resolved name replaces the stored one on the step, so a later call in the
                // same session finds no tokens left.
                Settings.ActiveStepSettings.ExportCustomSqlOptions.OutputFileName = outputFileName;
            }

            // Parameter substitution runs last, so a parameter value containing a time token is
            // not replaced again.
            query = SetParameters(query);
            return query;
        }

        /// <summary>
        /// For an import action in file mode with a path, a missing file either throws or, when the
        /// step's SucceedEvenIfNoInputFile parameter is "true", sets the out flag. The path is
        /// checked as stored, without expanding file patterns.
        /// </summary>
        public void ThrowIfFileModeAndInputFileDoesNotExists(out bool succeedEvenIfNoInputFile)
        {
            succeedEvenIfNoInputFile = false;
            var stepSettings = Settings.ActiveStepSettings;
            if (stepSettings == null) return;

            // Only values bool.TryParse accepts as true switch this on; a missing parameter means
            // false.
            bool succeedEvenIfNoInputFileIsSwitchedOn = bool.TryParse(stepSettings.GetParameterValue(BaseImportActionParameterNames.SucceedEvenIfNoInputFile), out bool parsedValue) && parsedValue;
            // Non-import actions, query steps, steps without a path and existing files pass
            // without a check.
            if (SelectedAction?.SupportImport != true || !stepSettings.FileMode || string.IsNullOrEmpty(stepSettings.FullPath)
                || File.Exists(stepSettings.FullPath)) return;
            if (succeedEvenIfNoInputFileIsSwitchedOn) succeedEvenIfNoInputFile = true;
            else throw new Exception("Input file not found " + stepSettings.FullPath);
        }

        /// <summary>
        /// SQL-only variant of ExecuteSourceQuery that loads through a data reader. The query is
        /// logged to the job result and the optional CommandTimeout parameter passed on. It does no
        /// input-file check. Errors are added to the model and rethrown.
        /// </summary>
        public void ExecuteWithDataReader(bool fetchOnly = false)
        {
            Logger.Debug($"ENTER ExecuteWithDataReader(fetchOnly={fetchOnly})");
            var tmpCurrentExecutionTimeOffset = PrepareExecuteQuery(fetchOnly, out var lastExecutionDateTimeOffsetKey, out var lastExecutionDateTimeOffset);
            try
            {
                var query = GetQuery(lastExecutionDateTimeOffset, tmpCurrentExecutionTimeOffset);
                SelectedAction.AddToJobResult("Query; " + query);

                // Null when the step has no numeric CommandTimeout.
                var commandTimeOut = Settings.GetActiveStepIntOrNullParameterValue("CommandTimeout");

                RequireSqlProvider().LoadInputSourceViaReader(this, query, commandTimeOut);
                ProcessQueryResult(fetchOnly, lastExecutionDateTimeOffsetKey, tmpCurrentExecutionTimeOffset);

            }
            catch (Exception ex)
            {
                Model.AddError(ex);
                throw;
            }

            Model.Information = Resource.StatusFetchingDataDone;
        }

        /// <summary>
        /// For import actions (unless fetchOnly) rebuilds the column index. In SQL mode mappings
        /// are linked to the same-named result columns. Unselected mapped columns are added and the
        /// identifier column located, then each row indexed by its formatted identifier. Finally
        /// the current execution time is stored as the step's watermark unless fetchOnly or
        /// suppression is set.
        /// </summary>
        private void ProcessQueryResult(bool fetchOnly, string lastExecutionDateTimeOffsetKey, DateTimeOffset currentExecutionTimeOffset)
        {
            if (SelectedAction is IImportAction impAction && !fetchOnly)
            {
                //ImportOptions specific
                int identifierColumnIndex = -1;
                // The index is rebuilt from the new table; entries from an earlier fetch would
                // point at wrong ordinals.
                Model.ColumnNameToIndexDictionary.Clear();
                foreach (DataColumn col in Model.InputSourceDataTable.Columns)
                {
                    // In SQL mode the query's result columns are the destination names, so each
                    // matching mapping takes that column as its source.
                    if (Settings.ActiveStepSettings is { SqlMode: true })
                    {
                        // On query mode the source columns are known. Not so for file mode, Query is irrelevant for excel/csv where all possible source columns can be taken from the CSV/Excel file.
                        var mapping = Settings.ActiveStepSettings.DestinationSourceMappings.FirstOrDefault(dsm =>
                            dsm.DestinationColumn == col.ColumnName);

                        if (mapping != null) mapping.SourceColumn = col.ColumnName;
                    }

                    Model.ColumnNameToIndexDictionary.Add(col.ColumnName, col.Ordinal);

                    // In SQL mode the identifier is found under its mapped source name; in file
                    // mode under the action's identifier name.
                    if (col.ColumnName == (Settings.ActiveStepSettings.SqlMode
                            ? GetSourceNameOfIdentifier(impAction)
                            : impAction.IdentifierName))
                    {
                        identifierColumnIndex = col.Ordinal;
                    }
                }

                // Added before rows are indexed, since the added columns change the column index.
                AddUnselectedMappedColumnsToInputTable(impAction);

                // Without the identifier column rows can't be matched to records; the exception
                // also skips the watermark write below.
                if (identifierColumnIndex == -1)
                {
                    throw new Exception("Could not find mapping for source identifier column " +
                                        GetSourceNameOfIdentifier(impAction));
                }

                int rowIndex = 0;

                foreach (DataRow row in Model.InputSourceDataTable.Rows)
                {
                    int statusColumnIndex = Model.ColumnNameToIndexDictionary[StatusField];

                    if (row[identifierColumnIndex] != null)
                    {
                        // The action formats the identifier from the row, so the key can differ
                        // from the raw cell text.
                        string identifier = impAction.GetUiIdentifierFormatted(row);

                        // Keys compare ignoring case in the current culture: rows "A", "B", "a"
                        // index "A" and "B", and the third row is marked "Duplicated row" while
                        // the key keeps pointing to the first.
                        if (!Model.IdentifierToRowIndexDictionary.ContainsKey(identifier))
                        {
                            Model.IdentifierToRowIndexDictionary.Add(identifier, rowIndex);
                        }
                        else
                        {
                            Model.InputSourceDataTable.Rows[rowIndex][statusColumnIndex] = "Duplicated row";
                        }
                    }

                    rowIndex++;
                }
            }

            // The stored value becomes the next run's last execution time: a run at 10:00 stores
            // 10:00, and the next run selects from 10:00 onward. A failed load throws before this
            // line, so the window is retried.
            if (!fetchOnly && !SuppressExecutionWatermarkPersist)
            {
                Qualara.SyncTool.Sync.Registry.SetDateTimeOffset(Settings.DefinitionIdentifier, ActiveSessionInfo.Tenant,
                    ActiveSessionInfo.OrganizationalUnit, lastExecutionDateTimeOffsetKey, currentExecutionTimeOffset);
            }
        }

        private DateTimeOffset PrepareExecuteQuery(bool fetchOnly, out string lastExecutionDateTimeOffsetKey, out DateTimeOffset lastExecutionDateTimeOffset)
        {
            // Only real executions count, so fetch-only previews don't change the compare file
            // number.
            if (!fetchOnly)
            {
                Model.ExecutionCounter++;
            }

            // Key is the prefix followed by the active step's Guid, one watermark per step.
            lastExecutionDateTimeOffsetKey = LastExecutionDateTimeOffsetKey + Model.Settings.ActiveStepSettings.Guid;

            // Current time: the re-run window end when a full window is set, else the
            // ExecutionTime parameter, else now.
            var currentExecutionTimeOffset = ReRunActive && ReRunWindowCurrent.HasValue && ReRunWindowLast.HasValue
                ? ReRunWindowCurrent.Value
                : GetDateTimeOffsetParameterValueOrNull("ExecutionTime") ?? DateTimeOffset.Now;

            // Last time: the re-run window start, else the LastExecutionTime parameter, else the
            // stored watermark for this definition, tenant, unit and step, else
            // DateTimeOffset.MinValue, which on a first run selects everything.
            lastExecutionDateTimeOffset = ReRunActive && ReRunWindowCurrent.HasValue && ReRunWindowLast.HasValue
                ? ReRunWindowLast.Value
                : GetDateTimeOffsetParameterValueOrNull("LastExecutionTime") ?? Sync.Registry.GetDateTimeOffset(Model.Settings.DefinitionIdentifier, ActiveSessionInfo.Tenant, ActiveSessionInfo.OrganizationalUnit, lastExecutionDateTimeOffsetKey) ?? DateTimeOffset.MinValue;

            string message = $"Fetching data. Current execution time: {currentExecutionTimeOffset} Last execution time: {lastExecutionDateTimeOffset} Key: {lastExecutionDateTimeOffsetKey} ";
            SelectedAction.AddToJobResult(message);
            Model.Information = message;
            // Clears earlier messages so the fetch's own messages stand alone.
            Model.ClearErrorsAndWarnings();
            // The identifier index ignores case in the current culture; ProcessQueryResult and
            // GetRowIndex rely on it.
            Model.IdentifierToRowIndexDictionary = new Dictionary<string, int>(StringComparer.CurrentCultureIgnoreCase);
            Model.InputSourceDataTable = new DataTable();
            return currentExecutionTimeOffset;
        }

        /// <summary>
        /// Connection string for the active step: "" when none is set or when it is only the
        /// "&lt;db_connectionstring&gt;" placeholder with an empty parameter. Otherwise parameters
        /// are substituted, any stored password resolved, and an OLE DB provider ensured.
        /// </summary>
        public string GetActiveConnectionString()
        {
            var stepSettings = Settings.ActiveStepSettings;
            var connectionString = stepSettings.ConnectionString;

            if (string.IsNullOrWhiteSpace(connectionString))
                return string.Empty;


            var parameterInfo = Settings.GetParametersReadOnlySnapshotList().SingleOrDefault(par => par.ParameterName == "db_connectionstring");

            if (
                    connectionString == "<db_connectionstring>"
                    && (parameterInfo == null || string.IsNullOrWhiteSpace(parameterInfo.ParameterValue))
                )
            {
                // Some configurations don't provide all variables, hence, this should not fail.
                return string.Empty;
            }

            // Parameters are substituted before password resolution, so a "<Name>" token can
            // supply the server or user the credential lookup needs.
            connectionString = ReplaceParameterValues(connectionString);
            connectionString = CredentialManager.ResolveConnectionStringPassword(connectionString);
            return EnsureOleDbProvider(connectionString);
        }

        /// <summary>
        /// OLE DB provider written into connection strings that come without a Provider= keyword.
        /// </summary>
        private const string SqlServerOleDbProvider = "MSOLEDBSQL";

        /// <summary>
        /// A string that already names a provider is returned unchanged. Otherwise it is rebuilt as
        /// an MSOLEDBSQL string carrying only server, database, authentication and
        /// TrustServerCertificate; all other keys are dropped. "Server=s;Database=d;User
        /// Id=u;Password=p" becomes Provider, Server=s, Initial Catalog=d, UID=u and PWD=p.
        /// </summary>
        private string EnsureOleDbProvider(string connectionString)
        {
            // Any "provider=" substring counts, ignoring case, even inside another value.
            if (connectionString.Contains("provider=", StringComparison.OrdinalIgnoreCase))
            {
                return connectionString;
            }

            Logger.Warn("Connection string has no Provider= keyword - rewriting it as an MSOLEDBSQL connection string.");

            DbConnectionStringBuilder parsedString;
            try
            {
                parsedString = new DbConnectionStringBuilder { ConnectionString = connectionString };
            }
            catch (Exception ex)
            {
                Logger.Warn($"Connection string could not be parsed ({ex.Message}) - prefixing the provider as-is.");
                // A string the builder can't parse gets the provider prefixed and is otherwise
                // passed on unchanged.
                return "Provider=MSOLEDBSQL;" + connectionString;
            }

            var normalized = new DbConnectionStringBuilder { ["Provider"] = SqlServerOleDbProvider };

            // The first synonym present wins, in the order listed.
            string server = GetConnectionStringValue(parsedString, "Server", "Data Source", "Address", "Addr", "Network Address");
            if (!string.IsNullOrEmpty(server)) normalized["Server"] = server;

            string database = GetConnectionStringValue(parsedString, "Initial Catalog", "Database");
            if (!string.IsNullOrEmpty(database)) normalized["Initial Catalog"] = database;

            string integratedSecurity = GetConnectionStringValue(parsedString, "Integrated Security", "Trusted_Connection");
            string user = GetConnectionStringValue(parsedString, "User Id", "User ID", "UID");
            string password = GetConnectionStringValue(parsedString, "Password", "PWD");

            // "1", "true", "yes" or "SSPI" select Windows authentication, and user and password
            // are then not written.
            if (IsTrueConnectionStringValue(integratedSecurity) || string.Equals(integratedSecurity, "SSPI", StringComparison.OrdinalIgnoreCase))
            {
                normalized["Trusted_Connection"] = "yes";
            }
            else
            {
                // Missing user or password are written as empty values.
                normalized["UID"] = user;
                normalized["PWD"] = password;
            }

            if (IsTrueConnectionStringValue(GetConnectionStringValue(parsedString, "TrustServerCertificate")))
            {
                normalized["TrustServerCertificate"] = "yes";
            }

            return normalized.ConnectionString;
        }

        /// <summary>
        /// Returns the first key found with a non-null value, or "" when none is present.
        /// </summary>
        private static string GetConnectionStringValue(DbConnectionStringBuilder builder, params string[] keys)
        {
            foreach (var key in keys)
            {
                if (builder.TryGetValue(key, out var rawValue) && rawValue != null)
                {
                    return rawValue.ToString() ?? string.Empty;
                }
            }

            return string.Empty;
        }

        private static bool IsTrueConnectionStringValue(string value)
        {
            // "1", "true" and "yes" count as true, the last two ignoring case; "SSPI" is checked
            // by the caller.
            return value == "1"
                   || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase)
                   || string.Equals(value, "yes", StringComparison.OrdinalIgnoreCase);
        }

        public string ReplaceParameterValues(string inputString)
        {
            return Settings.ReplaceParameterValues(inputString);
        }

        /// <summary>
        /// The active step's query with "&lt;Name&gt;" tokens replaced, or "" when it has none.
        /// </summary>
        public string GetActiveQuery()
        {
            var query = Settings.ActiveStepSettings.Query;

            // Some configurations have no query at all.
            if (string.IsNullOrWhiteSpace(query)) return string.Empty;

            return ReplaceParameterValues(query);
        }

        /// <summary>
        /// Row count of the active step's source. -1 means not counted: an allowed missing input
        /// file, no query, or a query the count builder can't turn into count queries. Native files
        /// are counted directly, everything else by the SQL provider. A missing file without the
        /// allowance throws.
        /// </summary>
        public int GetSourceCount()
        {
            Logger.Debug("ENTER GetSourceCount");
            var stepSettings = Settings.ActiveStepSettings;
            ThrowIfFileModeAndInputFileDoesNotExists(out var succeedEvenIfNoInputFile);

            if (succeedEvenIfNoInputFile)
            {
                return -1;
            }

            if (IsNativeFileActive())
            {
                return GetSourceCountNativeFile();
            }

            var query = stepSettings.Query;
            if (query == null) return -1;  // Same contract as the guard above: uncounted = -1.
            var templateQueries = SourceCountQueryBuilder.Build(query);
            return templateQueries.Count == 0 ? -1 : RequireSqlProvider().GetSourceCount(this, query, templateQueries);
        }

        /// <summary>
        /// The source's row count for a native source: a text file is counted by
        /// <see cref="CsvRowCounter"/>; other sources by streaming and discarding records.
        /// </summary>
        private int GetSourceCountNativeFile()
        {
            var step = Settings.ActiveStepSettings;

            // An existing text file is counted by the row counter, which is told whether the first
            // row is a header.
            if (step is { IsTextFile: true, FullPath: not null } && File.Exists(step.FullPath))
            {
                return CsvRowCounter.Count(step.FullPath, step.FirstRowIsHeader);
            }

            using var source = CreateNativeFileSource();
            var count = 0;

            // Other native sources, such as workbooks, are streamed to the end and every row
            // counted, with no cap.
            foreach (var _ in source.StreamRows(CancellationToken.None))
            {
                count++;
            }

            return count;
        }

        /// <summary>
        /// Ignore identifiers that Compare/Export should never attempt to import, since they have
        /// been skipped due to invalid data.
        /// </summary>
        /// <typeparam name="TResult">The external entity type</typeparam>
        public void AddSkipped<TResult>(TResult externalData) where TResult : new()
        {
            // Counts one skipped record for the summary line; the record itself isn't kept.
            Model.IncrementSkippedCount();
        }

        public void WriteParametersToFile(IEnumerable<ParameterInfo> sourceItems, string fileName)
        {
            // Only overwritable parameters are exported, so a file written here contains what
            // ReadParametersFromFile may apply.
            var exportItems = sourceItems.Where(par => par.SupportOverwrite);

            // File.Create replaces any existing file.
            using (FileStream fs = File.Create(fileName))
            {
                var wSettings = GetXmlWriterSettings();
                var ser = GetParameterSerializer();
                using (XmlWriter wr = XmlWriter.Create(fs, wSettings))
                {
                    ser.WriteObject(wr, exportItems);
                    wr.Flush();
                }
            }

        }

        private static XmlWriterSettings GetXmlWriterSettings()
        {
            // Two-space indentation with CRLF line ends; NewLineHandling.Replace also normalizes
            // line breaks inside text values to CRLF, so written files are identical on every
            // machine.
            XmlWriterSettings wSettings = new XmlWriterSettings();
            wSettings.Indent = true;
            wSettings.IndentChars = "  ";
            wSettings.NewLineChars = "\r\n";
            wSettings.NewLineHandling = NewLineHandling.Replace;
            return wSettings;
        }

        /// <summary>
        /// Applies an exported parameter file to destinationItems. For each parameter in the file,
        /// the destination parameter with the same name that allows overwrite takes its value and
        /// additional data. Others are ignored. Two overwritable destinations with one name make
        /// SingleOrDefault throw. A file that isn't a parameter array applies nothing.
        /// </summary>
        public void ReadParametersFromFile(IList<ParameterInfo> destinationItems, string fileName)
        {
            var ser = new System.Runtime.Serialization.DataContractSerializer(typeof(ParameterInfo[]));
            XmlReaderSettings settings = new XmlReaderSettings {IgnoreWhitespace = true};
            // FileMode.Open fails when the file doesn't exist; LoadParametersOverwritesIfNeeded
            // checks existence first.
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            using (XmlReader xmlReader = XmlReader.Create(fs, settings))
            {
                var parameterSettingsFromFile = ser.ReadObject(xmlReader) as ParameterInfo[];
                if (parameterSettingsFromFile == null) return;
                foreach (var parameterFromFile in parameterSettingsFromFile)
                {
                    var parameter = destinationItems?.SingleOrDefault(par => par.ParameterName == parameterFromFile.ParameterName && par.SupportOverwrite);
                    if (parameter == null) continue;
                    parameter.ParameterValue = parameterFromFile.ParameterValue;
                    parameter.AdditionalData = parameterFromFile.AdditionalData;
                }
            }
        }

        private static string NormalizeFolder(string path)
        {
            // Blank input gives "", which PerformAction treats as "folder not found".
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;

            // Resolves relative parts and trims trailing separators, so "C:\In\" and "C:\In\..\In"
            // both become "C:\In" and take the same folder lock.
            return Path.GetFullPath(path)
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }
    }
}
