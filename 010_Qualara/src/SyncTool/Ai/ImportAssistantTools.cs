/*
 * Exposes the import assistant's tools over the shared model and the file system. Every read or
 * edit of the model is wrapped in OnUi, and results come back as small info records.
 * ReadSourceFile and ReadFolder set the working directory each time they succeed, while
 * AddIdColumn sets it only when none is set yet. AddIdColumn streams a CSV or Excel source into a
 * new semicolon-separated CSV with a numbered Id column at the front. ReadFolderListing adds
 * extract-manifest metadata to the sniffed files. TidySteps prunes and reorders the configured
 * steps and clears _stepsByFile entries that point at dropped steps.
 */
using System.Globalization;
using System.Text;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Ai.SourceDb;
using Qualara.SyncTool.Ai.SurveySetup;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.Data.SqlClient;

namespace Qualara.SyncTool.Ai
{
    /// <summary>
    /// The implementation of <see cref="IImportAssistantTools"/>. The tools run on the UI thread and manipulate the one
    /// global setup (<see cref="ModelController.Model"/>) that the rest of the tool also uses, so assistant edits land
    /// in the same place a user's do.
    /// </summary>
    public sealed partial class ImportAssistantTools : IImportAssistantTools
    {
        /// <summary>
        /// Every model access goes through this controller, by way of the Model property.
        /// </summary>
        private readonly ModelController _modelController;

        /// <summary>
        /// Holds a full path or null. It changes after a successful ReadSourceFile or ReadFolder
        /// and through the WorkingDirectory setter, while AddIdColumn fills it only when it is
        /// null.
        /// </summary>
        private string? _workingDirectory;

        private bool _shadowConfirmed;

        /// <summary>
        /// The listing cap used when the folder has no extract manifest; MaxExtractFiles below
        /// replaces it when a manifest is present.
        /// </summary>
        private const int MaxFolderFiles = 50;
        private const int MaxExtractFiles = 200;
        private const string StockDraftActionName = "Stock draft entries";
        private const string FinanceDraftActionName = "Financial draft entries";
        private const string DraftParameterName = "DraftIdentifier";
        private const int DefaultSampleRowLimit = 500;
        private const int MaxIssuesToModel = 50;
        private const int MaxIssueLength = 1500;
        private const int MaxLoggedSummary = 400;
        private const string SerialNumberUniqueGlobally = "IsProductInstanceSerialNumberUniqueGlobally";
        private const string InventoryProductSettings = "Product";
        private const string StockSettings = "inventory.stock";
        private const string ForceUseDefaultLocation = "inventory.stock.reset.location.during.booking";
        private const int StockBookingPollSeconds = 5;
        private const int StockBookingMaxMinutes = 120;
        private const int StockBookingStalledMinutes = 5;
        private const int RemoveStockDraftEntriesBatch = 500;
        private const int RemoveStockDraftEntriesListedLines = 30;
        private const int AppendicesPerBooking = 200;
        private const int VouchersPerLookup = 100;
        private const int MaxBookingFailures = 50;

        private (int DraftId, DateTime From, DateTime Through, DateTime ApprovedAt)? _bookingApproval;

        private const int MaxEntriesToMove = 50;
        public const string DeviationsHeading = "## Afvigelser fra kørslerne";
        private const int ReferenceGistLength = 180;
        public const string ListsFolder = "Lister";
        private const long MaxListBytes = 10485760L;

