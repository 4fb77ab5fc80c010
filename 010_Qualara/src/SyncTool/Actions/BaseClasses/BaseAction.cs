/*
 * Runs one configured sync step: Process is the entry point, and derived actions plug in their
 * work through the Initialize, BeforeProcess and ProcessInternal hooks, called in that order.
 * Process reads the DisableStep, IgnoreErrors, EmailErrors and RunForValueSets parameters and may
 * skip the step. It writes start and completion records to the event log and runs ProcessInternal
 * once, or once per file when FileName is a wildcard. Errors are found by comparing Model.Errors
 * counts before and after the work, then emailed, thrown or recorded. Shared state lives on the
 * Model reached through the ModelController.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Extensions;
using Qualara.SyncTool.ApiFacades;
using Qualara.SyncTool.Actions.EmailExportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using NLog;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;

namespace Qualara.SyncTool.Actions.BaseClasses;

public abstract class BaseAction : IBaseAction
{
    /// <summary>
    /// Set by Init, so Initialize runs at most once per instance even if Process is called again.
    /// </summary>
    protected bool _isInitialized;
    protected bool _processAllInOnBatch;
    protected IEventLogApiServiceClient _eventLogApiServiceClient;
    protected ModelController _modelController;
    /// <summary>
    /// Static, so it is shared by every action instance in the process and never cleared here: each
    /// distinct failure subject is emailed once for the life of the process.
    /// </summary>
    private static readonly HashSet<string> _sentEmailBySubject = new();
    /// <summary>
    /// These three flags are reloaded from the active step's parameters at the start of every
    /// Process call.
    /// </summary>
    private bool _ignoreErrors;
    private bool _emailErrors;
    private bool _disableStep;

    public abstract string ActionName { get; }
    public string SubStepName { get; set; } = "";
    public string JobResult { get; set; } = "";
    public bool SupportUiDataTable { get; set; } = true;

    public abstract string GetLocalizedActionName();
    protected int _chunkSize = 100;
    /// <summary>
    /// Defaults to one phase, so ReportPhaseDone and ReportPhaseProgress work even when
    /// BeginStepProgress is never called.
    /// </summary>
    private int _progressPhaseCount = 1;
    private int _progressPhaseIndex;

    protected BaseAction(ModelController modelController)
    {
        // Import and compare start off; derived classes switch them on, and SupportImport gates
        // the wildcard input-file path in Process.
        _modelController = modelController;
        SupportImport = false;
        SupportCompare = false;
    }

    public virtual List<ParameterInfo> GetParameters()
    {
        // Derived classes call this and then append to or change the returned list, so each call
        // builds a fresh list.
        return new List<ParameterInfo>
        {
            new() { ParameterName = "DisableStep" },
            new() { ParameterName = "EmailErrors" },
            new() { ParameterName = "IgnoreErrors" },
            new() { ParameterName = "CommandTimeout" },
            new() { ParameterName = "RunForValueSets" },
        };
    }

    /// <summary>
    /// Standard "IgnoreMissingFile" parameter (default on) for steps that can
    /// fall back to sample data when their source file is absent. Opt-out via 'IgnoreMissingFile=false'.
    /// </summary>
    protected static ParameterInfo IgnoreMissingFileParameter() => new()
    {
        ParameterName = "IgnoreMissingFile",
        ParameterValue = "true",
        ParameterType = ParameterType.Boolean,
    };

    /// <summary>
    /// Whether a missing input file may be substituted with sample data instead of throwing.
    /// A blank or unparsable value is treated as true.
    /// </summary>
    protected static bool GetIgnoreMissingFile(StepSettings step)
    {
        // A missing parameter gives null here, and bool.TryParse fails on null, so the result
        // below is true.
        var value = step.GetParameterValue("IgnoreMissingFile")?.Trim();
        // Explicit "false"/"0" opts out; blank or unparsable value keeps the default (true).
        if (value == "0")
        {
            return false;
        }

        // Worked values: "false" parses to false and returns false; "True" returns true; "yes",
        // "1" or "" fail to parse and return true.
        return !bool.TryParse(value, out var ignore) || ignore;
    }

    /// <summary>
    /// When FileMode is on and FileName is a mask, every matching file is processed and errors
    /// are handled once for the whole set.
    /// </summary>
    private void ProcessInputFileSet(StepSettings activeStepSettings, CancellationToken cancellationToken)
    {
        // The mask is kept so the finally block can restore it; FileName is overwritten per file
        // so ProcessInternal sees one concrete path.
        var maskExpression = activeStepSettings.FileName;
        var directory = activeStepSettings.DirectoryName;
        var files = InputFileSet.Resolve(directory, maskExpression);

        if (files.Count == 0)
        {
            if (!activeStepSettings.GetBooleanParameterValue(BaseImportActionParameterNames.SucceedEvenIfNoInputFile))
            {
                // With no match and SucceedEvenIfNoInputFile off, the step fails; with it on,
                // Process still goes on to report "completed".
                throw new Exception($"No input file matching '{maskExpression}' in '{directory}'.");
            }

            AddToJobResult($"Skipped execution. No input file matching '{maskExpression}' in '{directory}'.");
            return;
        }

        var processedFolder = ResolveProcessedFolder(activeStepSettings, directory);
        // Baseline for the whole set; the per-file baseline below only decides whether that file
        // is moved.
        var errorsBeforeStep = Model.Errors.Count;

        AddToJobResult($"{files.Count} input file(s) matching '{maskExpression}' in '{directory}'.");

        try
        {
            for (var i = 0; i < files.Count; i++)
            {
                // Cancellation is checked only between files, not inside a running
                // ProcessInternal.
                cancellationToken.ThrowIfCancellationRequested();

                var file = files[i];
                activeStepSettings.FileName = file;
                Model.CurrentInputFileName = Path.GetFileNameWithoutExtension(file);

                AddToJobResult($"Input file {i + 1}/{files.Count}: {Path.GetFileName(file)}");

                var errorsBefore = Model.Errors.Count;

                ProcessInternal(cancellationToken);

                if (Model.Errors.Count > errorsBefore)
                {
                    // A file that added errors stays in the input directory; without a processed
                    // folder, successful files stay there too.
                    AddToJobResult($"{Path.GetFileName(file)} had errors and is left in '{directory}'.");
                }
                else if (processedFolder != null)
                {
                    AddToJobResult($"{Path.GetFileName(file)} moved to '{InputFileSet.MoveToFolder(file, processedFolder)}'.");
                }
            }
        }
        finally
        {
            // Restores the wildcard even when a file throws, so the step settings keep the mask
            // rather than the last concrete file.
            activeStepSettings.FileName = maskExpression;
            Model.CurrentInputFileName = null;
        }

        // Errors from all files are handled once here; files already moved stay moved even if this
        // then throws.
        HandleErrorsIfAny(activeStepSettings, errorsBeforeStep);
    }

    private string ResolveProcessedFolder(StepSettings activeStepSettings, string directory)
    {
        var value = _modelController.SetParameters(activeStepSettings.GetParameterValue(BaseImportActionParameterNames.ProcessedFolder));

        if (string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Example: "done" with directory "C:\in" gives "C:\in\done"; a rooted value is used
        // unchanged.
        return Path.IsPathRooted(value) ? value : Path.Combine(directory, value);
    }

    private void HandleErrorsIfAny(StepSettings activeStepSettings, int errorsBeforeStep)
    {
        // Only errors added after the baseline count, which relies on Model.Errors only growing
        // during the step; baseline 2 and count 5 joins the last 3.
        if (Model.Errors.Count <= errorsBeforeStep)
        {
            return;
        }

        var errorMessage = string.Join(Environment.NewLine, Model.Errors.Skip(errorsBeforeStep));

        if (_emailErrors)
        {
            var emailSender = new EmailSender();
            var subject = "Action failed: " + Model.ActiveSessionInfo;

            // The subject depends only on the session info, so repeated failures in the same
            // session send one email.
            if (!_sentEmailBySubject.Contains(subject))
            {
                emailSender.SendEmail(activeStepSettings, subject, errorMessage);
                _sentEmailBySubject.Add(subject);
            }
        }

        if (!_ignoreErrors)
        {
            // The message becomes the exception text, which the catch in Process then wraps with
            // the job result.
            throw new Exception(errorMessage);
        }

        // IgnoreErrors=true: the errors are recorded in the job result instead of failing the step.
        var ignoredCount = Model.Errors.Count - errorsBeforeStep;
        // Example: baseline 2 and 5 errors now gives "3 error(s) ignored".
        var note = $"{ignoredCount} error(s) ignored (IgnoreErrors=true): {errorMessage}";
        AddToJobResult(note);
        Model.Logger.Warn(note);
    }

    private void AddErrorToJobResult(Exception exception, string completionInfo)
    {
        // The full exception text, stack trace included, goes through AddToJobResult and is
        // redacted there.
        AddToJobResult(exception.ToString());
        Model.Information = completionInfo;
    }

    /// <summary>
    /// Appends <paramref name="text"/> to <see cref="JobResult"/> after redacting credentials, and logs it.
    /// </summary>
    public void AddToJobResult(string text)
    {
        // JobResult is broadcast to the GUI run log and persisted to the event log; redact any
        // credentials the message carries before appending.
        var sanitized = SensitiveDataRedactor.Redact(text);
        Model.Info(sanitized);
        // The newline is added even to the first entry, so JobResult starts with one; an empty
        // text appends nothing.
        JobResult += (!string.IsNullOrEmpty(sanitized) ? Environment.NewLine : "") + sanitized;
        // Refresh JobResultSummary as soon as JobResult changes.
        Model.RaisePropertyChanged(nameof(Model.JobResultSummary));
    }

    /// <summary>
    /// Divides the step's <c>StepProgress</c> bar into <paramref name="phaseCount"/> equal chunks for a
    /// multi-phase action: each <see cref="ReportPhaseDone"/> fills one chunk and
    /// <see cref="ReportPhaseProgress"/> fills part of it. Call once up front.
    /// </summary>
    protected void BeginStepProgress(int phaseCount)
    {
        // Zero or negative counts become 1, which keeps the divisions below from dividing by zero.
        _progressPhaseCount = Math.Max(phaseCount, 1);
        _progressPhaseIndex = 0;
        Model.SetStepProgressPct(0);
    }

    /// <summary>
    /// Marks the current phase complete: advances the bar to the next <c>1/phaseCount</c> milestone
    /// (clamped at 100%).
    /// </summary>
    protected void ReportPhaseDone()
    {
        _progressPhaseIndex = Math.Min(_progressPhaseIndex + 1, _progressPhaseCount);
        // The value is a fraction: with 4 phases, two calls give 0.5, and calls past the last
        // phase stay at 1.0.
        Model.SetStepProgressPct((double)_progressPhaseIndex / _progressPhaseCount);
    }

    /// <summary>
    /// Shows progress <paramref name="fractionWithinPhase"/> (clamped to 0..1) within the current phase,
    /// advancing the bar smoothly between <see cref="ReportPhaseDone"/> milestones.
    /// </summary>
    protected void ReportPhaseProgress(double fractionWithinPhase)
    {
        var within = Math.Clamp(fractionWithinPhase, 0, 1);
        // Example: phase index 1 of 4 with fraction 0.5 gives (1 + 0.5) / 4 = 0.375.
        Model.SetStepProgressPct((_progressPhaseIndex + within) / _progressPhaseCount);
    }

    public void LogInfo(string info)
    {
        Model.Logger.Info(info);
    }

    public string OpId { get; set; }

    public void Process(CancellationToken cancellationToken)
    {
        // An op id already on the model is reused, so steps of one run share it; a new one is a
        // 32-digit hex GUID without hyphens.
        Model.OpId ??= Guid.NewGuid().ToString("N");

        // These properties attach to every NLog event logged on this flow until Process returns.
        using var scope = NLog.ScopeContext.PushProperties(new[]
        {
            new KeyValuePair<string, object>("OpId", Model.OpId),
            new KeyValuePair<string, object>("JobId", Model.JobId ?? "n/a")
        });

        var opId = Model.OpId;

        Model.Logger.Debug("[Process] - started (OpId=" + opId + ")");

        // Both cultures stay set on the calling thread after Process returns and affect later
        // parsing and formatting there.
        Thread.CurrentThread.CurrentUICulture = new CultureInfo("da-DA");
        Thread.CurrentThread.CurrentCulture = new CultureInfo("da-DA");

        var withStep = $"{ActionName} {Model.Settings.ActiveValueSetName} {Model.SettingFile}";

        var modelInfo = _modelController.GetModelInfo() ?? "";

        var activeStepSettings = Model.Settings.ActiveStepSettings;
        Model.Logger.Debug($"[Process] - {withStep} step - {activeStepSettings.StepName} #{activeStepSettings.ActionInstanceNo}");

        // Resolved before any CreateEvent call, including the one in finally that runs even for
        // skipped steps.
        _eventLogApiServiceClient = AppContainer.Resolve<EventLogApiServiceClient>();

        // GetToken runs here under its lock, and the token scope ends when Process returns.
        using var _ = TokenContext.BeginScope(GetToken());

        try
        {
            // Database-source steps make sure their source schema file exists; native-file steps
            // don't touch the source database.
            if (!activeStepSettings.IsNativeFile)
            {
                _modelController.SqlSourceProvider?.EnsureSourceSchemaFile(_modelController);
            }

            _disableStep = activeStepSettings.GetBooleanParameterValue("DisableStep");
            _ignoreErrors = activeStepSettings.GetBooleanParameterValue("IgnoreErrors");
            EmailErrors = activeStepSettings.GetBooleanParameterValue("EmailErrors");

            // Test mode runs a disabled step anyway; a skip returns inside the try, so no start
            // event is written but the finally still writes the completion event.
            if (_disableStep && !IsTestMode)
            {
                Model.Logger.Debug("[Process] - step disabled");
                AddToJobResult("Skipped step — 'Deaktiver trin' (DisableStep) is enabled.");
                return;
            }

            // 'RunForValueSets' makes a step run in only the first or the last of its package's
            // value-set files (setup-once / closing steps that must not be repeated per value set).
            var runForValueSets = activeStepSettings.GetParameterValue("RunForValueSets");

            // Matching ignores case; an empty or other value runs the step for every value set.
            if (string.Equals(runForValueSets, "First", StringComparison.OrdinalIgnoreCase) && !Model.ValueSetIsFirst)
            {
                AddToJobResult("Skipped step — 'RunForValueSets' is 'First' and this is not the first value set.");
                return;
            }

            if (string.Equals(runForValueSets, "Last", StringComparison.OrdinalIgnoreCase) && !Model.ValueSetIsLast)
            {
                AddToJobResult("Skipped step — 'RunForValueSets' is 'Last' and this is not the last value set.");
                return;
            }

            Model.Logger.Debug("[Process] - before Init");

            // Init runs only after the skip checks, so a skipped step is never initialized.
            Init();

            Model.Logger.Debug("[Process] - before BeforeProcess");

            BeforeProcess();

            _modelController.StartCompareFileRun();

            CreateEvent(
                ActiveSessionInfo.OrganizationalUnitId
                , withStep + " started", "", modelInfo);

            // The wildcard path needs all three conditions; otherwise the single-file flow below
            // runs.
            if (SupportImport && activeStepSettings.FileMode && InputFileSet.IsMask(activeStepSettings.FileName))
            {
                // Wildcard FileName with FileMode on: process every matching file and succeed once.
                ProcessInputFileSet(activeStepSettings, cancellationToken);

                AddToJobResult("completed");
                Model.Information = Resource.StatusCompleted;
                return;
            }

            _modelController.ThrowIfFileModeAndInputFileDoesNotExists(out var needsToStop);

            // A missing input file then still ends as "completed" rather than failing.
            if (needsToStop)
            {
                Model.Logger.Debug("[Process] - succeed with no input file");
                AddToJobResult("Skipped execution. Input file " + activeStepSettings.FullPath + " not found");
            }
            else
            {
                Model.Logger.Debug("[Process] - before WatchdogRunner ProcessInternal");

                var errorsBeforeStep = Model.Errors.Count;

                ProcessInternal(cancellationToken);

                HandleErrorsIfAny(activeStepSettings, errorsBeforeStep);
            }

            AddToJobResult("completed");
            Model.Information = Resource.StatusCompleted;
        }
        catch (Exception exception)
        {
            // Any exception, including the one from HandleErrorsIfAny, is logged with Information
            // "error" and rethrown with the whole JobResult as its message and the original as the
            // inner exception.
            AddErrorToJobResult(exception, "error");
            throw new Exception(JobResult, exception);
        }
        finally
        {
            Model.Logger.Debug("[Process] - completed");
            // Runs on success, skip and failure, carrying the final JobResult as content.
            CreateEvent(
                ActiveSessionInfo.OrganizationalUnitId
                , withStep + " " + Model.Information, modelInfo, JobResult);
            Model.Logger.Debug("[Process] - event created");
        }
    }

    public void Init()
    {
        if (_isInitialized)
            return;

        Initialize();
        _isInitialized = true;
    }

    public bool IsTestMode { get; set; }
    public string LocalizedActionName => GetLocalizedActionName();
    public string IdentifierName { get; set; }
    public bool RequiresDirectDatabaseAccess { get; set; }
    public bool SupportImport { get; set; }
    public bool SupportCompare { get; set; }
    public bool SupportExport { get; set; }
    public bool SupportFtp { get; set; }
    public bool SupportExecute { get; set; }
    public bool SupportSqlInput { get; set; }
    public bool SupportEmail { get; set; }
    public bool SupportSharePoint { get; set; }

    /// <summary>
    /// Setting EmailErrors also sets SupportEmail to the same value.
    /// </summary>
    protected bool EmailErrors
    {
        get => _emailErrors;
        set
        {
            SupportEmail = value;
            _emailErrors = value;
        }
    }

    protected virtual void BeforeProcess()
    {
    }

    protected virtual void Initialize()
    {
    }

    /// <summary>
    /// May run once per matching file in the wildcard path, with FileName set to that file.
    /// </summary>
    protected virtual void ProcessInternal(CancellationToken cancellationToken)
    {
    }

    /// <summary>
    /// Read through the controller on every access rather than cached.
    /// </summary>
    protected Model Model => _modelController.Model;
    protected ActiveSessionInfo ActiveSessionInfo => Model.ActiveSessionInfo;
    protected Settings Settings => Model.Settings;
    protected IAppContainer AppContainer => _modelController.SessionContainer;

    protected void CreateEvent(int organizationalUnitId,
        string subject,
        string description,
        string content)
    {
        // Redact credentials before the Subject/Description/Content are persisted to the run event
        // log. Content is the JobResult log and can be large;
        // redact it before truncation so a secret spanning the cut can't leak raw.
        subject = SensitiveDataRedactor.Redact(subject);
        description = SensitiveDataRedactor.Redact(description);
        content = SensitiveDataRedactor.Redact(content);

        // Subject is cut to 255 characters, description to 2500 and content to 20,000,000; an
        // empty description or content is sent as null, and Type is the runtime class name.
        var response = _eventLogApiServiceClient.CreateEventLogRecord(new CreateEventLogRecordCommand
        {
            OrganizationalUnitId = Optional.New(organizationalUnitId),
            Subject = subject.Truncate(255),
            Type = GetType().Name,
            Description = string.IsNullOrEmpty(description) ? null : Optional.New(description.Truncate(2500)),
            Content = string.IsNullOrEmpty(content) ? null : Optional.New(content.Truncate(20000000))
        });

        if (!response.IsFailed) return;

        var errorMessage = response.Error.Message;

        // A failed write is recorded as a model error and thrown; from the start event the catch
        // in Process handles it.
        Model.AddError(errorMessage);
        throw new Exception(errorMessage);
    }

    protected string GetToken()
    {
        // Serialize token retrieval so concurrent jobs can't race it.
        using var scope = _getTokenLock.EnterScope();

        var authenticationFacade = AppContainer.Resolve<AuthenticationFacade>();
        authenticationFacade.Init(Model);

        return authenticationFacade.GetToken();
    }

    /// <summary>
    /// Static, so one lock serializes token retrieval across all action instances.
    /// </summary>
    private static readonly System.Threading.Lock _getTokenLock = new();

    public virtual void IncrementSkippedCount<TResult>(TResult modificationInfo, string skipReason) where TResult : BaseModificationInfo
    {
        // The skipped count and the compare-file row are written every time; the warning only for
        // a non-empty reason, and a null modificationInfo gets none.
        _modelController.Model.IncrementSkippedCount();

        if (!string.IsNullOrEmpty(skipReason))
        {
            modificationInfo?.AddWarning(skipReason);
        }

        _modelController.WriteRowToCompareFile(modificationInfo, "Skipped", skipReason, "");
    }

    public virtual void FetchDataStart()
    {
    }
}
