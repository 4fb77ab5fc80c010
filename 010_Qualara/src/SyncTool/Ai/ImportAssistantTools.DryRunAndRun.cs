/*
 * Validates a proposed import step and creates or updates it, then runs the step as a dry run on a
 * sample or as a real run, returning summaries the assistant can read. DryRun and RunStep each
 * pass their work through InLoginUnit, which may switch the session to the login unit listed in
 * the extract manifest and switch back afterwards. A dry run points the step at a temporary
 * semicolon-delimited sample, runs the action in test and compare-only mode, then restores the
 * step's file settings and deletes the sample in a finally block. A real run outside a shadow
 * environment needs one confirmation, remembered in _shadowConfirmed, and runs under a fresh
 * RunGuard, inline or through RunOnWorker. Both runs collect Model's errors and warnings and
 * condense them with CapIssues.
 */
using System.Globalization;
using System.Data;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Tokens;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.ApiFacades;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.CSharpExpressions;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Ai;

public sealed partial class ImportAssistantTools : IImportAssistantTools
{
    /// <summary>
    /// Checks run in a fixed order: the file, the action, each mapping, identifier collisions, the
    /// mapped identifier and compiling expressions. Unknown columns only go into the issues list,
    /// while each later check returns a failure at once, carrying the issues gathered so far.
    /// </summary>
    public ProposeStepResult ProposeStep(StepProposal proposal)
    {
        // The file must exist on disk because its header is sniffed below to learn which source
        // columns it offers.
        if (string.IsNullOrWhiteSpace(proposal.FilePath) || !File.Exists(proposal.FilePath))
            return new ProposeStepResult(false, "File not found: " + proposal.FilePath, Array.Empty<string>());

        if (Model.GetAction(proposal.ActionName) is not BaseImportAction action)
            return new ProposeStepResult(false, $"'{proposal.ActionName}' is not a known import action.", Array.Empty<string>());

        // The localized action name is cached only the first time an action is seen, so later
        // proposals reuse the stored name.
        if (!StepSettings.ActionNamesLocalized.ContainsKey(action.ActionName))
            StepSettings.ActionNamesLocalized[action.ActionName] = action.GetLocalizedActionName();

        // The action's schema is read through OnUi. The case-insensitive set lets a mapping to
        // "sku" match a schema column "SKU".
        var schemaColumns = OnUi(() => new HashSet<string>(action.GetColumns(), StringComparer.OrdinalIgnoreCase));
        var identifierColumns = OnUi(() => action.GetUiIdentifierColumns());
        var fileColumns = new HashSet<string>(
            FileSniffer.Sniff(proposal.FilePath).Columns, StringComparer.OrdinalIgnoreCase);
        // Calculated source columns count as present in the file, so mappings from them pass the
        // source check below.
        fileColumns.UnionWith(OnUi(() => action.GetCalculatedSourceColumns()));

        var issues = new List<string>();
        foreach (var mapping in proposal.Mappings)
        {
            // A bad target or source column is reported but does not stop the step from being
            // created on its own.
            if (!schemaColumns.Contains(mapping.DestinationColumn))
                issues.Add($"Unknown target column '{mapping.DestinationColumn}' — not in the action schema.");
            // A blank source column is not checked against the file.
            if (!string.IsNullOrWhiteSpace(mapping.SourceColumn) && !fileColumns.Contains(mapping.SourceColumn))
                issues.Add($"Source column '{mapping.SourceColumn}' is not present in the file.");
        }

        // Collision: two DIFFERENT identifiers both mapped to the same physical source column.
        var mappedToFileColumn = new HashSet<string>(
            proposal.Mappings
                .Where(m => !string.IsNullOrWhiteSpace(m.SourceColumn) && fileColumns.Contains(m.SourceColumn))
                .Select(m => m.DestinationColumn),
            StringComparer.OrdinalIgnoreCase);

        // Example: ProductNo and VariantNo both mapped from file column "Code" form a group "Code"
        // with two entries, and the proposal is refused. Only the first colliding group is
        // reported.
        var collision = proposal.Mappings
            .Where(m => identifierColumns.Contains(m.DestinationColumn, StringComparer.OrdinalIgnoreCase)
                        && !string.IsNullOrWhiteSpace(m.SourceColumn) && fileColumns.Contains(m.SourceColumn))
            .GroupBy(m => m.SourceColumn, StringComparer.OrdinalIgnoreCase)
            .FirstOrDefault(g => g.Count() > 1);
        if (collision != null)
        {
            const bool ok = false;
            var message =
                $"Identifier columns {string.Join(", ", collision.Select(m => $"'{m.DestinationColumn}'"))} are all mapped to the same source column " +
                $"'{collision.Key}'. Different identifiers (e.g. a product number vs a variant number) cannot share one source column — " +
                $"map only the identifier the file actually has and leave the other(s) unmapped (e.g. products without variants need no variant identifier).";
            return new ProposeStepResult(ok, message, issues);
        }

        // Even without a collision, the identifier must be mapped from a file column that actually exists,
        // or there is nothing for the action to find a row by.
        var identifierColumn = identifierColumns.FirstOrDefault();
        // Only the first identifier column must be mapped from a file column. With identifiers
        // [ProductNo, VariantNo] and only ProductNo mapped from the file, the proposal passes.
        if (identifierColumn != null && !mappedToFileColumn.Contains(identifierColumn))
            return new ProposeStepResult(false,
                $"The identifier column '{identifierColumn}' must map to a source column present in the file " +
                $"before the step can be created.", issues);

        // Validate user-supplied C# transforms up front, before the step is created.
        var expressionIssues = new List<string>();
        foreach (var mapping in proposal.Mappings)
        {
            // Blank expressions are skipped. Every failing expression is collected first, so one
            // answer lists them all.
            if (string.IsNullOrWhiteSpace(mapping.CSharpExpression)) continue;
            if (!CSharpCodeCompiler.TryValidateExpression(mapping.CSharpExpression, out var compileError))
                expressionIssues.Add($"'{mapping.DestinationColumn}': {compileError}");
        }
        if (expressionIssues.Count > 0)
            return new ProposeStepResult(false,
                "C# transform (cSharpExpression) does not compile for: " + string.Join(" | ", expressionIssues) +
                ". The only variable in scope is `value`; there is NO `row`. To read another source column use " +
                "GetStringOrNull(\"Col\")/GetDecimalOrNull(\"Col\")/GetIntOrNull(\"Col\")/etc., and `return` a value of the column's type.", issues);

        // CreateOrUpdateStep returning true means a new step was made. The mapping count includes
        // mappings that produced issues.
        var how = OnUi(() => CreateOrUpdateStep(proposal)) ? "Created" : "Updated";
        var summary = $"{how} step '{proposal.ActionName}' for file '{Path.GetFileName(proposal.FilePath)}' " +
                      $"with {proposal.Mappings.Count} mapping(s).";
        return new ProposeStepResult(true, summary, issues);
    }