        /// <summary>
        /// Step lookup by file path, compared case-insensitively; TidySteps removes entries whose
        /// step it dropped from the model.
        /// </summary>
        private readonly Dictionary<string, StepSettings> _stepsByFile = new Dictionary<string, StepSettings>(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> _openConfirmed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly SurveyPackageBuilder _surveyPackage = new SurveyPackageBuilder();
        private readonly HashSet<int> _bookedDrafts = new HashSet<int>();

        public ImportAssistantTools(ModelController modelController)
        {
            _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
        }

        /// <inheritdoc />
        public System.Func<Task<bool>>? ConfirmNonShadowRun { get; set; }

        /// <inheritdoc />
        public System.Func<string, Task<bool>>? ConfirmOpenRun { get; set; }

        /// <inheritdoc />
        public string? WorkingDirectory
        {
            get => _workingDirectory;
            // Blank input clears the directory. Any other value becomes absolute, so a relative
            // path is resolved against the process's current directory at the moment it is set.
            set => _workingDirectory = string.IsNullOrWhiteSpace(value) ? null : Path.GetFullPath(value);
        }

        /// <inheritdoc />
        public System.Func<string, bool>? OpenFile { get; set; }

        /// <inheritdoc />
        public System.Func<SaperaSqlTarget>? SaperaSql { get; set; }

        /// <summary>
        /// Each access reads the controller's current Model, so code always sees whatever model the
        /// controller holds at that moment.
        /// </summary>
        private Model Model => _modelController.Model;

        /// <inheritdoc />
        public ActiveStepInfo GetActiveStep()
        {
            return OnUi(() =>
            {
                // With no active step, the names and file come back null, the file-exists flag is
                // false and the mapping count is 0.
                var step = Model.Settings.ActiveStepSettings;
                var file = step?.FullPath;
                return new ActiveStepInfo(
                    string.IsNullOrWhiteSpace(step?.ActionName) ? null : step!.ActionName,
                    string.IsNullOrWhiteSpace(step?.ActionName) ? null : step!.LocalizedActionName,
                    string.IsNullOrWhiteSpace(file) ? null : file,
                    !string.IsNullOrWhiteSpace(file) && File.Exists(file),
                    step?.DestinationSourceMappings.Count ?? 0);
            });
        }

        /// <inheritdoc />
        public IReadOnlyList<ImportActionInfo> ListImportActions()
        {
            // Only actions deriving from BaseImportAction are listed, sorted case-insensitively by
            // name, with no description.
            return OnUi(() => Model.Actions.Values
                .OfType<BaseImportAction>()
                .Select(a => new ImportActionInfo(a.ActionName, SafeDisplayName(a), null))
                .OrderBy(a => a.Name, StringComparer.OrdinalIgnoreCase)
                .ToList());
        }

        /// <inheritdoc />
        public TargetSchema GetTargetSchema(string actionName)
        {
            return OnUi(() =>
            {
                // Throws for unknown names and also for actions that exist but are not import
                // actions.
                var action = Model.GetAction(actionName) as BaseImportAction
                    ?? throw new ArgumentException($"'{actionName}' is not a known import action.");

                var columns = action.GetColumns();
                var identifiers = action.GetUiIdentifierColumns();
                var identifierSet = new HashSet<string>(identifiers, StringComparer.OrdinalIgnoreCase);
                var updatable = new HashSet<string>(action.GetColumnsThatSupportAllowUpdate(), StringComparer.OrdinalIgnoreCase);
                // The first UI identifier column counts as the primary one; when there are no
                // identifiers it is null and no column is marked primary.
                var primaryIdentifier = identifiers.FirstOrDefault();

                var cols = columns.Select(name => new TargetColumn(
                    name,
                    identifierSet.Contains(name),
                    updatable.Contains(name),
                    string.Equals(name, primaryIdentifier, StringComparison.OrdinalIgnoreCase))).ToList();

                var pars = action.GetParameters().Select(p => new TargetParameter(p.ParameterName, p.ParameterValue,
                    p.ParameterType.ToString(), null)).ToList();

                return new TargetSchema(actionName, cols, pars);
            });
        }

        /// <inheritdoc />
        public SourceFileInfo ReadSourceFile(string path, string? characterSet = null)
        {
            // The directory is updated only after the sniff returns, so a sniff that throws leaves
            // the previous working directory in place.
            var file = FileSniffer.Sniff(path, maxSampleRows: 15, characterSet: characterSet);
            if (!string.IsNullOrWhiteSpace(path))
            {
                _workingDirectory = Path.GetDirectoryName(Path.GetFullPath(path));
            }
            return file;
        }

        private const string GeneratedIdColumn = "Id";

        /// <inheritdoc />
        public AddIdColumnResult AddIdColumn(string path, string? characterSet, string? newFileName)
        {
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
            {
                throw new FileNotFoundException($"Source file not found: {path}");
            }

            // Zero sample rows, because only the delimiter and header layout are needed to set up
            // the reader.
            var layout = FileSniffer.Sniff(path, maxSampleRows: 0, characterSet: characterSet);
            var sourceDir = Path.GetDirectoryName(Path.GetFullPath(path)) ?? _workingDirectory ?? "";
            // Path.GetFileName strips any directory from newFileName, so the output always lands
            // next to the source. For example, "orders.xlsx" with no new name gives
            // "orders_id.csv".
            var name = string.IsNullOrWhiteSpace(newFileName) ? Path.GetFileNameWithoutExtension(path) + "_id.csv" : Path.GetFileName(newFileName);
            if (!WritableExtensions.Contains(Path.GetExtension(name)))
            {
                throw new InvalidOperationException($"Only {string.Join("/", WritableExtensions)} files can be written.");
            }

            var outputPath = Path.Combine(sourceDir, name);
            // The full paths are compared case-insensitively, which rejects a target that would
            // overwrite the file being read while it streams.
            if (string.Equals(Path.GetFullPath(outputPath), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("The new file name must differ from the source file's name.");
            }
            var options = new FileDataSourceOptions
            {
                FilePath = path,
                Delimiter = layout.Delimiter,
                FirstRowIsHeader = layout.FirstRowIsHeader,
                CharacterSet = characterSet
            };

            // The counter also supplies the Id values, so the first data row gets 1; the final
            // value is the row count in the result.
            long rows = 0;
            // The writer overwrites any existing file, writes UTF-8 without a byte-order mark and
            // separates fields with semicolons, whatever the source's delimiter.
            using (var source = CreateFileSource(path, options))
            using (var writer = new StreamWriter(outputPath, false, new UTF8Encoding(false)))
            using (var csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";" }))
            {
                var columns = source.GetColumns();
                // The header is Id followed by the source's columns in their original order, so
                // every data column shifts one place to the right.
                csv.WriteField(GeneratedIdColumn);
                foreach (var c in columns) csv.WriteField(c);
                csv.NextRecord();

                foreach (var record in source.StreamRows())
                {
                    rows++;
                    csv.WriteField(rows.ToString(CultureInfo.InvariantCulture));
                    for (var i = 0; i < columns.Count; i++)
                    {
                        // Null cells are written as empty strings; every other cell is written as
                        // its string value.
                        csv.WriteField(record.IsDBNull(i) ? "" : record.GetString(i));
                    }
                    csv.NextRecord();
                }
            }

            // An earlier working directory takes precedence here, unlike ReadSourceFile, which
            // always replaces it.
            if (_workingDirectory == null) _workingDirectory = sourceDir;
            return new AddIdColumnResult(outputPath, GeneratedIdColumn, rows);
        }

