/*
 * Implements the assistant's tools for editing import steps, validating references, listing
 * finance data and writing setup documentation. The step tools and the documentation builder read
 * and change `Model.Settings.StepSettings`; every such access goes through `OnUi`. `RemoveSteps`
 * also keeps `_stepsByFile` in step with the step list. `SetStepMappings` checks all proposals
 * first and writes only if every proposal passes. The lookup tools hand `_modelController` to
 * static lookup classes and turn a null result into an empty list with a failure flag.
 */
using System.Text;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.CSharpExpressions;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// The concrete tools: each method works straight against the <see cref="Model"/>.
    /// </summary>
    public sealed partial class ImportAssistantTools : IImportAssistantTools
    {
        public TidyStepsResult RemoveSteps(IReadOnlyList<string> files)
        {
            return OnUi(() =>
            {
                // An empty list throws inside the `OnUi` delegate, before anything is removed.
                if (files.Count == 0)
                {
                    throw new ArgumentException("Give the files whose steps go.");
                }

                // Only the file name is compared, case-insensitively, so "C:\in\Kunder.csv" and
                // "kunder.CSV" both match a step whose path ends in "Kunder.csv".
                var names = files.Select(it => Path.GetFileName(it.Trim())).ToHashSet(StringComparer.OrdinalIgnoreCase);
                var steps = Model.Settings.StepSettings;
                // Each step whose file name matches is removed, so one name can remove several
                // steps.
                var removed = steps.Where(it => names.Contains(Path.GetFileName(it.FullPath ?? ""))).ToList();
                foreach (var step in removed)
                    steps.Remove(step);

                // The keys are copied with `ToList` first, because removing entries from
                // `_stepsByFile` while enumerating it would throw.
                foreach (var file in _stepsByFile.Where(it => removed.Contains(it.Value)).Select(it => it.Key).ToList())
                    _stepsByFile.Remove(file);

                // When steps remain, the first one becomes active. When none remain, the active
                // step settings are left as they were.
                if (steps.Count > 0)
                {
                    Model.Settings.ActiveStepNo = 0;
                    Model.Settings.ActiveStepSettings = steps[0];
                }

                // A name that matched no removed step is reported. For example, with files "a.csv"
                // and "b.csv" where only "a.csv" has a step, the report ends with "b.csv: no
                // step".
                var missing = names
                    .Where(name => removed.All(it => !string.Equals(Path.GetFileName(it.FullPath ?? ""), name, StringComparison.OrdinalIgnoreCase)))
                    .Select(it => it + ": no step");

                // The first list numbers the remaining steps from 1; the second lists the removed
                // steps, then the unmatched names.
                return new TidyStepsResult(
                    steps.Select((it, index) => $"{index + 1}. {StepLabel(it)} — {it.ActionName}").ToList(),
                    removed.Select(it => StepLabel(it) + ": removed").Concat(missing).ToList());
            });
        }

        public ConversionSetupResult SetStepMappings(string file, string stepLabel, IReadOnlyList<MappingProposal> mappings)
        {
            if (mappings.Count == 0)
            {
                throw new ArgumentException("Give the mappings to change.");
            }

            // A blank label becomes null, and null matches a step with any label.
            var label = string.IsNullOrWhiteSpace(stepLabel) ? null : stepLabel.Trim();
            var name = Path.GetFileName(file.Trim());
            var candidates = OnUi(() => Model.Settings.StepSettings
                .Where(it => string.Equals(Path.GetFileName(it.FullPath ?? ""), name, StringComparison.OrdinalIgnoreCase)
                    && (label == null || string.Equals(LabelOf(it), label, StringComparison.OrdinalIgnoreCase)))
                .ToList());
            if (candidates.Count == 0)
            {
                return new ConversionSetupResult(false,
                    $"No step for '{name}'{(label != null ? " with label '" + label + "'" : "")}.");
            }

            // Several steps for the same file with no label to tell them apart is reported as a
            // failure rather than resolved by guessing.
            if (candidates.Count > 1)
            {
                return new ConversionSetupResult(false,
                    $"'{name}' has {candidates.Count} steps ({string.Join(", ", candidates.Select(StepLabel))}); give stepLabel.");
            }

            var step = candidates[0];
            var action = OnUi(() => Model.GetAction(step.ActionName));
            if (action is not BaseImportAction importAction)
            {
                return new ConversionSetupResult(false, $"The step's action '{step.ActionName}' is not a known import action.");
            }

            var columns = OnUi(() => new HashSet<string>(importAction.GetColumns(), StringComparer.OrdinalIgnoreCase));
            var sourcePath = step.FullPath;
            // Source columns are checked only when the step's file exists. Otherwise
            // `sourceColumns` stays null and the source-column check is skipped.
            HashSet<string> sourceColumns = sourcePath != null && File.Exists(sourcePath)
                ? new HashSet<string>(FileSniffer.Sniff(sourcePath, 15, step.CharacterSet).Columns, StringComparer.OrdinalIgnoreCase)
                : null;
            // Calculated source columns count as valid sources alongside the columns read from the
            // file.
            sourceColumns?.UnionWith(OnUi(() => importAction.GetCalculatedSourceColumns()));

            // Every proposal is checked before any change, so one bad mapping leaves the step
            // untouched and all problems are reported together.
            var problems = new List<string>();
            foreach (var mapping in mappings)
            {
                if (!columns.Contains(mapping.DestinationColumn))
                {
                    problems.Add($"'{mapping.DestinationColumn}' is not a column of {step.ActionName}");
                }

                if (!string.IsNullOrWhiteSpace(mapping.SourceColumn) && sourceColumns != null && !sourceColumns.Contains(mapping.SourceColumn))
                {
                    problems.Add($"source column '{mapping.SourceColumn}' is not in {name}");
                }

                if (!string.IsNullOrWhiteSpace(mapping.CSharpExpression)
                    && !CSharpCodeCompiler.TryValidateExpression(mapping.CSharpExpression, out var compileError))
                {
                    problems.Add($"'{mapping.DestinationColumn}': the C# expression does not compile: {compileError}");
                }
            }

            if (problems.Count > 0)
            {
                return new ConversionSetupResult(false, "Nothing changed: " + string.Join("; ", problems) + ".");
            }

            // The matching row is found by destination column, ignoring case. If the same
            // destination appears twice in `mappings`, the second entry updates the row added or
            // found by the first, so the last entry wins.
            var changed = OnUi(() =>
            {
                var changes = new List<string>();
                foreach (var mapping in mappings)
                {
                    var existing = step.DestinationSourceMappings.FirstOrDefault(it => string.Equals(it.DestinationColumn, mapping.DestinationColumn, StringComparison.OrdinalIgnoreCase));
                    var before = existing == null ? "not mapped" : DescribeMapping(existing);
                    if (existing == null)
                    {
                        existing = new DestinationSourceMapping(step) { DestinationColumn = mapping.DestinationColumn };
                        step.DestinationSourceMappings.Add(existing);
                    }

                    existing.SourceColumn = string.IsNullOrWhiteSpace(mapping.SourceColumn) ? null : mapping.SourceColumn;
                    existing.CSharpExpression = string.IsNullOrWhiteSpace(mapping.CSharpExpression) ? null : mapping.CSharpExpression;
                    existing.AllowUpdate = mapping.AllowUpdate;
                    existing.Prefix = mapping.Prefix;
                    existing.Postfix = mapping.Postfix;
                    existing.ValueIfNull = mapping.ValueIfNull;
                    existing.SkipIfEmptyOrNull = mapping.SkipIfEmptyOrNull;
                    // These row settings are cleared so that the proposal alone decides the row's
                    // value.
                    existing.ColumnExpression = null;
                    existing.RegEx = null;
                    existing.FirstWord = false;
                    existing.FromNumber = null;
                    existing.ToNumber = null;
                    changes.Add($"{existing.DestinationColumn}: {before} → {DescribeMapping(existing)}");
                }

                // This is called once, after all rows have been added or changed.
                step.BuildDestinationSourceMappingByDestinationColumn();
                return changes;
            });
            // The change exists only in memory until the definition is saved.
            return new ConversionSetupResult(true, StepLabel(step) + ": " + string.Join(" | ", changed) + ". In memory - call save_definition afterwards.");
        }

        /// <summary>
        /// A row counts as mapped if it has a source column, a C# expression or a fixed value. A
        /// row with only an expression still prints as "source ''", followed by its notes.
        /// </summary>
        private static string DescribeMapping(DestinationSourceMapping row)
        {
            if (!string.IsNullOrWhiteSpace(row.SourceColumn) || !string.IsNullOrWhiteSpace(row.CSharpExpression) || !string.IsNullOrWhiteSpace(row.ValueIfNull))
            {
                return "source '" + row.SourceColumn + "'" + (MappingNotes(row) is { } notes ? " (" + notes + ")" : "");
            }

            return "not mapped";
        }

        /// <summary>
        /// Compares the distinct values of a column in the dependent file with the reference
        /// values. The reference values come from a reference file column, if one is given, and
        /// then from the remote lookup for whatever is still unmatched.
        /// </summary>
        public ReferenceValidationResult ValidateReferences(string dependentFile, string dependentColumn, string referenceAction, string referenceFile, string referenceColumn)
        {
            var dependentCounts = ReferenceValidator.ReadColumnValueCounts(dependentFile, dependentColumn);
            var dependentValues = dependentCounts.Keys.ToList();
            var available = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if (!string.IsNullOrWhiteSpace(referenceFile) && !string.IsNullOrWhiteSpace(referenceColumn))
            {
                available.UnionWith(ReferenceValidator.ReadDistinctColumnValues(referenceFile, referenceColumn));
            }

            // Only values that the reference file did not supply are sent to the remote lookup,
            // which keeps the lookup small.
            var toCheck = dependentValues.Where(v => !available.Contains(v)).ToList();
            var checkedAgainstSapera = false;
            if (toCheck.Count > 0)
            {
                var file = Path.GetFileName(dependentFile);
                Model.SetStepProgressPct(0);
                Model.AssistantLookup = $"{file}: {toCheck.Count:N0} {dependentColumn} slås op i Sapera";
                try
                {
                    // The callback reports progress as the fraction done/total and updates the
                    // status text.
                    var found = SaperaReferenceLookup.FindExisting(_modelController, referenceAction, toCheck, (done, total) =>
                    {
                        Model.AssistantLookup = $"{file}: {done:N0} af {total:N0} {dependentColumn} slået op i Sapera";
                        Model.SetStepProgressPct(done / (double)total);
                    });

                    // A null result means the lookup gave no answer. `checkedAgainstSapera` then
                    // stays false, and the unmatched values all count as missing.
                    if (found != null)
                    {
                        checkedAgainstSapera = true;
                        available.UnionWith(found);
                    }
                }
                finally
                {
                    Model.AssistantLookup = null;
                    Model.SetStepProgressPct(0);
                }
            }

            // Missing values are ordered by how many rows use them. For example, with counts B=3
            // and C=1 both missing, the sample is [B, C], the sample row counts are [3, 1] and
            // `MissingRows` is 4.
            var missing = dependentValues.Where(v => !available.Contains(v)).OrderByDescending(v => dependentCounts[v]).ToList();
            return new ReferenceValidationResult(
                dependentFile,
                dependentColumn,
                referenceFile ?? "",
                referenceColumn ?? "",
                dependentValues.Count,
                missing.Count,
                missing.Take(25).ToList(),
                checkedAgainstSapera,
                referenceAction,
                MissingRows: missing.Sum(v => dependentCounts[v]),
                MissingSampleRows: missing.Take(25).Select(v => dependentCounts[v]).ToList());
        }

        public DefaultActorAccountsResult GetDefaultActorAccounts()
        {
            var organizationalUnit = _modelController.ActiveSessionInfo?.OrganizationalUnit;
            var accounts = SaperaFinancialSetupLookup.GetDefaultActorAccounts(_modelController);
            // A null result is returned as a failed lookup with no accounts.
            if (accounts == null)
            {
                return new DefaultActorAccountsResult(null, null, organizationalUnit, true);
            }

            return new DefaultActorAccountsResult(accounts.Value.Item1, accounts.Value.Item2, organizationalUnit, false);
        }

        public JournalListing ListJournals(string actionName)
        {
            // A blank `actionName` falls back to the active step's action, and to "" if there is
            // none.
            var action = !string.IsNullOrWhiteSpace(actionName) ? actionName : OnUi(() => Model.Settings.ActiveStepSettings?.ActionName) ?? "";
            var workspace = action switch
            {
                StockDraftActionName => "stock",
                FinanceDraftActionName => "finance",
                _ => "none"
            };

            var organizationalUnit = _modelController.ActiveSessionInfo?.OrganizationalUnit;
            // Only the two draft actions have journals. Any other action returns an empty listing
            // without a lookup, and that listing is not marked as failed.
            if (workspace == "none")
            {
                return new JournalListing(action, "none", "", Array.Empty<JournalInfo>(), organizationalUnit,
                    LookupFailed: false);
            }

            var result = MisaviaJournalLookup.List(_modelController, workspace);

            // A null lookup result becomes an empty array with `LookupFailed` set, so callers can
            // tell a failure from an empty list.
            return new JournalListing(action, workspace, DraftParameterName, result ?? Array.Empty<JournalInfo>(), organizationalUnit,
                LookupFailed: result == null);
        }

        public AccountGroupListing ListAccountGroups()
        {
            // The lookup returns the list, or null together with a reason, which is passed on as
            // `Error`.
            var (result, reason) = SaperaAccountGroupLookup.List(_modelController);

            return new AccountGroupListing(result ?? Array.Empty<AccountGroupInfo>(), LookupFailed: result == null, Error: reason);
        }

        public ChartOfAccountsListing GetChartOfAccounts(bool includeGroupMemberships, string nameContains)
        {
            var (result, reason) = SaperaChartOfAccountsLookup.List(_modelController, includeGroupMemberships, nameContains);

            return new ChartOfAccountsListing(result ?? Array.Empty<ChartAccountInfo>(), LookupFailed: result == null, Error: reason);
        }

        public AccountGroupValidationResult ValidateAccountGroups()
        {
            return AccountGroupValidation.Validate(_modelController);
        }

        /// <summary>
        /// The output folder is chosen in this order: `_workingDirectory`, then the folder of the
        /// first step that has a file path, then the temp folder.
        /// </summary>
        public DocumentSetupResult DocumentSetup()
        {
            var model = OnUi(BuildDocModel);
            var directory = _workingDirectory;
            if (string.IsNullOrWhiteSpace(directory))
            {
                var firstFile = OnUi(() => Model.Settings.StepSettings.Select(s => s.FullPath)
                    .FirstOrDefault(p => !string.IsNullOrWhiteSpace(p)));
                directory = !string.IsNullOrWhiteSpace(firstFile) ? Path.GetDirectoryName(firstFile) : Path.GetTempPath();
            }

            // `Path.GetDirectoryName` can return null, for example for a root path, so the temp
            // folder is used again here.
            directory ??= Path.GetTempPath();
            var markdownPath = Path.Combine(directory, "konvertering_dokumentation.md");
            var htmlPath = Path.Combine(directory, "konvertering_dokumentation.html");
            // Both files are written as UTF-8 without a byte-order mark, and any existing files of
            // the same name are overwritten.
            var encoding = new UTF8Encoding(false);
            File.WriteAllText(markdownPath, SetupDocumenter.ToMarkdown(model), encoding);
            File.WriteAllText(htmlPath, SetupDocumenter.ToHtml(model), encoding);
            return new DocumentSetupResult(markdownPath, htmlPath, model.Steps.Count);
        }

        private DocModel BuildDocModel()
        {
            var steps = new List<DocStep>();
            var number = 0;
            // Steps without an action name are skipped and not counted, so the numbers run 1, 2, 3
            // without gaps.
            foreach (var step in Model.Settings.StepSettings)
            {
                if (string.IsNullOrWhiteSpace(step.ActionName))
                {
                    continue;
                }

                number++;
                // Only parameters with a non-blank value are documented.
                var parameters = step.Parameters.Where(p => !string.IsNullOrWhiteSpace(p.ParameterValue))
                    .Select(p => new KeyValuePair<string, string>(p.ParameterName, p.ParameterValue)).ToList();
                // A mapping is documented if any of six fields is set. Rows that only change
                // settings such as regex or first word are left out.
                var mappings = step.DestinationSourceMappings
                    .Where(m => !string.IsNullOrWhiteSpace(m.SourceColumn) || !string.IsNullOrWhiteSpace(m.CSharpExpression)
                        || !string.IsNullOrWhiteSpace(m.ColumnExpression) || !string.IsNullOrWhiteSpace(m.ValueIfNull)
                        || !string.IsNullOrWhiteSpace(m.Prefix) || !string.IsNullOrWhiteSpace(m.Postfix))
                    .Select(m => new DocMapping(FieldLabel(step.ActionName, m.DestinationColumn), m.DestinationColumn,
                        string.IsNullOrWhiteSpace(m.SourceColumn) ? null : m.SourceColumn, MappingNotes(m)))
                    .ToList();
                // The localized action name is used when present, and "SQL" replaces the file type
                // when the step runs in SQL mode.
                steps.Add(new DocStep(number,
                    string.IsNullOrWhiteSpace(step.LocalizedActionName) ? step.ActionName : step.LocalizedActionName,
                    string.IsNullOrWhiteSpace(step.FullPath) ? null : Path.GetFileName(step.FullPath),
                    step.SqlMode ? "SQL" : step.FileType.ToString(),
                    string.IsNullOrWhiteSpace(step.Delimiter) ? null : step.Delimiter,
                    EncodingLabel(step.CharacterSet),
                    step.FirstRowIsHeader,
                    parameters,
                    mappings));
            }

            return new DocModel(
                Model.ActiveSessionInfo?.Tenant,
                Model.ActiveSessionInfo?.OrganizationalUnit,
                Model.Settings.DefinitionIdentifier,
                DateTime.Now.ToString("yyyy-MM-dd HH:mm"),
                steps);
        }

        /// <summary>
        /// Null, empty and "65001" all show as "UTF-8". Code-page strings not listed are shown as
        /// they stand.
        /// </summary>
        private static string EncodingLabel(string characterSet) => characterSet switch
        {
            null or "" or "65001" => "UTF-8",
            "1252" => "Windows-1252",
            "28591" => "ISO-8859-1",
            _ => characterSet
        };

        /// <summary>
        /// Returns null when no note applies, which lets callers drop the parenthesis entirely.
        /// </summary>
        private static string MappingNotes(DestinationSourceMapping m)
        {
            var parts = new List<string>();
            if (!string.IsNullOrWhiteSpace(m.CSharpExpression)) parts.Add("C#-udtryk: " + m.CSharpExpression.Trim());
            if (!string.IsNullOrWhiteSpace(m.ColumnExpression)) parts.Add("kolonneudtryk: " + m.ColumnExpression.Trim());
            if (!string.IsNullOrWhiteSpace(m.RegEx)) parts.Add("regex: " + m.RegEx);
            if (m.FirstWord) parts.Add("første ord");
            // Either bound may be missing. For example, `FromNumber`=3 with no `ToNumber` prints
            // "tegn 3–".
            if (m.FromNumber.HasValue || m.ToNumber.HasValue) parts.Add($"tegn {m.FromNumber}–{m.ToNumber}");
            if (!m.AllowUpdate) parts.Add("opdateres ikke");
            if (!string.IsNullOrWhiteSpace(m.Prefix)) parts.Add("præfiks '" + m.Prefix + "'");
            if (!string.IsNullOrWhiteSpace(m.Postfix)) parts.Add("suffiks '" + m.Postfix + "'");
            if (!string.IsNullOrWhiteSpace(m.ValueIfNull)) parts.Add("fast værdi hvis tom: '" + m.ValueIfNull + "'");
            if (m.SkipIfEmptyOrNull) parts.Add("spring over hvis tom");
            if (m.Trim) parts.Add("trim");
            return parts.Count == 0 ? null : string.Join("; ", parts);
        }

        /// <summary>
        /// The label is looked up in three stages. First comes a resource keyed by the action name
        /// without spaces plus the column, e.g. "Sales Order" and "Qty" give
        /// "Field_SalesOrder_Qty". Next comes "Field_Qty", and last the raw column name.
        /// </summary>
        private static string FieldLabel(string actionName, string column)
        {
            var resources = Resource.ResourceManager;
            if (!string.IsNullOrEmpty(actionName))
            {
                var specific = resources.GetString("Field_" + actionName.Replace(" ", "") + "_" + column);
                if (!string.IsNullOrEmpty(specific))
                {
                    return specific;
                }
            }

            // `ResourceManager.GetString` returns null for a missing key, and the `Length > 0`
            // pattern also rejects an empty string.
            return resources.GetString("Field_" + column) is { Length: > 0 } generic ? generic : column;
        }
    }
}