    /// <summary>Maximum rows the dry run reads from its sample of the step's source: the AiImportSampleRows
    /// setting when it is a positive number, otherwise 500.</summary>
    private int ResolveSampleRowLimit()
    {
        // A missing setting fails int.TryParse, and so do "0", "-5" or text, so all of them fall
        // back to DefaultSampleRowLimit. A value of "200" gives 200.
        var defaultLimit = _modelController.GetConfigValue("AiImportSampleRows");
        return int.TryParse(defaultLimit, out var configured) && configured > 0
            ? configured
            : DefaultSampleRowLimit;
    }

    public DryRunResult DryRun(bool full = false, string? filePath = null, string? stepLabel = null)
    {
        // With no file path, the active step decides the login unit. Otherwise the named step
        // decides it, which is looked up again inside DryRunInUnit.
        return InLoginUnit(string.IsNullOrWhiteSpace(filePath) ? Model.Settings.ActiveStepSettings : FindStep(filePath, stepLabel),
            () => DryRunInUnit(full, filePath, stepLabel),
            error => new DryRunResult(false, "", new[] { error }, Array.Empty<string>(), false, null, null, null, null, null),
            (result, note) => result with { Summary = note + " " + result.Summary });
    }

    private DryRunResult DryRunInUnit(bool full, string? filePath, string? stepLabel)
    {
        // Naming a file makes its step the active one, so the dry run and the UI both work on that
        // step.
        if (!string.IsNullOrWhiteSpace(filePath))
        {
            var named = FindStep(filePath, stepLabel);
            // A step that cannot be found gives InLoginUnit a null step, which runs without
            // switching, so this message is what the caller receives.
            if (named == null)
                return new DryRunResult(false, "", new[] {
                    $"No step has been set up for '{filePath}'{(stepLabel == null ? "" : " (" + stepLabel + ")")}. Set it up first with propose_step." }, Array.Empty<string>(), false, null, null, null, null, null);

            OnUi(() =>
            {
                // The active index and the active settings are set together so they refer to the
                // same step.
                Model.Settings.ActiveStepNo = Model.Settings.StepSettings.IndexOf(named);
                Model.Settings.ActiveStepSettings = named;
                return 0;
            });
        }

        var step = Model.Settings.ActiveStepSettings;
        if (Model.GetAction(step.ActionName) is not BaseAction action)
            return new DryRunResult(false, "", new[] { "No import action is selected on the active step." }, Array.Empty<string>(), false, null, null, null, null, null);

        var sampleRowLimit = ResolveSampleRowLimit();
        string? tempFile = null;
        string? originalFullPath = null, originalDelimiter = null;
        bool originalHeader = true;
        bool sampled = false;

        // A full dry run reads the step's own source. When building the sample fails, tempFile
        // stays null and the dry run also reads the whole source, reporting Sampled as false.
        tempFile = full ? null : TryBuildSampleFile(step, sampleRowLimit);
        if (tempFile != null)
        {
            OnUi(() =>
            {
                // The original values are captured before the step is overwritten, so the finally
                // block can put them back.
                originalFullPath = step.FullPath;
                originalDelimiter = step.Delimiter;
                originalHeader = step.FirstRowIsHeader;
                step.FileName = tempFile; // FullPath resolves FileName alone
                step.Delimiter = ";";     // the sample file is written semicolon-delimited with a header row
                step.FirstRowIsHeader = true;
                return 0;
            });
            sampled = true;
        }

        // Clearing first means the lists collected after the run hold only this run's messages.
        OnUi(() => { Model.ClearErrorsAndWarnings(); return 0; });
        StartProgress();

        action.JobResult = string.Empty;
        // Test mode and compare-only are reset to false only by a real run, so they remain set
        // after a dry run returns.
        action.IsTestMode = true;
        Model.OnlyCompare = true;
        try
        {
            Model.AssistantStepRunning = StepLabel(step);
            action.Process(Model.CancellationToken);
        }
        catch (Exception ex)
        {
            // An exception becomes an error entry, so the dry run still returns a result with
            // issues instead of throwing.
            Model.AddError(ex.ToString());
        }
        finally
        {
            Model.AssistantStepRunning = null;

            if (sampled)
            {
                // FileName is set back to the earlier FullPath value rather than to the earlier
                // FileName.
                OnUi(() => { step.FileName = originalFullPath; step.Delimiter = originalDelimiter; step.FirstRowIsHeader = originalHeader; return 0; });
            }
            // Deleting the temp file swallows failures, so a locked sample can be left behind in
            // the temp folder.
            if (tempFile != null) TryDeleteFile(tempFile);
        }

        var issues = Model.Errors.ToList();
        var warnings = Model.Warnings.ToList();

        ExistingRowChanges? existingChanges = null;
        try
        {
            var compareFile = OnUi(() => Model.CompareFileName);
            // The comparison file is read only when Model names one and it exists. Only I/O and
            // access errors become warnings; any other error propagates.
            if (!string.IsNullOrEmpty(compareFile) && File.Exists(compareFile))
                existingChanges = ComparisonFileReader.ExistingChanges(compareFile, TenantProcessFiles(compareFile));
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
        {
            warnings.Add("Could not read the comparison file for existing rows: " + ex.Message);
        }

        Model.Information = string.Format(Properties.Resource.ResourceManager.GetString("StatusDryRunDoneFor") ?? "Dry run done: {0}", StepLabel(step));
        // Success depends only on errors, not warnings. The sample row limit is reported only when
        // a sample was used.
        return new DryRunResult(issues.Count == 0,
            action.JobResult ?? "",
            CapIssues(issues),
            CapIssues(warnings),
            sampled,
            sampled ? sampleRowLimit : null,
            existingChanges,
            StepLabel(step),
            step.FullPath,
            existingChanges?.Rows);
    }

    /// <summary>
    /// Example: action "Import items" with file C:\x\items.csv gives "Import items (items.csv)".
    /// Without an action name it gives "items.csv", and with neither it gives "?".
    /// </summary>
    private static string StepLabel(StepSettings step)
    {
        var fileName = Path.GetFileName(step.FullPath ?? step.FileName ?? "");
        var actionName = step.LocalizedActionName;
        if (string.IsNullOrWhiteSpace(actionName))
            return !string.IsNullOrWhiteSpace(fileName) ? fileName : "?";
        return !string.IsNullOrWhiteSpace(fileName) ? actionName + " (" + fileName + ")" : actionName;
    }

    /// <summary>Writes the first rows of the step's source, through the same provider the real run uses,
    /// to a temp CSV the dry run can read.</summary>
    private static string? TryBuildSampleFile(StepSettings step, int maxRows)
    {
        try
        {
            using IFileDataSource source = FileDataSourceFactory.Create(step);
            IReadOnlyList<string> columns = source.GetColumns();
            // A source without columns yields null, so the dry run falls back to the full source.
            if (columns.Count == 0) return null;

            // The GUID in the name keeps concurrent samples from overwriting each other.
            var path = Path.Combine(Path.GetTempPath(), "synctool_ai_sample_" + Guid.NewGuid().ToString("N") + ".csv");
            // UTF-8 without a byte order mark keeps the mark out of the first header name.
            using (var writer = new StreamWriter(path, false, new UTF8Encoding(false)))
            using (var csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";" }, leaveOpen: false))
            {
                // The header row uses the source's column names. The semicolon delimiter matches
                // the Delimiter that DryRunInUnit sets on the step.
                foreach (var column in columns) csv.WriteField(column);
                csv.NextRecord();

                int rows = 0;
                foreach (IDataRecord record in source.StreamRows())
                {
                    for (int i = 0; i < columns.Count; i++)
                        csv.WriteField(record.IsDBNull(i) ? "" : record.GetString(i));
                    csv.NextRecord();
                    // The header is not counted, so maxRows 500 writes at most 501 lines.
                    if (++rows >= maxRows) break;
                }
            }
            return path;
        }
        catch
        {
            // Any failure while reading or writing yields null instead of an exception.
            return null;
        }
    }

    /// <summary>Messages that are equal after normalizing collapse into the first occurrence with a count
    /// prefix; each is cut at MaxIssueLength, and past 50 distinct messages the rest are only counted.</summary>
    private static IReadOnlyList<string> CapIssues(List<string> issues)
    {
        // Messages that RunGuard.Normalize maps to the same key keep the text of their first
        // occurrence. Truncation happens before the "(n rows)" prefix, so the prefix does not
        // count toward MaxIssueLength.
        var distinct = issues
            .GroupBy(Sync.RunGuard.Normalize)
            .Select(it => (It: it.First(), Count: it.Count()))
            .Select(it => (It: it.It.Length > MaxIssueLength ? it.It[..MaxIssueLength] + " …" : it.It, it.Count))
            .Select(it => it.Count > 1 ? $"({it.Count} rows) {it.It}" : it.It)
            .ToList();
        // The closing line counts the hidden distinct messages and the total number of raw
        // messages, including repeats.
        if (distinct.Count <= MaxIssuesToModel) return distinct;
        var shown = distinct.Take(MaxIssuesToModel).ToList();
        shown.Add($"... +{distinct.Count - MaxIssuesToModel} more different errors ({issues.Count} in all); showing the first {MaxIssuesToModel}.");
        return shown;
    }

    private static void TryDeleteFile(string path)
    {
        // The file may already be gone; any error while deleting is ignored.
        try { if (File.Exists(path)) File.Delete(path); } catch { }
    }

    /// <summary>
    /// The login unit a step's extract was written for, read from the extract manifest in the folder of the
    /// step's file. Null when the step has no file, there is no manifest, or the manifest does not list the file.
    /// </summary>
    private static string? LoginUnitOf(StepSettings? step)
    {
        // A null step or a null FullPath returns null before any manifest is read.
        var filePath = step?.FullPath;
        if (string.IsNullOrWhiteSpace(filePath) || Path.GetDirectoryName(filePath) is not { } folder)
            return null;   // a step with no file behind it has no unit to compare against
        var manifest = SourceDb.ExtractManifest.TryRead(folder);
        // The manifest entry is matched on file name alone, ignoring case.
        return manifest?.Files.FirstOrDefault(it => string.Equals(it.FileName, Path.GetFileName(filePath), StringComparison.OrdinalIgnoreCase))?.LoginUnit;
    }

    /// <summary>
    /// Runs <c>run</c> logged into the step's own login unit, switching there for the duration and back after — or
    /// refuses when the user has no access to a unit of that name. No-op on a file with no declared unit.
    /// </summary>
    private T InLoginUnit<T>(StepSettings? step, Func<T> run, Func<string, T> failed, Func<T, string, T> noted)
    {
        var wanted = LoginUnitOf(step);
        // Without a declared unit, the work runs in the current unit with no switch.
        if (wanted == null)
            return run();

        var session = _modelController.ActiveSessionInfo;
        var (organizationalUnitId, displayName) = (session.OrganizationalUnitId, session.OrganizationalUnit);
        // The session is already in the wanted unit when the trimmed display names match ignoring
        // case, so no switch is made.
        if (string.Equals(wanted.Trim(), displayName?.Trim(), StringComparison.OrdinalIgnoreCase))
            return run();

        OrganizationalUnit? match;
        // The access lookup runs under the current session token.
        using (TokenContext.BeginScope(SessionToken()))
        {
            // Only units the user holds "OrganizationalUnit.Access" on are searched, and the first
            // with a matching display name is taken.
            match = _modelController.Resolve<IOrganizationalUnitApiServiceClient>()
                .GetAccessibleOrganizationalUnits(new GetAccessibleOrganizationalUnitsRequest { PermissionTypeSystemName = "OrganizationalUnit.Access" })
                .UnwrapValue()
                .FirstOrDefault(it => string.Equals(it.DisplayName?.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase));
        }
        if (match == null)
            return failed($"{Path.GetFileName(step!.FullPath)} is for '{wanted}' (the extract's runbook), and the user has no access to a unit by that name.");

        var reason = SwitchUnit(match.Id, match.DisplayName);
        // A refused switch returns the failure without running the work.
        if (reason != null)
            return failed($"Could not switch to '{wanted}' for {Path.GetFileName(step!.FullPath)}: {reason}");

        // Restored on throw too, so the session is left where it started.
        T outcome;
        string? backWith;
        // If run throws, the finally block still switches back, the exception then propagates and
        // noted is never called.
        try { outcome = run(); }
        finally
        {
            backWith = SwitchUnit(organizationalUnitId, displayName);
            if (backWith != null)
                _modelController.Logger.Error($"Could not switch back to '{displayName}' after {Path.GetFileName(step!.FullPath)}: {backWith}");
        }
        // noted lets the caller prefix the note to its own result, for example to the Summary.
        return noted(outcome, backWith == null
            ? $"Ran logged into '{match.DisplayName}' (the file's loginUnit) and switched back to '{displayName}'."
            : $"Ran logged into '{match.DisplayName}' (the file's loginUnit), but switching back to '{displayName}' failed ({backWith}): SyncTool is still in '{match.DisplayName}'. Tell the user.");
    }

    /// <summary>Re-logs the session into another organizational unit and adopts what the server answered;
    /// returns the reason when the switch was refused, otherwise null.</summary>
    private string? SwitchUnit(int organizationalUnitId, string displayName)
    {
        var session = _modelController.ActiveSessionInfo;
        // Taken under the shared login lock for this tenant and user.
        using var loginLock = SharedTokenStore.AcquireLoginLock(session.Tenant, session.User);
        // The login call authenticates with the current session token while the login lock is
        // held.
        using var scope = TokenContext.BeginScope(SessionToken());
        var answer = _modelController.Resolve<IAuthenticationApiServiceClient>()
            .LoginToOrganizationalUnit(new LoginToOrganizationalUnitCommand { OrganizationalUnitId = organizationalUnitId });
        // On refusal the session is left unchanged. The server's error message is returned, or
        // "refused" when there is none.
        if (answer.IsFailed)
            return answer.ErrorOrValue.Error?.Message ?? "refused";

        var login = answer.UnwrapValue();
        OnUi(() =>
        {
            // The new token, unit id and unit name are written together on the UI thread.
            session.Token = login.Token;
            session.OrganizationalUnitId = organizationalUnitId;
            session.OrganizationalUnit = displayName;
            return 0;
        });
        // The refresh token returned for the new unit is stored for this tenant and user.
        Sync.Registry.SetRefreshToken(session.Tenant, session.User, login.RefreshTokenInfo.Token);
        return null;
    }

    public RunResult RunStep(string filePath, string? stepLabel = null, bool acceptMissingReferences = false)
    {
        // The login unit comes from the named step. When no step is found, the work runs without
        // switching and reports the missing step.
        return InLoginUnit(FindStep(filePath, stepLabel),
            () => RunStepInUnit(filePath, stepLabel, acceptMissingReferences),
            error => new RunResult(false, "", new[] { error }, null),
            (result, note) => result with { Summary = note + " " + result.Summary });
    }

    private RunResult RunStepInUnit(string filePath, string? stepLabel, bool acceptMissingReferences)
    {
        var step = FindStep(filePath, stepLabel);
        if (step == null)
            return new RunResult(false, "", new[] { $"No step has been set up for '{filePath}'{(stepLabel == null ? "" : " (" + stepLabel + ")")}. Set it up first (with the same stepLabel)." }, null);

        // Gate any real run against a non-shadow database: dry runs are unaffected, but the operator
        // confirms once per session before the first real run.
        if (!IsShadowEnvironment() && !_shadowConfirmed)
        {
            // Without a ConfirmNonShadowRun callback the run counts as unconfirmed. With one, the
            // call blocks until the user answers.
            var confirmed = ConfirmNonShadowRun != null && ConfirmNonShadowRun().GetAwaiter().GetResult();
            if (!confirmed)
                return new RunResult(false, "", new[] {
                    "Real run cancelled — this is not a shadow environment and the user did not confirm. Setup and dry runs are unaffected; ask the user before running for real." }, null);
            // After one confirmation, later real runs skip the prompt.
            _shadowConfirmed = true;
        }

        // A refusal from PhaseRefusal stops a run outside a shadow environment even after the user
        // confirmed.
        if (!IsShadowEnvironment() && PhaseRefusal(step) is { } draftRefusal)
            return new RunResult(false, "", new[] { draftRefusal }, null);

        OnUi(() =>
        {
            Model.Settings.ActiveStepNo = Model.Settings.StepSettings.IndexOf(step);
            Model.Settings.ActiveStepSettings = step;
            return 0;
        });

        if (Model.GetAction(step.ActionName) is not BaseAction action)
            return new RunResult(false, "", new[] { "No import action is selected on the step." }, null);

        OnUi(() => { Model.ClearErrorsAndWarnings(); return 0; });
        StartProgress();

        action.JobResult = string.Empty;
        // Both flags are set to false, undoing what an earlier dry run left set.
        action.IsTestMode = false;
        Model.OnlyCompare = false;

        // The start time feeds both the pace note and the run time in the summary.
        var started = DateTime.Now;

        try
        {
            // A label rather than a reference, so a trip in any other run is never reported as this one's.
            Model.AssistantStepRunning = StepLabel(step);
            // Clearing the stop reason keeps a reason from an earlier run out of this run's
            // result.
            Model.ClearStopReason();
            // Each real run gets a new RunGuard built from CreatedEarlier(action) and
            // acceptMissingReferences. The finally block removes it.
            Model.RunGuard = new Sync.RunGuard(CreatedEarlier(action), acceptMissingReferences);
            // The timer fires once after RateNoteAfter; an infinite period means it does not
            // repeat. Disposing it when the try block exits means no note arrives after the run
            // ends.
            using var ticker = new System.Threading.Timer(_ =>
            {
                try
                {
                    RateNote?.Invoke(RateText(step, started));
                }
                catch { /* a progress note must never be able to cancel the run */ }
            }, null, RateNoteAfter, System.Threading.Timeout.InfiniteTimeSpan);
            // The worker's task is awaited synchronously, so this method returns only after
            // Process has finished. An exception from Process is not caught here.
            if (RunOnWorker != null)
                RunOnWorker(StepLabel(step), () => { action.Process(Model.CancellationToken); return true; }).GetAwaiter().GetResult();
            else
                action.Process(Model.CancellationToken);
        }
        finally
        {
            Model.AssistantStepRunning = null;
            Model.RunGuard = null;
            // The token source is replaced only when a stop reason was recorded; a normal finish
            // keeps the existing one.
            if (Model.StopReason != null)
                Model.TokenSource = new System.Threading.CancellationTokenSource();
        }

        var issues = Model.Errors.ToList();
        // The stop reason is placed first so CapIssues never drops it behind the cap.
        if (Model.StopReason is { } stopReason)
            issues.Insert(0, stopReason);
        Model.Information = string.Format(Properties.Resource.ResourceManager.GetString("StatusStepDoneFor") ?? "Step done: {0}", StepLabel(step));
        // The log records the stop reason when there is one, otherwise the action's job result.
        LogRun(step, stepLabel, issues.Count, Model.StopReason ?? action.JobResult ?? "");
        // Trim drops the trailing line break when the finance check returns an empty string.
        var summary = $"{action.JobResult}\n{RunTime(started)}\n{SetupCheckAfter(step.ActionName)}".Trim();
        // The run succeeds only with no errors and no stop reason.
        return new RunResult(issues.Count == 0, summary, CapIssues(issues), Model.CompareFileName);
    }

    /// <summary>The finance check for the action's area, added to a real run's summary; empty when the action
    /// has no area to check.</summary>
    private string SetupCheckAfter(string actionName)
    {
        // A null action name, or an action without an entry in SetupCheckAreas, adds nothing to
        // the summary.
        if (actionName is null || !SetupCheckAreas.TryGetValue(actionName, out var area))
            return "";
        try
        {
            var check = new SetupAssistantTools(_modelController).GetFinanceCheckDetail(area);
            // Status "ok" reads as in order. Any other status adds the message and, when details
            // exist, up to 10 of them joined with "; ".
            return check.Status is "ok"
                ? "Finance check of " + check.Title + ": in order."
                : $"Finance check of {check.Title} (fix before going on): {check.Message}" + (check is { Details: { Count: > 0 } details } ? " " + string.Join("; ", details.Take(10)) : "");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation propagates. Any other failure of the check becomes a line in the
            // summary.
            return "Finance check of " + area + " could not run: " + ex.Message;
        }
    }

    /// <summary>When set, a real step runs through it under the step's label; otherwise it runs inline.</summary>
    public Func<string, Func<bool>, Task<bool>>? RunOnWorker { get; set; }

    /// <summary>Receives one sentence about the running step's pace.</summary>
    public Action<string>? RateNote { get; set; }

    /// <summary>The rate and finish note passed to <c>RateNote</c>, from <c>Model.UnchangedAndCommittedCount</c>
    /// against <c>Model.TotalCount</c>.</summary>
    private string RateText(StepSettings step, DateTime started)
    {
        // Both counts are read in one UI call so they belong to the same moment.
        var (shown, total) = OnUi(() => (Model.UnchangedAndCommittedCount, Model.TotalCount));
        // Elapsed time is at least one second, so the rate never divides by zero at the start.
        var elapsed = Math.Max((double)1, (DateTime.Now - started).TotalSeconds);
        // Example: 200 of 1000 rows after 50 s means 800 × 50 / 200 = 200 s to go. There is no
        // estimate before the first row or once every row is done.
        DateTime? finish = shown is > 0 && total > shown
            ? DateTime.Now.AddSeconds((total - shown) * elapsed / shown)
            : null;

        // A finish time today shows as HH:mm, a later day as dd-MM HH:mm, and an unknown finish as
        // "?".
        string html = string.Format(Properties.Resource.AiRunRateFormat, StepLabel(step), shown / elapsed, shown, total, finish is { } done ? done.Date == DateTime.Today ? done.ToString("HH:mm") : done.ToString("dd-MM HH:mm") : "?");
        // The long-run hint is added only when the projected finish lies more than LongRun after
        // the start.
        return finish is { } at && at - started > LongRun ? html + " " + Properties.Resource.AiRunRateLongHint : html;
    }

    /// <summary>The run's elapsed time and its rate of committed rows.</summary>
    private string RunTime(DateTime started)
    {
        var elapsed = DateTime.Now - started;
        var done = OnUi(() => Model.UnchangedAndCommittedCount);
        // Example: 3725 s and 7450 rows give "Run time 1:02:05, 2.0 rows/s."; hours are not
        // wrapped at 24.
        return $"Run time {(int)elapsed.TotalHours}:{elapsed.Minutes:00}:{elapsed.Seconds:00}, {done / Math.Max((double)1, elapsed.TotalSeconds):N1} rows/s.";
    }
}