        private static IFileDataSource CreateFileSource(string path, FileDataSourceOptions options)
        {
            // The extension check ignores case: .xls and .xlsx use the Excel reader, and any other
            // extension is read as CSV.
            var isExcel = Path.GetExtension(path).ToLowerInvariant() is ".xls" or ".xlsx";
            return isExcel ? new ExcelFileDataSource(options) : new CsvFileDataSource(options);
        }

        /// <inheritdoc />
        public FolderListing ReadFolder(string path)
        {
            if (string.IsNullOrWhiteSpace(path) || !Directory.Exists(path))
            {
                throw new DirectoryNotFoundException($"Folder not found: {path}");
            }
            _workingDirectory = Path.GetFullPath(path);
            return ReadFolderListing(path);
        }

        /// <summary>
        /// Lists the folder's supported files, capped at <see cref="MaxFolderFiles"/>, or at <see cref="MaxExtractFiles"/>
        /// when the folder holds an extract manifest.
        /// </summary>
        public static FolderListing ReadFolderListing(string path)
        {
            // The files are sorted by name before the cap applies, so the truncated listing is
            // stable. The full count is kept for the result.
            var supported = Directory.EnumerateFiles(path).Where(FileSniffer.IsSupported)
                .OrderBy(Path.GetFileName, StringComparer.OrdinalIgnoreCase).ToList();
            var manifest = ExtractManifest.TryRead(path);
            var cap = manifest != null ? MaxExtractFiles : MaxFolderFiles;
            var listed = new List<FolderFileInfo>();
            foreach (var file in supported.Take(cap))
            {
                try
                {
                    // The manifest entry is matched on file name only, ignoring case.
                    var meta = manifest?.Files.FirstOrDefault(it => string.Equals(it.FileName, Path.GetFileName(file), StringComparison.OrdinalIgnoreCase));
                    var sniffed = FileSniffer.Sniff(file, maxSampleRows: 3);
                    // With a manifest, sample rows appear only for files mapped to a Sapera
                    // action. Without a manifest, every file shows its rows.
                    var rows = manifest != null && meta?.SaperaAction == null ? [] : sniffed.SampleRows;
                    listed.Add(new FolderFileInfo(Path.GetFileName(file), file, sniffed.FileType, sniffed.Columns, rows, Describe(meta)));
                }
                catch
                {
                    listed.Add(new FolderFileInfo(Path.GetFileName(file), file, "Unreadable", [], [], null));
                }
            }
            // The truncated flag compares the full count with the cap. For example, 60 files and
            // no manifest list 50 and set the flag.
            return new FolderListing(path, listed, supported.Count, supported.Count > cap, Summarize(manifest));
        }

        private static ExtractedFileInfo? Describe(ExtractedFile? file)
        {
            if (file == null) return null;
            // Only columns with a caption or option texts are described, as the caption and the
            // comma-joined options joined by " — ", for example "Status — A, B". Duplicate column
            // names make ToDictionary throw.
            var columns = file.Columns
                .Where(it => it.Caption != null || it.OptionTexts != null)
                .ToDictionary(it => it.Name, it => string.Join(" — ",
                    new[] { it.Caption, it.OptionTexts != null ? string.Join(", ", it.OptionTexts) : null }.Where(part => part != null)));
            return new ExtractedFileInfo(file.Purpose, file.SaperaAction, file.SourceTables, file.Rows, file.Error,
                columns.Count > 0 ? columns : null, file.LoginUnit);
        }

