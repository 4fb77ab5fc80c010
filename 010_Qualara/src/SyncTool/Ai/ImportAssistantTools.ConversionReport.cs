/*
 * Builds a conversion report for an import folder and runs a few guarded actions for the import
 * assistant. The report path reads the folder's status and extract manifest, then verifies each
 * set-up import against the target system, reusing cached verifications. It merges control figures
 * with the figures recorded in the reconciliation, reads the decisions file, and writes a PDF plus
 * a zip package beside it. The move, financial-date and category-copy actions share one
 * per-instance confirmation flag: outside a shadow environment the user must confirm once before
 * any of them runs. The tenant helpers at the end pick out process files whose names carry the
 * same tenant key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Actions.MoveNegativeEntriesToOnStockLocationAction;
using Qualara.SyncTool.Ai.StockValue;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Ai
{
    public sealed partial class ImportAssistantTools : IImportAssistantTools
    {
        /// <summary>
        /// Builds the conversion report for a folder: verifies each import that was run or set up,
        /// writes the PDF and a zip package beside it, and opens both.
        /// </summary>
        public ConversionReportResult CreateConversionReport(string folder, string title, string decisionsFile,
            IReadOnlyList<string> summary, IReadOnlyList<ConversionReportSection> sections)
        {
            // The status supplies the folder, the tenant and one entry per file with its action,
            // steps, state and last run; the manifest supplies the company, database, cutoff date,
            // checks and open questions.
            var report = GetConversionStatus(folder);
            var manifest = Qualara.SyncTool.Ai.SourceDb.ExtractManifest.TryRead(report.Folder);

            // Actions set up but no steps at all: the plan is not open, so there is nothing to verify against.
            if (report.Files.Any(it => it.SaperaAction != null) && report.Files.All(it => it.Steps.Count == 0))
            {
                // Thrown rather than returned, so no PDF is written from an unverifiable state.
                throw new InvalidOperationException(
                    "The plan (.ssd) is not open in the setup, so the report can verify nothing. " +
                    "Ask the user to open the plan with Open, then make the report.");
            }

            // Each import that was run or set up is verified against its result file; a verification
            // the cache still holds is reused.
            var verifications = new Dictionary<string, ImportVerification>(StringComparer.OrdinalIgnoreCase);
            // Both maps are keyed by file name without regard to case, so lookups later in the
            // report match however the file name is cased.
            var verifyErrors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            // Only files with an action and steps, in one of these four states, are verified;
            // every other file is listed with "not checked".
            var checkedFiles = report.Files.Where(it => it.SaperaAction != null && it.Steps.Count > 0 &&
                (it.State is "imported" or "ran with errors" or "probably imported" or "set up, not run")).ToList();
            // The position is carried along only to build a progress label such as the third of
            // five checked files.
            foreach (var (check, position) in checkedFiles.Select((it, i) => (it, i)))
            {
                // Cancellation is checked before each file, so a cancel stops between
                // verifications and propagates out of the method.
                Model.CancellationToken.ThrowIfCancellationRequested();
                // The step to verify is the label of the last run, or else the plan's last step
                // for a file that was set up but never run.
                var lastRun = check.LastRun?.StepLabel ?? check.Steps.Last();
                // An empty label becomes null, so the cache and the verifier get no step key
                // rather than an empty one.
                var stepKey = string.IsNullOrEmpty(lastRun) ? null : lastRun;
                // The cache is keyed on folder, tenant, file and step key; a hit skips the slower
                // verification entirely.
                if (ImportVerificationCache.Fresh(report.Folder, CurrentTenant(), check.File, stepKey) is { } fresh)
                {
                    verifications[check.File] = fresh.Item1;
                    continue;
                }
                try
                {
                    var verification = VerifyImport(Path.Combine(report.Folder, check.File), stepKey,
                        $"fil {position + 1} af {checkedFiles.Count}");
                    verifications[check.File] = verification;
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    // A failed verification does not abort the report: the message is kept and the
                    // file is listed as not checkable with that message.
                    verifyErrors[check.File] = ex.Message;
                }
            }
            // Whether the reconciliation already holds a stock value figure.
            var stockValueReconciled = ReportReconciliation.ReadFigures(report.Folder).Any(it =>
                it.Name.Contains("Lagerv\u00e6rdi", StringComparison.OrdinalIgnoreCase));

            // An explicit decisions file wins; otherwise the path is derived from the manifest and
            // folder and may be null.
            var decisions = !string.IsNullOrWhiteSpace(decisionsFile)
                ? decisionsFile
                : DecisionsFile(manifest, report.Folder);
            // A missing decisions file yields empty text, so every file's decision lookup runs
            // against nothing.
            var decisionsText = decisions != null && File.Exists(decisions) ? File.ReadAllText(decisions) : "";

            // Files the plan only keeps for reference or control are counted, not listed.
            var referenceFiles = report.Files.Count(it => it.SaperaAction == null);
            // Files are sorted ordinally by name, so the report order is stable between runs.
            var files = report.Files.Where(it => it.SaperaAction != null).OrderBy(it => it.File, StringComparer.Ordinal)
                .Select(it => ReportFile(it, verifications.TryGetValue(it.File, out var v) ? v : null,
                    verifyErrors.TryGetValue(it.File, out var ve) ? ve : null, DecisionOn(decisionsText, it.File))).ToList();

            // The value is read, but nothing later in the method uses it.
            var replaced = ReportReconciliation.ReadReplaced(report.Folder);
            // The plan's control figures (checks not tied to a file): the customer's figure beside the source database's.
            var figureRows = manifest.Checks
                .Where(it => it.File == null)
                .Select(it => new ConversionReportFigure(it.Name, it.Expected, it.Actual, null, it.Matches, it.Error ?? ""))
                .ToList();

            // A figure recorded in the reconciliation replaces the database's own check of the same figure.
            var recorded = ReportReconciliation.ReadFigures(report.Folder);
            // A database check is dropped only when a recorded figure has the same name and the
            // same customer figure; a recorded figure whose customer value differs leaves the
            // check in place beside it.
            figureRows.RemoveAll(it => recorded.Any(r => r.Name == it.Name && r.Customer == it.Customer));
            // Recorded rows take the target value in place of the database value, and join the
            // note with the report reference and its date, skipping whichever of the two is blank.
            figureRows.AddRange(recorded.Select(it => new ConversionReportFigure(it.Name, it.Customer, null, it.Sapera, it.Matches,
                string.Join(" ", new[] { it.Note, it.Report == null ? null : $"Sapera-rapport: {it.Report} ({it.At:dd-MM-yyyy})." }
                    .Where(text => !string.IsNullOrWhiteSpace(text))),
                it.IsExplained, true)));

            // The decisions file is numbered before it is read, so the lines and points below come
            // from the numbered file.
            ConversionDecisions.Number(decisions);
            var (decisionLines, numberedPoints) = ConversionDecisions.Read(decisions);
            // Numbered points are deduplicated by number, keyed like "#3", or by text when
            // unnumbered; the manifest's open questions are used only when the file yields no
            // points.
            var openPoints = numberedPoints.Count > 0
                ? numberedPoints.DistinctBy(it => it.Number is int number ? $"#{number}" : it.Text).ToList()
                : manifest.Brief.OpenQuestions.Distinct().Select(it => new ConversionOpenPoint(null, null, it)).ToList();

            // In a shadow environment the tenant is shown as a test conversion and the PDF name
            // gets a test suffix.
            var testConversion = IsShadowEnvironment();
            var result = new ConversionReportData(string.IsNullOrWhiteSpace(title) ? "Konverteringsrapport" : title.Trim(),
                manifest.Company, testConversion ? "Testkonvertering" : report.Tenant,
                manifest.Brief.CutoffDate, $"databasen {manifest.Database} i det gamle system, udtrukket {manifest.ExtractedAt:dd-MM-yyyy HH:mm}",
                summary ?? Array.Empty<string>(),
                figureRows,
                files, decisionLines, openPoints,
                sections ?? Array.Empty<ConversionReportSection>(), ReportFinanceSetup(report.Folder),
                ReportReconciliation.Attachments(report.Folder), MisaviaHealthCheck.Recent(_modelController, HealthCheckMaxAge),
                referenceFiles, ReportStandardMapping());
            // Everything from writing onward is caught, so a failed write is returned as an error
            // message along with the figures, not thrown.
            try
            {
                // The PDF, and a zip beside it with the files the report names. The tenant's label
                // is what follows its first underscore.
                var tenantLabel = report.Tenant.Contains('_') ? report.Tenant[(report.Tenant.IndexOf('_') + 1)..] : report.Tenant;
                // For example, tenant "abc_Shop" gives the label "Shop", and "Shop_test" in a
                // shadow environment; a tenant without an underscore is used whole.
                var reportTenant = testConversion ? $"{tenantLabel}_test" : tenantLabel;
                // The file name carries today's date, so a second report on the same day names the
                // same PDF path.
                var written = ConversionReportPdf.Write(result, Path.Combine(report.Folder, $"Konverteringsrapport_{reportTenant}_{DateTime.Now:yyyyMMdd}.pdf"));
                // A null package means the zip could not be written; the PDF is still returned and
                // opened.
                var package = WriteReportPackage(written, report.Folder, result.StandardMapping, ListsNamedIn(result, report));
                // Both the PDF and the package are opened.
                var opened = TryOpenInDefaultApp(written);
                // Only the PDF's open result is reported back; the package is opened without
                // checking.
                if (package != null)
                    TryOpenInDefaultApp(package);
                // Imports whose check differs.
                var stillMissing = files.Where(it => it.Check == ImportCheck.Differs)
                    .Select(it => $"{it.File}: {it.Verified}").ToList();
                // The verification count includes cached verifications; the missing count covers
                // only files whose check differs with no decision recorded.
                return new ConversionReportResult(written, null, figureRows, verifications.Count, stillMissing.Count, opened, package, stillMissing);
            }
            catch (Exception ex)
            {
                // Zero missing and no list are returned because the report was never finished.
                return new ConversionReportResult(null, ex.Message, figureRows, verifications.Count, 0, false, null, null);
            }
        }

        /// <summary>
        /// A file's line in the report: its import, rows and state, and the verdict of its verification; a difference
        /// the decisions file gives a decision on counts as accepted.
        /// </summary>
        private static ConversionReportFile ReportFile(ConversionFileStatus file, ImportVerification? verification, string? verifyError, string? decision)
        {
            // Only totals explicitly marked as not matching are listed, each with the file value,
            // the target value and, when present, the expected value to two decimals.
            var differs = verification?.Totals.Where(it => it.Matches == false)
                .Select(it => $"{it.Measure}: fil {it.File:N2}, Sapera {it.Sapera:N2}{(it.Expected is { } expected ? $", forventet {expected:N2}" : "")}").ToList() ?? [];
            // The verdict is picked in order: verification error, no verification, verified, no
            // differing totals, a recorded decision, and finally a plain difference. For example,
            // a verified file with 98 of 100 rows found still counts as agreeing, and its text
            // shows "98 af 100".
            var (check, verified) = verifyError != null ? (ImportCheck.None, "Kunne ikke kontrolleres: " + verifyError)
                : verification == null ? (ImportCheck.None, "Ikke kontrolleret")
                : verification.Verified ? (ImportCheck.Agrees, $"Stemmer ({verification.FoundInSapera:N0} af {verification.FileRows:N0} fundet i Sapera)")
                : differs.Count == 0 ? (ImportCheck.Neutral, string.Join(" ", verification.Notes))
                : decision != null ? (ImportCheck.Roughly, string.Join("; ", differs) + ". Besluttet: " + decision)
                : (ImportCheck.Differs, string.Join("; ", differs));
            // The verified row count is preferred over the status row count when a verification
            // exists.
            return new ConversionReportFile(file.File, file.SaperaAction ?? "", verification?.FileRows ?? file.Rows, file.State, verified, check);
        }

        /// <summary>
        /// Returns null on any failure except cancellation, and the package then leaves out the
        /// mapping CSV files.
        /// </summary>
        private StandardMapping ReportStandardMapping()
        {
            try
            {
                // The session token scope must cover the read, so the call runs as the current
                // session's organizational unit.
                using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());
                return StandardChartMapping.Read(_modelController, _modelController.ActiveSessionInfo.OrganizationalUnitId);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            {
                _modelController.Logger.Error("[conversion_report:standard_mapping] " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The status files the report's text names, that exist and are small enough to ship in the package.
        /// </summary>
        private static IReadOnlyList<string> ListsNamedIn(ConversionReportData data, ConversionStatusReport status)
        {
            // All report text the reader sees (decision lines, open points, summary, section
            // headings and bodies) is joined, so a file name anywhere in it counts.
            var text = string.Join('\n', data.DecisionLines.Concat(data.OpenPoints.Select(it => it.Text)).Concat(data.Summary)
                .Concat(data.Sections.SelectMany(it => new[] { it.Heading, it.Body })));
            // The match is a case-insensitive substring test on the bare file name, so "Items.csv"
            // is also found inside "OldItems.csv"; files over MaxListBytes are left out.
            return status.Files.Select(it => Path.Combine(status.Folder, it.File))
                .Where(it => text.Contains(Path.GetFileName(it), StringComparison.OrdinalIgnoreCase) &&
                    File.Exists(it) && new FileInfo(it).Length <= MaxListBytes).ToList();
        }

        /// <summary>The report's PDF in one zip with the standard chart mapping, the reconciliation
        /// sheets (only the newest setup sheet) and every list the report names.</summary>
        private static string WriteReportPackage(string reportPath, string folder, StandardMapping standardMapping,
            IReadOnlyList<string> lists)
        {
            try
            {
                // The zip shares the PDF's path and name with a .zip extension.
                var package = Path.ChangeExtension(reportPath, ".zip");
                // An existing zip is deleted first, since opening the archive in create mode
                // builds a new file at that path.
                if (File.Exists(package)) File.Delete(package);
                using var zip = System.IO.Compression.ZipFile.Open(package, System.IO.Compression.ZipArchiveMode.Create);
                // Text entries are written as UTF-8 with a byte order mark, so spreadsheet
                // programs read the CSV characters correctly.
                void AddText(string name, string text)
                {
                    using var writer = new StreamWriter(
                        zip.CreateEntry(name).Open(), new System.Text.UTF8Encoding(true));
                    writer.Write(text);
                }

                // The PDF goes in at the archive root under its own file name.
                System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, reportPath, Path.GetFileName(reportPath));
                if (standardMapping != null)
                {
                    AddText("Standardkontoplan/Konti_standardkonti.csv",
                        ConversionReportPdf.MappingCsv(standardMapping.Accounts, "Konto", "Standardkonto"));
                    AddText("Standardkontoplan/Momstyper_standardmomstyper.csv",
                        ConversionReportPdf.MappingCsv(standardMapping.VatTypes, "Momstype", "Standardmomstype"));
                }
                // The reconciliation subfolder is optional; without it the package holds only the
                // PDF, the mapping and the lists.
                var afstemning = Path.Combine(folder, "Afstemning");
                if (Directory.Exists(afstemning))
                {
                    // Only PDF and Excel files are taken, with the extension compared
                    // case-insensitively; subfolders are not searched.
                    var setupSheets = Directory.GetFiles(afstemning)
                        .Where(it => Path.GetExtension(it).ToLowerInvariant() is ".pdf" or ".xlsx")
                        .ToList();
                    // The newest setup sheet is chosen by last write time and kept as a name
                    // without extension, so its PDF and Excel versions are both included.
                    var newestSetup = setupSheets
                        .Where(it => Path.GetFileName(it).StartsWith("Opsaetning_", StringComparison.OrdinalIgnoreCase))
                        .OrderByDescending(File.GetLastWriteTimeUtc)
                        .Select(Path.GetFileNameWithoutExtension)
                        .FirstOrDefault();
                    // Every non-setup sheet is included, and of the setup sheets only those named
                    // like the newest, sorted by file name without regard to case.
                    foreach (var file in setupSheets
                        .Where(it => !Path.GetFileName(it).StartsWith("Opsaetning_", StringComparison.OrdinalIgnoreCase) ||
                            Path.GetFileNameWithoutExtension(it) == newestSetup)
                        .OrderBy(Path.GetFileName, StringComparer.OrdinalIgnoreCase))
                        System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, file, "Afstemning/" + Path.GetFileName(file));
                }

                // Each named list goes under a Lister folder by file name only, so two lists with
                // the same name in different folders would collide.
                foreach (var file in lists)
                    System.IO.Compression.ZipFileExtensions.CreateEntryFromFile(zip, file, "Lister/" + Path.GetFileName(file));
                // Returns the zip path once every entry is added; the archive is finished when the
                // using scope ends.
                return package;
            }
            catch (Exception ex) when (ex is IOException or UnauthorizedAccessException)
            {
                // Busy file — the PDF stands alone, the next conversion makes a new package.
                return null;
            }
        }

        /// <summary>
        /// Configures and runs the negative-stock move for real, not in test mode, and reports
        /// success only if the model holds no errors afterwards.
        /// </summary>
        public MoveNegativeStockResult RunMoveNegativeStock(
            string productIdentifier, string moveToLocationExceptionList)
        {
            // The first registered action of this type is used; without one nothing is changed.
            var moveAction = Model.Actions.Values.OfType<MoveNegativeEntriesToOnStockLocationAction>().FirstOrDefault();
            if (moveAction == null)
                return new MoveNegativeStockResult(false, "", new[] { "The 'Stock move entries to new location' action is not registered." });

            // Confirmation is asked at most once per instance: after one yes, later guarded calls
            // skip the prompt.
            if (!IsShadowEnvironment() && !_shadowConfirmed)
            {
                // A missing confirmation callback counts as a refusal; the callback is awaited
                // synchronously.
                if (!(ConfirmNonShadowRun != null && ConfirmNonShadowRun().GetAwaiter().GetResult()))
                    return new MoveNegativeStockResult(false, "", new[] { "Move cancelled — this is not a shadow environment and the user did not confirm. Ask the user before running the move for real." });
                _shadowConfirmed = true;
            }

            // Settings are changed on the UI thread; an existing step for this action is reused,
            // so repeated runs do not add steps.
            OnUi(() =>
            {
                var settings = Model.Settings;
                var step = settings.StepSettings.FirstOrDefault(s => s.ActionName == moveAction.ActionName);
                if (step == null)
                {
                    step = new StepSettings { Guid = Guid.NewGuid() };
                    settings.StepSettings.Add(step);
                    step.ActionName = moveAction.ActionName;
                }
                step.StepName = "AI: flyt negativt lager til lokation med beholdning";
                SetMoveParam(step, MoveNegativeEntriesToOnStockLocationSettingNames.ProductIdentifier, productIdentifier);
                SetMoveParam(step, MoveNegativeEntriesToOnStockLocationSettingNames.MoveToLocationExceptionList, moveToLocationExceptionList);
                // The step is made the active one both by index and by reference, so the action
                // reads these parameters.
                settings.ActiveStepNo = settings.StepSettings.IndexOf(step);
                settings.ActiveStepSettings = step;
                return 0;
            });

            // Errors are cleared before the run, so the result lists only issues raised by this
            // move.
            OnUi(() =>
            {
                Model.ClearErrorsAndWarnings();
                return 0;
            });
            // The job result is reset so text from an earlier run is not returned.
            moveAction.JobResult = string.Empty;
            moveAction.IsTestMode = false;
            // Compare-only mode is turned off so the action writes its changes.
            Model.OnlyCompare = false;
            try
            {
                // The action runs on the calling thread with the model's cancellation token.
                moveAction.Process(Model.CancellationToken);
            }
            catch (Exception ex)
            {
                // An exception is recorded as a model error, so it shows up among the returned
                // issues and the run counts as failed.
                Model.AddError(ex.ToString(), null);
            }
            var issues = Model.Errors.ToList();
            Model.Information = Resource.StatusMoveNegativeStockDone;

            // The issue list goes through CapIssues before it is returned.
            return new MoveNegativeStockResult(issues.Count == 0, moveAction.JobResult ?? "", CapIssues(issues));
        }

        /// <summary>
        /// Delegates to the stock value analysis, which parses and applies the date; the same
        /// one-time confirmation guards it outside a shadow environment.
        /// </summary>
        public SetStockFinancialDateResult SetStockFinancialDate(string financialDate)
        {
            if (!IsShadowEnvironment() && !_shadowConfirmed)
            {
                // On refusal today's date is returned beside the cancellation message.
                if (!(ConfirmNonShadowRun != null && ConfirmNonShadowRun().GetAwaiter().GetResult()))
                    return new SetStockFinancialDateResult(false, DateTime.Today, "Cancelled — this is not a shadow environment and the user did not confirm. Ask before stamping FinancialDate for real.");
                _shadowConfirmed = true;
            }
            return new StockValueAnalysis(_modelController).SetStockFinancialDate(financialDate);
        }

        /// <summary>
        /// Finds the named parameter or appends a new one, and stores null as an empty string.
        /// </summary>
        private static void SetMoveParam(StepSettings step, string name, string value)
        {
            var param = step.Parameters.FirstOrDefault(p => p.ParameterName == name);
            if (param == null)
            {
                param = new ParameterInfo { ParameterName = name };
                step.Parameters.Add(param);
            }
            param.ParameterValue = value ?? "";
        }

        /// <summary>
        /// Reads a comparison file and returns its report, without touching the model.
        /// </summary>
        public ComparisonReport CheckComparison(string filePath) => ComparisonFileReader.Read(filePath);

        public CopyCategoryAccountsResult CopyCategoryAccounts(
            string sourceUnit, IReadOnlyList<string> destinationUnits)
        {
            // Builds a result that reports a single error and copies nothing.
            CopyCategoryAccountsResult DidNotRun(string errorMessage) =>
                new(sourceUnit ?? "", Array.Empty<string>(), new[] { errorMessage }, Array.Empty<string>(), Array.Empty<string>());
            if (!IsShadowEnvironment() && !_shadowConfirmed)
            {
                if (!(ConfirmNonShadowRun == null ? false : ConfirmNonShadowRun().GetAwaiter().GetResult()))
                    return DidNotRun("Cancelled: not a shadow environment and the user did not confirm.");
                _shadowConfirmed = true;
            }

            // One token scope covers the unit listing and every copy call below.
            using var _ = Qualara.Core.Contract.Tokens.TokenContext.BeginScope(SessionToken());
            var units = _modelController.Resolve<Qualara.Security.Web.ServiceClients.IOrganizationalUnitApiServiceClient>()
                .GetOrganizationalUnits(new GetOrganizationalUnitsRequest()).UnwrapValue().ToList();
            // A blank source falls back to the active session's organizational unit.
            var sourceName = string.IsNullOrWhiteSpace(sourceUnit) ? _modelController.ActiveSessionInfo.OrganizationalUnit : sourceUnit.Trim();
            // Units are matched by display name without regard to case; an unknown source throws
            // and lists every available name.
            var source = units.FirstOrDefault(it => string.Equals(it.DisplayName, sourceName, StringComparison.OrdinalIgnoreCase))
                ?? throw new ArgumentException($"No org unit '{sourceName}'. Units: {string.Join(", ", units.Select(it => it.DisplayName))}.");
            // "all" anywhere in the list means every unit except the source, and any other names
            // in the list are then ignored.
            var copyToAll = destinationUnits.Any(it => string.Equals(it, "all", StringComparison.OrdinalIgnoreCase));
            // The source is always excluded, so naming it as a destination copies nothing to it.
            var destinations = (copyToAll
                ? units.Where(it => it.Id != source.Id)
                : units.Where(it => destinationUnits.Contains(it.DisplayName, StringComparer.OrdinalIgnoreCase) && it.Id != source.Id)).ToList();
            // A destination name that matches no unit must neither copy anywhere nor vanish silently.
            var notFound = copyToAll ? new List<string>()
                : destinationUnits.Where(name => !units.Any(it => string.Equals(it.DisplayName, name, StringComparison.OrdinalIgnoreCase))).ToList();

            // Each destination is copied separately, so one failure neither stops nor undoes the
            // others.
            var apiClient = _modelController.Resolve<Qualara.Inventory.Web.ServiceClients.IProductCategoryApiServiceClient>();
            var copied = new List<string>();
            var notCopied = new List<string>();
            foreach (var destination in destinations)
            {
                try
                {
                    apiClient.CopyAllProductCategoriesOverridableProperties(new Qualara.Inventory.Web.ServiceClients.CopyAllProductCategoriesOverridablePropertiesCommand
                    {
                        SourceOrganizationalUnitId = source.Id,
                        DestinationOrganizationalUnitId = destination.Id,
                    }).UnwrapValue();
                    copied.Add(destination.DisplayName);
                }
                catch (Exception ex)
                {
                    // A failed destination is reported with its error message.
                    notCopied.Add($"{destination.DisplayName}: {ex.Message}");
                }
            }

            // Every unit name is returned too, so the caller can offer valid names after a miss.
            return new CopyCategoryAccountsResult(source.DisplayName, copied, notCopied, notFound, units.Select(it => it.DisplayName).ToList());
        }

        /// <summary>
        /// For example, "Process_x_T_1_y.csv" splits into five parts and gives "T_1"; names with
        /// four parts or fewer, or another first part, give null.
        /// </summary>
        private static string TenantKey(string fileName)
        {
            var parts = fileName.Split('_');
            return parts.Length > 4 && parts[0] is "Process" or "Compare" ? $"{parts[2]}_{parts[3]}" : null;
        }

        private static string[] TenantProcessFiles(string comparisonFile)
        {
            // A bare file name without a directory yields no files.
            var directory = Path.GetDirectoryName(comparisonFile);
            if (directory == null)
                return Array.Empty<string>();

            var tenant = TenantKey(Path.GetFileName(comparisonFile));
            if (tenant == null)
                return Array.Empty<string>();

            // The search starts one folder above the comparison file's folder and covers all
            // subfolders.
            var root = Directory.GetParent(directory)?.FullName ?? directory;
            return Directory.GetFiles(root, "Process_*.csv", SearchOption.AllDirectories)
                .Where(it => TenantKey(Path.GetFileName(it)) == tenant).ToArray();
        }
    }
}
