using System.Text;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Ai.SurveySetup;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.Data.SqlClient;
using NLog;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// Production implementation of <see cref="IImportAssistantTools"/>.
    /// </summary>
    public sealed partial class ImportAssistantTools : IImportAssistantTools
    {
        private const string StepPrefix = "AI: ";

        public SaperaOnlyReport ListSaperaOnly(string folder)
        {
            string runFolder;
            if (string.IsNullOrWhiteSpace(folder))
            {
                var compareFile = OnUi(() => Model.CompareFileName);
                runFolder = !string.IsNullOrEmpty(compareFile) ? Path.GetDirectoryName(compareFile) : null;
            }
            else
                runFolder = folder;

            if (runFolder == null || !Directory.Exists(runFolder))
                throw new DirectoryNotFoundException("No comparison folder: run a step first, or give the folder of a run.");

            var files = Directory.GetFiles(runFolder, "Process_*.csv");

            // Without an explicit folder, a run split per tenant is read from that tenant's files only.
            if (string.IsNullOrWhiteSpace(folder))
            {
                // Only a name that TenantKey recognises marks a per-tenant run; the first such
                // file picks the tenant, and the other tenants' files in the same folder are
                // dropped from the comparison.
                var tenantFile = files.FirstOrDefault(it => TenantKey(Path.GetFileName(it)) != null);
                if (tenantFile != null)
                    files = TenantProcessFiles(tenantFile);
            }

            var groups = ComparisonFileReader.SaperaOnly(files);

            string cleanupFile = null;
            if (groups.Count > 0)
            {
                // The cleanup file is named after the run folder's last segment, so each run gets
                // its own file in the working directory. The trailing separator is trimmed first,
                // because otherwise GetFileName would return an empty string.
                cleanupFile = Path.Combine(ResolveWritableDirectory(), "oprydning_sapera_" + Path.GetFileName(runFolder.TrimEnd(Path.DirectorySeparatorChar)) + ".csv");
                // Each row is "action;identifier", one row per leftover record. The file is
                // written with a UTF-8 byte-order mark, which matches how WriteFile writes
                // delimited files.
                var lines = new List<string> { "Import;Identifier" };
                lines.AddRange(groups.SelectMany(group => group.Identifiers.Select(it => group.Action + ";" + it)));
                File.WriteAllLines(cleanupFile, lines, new UTF8Encoding(true));
            }

            // When nothing is left over, no file is written and cleanupFile stays null. The report
            // still counts the files that were read.
            return new SaperaOnlyReport(runFolder, files.Length, groups, cleanupFile);
        }

        private static string StepKey(string filePath, string stepLabel)
        {
            // Without an explicit label the key is the file alone, so step="PurchaseOrders" right after
            // step="PurchaseOrderLines" on the same file would find the latter and derive the wrong name.
            return string.IsNullOrWhiteSpace(stepLabel)
                ? NormalizePath(filePath)
                : NormalizePath(filePath) + "#" + stepLabel.Trim();
        }

        private static string StepName(string filePath, string stepLabel)
        {
            return string.IsNullOrWhiteSpace(stepLabel)
                ? StepPrefix + Path.GetFileName(filePath)
                : StepPrefix + Path.GetFileName(filePath) + " (" + stepLabel.Trim() + ")";
        }

        /// <summary>Existing step for this file and label, by key then by our own name pattern.</summary>
        private StepSettings FindStep(string filePath, string stepLabel)
        {
            var key = StepKey(filePath, stepLabel);

            // A cached step is used only while it is still in the settings list, so a step removed
            // elsewhere is looked up again instead of being revived.
            if (_stepsByFile.TryGetValue(key, out var found) && Model.Settings.StepSettings.Contains(found))
                return found;

            var stepName = StepName(filePath, stepLabel);

            // The exact generated name is tried first. After that comes a match on the label
            // alone, for steps that were renamed but kept their label. With a null label, the
            // second lookup matches a step whose LabelOf is null.
            var step = Model.Settings.StepSettings.FirstOrDefault(it => NormalizePath(it.FullPath ?? "") == NormalizePath(filePath) && it.StepName == stepName)
                 ?? Model.Settings.StepSettings.FirstOrDefault(it => NormalizePath(it.FullPath ?? "") == NormalizePath(filePath) && string.Equals(LabelOf(it), stepLabel?.Trim(), StringComparison.OrdinalIgnoreCase));

            if (step != null)
                _stepsByFile[key] = step;

            return step;
        }

        private bool CreateOrUpdateStep(StepProposal proposal)
        {
            var settings = Model.Settings;
            var key = StepKey(proposal.FilePath, proposal.StepLabel);

            var stepName = StepName(proposal.FilePath, proposal.StepLabel);

            var created = false;
            // The cache is checked the same way as in FindStep, so a step deleted from the list is
            // never updated.
            if (!_stepsByFile.TryGetValue(key, out var step) || !settings.StepSettings.Contains(step))
            {
                // The fallback to "any step on this file" applies only when no label is given.
                // With a label, the step must match by name, otherwise a second labelled step on
                // the same file would take over the first one.
                step = settings.StepSettings.FirstOrDefault(s => NormalizePath(s.FullPath ?? "") == NormalizePath(proposal.FilePath) && s.StepName == stepName)
                    ?? (proposal.StepLabel == null ? settings.StepSettings.FirstOrDefault(s => NormalizePath(s.FullPath ?? "") == NormalizePath(proposal.FilePath)) : null);

                if (step == null)
                {
                    step = new StepSettings { Guid = Guid.NewGuid() };
                    settings.StepSettings.Add(step);
                    created = true;
                }

                _stepsByFile[key] = step;
            }

            // The step is made active before its fields are set, so the controller calls below
            // work on this step.
            settings.ActiveStepNo = settings.StepSettings.IndexOf(step);
            settings.ActiveStepSettings = step;

            step.ActionName = proposal.ActionName;
            // The name is always rewritten to the generated pattern, so later lookups by name find
            // this step again.
            step.StepName = stepName;
            step.FileName = proposal.FilePath;

            // An empty delimiter or character set leaves the step's current value in place, rather
            // than blanking it.
            if (!string.IsNullOrWhiteSpace(proposal.Delimiter))
                step.Delimiter = proposal.Delimiter;

            step.FirstRowIsHeader = proposal.FirstRowIsHeader;
            step.UseNativeFileProvider = true;

            if (!string.IsNullOrWhiteSpace(proposal.CharacterSet))
                step.CharacterSet = proposal.CharacterSet;

            // This must run after FileName, delimiter and header are set, because it reads the
            // file with those settings.
            _modelController.BuildRawInputSource(false);

            // BuildRawInputSource only refreshes the candidate lists for SourceColumn selection; the
            // mapping set itself is built here from the proposal.
            step.DestinationSourceMappings.Clear();
            foreach (var m in proposal.Mappings)
            {
                step.DestinationSourceMappings.Add(new DestinationSourceMapping(step)
                {
                    DestinationColumn = m.DestinationColumn,
                    SourceColumn = m.SourceColumn,
                    AllowUpdate = m.AllowUpdate,
                    Prefix = m.Prefix,
                    Postfix = m.Postfix,
                    ValueIfNull = m.ValueIfNull,
                    SkipIfEmptyOrNull = m.SkipIfEmptyOrNull,
                    CSharpExpression = m.CSharpExpression
                });
            }

            // This runs after the proposal's mappings are added. It may add entries for
            // destination columns the proposal did not name, which is why the clearing loop
            // follows it.
            _modelController.BuildDestinationSourceMapping();

            // Fields not in this proposal are cleared, so none keeps a stale source column, and the
            // lookup is built once everything is assigned.
            var proposed = proposal.Mappings.Select(it => it.DestinationColumn).ToHashSet(StringComparer.OrdinalIgnoreCase);
            foreach (var m in step.DestinationSourceMappings.Where(it => !proposed.Contains(it.DestinationColumn)))
                m.SourceColumn = null;

            step.BuildDestinationSourceMappingByDestinationColumn();

            // Seed the action's own defaults for parameters the caller didn't mention, so the saved step
            // reads like one the GUI created. Existing parameters are never overwritten.
            if (Model.GetAction(proposal.ActionName) is BaseImportAction actionDefaults)
            {
                foreach (var def in actionDefaults.GetParameters())
                {
                    // Parameters are matched by exact, case-sensitive name. A default is added
                    // only when that name is missing.
                    if (!step.Parameters.Any(p => p.ParameterName == def.ParameterName))
                        step.Parameters.Add(new ParameterInfo { ParameterName = def.ParameterName, ParameterValue = def.ParameterValue, ParameterType = def.ParameterType, IsBasic = def.IsBasic });
                }
            }

            // Apply caller-supplied parameters.
            if (proposal.Parameters != null)
            {
                foreach (var (name, value) in proposal.Parameters)
                {
                    // Caller values overwrite both defaults and existing values. A name that is
                    // not already present is added with no type set.
                    var p = step.Parameters.FirstOrDefault(p => p.ParameterName == name);
                    if (p == null)
                    {
                        p = new ParameterInfo { ParameterName = name };
                        step.Parameters.Add(p);
                    }
                    p.ParameterValue = value;
                }
            }

            // Identifier validation is switched on unless the caller set the parameter explicitly.
            var defaultTrue = step.Parameters.FirstOrDefault(p => p.ParameterName == BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules);
            // Setting the value to true happens only when the parameter already exists (for
            // example, seeded from the action defaults) and the caller did not supply it.
            if (defaultTrue != null && proposal.Parameters?.ContainsKey(BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules) != true)
                defaultTrue.ParameterValue = "true";

            _modelController.RaiseUiPropertyChangedEvents();

            // True only when a new step was appended; updating an existing step returns false.
            return created;
        }

        private string ResolveWritableDirectory()
        {
            // The pinned working directory wins. Without one, the active step's file folder is
            // used.
            var baseDir = _workingDirectory
                ?? (!string.IsNullOrEmpty(Model.Settings.ActiveStepSettings?.FullPath)
                    ? Path.GetDirectoryName(Model.Settings.ActiveStepSettings.FullPath)
                    : null);

            if (string.IsNullOrWhiteSpace(baseDir) || !Directory.Exists(baseDir))
            {
                // Fall back to Downloads, then Documents.
                var downloads = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");
                baseDir = Directory.Exists(downloads) ? downloads : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }

            // Pin the directory for the rest of this session on first resolution, so later tools keep
            // seeing the same folder even if a later step points somewhere else.
            if (_workingDirectory == null)
                _workingDirectory = baseDir;

            return baseDir;
        }

        public WriteFileResult WriteFile(string fileName, string content)
        {
            // Only the bare file name is checked, so any folder part of a relative path is dropped
            // before writing.
            var name = Path.GetFileName(fileName ?? "");
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("A file name is required.", nameof(fileName));

            var extension = Path.GetExtension(name);
            if (!WritableExtensions.Contains(extension))
                throw new ArgumentException($"Only {string.Join("/", WritableExtensions)} files can be written (got '{extension}').");

            // A full path into a folder the application already reads from is kept; anything else is
            // written to the working directory.
            var folderTarget = KnownFolderTarget(fileName ?? "");

            // A rooted path outside the known folders is not rejected. It is redirected to the
            // working directory under its bare name.
            var path = folderTarget ?? Path.Combine(ResolveWritableDirectory(), name);

            // Delimited files are written with a UTF-8 byte-order mark, other files without one.
            var isDelimited = extension.Equals(".csv", StringComparison.OrdinalIgnoreCase);
            var text = content ?? "";
            // Only files whose header contains the OptaltAntal column get identifier protection.
            if (isDelimited && FirstLine(text).Contains("OptaltAntal", StringComparison.OrdinalIgnoreCase))
                text = ForceExcelTextIdentifiers(text);

            File.WriteAllText(path, text, new UTF8Encoding(encoderShouldEmitUTF8Identifier: isDelimited));
            // The extraction-plan warning is produced only for delimited files.
            return new WriteFileResult(path, new FileInfo(path).Length, isDelimited ? NotInExtractPlan(path) : null);
        }

        /// <summary>
        /// Warns that a file written after an extraction is not part of it, so the next extraction
        /// does not recreate it. Null when the folder holds no extraction, or the file is part of its plan.
        /// </summary>
        internal static string NotInExtractPlan(string fullPath)
        {
            var folder = Path.GetDirectoryName(fullPath);
            var manifest = SourceDb.ExtractManifest.TryRead(folder ?? "");
            var name = Path.GetFileName(fullPath);
            // A null result means either that there is no manifest in the folder, or that the file
            // is listed in it. Names are compared case-insensitively.
            if (manifest == null || manifest.Files.Any(it => string.Equals(it.FileName, name, StringComparison.OrdinalIgnoreCase)))
                return null;

            return $"'{name}' er ikke en fil i udtræksplanen{(string.IsNullOrEmpty(manifest.PlanFile) ? "" : " (" + manifest.PlanFile + ")")}, så et nyt udtræk laver den ikke igen. "
                 + "Læg den ind i planen, før du importerer den: aktivér kapabiliteten sourcedb, load_extract_plan, update_extract_plan med filen "
                 + "(en forespørgsel mod kildedatabasen, når indholdet er data, ellers en fast VALUES-liste, når det er en beslutning; samme fileName, saperaAction og et purpose med beslutningen), run_extract med kun den fil, og aktivér konverteringen igen. "
                 + "Kun en midlertidig rettelse, der ikke skal med i næste kørsel, må blive en løs fil; skriv så hvorfor med note_deviation.";
        }

        private string KnownFolderTarget(string fileName)
        {
            // Only an explicit full path is kept — a bare name goes to the working directory.
            if (!Path.IsPathRooted(fileName))
                return null;

            // The path is normalised first, so "..\" segments cannot make a folder look like one
            // that is not listed.
            var folder = Path.GetDirectoryName(Path.GetFullPath(fileName));

            // Writing straight into an extraction folder.
            if (folder != null && Directory.Exists(folder) && SourceDb.ExtractManifest.TryRead(folder) != null)
                return Path.GetFullPath(fileName);

            // A folder one of the steps already reads from.
            var known = OnUi(() => Model.Settings.StepSettings
                .Select(it => it.FileName).Where(it => !string.IsNullOrWhiteSpace(it) && Path.IsPathRooted(it))
                .Select(it => Path.GetDirectoryName(Path.GetFullPath(it))).ToList());
            if (!known.Any(it => string.Equals(it, folder, StringComparison.OrdinalIgnoreCase)))
                return null;

            return Path.GetFullPath(fileName);
        }

        private static string FirstLine(string text)
        {
            // A CRLF file keeps its '\r' on the first line here, which does not affect the
            // Contains check.
            var breakAt = text.IndexOf('\n');
            return breakAt < 0 ? text : text.Substring(0, breakAt);
        }

        /// <summary>
        /// Writes digit-only cells that Excel would read back as numbers and damage — ten digits or
        /// more, or with a leading zero — as Excel text formulas. The header row is left as it is.
        /// </summary>
        private static string ForceExcelTextIdentifiers(string content)
        {
            var lines = content.Replace("\r\n", "\n").Split('\n');
            // The loop starts at 1 to skip the header. Blank lines are kept as they are, so the
            // line count does not change.
            for (var i = 1; i < lines.Length; i++)
            {
                if (lines[i].Length == 0)
                    continue;

                // The split is a plain split on ';', so a quoted cell that contains ';' is split
                // as well.
                var cells = lines[i].Split(';');
                for (var c = 0; c < cells.Length; c++)
                {
                    var cell = cells[c];
                    // For example, "0123" becomes ="0123" and "1234567890" becomes ="1234567890",
                    // while "0" and "123456789" stay as they are. Only cells made up entirely of
                    // digits are changed.
                    if (cell.Length > 0 && cell.All(char.IsDigit) && (cell.Length >= 10 || (cell.Length > 1 && cell[0] == '0')))
                        cells[c] = "=\"" + cell + "\"";
                }

                lines[i] = string.Join(";", cells);
            }

            // The output always uses CRLF line breaks, whatever the input used.
            return string.Join("\r\n", lines);
        }

        /// <summary>
        /// Saves the definition with the application's own save. Throws when the save reports an error.
        /// </summary>
        public SaveDefinitionResult SaveDefinition(string fileName)
        {
            var name = Path.GetFileName(fileName ?? "");
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("A file name is required.", nameof(fileName));

            if (!string.Equals(Path.GetExtension(name), ".ssd", StringComparison.OrdinalIgnoreCase))
                name = Path.GetFileNameWithoutExtension(name) + ".ssd";

            // A definition with the same name as the one already open is saved beside it; anything else
            // goes to the working directory.
            var current = OnUi(() => Model.SettingFile);
            string folder;
            if (!string.IsNullOrWhiteSpace(current)
                && string.Equals(Path.GetFileName(current), name, StringComparison.OrdinalIgnoreCase)
                && Path.GetDirectoryName(current) is { Length: > 0 } currentFolder && Directory.Exists(currentFolder))
            {
                folder = currentFolder;
            }
            else
            {
                folder = ResolveWritableDirectory();
            }

            var fullPath = Path.Combine(folder, name);
            return OnUi(() =>
            {
                Model.SettingFile = fullPath;
                // The identifier is set only when empty; an existing one survives a save under a
                // new name.
                if (string.IsNullOrWhiteSpace(Model.Settings.DefinitionIdentifier))
                    Model.Settings.DefinitionIdentifier = Path.GetFileNameWithoutExtension(fullPath);

                // The save reports failures through Model.Errors rather than by throwing, so
                // success is judged by whether that list grew.
                var errorsBefore = Model.Errors.Count;
                _modelController.WriteToSettingsFile(false);
                if (Model.Errors.Count > errorsBefore)
                    throw new InvalidOperationException("Could not save the definition: " + Model.Errors[^1]);

                // Only steps with an action are counted as real steps.
                var steps = Model.Settings.StepSettings.Count(step => !string.IsNullOrWhiteSpace(step.ActionName));
                return new SaveDefinitionResult(fullPath, steps);
            });
        }

        public SurveyEnvironmentInfo GetSurveyEnvironment()
        {
            try
            {
                var existing = new SurveySetupApplier(_modelController).LoadEnvironment();
                var fields = existing.FieldsBySystemName.Values
                    .Select(f => new SurveyEnvironmentField(f.SystemName, f.SystemName, f.FieldTypeSystemName))
                    .OrderBy(f => f.SystemName, StringComparer.OrdinalIgnoreCase)
                    .ToList();
                var types = existing.SurveyTypeIdsBySystemName.Keys
                    .OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                    .ToList();
                var fieldTypes = existing.ValidFieldTypes
                    .OrderBy(n => n, StringComparer.OrdinalIgnoreCase)
                    .ToList();
                return new SurveyEnvironmentInfo(types, fields, fieldTypes, false);
            }
            catch
            {
                // Surveys are an optional part of setup — never let an inventory lookup break chat setup.
                return new SurveyEnvironmentInfo(Array.Empty<string>(), Array.Empty<SurveyEnvironmentField>(), Array.Empty<string>(), LookupFailed: true);
            }
        }

        public SurveySetupPlan ApplySurveySetup(SurveySetupDefinition definition, bool dryRun)
        {
            // Dry runs create nothing and always run. A real run needs a shadow-looking environment or
            // one confirmation from the user, which is remembered for the rest of the session.
            if (!dryRun && !IsShadowEnvironment() && !_shadowConfirmed)
            {
                // No confirmation hook (e.g. test harness) defaults to the strict path: refuse.
                var confirmed = ConfirmNonShadowRun != null && ConfirmNonShadowRun().GetAwaiter().GetResult();
                if (!confirmed)
                    return new SurveySetupPlan
                    {
                        DryRun = dryRun,
                        Errors = new[] { "Survey setup cancelled — this is not a shadow environment and the user did not confirm. Dry runs are unaffected; ask the user before applying for real." }
                    };

                _shadowConfirmed = true;
            }

            var plan = new SurveySetupApplier(_modelController).Apply(definition, dryRun);
            // Only a confirmed-real apply belongs in the package: a dry run created nothing.
            if (!dryRun && !plan.HasErrors)
                _surveyPackage.Add(definition);
            return plan;
        }

        public SaveSurveyPackageResult SaveSurveyPackage(string fileName)
        {
            if (_surveyPackage.IsEmpty)
                return new SaveSurveyPackageResult("", 0, 0, true);

            var definition = _surveyPackage.Build();
            var path = ResolvePackagePath(fileName);
            var json = System.Text.Json.JsonSerializer.Serialize(definition, SurveyPackageJsonOptions);
            // An existing package with the same name is overwritten.
            File.WriteAllText(path, json);
            return new SaveSurveyPackageResult(path, definition.Fields.Count, definition.SurveyTypes.Count, false);
        }

        public SurveySetupPlan ApplySurveyPackage(string path, bool dryRun)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                return new SurveySetupPlan { DryRun = dryRun, Errors = new[] { "Survey package not found: " + path } };

            SurveySetupDefinition definition;
            try
            {
                definition = System.Text.Json.JsonSerializer.Deserialize<SurveySetupDefinition>(File.ReadAllText(path), SurveyPackageJsonOptions);
            }
            catch (Exception e)
            {
                return new SurveySetupPlan { DryRun = dryRun, Errors = new[] { "Survey package could not be read: " + e.Message } };
            }
            if (definition == null)
                return new SurveySetupPlan { DryRun = dryRun, Errors = new[] { "Survey package was empty or invalid." } };

            // Same gates as an inline apply.
            return ApplySurveySetup(definition, dryRun);
        }

        private string ResolvePackagePath(string fileName)
        {
            var name = string.IsNullOrWhiteSpace(fileName) ? "survey-package.json" : Path.GetFileName(fileName);
            if (!name.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                name += ".json";
            // This does not call ResolveWritableDirectory, so it never pins the working directory
            // and falls back straight to Documents.
            var folder = !string.IsNullOrWhiteSpace(_workingDirectory) && Directory.Exists(_workingDirectory)
                ? _workingDirectory
                : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            return Path.Combine(folder, name);
        }

        public UnusedFieldsResult FindUnusedSurveyFields(string systemNameContains)
        {
            return new SurveyFieldCleanup(_modelController).FindUnused(systemNameContains);
        }

        public DeleteFieldsResult DeleteSurveyFields(IReadOnlyList<string> fieldSystemNames)
        {
            // Same gate as survey creation; there is no dry run here.
            if (!IsShadowEnvironment() && !_shadowConfirmed)
            {
                var confirmed = ConfirmNonShadowRun != null && ConfirmNonShadowRun().GetAwaiter().GetResult();
                if (!confirmed)
                    return new DeleteFieldsResult(new[] { new DeleteFieldOutcome("(all)", "Cancelled — not a shadow environment and the user did not confirm.") }, 0);
                _shadowConfirmed = true;
            }

            // A null list is passed on as an empty list.
            return new SurveyFieldCleanup(_modelController).Delete(fieldSystemNames ?? Array.Empty<string>());
        }

        public Ai.StockValue.StockValueAnalysisResult AnalyzeStockValueFile(string filePath, string identifierColumn, string valueColumn, string fifoColumn, string locationColumn, string ouColumn, string antalColumn, int topN, string characterSet)
        {
            return new Ai.StockValue.StockValueAnalysis(_modelController).Analyze(filePath, identifierColumn, valueColumn, fifoColumn, locationColumn, ouColumn, antalColumn, topN, characterSet);
        }

        public Ai.StockValue.OffFifoBucketsResult ListOffFifoBuckets(string filePath, string identifierColumn, string valueColumn, string fifoColumn, string locationColumn, string ouColumn, string antalColumn, string variantColumn, string serialColumn, string characterSet)
        {
            return new Ai.StockValue.StockValueAnalysis(_modelController).ListOffFifoBuckets(filePath, identifierColumn, valueColumn, fifoColumn, locationColumn, ouColumn, antalColumn, variantColumn, serialColumn, characterSet);
        }

        public Ai.StockValue.FifoDivergenceResult FindFifoDivergence(string productIdentifier, string locationIdentifier)
        {
            // The fixed arguments 1m and 20 are passed unchanged to the analysis.
            return new Ai.StockValue.StockValueAnalysis(_modelController).FindFifoDivergence(productIdentifier, locationIdentifier, 1m, 20);
        }

        public Ai.StockValue.StockDiscrepancyExplanation ExplainStockDiscrepancy(string productIdentifier, string location)
        {
            return new Ai.StockValue.StockValueAnalysis(_modelController).Explain(productIdentifier, location);
        }
    }
}
