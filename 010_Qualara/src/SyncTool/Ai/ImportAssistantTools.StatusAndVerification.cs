using System.Data;

using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Ai.SourceDb;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
    /// <summary>
    /// The names that earlier comparison files of the current tenant give for this action, as
    /// <see cref="ComparisonFileReader"/> reads them. Empty when there aren't any.
    /// </summary>
    private IReadOnlyList<string> CreatedEarlier(BaseAction action)
    {
        try
        {
            var reportDirectory = Directory.GetParent(_modelController.GetCompareDirectory())?.FullName;
            if (reportDirectory == null || !Directory.Exists(reportDirectory)) return [];
            var tenant = CurrentTenant();
            // Only comparison files whose name carries the current tenant's key count, ordered
            // oldest first by write time so later runs come last.
            var files = Directory.GetFiles(reportDirectory, "Process_*.csv", SearchOption.AllDirectories)
                .Where(it => string.Equals(TenantKey(Path.GetFileName(it)), tenant, StringComparison.OrdinalIgnoreCase))
                .OrderBy(File.GetLastWriteTime).ToList();
            // The number caps how much of the files is read.
            return ComparisonFileReader.CreatedEarlier(files, action.GetLocalizedActionName(), 5000);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { return []; }
    }

    /// <summary>
    /// Primes the progress window for a step run: gives it its own start time, which names its record files, resets
    /// the counts, and sets the total to the source's row count when that is known, so a run that failed in the middle
    /// leaves no counts behind.
    /// </summary>
    private void StartProgress() => OnUi(() =>
    {
        // This runs on the UI thread, because the model's counts are bound to the window.
        Model.StartUpTime = DateTime.Now;
        Model.ResetRunCounts();
        try
        {
            var sourceCount = _modelController.GetSourceCount();
            // A source count of zero or less, or one that throws, leaves the total unset and the
            // counts still reset.
            if (sourceCount > 0) Model.AddTotalCount(sourceCount);
        }
        catch (Exception ex) when (ex is not OperationCanceledException) { }
        // The value is only there to give the UI call a result type.
        return 0;
    });

    /// <summary>
    /// The signed-in tenant, as the comparison and the run logs name it
    /// (platform + "_" + tenant), for telling one customer's runs from another.
    /// </summary>
    private string CurrentTenant() => _modelController.ActiveSessionInfo.TargetPlatform + "_" + _modelController.ActiveSessionInfo.Tenant;

    /// <summary>
    /// Logs a step run to the extract folder's conversion log: file, step, action, tenant, unit, outcome, summary,
    /// the comparison's status counts and the error count, with the period for period data. Written from the
    /// assistant's side, not from a step's code, so every run is logged however the step is run.
    /// </summary>
    private void LogRun(StepSettings step, string stepLabel, int errorCount, string summary)
    {
        var folder = Path.GetDirectoryName(step.FullPath ?? "");
        // Without an existing folder there is nowhere to log, so the run goes unlogged and no
        // error is raised.
        if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
        try
        {
            IReadOnlyDictionary<string, int>? statusCounts = null;
            var compareFile = OnUi(() => Model.CompareFileName);
            if (!string.IsNullOrEmpty(compareFile) && File.Exists(compareFile))
                statusCounts = ComparisonFileReader.Read(compareFile).StatusCounts;
            // A long summary is cut to MaxLoggedSummary characters.
            var s = summary.Trim();
            // Example: with a limit of 200, a 350-character summary is logged as its first 200
            // characters followed by " …".
            var shortSummary = s.Length <= MaxLoggedSummary ? s : s[..MaxLoggedSummary] + " …";
            (string phase, string? periodFrom, string? periodTo) = PhaseOf(step);
            ConversionStatus.Log(folder, new ConversionRun(DateTime.Now, Path.GetFileName(step.FullPath), stepLabel, step.ActionName,
                CurrentTenant(), _modelController.ActiveSessionInfo.OrganizationalUnit, errorCount == 0, shortSummary,
                statusCounts, errorCount, Phase: phase,
                PeriodFrom: phase == "period" ? periodFrom : null,
                PeriodTo: phase == "period" ? periodTo : null));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException) { /* The log is a service, not a result. */ }
    }

    /// <summary>
    /// The copy status of a source-database extract folder, built by <see cref="ConversionStatus"/> from its
    /// manifest, the steps set up for its files and the current tenant's comparison files.
    /// </summary>
    public ConversionStatusReport GetConversionStatus(string? folder)
    {
        // A blank folder falls back to the working folder read earlier.
        var target = !string.IsNullOrWhiteSpace(folder) ? folder : _workingDirectory;
        if (target == null || !Directory.Exists(target))
            throw new DirectoryNotFoundException("Give the extract folder (or read it with read_folder first).");
        var manifest = ExtractManifest.TryRead(target)
            ?? throw new InvalidOperationException(target + " has no manifest.json: conversion_status is for a source-database extract.");

        // Steps are matched on their normalized folder, so differences in path spelling don't hide
        // a step from the report.
        var steps = OnUi(() => Model.Settings.StepSettings
            .Where(it => !string.IsNullOrWhiteSpace(it.FullPath)
                         && NormalizePath(Path.GetDirectoryName(it.FullPath!) ?? "") == NormalizePath(target))
            .Select(it => (File: Path.GetFileName(it.FullPath)!, Action: LabelOf(it))).ToList());

        var reportRoot = Directory.GetParent(_modelController.GetCompareDirectory())?.FullName;
        var tenant = CurrentTenant();
        var comparisons = reportRoot == null ? new List<string>()
            : Directory.GetFiles(reportRoot, "Process_*.csv", SearchOption.AllDirectories)
                .Where(it => string.Equals(TenantKey(Path.GetFileName(it)), tenant, StringComparison.OrdinalIgnoreCase)).ToList();

        return ConversionStatus.Build(target, manifest, CurrentTenant(), steps,
            name => OnUi(() => Model.GetAction(name) is BaseAction action ? action.GetLocalizedActionName() : null),
            comparisons);
    }

    #region Verification

    /// <summary>
    /// A step's phase, read from its file's entry in the extract's manifest, or else the one its action
    /// name implies; with the brief's <c>loadedUntil</c> as the period's start and its cutoff date as its end.
    /// </summary>
    private (string? Phase, string? PeriodFrom, string? PeriodTo) PhaseOf(StepSettings step)
    {
        var path = step.FullPath ?? "";
        var manifest = ExtractManifest.TryRead(Path.GetDirectoryName(path) ?? "");
        var declared = manifest?.Files.FirstOrDefault(it => string.Equals(it.FileName, Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))?.Phase;
        var phase = declared ?? ConversionPhase.Of(null, step.ActionName);
        var brief = manifest?.Brief;
        // A blank loadedUntil counts as no start, so the period covers everything up to the cutoff
        // date.
        var from = string.IsNullOrWhiteSpace(brief?.LoadedUntil) ? null : brief!.LoadedUntil;
        return (phase, from, brief?.CutoffDate);
    }

    /// <summary>
    /// The reason this step can't be run now, or null when it can. Period data is refused when a logged run
    /// of this file already brought it into the tenant past the period's start. Open documents/items are
    /// refused when they were imported into the tenant already, and otherwise run only once the user has
    /// confirmed that the old system is closed (<see cref="ConfirmOpenRun"/>); the confirmation holds per folder.
    /// </summary>
    private string? PhaseRefusal(StepSettings step)
    {
        var path = step.FullPath ?? "";
        var folder = Path.GetDirectoryName(path) ?? "";
        var file = Path.GetFileName(path);
        (string phase, string? from, string? to) = PhaseOf(step);
        // Master data and other phases are never refused here, and neither is a step whose path
        // has no folder.
        if (phase is not ("period" or "open") || folder.Length == 0) return null;
        var tenant = CurrentTenant();
        // Only successful runs of this same file into this same tenant count, so a failed run or a
        // run into another tenant never blocks a retry.
        var logged = ConversionStatus.ReadLog(folder)
            .Where(it => it.Ok && string.Equals(it.File, file, StringComparison.OrdinalIgnoreCase)
                         && string.Equals(it.Tenant, tenant, StringComparison.OrdinalIgnoreCase)).ToList();
        if (phase == "period")
        {
            // A run blocks this one when it reached past this extract's start, or when either end
            // is unknown; the dates compare as ordinal strings, so they must share one sortable
            // format such as yyyy-MM-dd. Example: a logged PeriodTo of 2024-06-30 against a
            // loadedUntil of 2024-03-31 compares greater and refuses the run.
            var passed = logged.FirstOrDefault(it => it.PeriodTo == null || from == null || string.CompareOrdinal(it.PeriodTo, from) > 0);
            return passed != null
                ? $"{file} is period data, and {tenant} has it {(passed.PeriodTo == null ? "" : $"up to {passed.PeriodTo} ")}already (run {passed.At:yyyy-MM-dd HH:mm}). This extract covers {(from == null ? "everything" : $"after {from}")} up to {to}: that would load days twice. Not run. Set the brief's loadedUntil to {passed.PeriodTo ?? "the day loaded up to"} and extract again: the file's deltaQuery then takes only the period after it."
                : null;
        }
        // An open-documents file that already ran into this tenant needs nothing more: re-importing it
        // would only re-add its positions, which duplicates them.
        var earlier = logged.LastOrDefault();
        if (earlier != null)
            return $"{file} holds open documents/items and was imported into {tenant} on {earlier.At:yyyy-MM-dd HH:mm}: a second run would add them twice. Not run. Check it with verify_import; only the user decides about a new run (after cleaning up in Sapera).";
        // The confirmation is remembered per folder, so the user is asked once per extract folder
        // and not once per open-items file in it.
        if (_openConfirmed.Contains(folder)) return null;
        // The confirmation is awaited synchronously; with no provider set the result is not true
        // and the step is refused.
        var confirmed = (ConfirmOpenRun?.Invoke(folder).GetAwaiter().GetResult()) == true;
        if (!confirmed)
            return $"{file} holds open documents/items (open invoices, orders, open customer/supplier items, gift cards): they keep changing until the old system is closed, so in production they are imported only after the customer has confirmed it is closed, from an extract made after that. Not confirmed, not run. Master data and period data can be imported now.";
        // Only a confirmed folder is remembered, so a refusal asks again on the next run.
        _openConfirmed.Add(folder);
        return null;
    }

    /// <summary>
    /// Checks a converted import file: its rows and the sums of its measured columns, against the control
    /// totals in its extract's plan and — where the step's action has a totals reader — against what Sapera
    /// holds for the file's keys. The result is stored per folder, tenant and step.
    /// </summary>
    public ImportVerification VerifyImport(string filePath, string? stepLabel = null)
        => VerifyImport(filePath, stepLabel, null);

    /// <summary>Checks an import file, optionally naming the plan's copy ("2 of 5") in the status the
    /// assistant shows while Sapera is counted.</summary>
    private ImportVerification VerifyImport(string filePath, string? stepLabel, string? of)
    {
        var fileName = Path.GetFileName(filePath);
        var checkedAt = DateTime.Now;
        var totals = new TotalsCheck { tools = this, filePath = filePath, stepLabel = stepLabel, fileName = fileName };
        // The step this file belongs to, made the active one: the rows below are read from the active step.
        var step = totals.step = OnUi(totals.SelectStep);
        if (step == null) throw new InvalidOperationException($"No step has been set up for '{filePath}'{(stepLabel == null ? "" : " (" + stepLabel + ")")}.");
        var reader = totals.reader = ImportTotalsReader.For(step.ActionName);
        var checks = totals.checks = (ExtractManifest.TryRead(Path.GetDirectoryName(Path.GetFullPath(filePath)) ?? "")?.Checks
                ?? []).Where(totals.IsForFile).ToList();
        // The reader's measures plus the columns the plan's checks name, one per name.
        var measures = (reader?.Measures ?? []).Concat(checks.Where(it => !string.IsNullOrWhiteSpace(it.Column))
            .Select(it => ImportMeasure.Column(it.Column!, null))).GroupBy(it => it.Name, StringComparer.OrdinalIgnoreCase)
            .Select(it => it.First()).ToList();
        totals.measures = measures;
        // The file's normalized keys, and the sum of each measured column.
        var keys = totals.keys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        // The key normalizer is fetched only when a reader exists, since keys are only collected
        // for Sapera's side.
        totals.normalizeKey = reader == null ? null : OnUi(totals.CreateKeyNormalizer);
        totals.sums = measures.ToDictionary(it => it.Name, _ => 0m, StringComparer.OrdinalIgnoreCase);
        totals.exactSums = measures.Where(it => it.BeforeRounding != null).ToDictionary(it => it.Name, _ => 0m, StringComparer.OrdinalIgnoreCase);
        // The row reader reaches the model controller through this shared value, so it is set
        // before the rows are read.
        OleDbDataReaderExtensions.ModelController.Value = _modelController;
        // Each row counts, adds its normalized key (where there is a reader) and its measures to the sums.
        _modelController.ForEachMappedRow(totals.AddRecord, Model.CancellationToken);
        var rows = totals.rows;
        SaperaTotals? sapera = null;
        string? reportRefusal = null;
        if (reader != null)
        {
            // The progress counts the keys (or rows) Sapera is asked about.
            Model.ResetRunCounts();
            // With no keys collected, the row count stands in as the progress total.
            Model.AddTotalCount(keys.Count > 0 ? keys.Count : rows);
            Model.AssistantStepRunning = StepLabel(step);
            Model.AssistantStepPhase = $"Kontrollerer {fileName} i Sapera" + (of == null ? "" : $" ({of})");
            // Every read below runs in the assistant's session scope.
            try
            {
            // A reader that counts with SQL goes first, when a SQL target is set.
            if (reader.ReadSaperaSql != null && SaperaSql?.Invoke() is { } read)
            {
                try
                {
                    using var _sql = TokenContext.BeginScope(SessionToken());
                    sapera = reader.ReadSaperaSql(_modelController, read, step, keys);
                }
                catch (SqlException) { sapera = null; }
            }
            if (sapera == null && reader.ReadSaperaReport != null)
            {
                // Then the platform's report Konverteringskontrol.
                try { using var _report = TokenContext.BeginScope(SessionToken()); sapera = reader.ReadSaperaReport(_modelController, step, keys, Model.CancellationToken); if (sapera == null && reader.ReadSapera == null) reportRefusal = "Sapera has no report Konverteringskontrol on this platform yet."; }
                catch (Exception ex) when (ex is not OperationCanceledException) { reportRefusal = "The report Konverteringskontrol failed (" + ex.Message + ")."; }
            }
            if (sapera == null && reader.ReadSapera != null)
            {
                using var _scope = TokenContext.BeginScope(SessionToken());
                sapera = reader.ReadSapera(_modelController, step, keys,
                    new ImportProgress(totals.ReportCheckedKeys, totals.ReportTotal));
            }
            }
            finally { Model.AssistantStepRunning = null; Model.AssistantStepPhase = null; }
        }
        var notes = totals.notes = new List<string>();
        totals.sapera = sapera;
        // The row count first (a check without a column is the plan's row count), then one total per measured column.
        var view = new List<ImportTotal>
        {
            totals.CompareTotal("Rows", rows, sapera?.Found, totals.FindCheck(null))
        };
        view.AddRange(measures.Select(totals.TotalOf));
        if (sapera?.Note is { } sapNote) notes.Add(sapNote);
        if (reportRefusal != null) notes.Add(sapera == null
            ? $"{reportRefusal} Sapera's side of {fileName} is not read: don't call the step verified."
            : $"{reportRefusal} Read through the API instead.");
        if (reader == null) notes.Add($"Sapera's side can't be read for '{step.ActionName}' yet (it can for: {string.Join(", ", ImportTotalsReader.SupportedActions)}): only the file against the plan's figures is compared. Say so — don't call the step verified.");
        if (checks.Count == 0) notes.Add($"The plan has no control total for {fileName} (a check with file/column): the file is only compared with Sapera. If the customer has a figure for it, add the check to the plan.");
        // A step is verified only when Sapera's side was read and no total is reported as a
        // mismatch; a total with nothing to compare against doesn't count as one.
        var verified = reader != null && sapera != null && view.All(it => it.Matches != false);
        var findings = new ImportVerification(StepLabel(step), fileName, step.ActionName, rows, sapera?.Found,
            view, verified, notes, reader is { KeyIsRow: true } && keys.Count > 0 ? keys.Count : null);
        // The latest check per folder, tenant and step.
        var folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
        // The stored result is keyed by the step's label, so a later check of the same step
        // replaces the earlier one.
        if (!string.IsNullOrEmpty(folder)) ImportVerificationCache.Store(folder, CurrentTenant(), LabelOf(step), checkedAt, findings);
        return findings;
    }

    /// <summary>
    /// The decisions file for an extract: searched from the plan's folder and the extract folder, and
    /// failing that from the subfolders of the first of them.
    /// </summary>
    private static string? DecisionsFile(ExtractManifest manifest, string extractFolder)
    {
        var sources = new[] { manifest.PlanFile is string plan ? Path.GetDirectoryName(plan) : null, extractFolder }
            .Where(it => it != null && Directory.Exists(it)).Select(it => it!).ToList();
        // The subfolders searched come from the plan's folder when there is one, and otherwise
        // from the extract folder.
        return FindDecisionNote(sources) ?? FindDecisionNote(sources.Take(1).SelectMany(Directory.GetDirectories));
    }

    /// <summary>
    /// Asks the user whether a setup change may be made. Without a provider it refuses.
    /// </summary>
    public Func<string, Task<bool>>? ConfirmSetupChange { get; set; }

    /// <summary>
    /// Whether the change the question describes may be made: by the pre-approval in scope, or else by the user.
    /// </summary>
    private bool Confirmed(string question)
    {
        var scope = PreApproval.Current;
        // A pre-approval in scope decides by itself; the user is then not asked.
        if (scope != null) return scope.Confirm();
        var confirm = ConfirmSetupChange;
        // Without a confirmation provider the change is refused.
        return confirm != null && confirm(question).GetAwaiter().GetResult();
    }

    /// <summary>
    /// The copy's own pre-approved exceptions, from the conversion section of the working folder's plan (or
    /// its manifest): matched by tool and input, within the target the current platform and tenant are named as.
    /// </summary>
    public string? PreApprovalFor(string tool, JsonObject input)
    {
        if (_workingDirectory == null || ExtractManifest.TryRead(_workingDirectory) is not { } manifest) return null;
        var conversion = manifest.Conversion;
        var planFile = manifest.PlanFile;
        if (!string.IsNullOrEmpty(planFile) && File.Exists(planFile))
        {
            // The plan file's conversion section takes precedence over the manifest's; a plan that
            // can't be read or parsed leaves the manifest's in use.
            try { conversion = ExtractPlan.Parse(File.ReadAllText(planFile)).Conversion ?? conversion; }
            catch (Exception ex) when (ex is JsonException or IOException or InvalidDataException) { }
        }
        if (conversion == null || conversion.PreApproved.Count == 0) return null;
        var session = _modelController.ActiveSessionInfo;
        // The target name is null when no target in the plan matches the session's platform and
        // tenant.
        var targetName = conversion.Targets.FirstOrDefault(it => string.Equals(it.Platform, session.TargetPlatform, StringComparison.OrdinalIgnoreCase)
                                                               && string.Equals(it.Tenant, session.Tenant, StringComparison.OrdinalIgnoreCase))?.Name;
        return PreApproval.Find(conversion.PreApproved, tool, input, targetName);
    }
    #endregion

    #region Conversion setup

    /// <summary>
    /// Creates a finance draft under the identifier given, with the number series, draft type and entry
    /// type of an existing ordinary draft, once the change is confirmed.
    /// </summary>
    public ConversionSetupResult CreateFinancialDraft(string identifier, string displayName)
    {
        // The display name is taken from the identifier before it is cleaned, so it keeps the
        // user's characters.
        displayName = string.IsNullOrWhiteSpace(displayName) ? identifier.Trim() : displayName.Trim();
        // Every character other than letters, digits, dots and underscores becomes an underscore.
        // Example: "Åbning 2024" becomes "_bning_2024".
        identifier = Regex.Replace(identifier.Trim(), "[^._a-zA-Z0-9]", "_");
        using var _ = TokenContext.BeginScope(SessionToken());
        var ouId = _modelController.ActiveSessionInfo.OrganizationalUnitId;
        var client = _modelController.Resolve<IDraftApiServiceClient>();
        var drafts = client.GetAllDrafts(new GetAllDraftsRequest()).UnwrapValue();
        // The comparison is exact and case-sensitive, on the cleaned identifier.
        var existing = drafts.FirstOrDefault(it => it.Identifier == identifier);
        if (existing != null)
            return new ConversionSetupResult(false, $"The draft '{identifier}' exists already (id {existing.Id}).");
        // A template from this unit first, then one without a unit, then one of another unit.
        var template = drafts
            .Where(it => !it.IsSystem && !it.IsHidden && !it.IsCostDraft && !it.IsDeleted
                         && it.AppendixNumberSeries != null && it.DraftType != null)
            .OrderBy(it => it.OrganizationalUnitId == ouId ? 0 : it.OrganizationalUnitId == null ? 1 : 2)
            .FirstOrDefault() ?? throw new InvalidOperationException("No ordinary draft to take a number series and type from: the user creates the draft in Sapera.");
        var question = $"Opret finanskladden \"{displayName}\" (identifier \"{identifier}\") i {_modelController.ActiveSessionInfo.OrganizationalUnit}, med samme bilagsnummerserie, kladdetype og posteringstype som \"{template.DisplayName}\"? Intet bogføres af sig selv.";
        // Nothing is created until this point, so a refusal leaves Sapera unchanged.
        if (!Confirmed(question)) return new ConversionSetupResult(false, "Not confirmed: nothing created.");
        var command = new CreateDraftCommand { Identifier = identifier, DisplayName = displayName, AppendixNumberSeriesId = template.AppendixNumberSeries!.Id, DraftTypeId = template.DraftType!.Id, DefaultSelectedCell = template.DefaultSelectedCell, OrganizationalUnitId = Optional.New(ouId) };
        // Automatic posting is switched off on the new draft, so nothing it holds is posted
        // without the user.
        command.ModelUpdates.Add(new ChangeDraftModelUpdate { DefaultEntryTypeId = Optional.New(template.DefaultEntryTypeId), IsAutoBookPossible = Optional.New(false), IsCostDraft = Optional.New(false), IsHidden = Optional.New(false), SkipSetDraftEntriesVatTypeAutomatically = Optional.New(template.SkipSetDraftEntriesVatTypeAutomatically) });
        var id = client.CreateDraft(command).UnwrapValue();
        return new ConversionSetupResult(true, $"Draft '{displayName}' created with identifier '{identifier}' (id {id}): the steps' DraftIdentifier must be exactly '{identifier}'.");
    }
    #endregion
}