        /// <summary>
        /// Each check becomes "name: verdict (actual / expected)", where the verdict depends on
        /// whether Matches is true, false or null. Runbook and findings lines are null when empty,
        /// and each finding shows at most five examples.
        /// </summary>
        private static ExtractSummary? Summarize(ExtractManifest? manifest) => manifest == null ? null : new ExtractSummary(
            manifest.Database,
            manifest.Company,
            manifest.ExtractedAt,
            manifest.Format,
            manifest.Brief.Decisions,
            manifest.Checks.Select(it => $"{it.Name}: {(it.Matches == true ? "stemmer" : it.Matches == false ? "STEMMER IKKE" : "uden forventet tal")} ({it.Actual} / {it.Expected})").ToList(),
            manifest.Runbook is { Count: > 0 } ? manifest.Runbook.Select(it => (it.Before != null ? $"før {it.Before}" : it.After != null ? $"efter {it.After}" : "før importen") +
                $": {it.Do}" + (it.Tool != null ? $" [{it.Tool}]" : "")).ToList() : null,
            manifest.Findings is { Count: > 0 } ? manifest.Findings.Select(it => $"{it.Rule}{(it.File != null ? $" in {it.File}" : "")}: {it.Count} — {it.Meaning} e.g. {string.Join(", ", it.Examples.Take(5))}").ToList() : null,
            manifest.Conversion);

        /// <inheritdoc />
        public ImportPlan PlanImportOrder(IReadOnlyList<string> actions) => ImportDependencies.Plan(actions);

        /// <summary>The "(label)" an action is tagged with, or null.</summary>
        private static string? LabelOf(StepSettings step)
        {
            // Returns the text inside a trailing " (...)"; a name without a closing parenthesis
            // has no label.
            var name = step.StepName;
            if (name == null || !name.EndsWith(')')) return null;
            var open = name.LastIndexOf(" (", StringComparison.Ordinal);
            // For "Items (stock)", open is 5, the substring starts at 7 and runs 13 - 1 - 7 = 5
            // characters, giving "stock". A name starting with " (" yields open 0 and therefore
            // null.
            return open <= 0 ? null : name.Substring(open + 2, name.Length - 1 - (open + 2));
        }

        /// <inheritdoc />
        public TidyStepsResult TidySteps()
        {
            return OnUi(() =>
            {
                var steps = Model.Settings.StepSettings;
                var removed = new List<string>();
                var keep = new List<StepSettings>();

                foreach (var step in steps)
                {
                    var path = step.FullPath ?? "";
                    // A step with no action name is always removed, whatever its file or label.
                    if (string.IsNullOrWhiteSpace(step.ActionName))
                    {
                        removed.Add((string.IsNullOrWhiteSpace(step.StepName) ? "(unnamed)" : step.StepName) + ": no import action");
                    }
                    else if (LabelOf(step) == null && path.Length > 0 && steps.Any(other => !ReferenceEquals(other, step) && LabelOf(other) != null && NormalizePath(other.FullPath ?? "") == NormalizePath(path)))
                    {
                        // An unlabelled step for a file that labelled steps already cover.
                        removed.Add($"{step.StepName}: superseded by the file's labelled steps");
                    }
                    else
                    {
                        keep.Add(step);
                    }
                }

                // OrderSteps gets each kept step's action, bare file name and label, and returns
                // indices into keep in the order to run them.
                var order = ImportDependencies.OrderSteps(
                    keep.Select(it => (it.ActionName!, Path.GetFileName(it.FullPath ?? ""), LabelOf(it))).ToList());
                var ordered = order.Select(it => keep[it]).ToList();

                // The model's step collection is refilled in place, not replaced, so anything
                // holding that collection sees the new order.
                steps.Clear();
                foreach (var step in ordered) steps.Add(step);
                // The stale keys are copied to a list first, so the dictionary is not changed
                // while it is being enumerated.
                foreach (var stale in _stepsByFile.Where(it => !ordered.Contains(it.Value)).Select(it => it.Key).ToList())
                {
                    _stepsByFile.Remove(stale);
                }

                // When steps remain, the first one becomes active. When none remain, the previous
                // active step settings are left untouched.
                if (ordered.Count > 0)
                {
                    Model.Settings.ActiveStepNo = 0;
                    Model.Settings.ActiveStepSettings = ordered[0];
                }

                // The kept steps are reported as one-based numbered lines ending with their action
                // name; the removed list carries the reason for each step dropped.
                return new TidyStepsResult(ordered.Select((it, index) => $"{index + 1}. {StepLabel(it)} — {it.ActionName}").ToList(), removed);
            });
        }
    }
}
