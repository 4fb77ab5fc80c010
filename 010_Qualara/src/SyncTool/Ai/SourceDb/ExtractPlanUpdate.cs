using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Qualara.SyncTool.Ai.SourceDb
{
    /// <summary>
    /// A sparse change to an extract plan: named fields are replaced, list fields add or replace
    /// items by key.
    /// </summary>
    public sealed class ExtractPlanUpdate
    {
        public List<ExtractFile> UpsertFiles { get; init; } = new();
        public List<string> RemoveFiles { get; init; } = new();

        public List<ExtractExclusion> Excluded { get; init; } = new();
        public List<string> RemoveExcluded { get; init; } = new();

        public List<ExtractWish> Wishes { get; init; } = new();
        public List<ExtractCheck> Checks { get; init; } = new();
        public List<ExtractRunbookItem>? Runbook { get; init; }
        public ExtractBrief? Brief { get; init; }

        /// <summary>
        /// The new conversion section, replacing the plan's when given. Its pre-approved decisions
        /// are extended by <see cref="AddPreApproved"/> when the update is applied.
        /// </summary>
        public ExtractConversion? Conversion { get; init; }

        public List<PreApprovedChange> AddPreApproved { get; init; } = new();

        /// <summary>The plan with this update applied, ready to store.</summary>
        public ExtractPlan ApplyTo(ExtractPlan plan)
        {
            // Version, Source, Company and OutputFolder always come from the stored plan; an
            // update cannot change them.
            return new ExtractPlan
            {
                Version = plan.Version,
                Source = plan.Source,
                Company = plan.Company,
                Brief = Brief ?? plan.Brief,
                OutputFolder = plan.OutputFolder,
                Files = plan.Files
                    .Where(file => !RemoveFiles.Contains(file.FileName, StringComparer.OrdinalIgnoreCase))
                    .Select(file => UpsertFiles.FirstOrDefault(change =>
                        string.Equals(change.FileName, file.FileName, StringComparison.OrdinalIgnoreCase)) ?? file)
                    .Concat(UpsertFiles.Where(change => !plan.Files.Any(file =>
                        string.Equals(file.FileName, change.FileName, StringComparison.OrdinalIgnoreCase))))
                    .ToList(),
                Excluded = Merge(plan.Excluded, Excluded,
                    key: it => it.Table, removed: RemoveExcluded),
                Wishes = Merge(plan.Wishes, Wishes, key: it => it.Wish),
                Checks = Merge(plan.Checks, Checks, key: it => it.Name),
                Runbook = Runbook ?? plan.Runbook,
                Conversion = WithPreApprovals(Conversion ?? plan.Conversion)
            };
        }

        /// <summary>
        /// The section with <see cref="AddPreApproved"/> added, each replacing a ruling with the
        /// same tool and decision.
        /// </summary>
        private ExtractConversion? WithPreApprovals(ExtractConversion? conversion)
        {
            // With nothing to add, the section is returned as is, which may be null.
            if (AddPreApproved.Count == 0)
                return conversion;

            // Adding rulings to a plan without a conversion section creates an empty one to hold
            // them.
            var section = conversion ?? new ExtractConversion();
            // Keys ignore case and surrounding spaces, so " Rename" / "Keep" replaces "rename" /
            // "keep ".
            var added = AddPreApproved.Select(Key).ToHashSet(StringComparer.OrdinalIgnoreCase);

            return new ExtractConversion
            {
                Definition = section.Definition,
                DecisionsFile = section.DecisionsFile,
                Targets = section.Targets,
                ConfirmBefore = section.ConfirmBefore,
                PreApproved = section.PreApproved.Where(it => !added.Contains(Key(it))).Concat(AddPreApproved).ToList()
            };
        }

        /// <summary>
        /// The key joins trimmed tool and decision with '|', e.g. tool " Mapper " and decision
        /// "merge" give "Mapper|merge".
        /// </summary>
        internal static string Key(PreApprovedChange it) => it.Tool.Trim() + "|" + it.Decision.Trim();

        /// <summary>Replace, or add when the key is new; drop whatever the update removes.</summary>
        internal static List<T> Merge<T>(IEnumerable<T> current, IReadOnlyCollection<T> changes,
            System.Func<T, string> key, IEnumerable<string>? removed = null)
        {
            // Every key in changes also counts as removed, so an existing item with the same key,
            // ignoring case, is replaced rather than duplicated.
            var drop = changes.Select(key).Concat(removed ?? System.Array.Empty<string>()).ToHashSet(StringComparer.OrdinalIgnoreCase);
            // Replaced items move to the end instead of keeping their place. The removed keys
            // filter only current items, so a change is always kept. E.g. current [A, B, C] with
            // change b gives [A, C, b].
            return current.Where(it => !drop.Contains(key(it))).Concat(changes).ToList();
        }
    }

    /// <summary>
    /// How the conversion to the new platform is set up: its targets, the decisions to confirm
    /// first, and the rulings already given.
    /// </summary>
    public sealed class ExtractConversion
    {
        /// <summary>The file that records the decisions.</summary>
        public string? DecisionsFile { get; init; }
        public List<ConversionTarget> Targets { get; init; } = new();
        public List<string> ConfirmBefore { get; init; } = new();

        /// <summary>Decisions the user already gave, so the step need not ask for them again.</summary>
        public List<PreApprovedChange> PreApproved { get; init; } = new();

        public string? Definition { get; init; }
    }

    /// <summary>
    /// A decision the user has already given, so the log-reader does not stop to ask again.
    /// </summary>
    public sealed class PreApprovedChange
    {
        /// <summary>Which tool's question this answers.</summary>
        public string Tool { get; init; } = "";

        /// <summary>The chosen option, in the wording the tool uses for that choice.</summary>
        public string Decision { get; init; } = "";

        /// <summary>What the decision is about.</summary>
        public List<string> Targets { get; init; } = new();

        /// <summary>The tool input the ruling was made on.</summary>
        public JsonObject? Input { get; init; }
    }

    /// <summary>
    /// A place where the new tool's data model is built.
    /// </summary>
    public sealed class ConversionTarget
    {
        /// <summary>Where the data model lives and is built, e.g. Prod/Database/&lt;slug&gt;.</summary>
        public string Name { get; init; } = "";

        public string Platform { get; init; } = "";
        public string Tenant { get; init; } = "";
        public string? LoginUnit { get; init; }

        public string? Note { get; init; }
    }

    /// <summary>
    /// A step of the runbook and the tool that carries it out.
    /// </summary>
    public sealed class ExtractRunbookItem
    {
        public string Do { get; init; } = "";
        public string? Before { get; init; }

        /// <summary>The step this one comes after.</summary>
        public string? After { get; init; }
        public string? Tool { get; init; }
    }

    public sealed class ExtractExclusion
    {
        /// <summary>
        /// The table name to skip, or a prefix pattern ending in * (e.g. "E-post*") for
        /// a group of tables.
        /// </summary>
        public string Table { get; init; } = "";
        public string Reason { get; init; } = "";

        /// <summary>True when the entry is a group pattern (ends with *).</summary>
        public bool IsPattern() => Table.EndsWith('*');

        /// <summary>True when the table is covered by this rule.</summary>
        public bool Matches(string table) => IsPattern()
            ? table.StartsWith(Table[..^1], StringComparison.OrdinalIgnoreCase)
            : string.Equals(table, Table, StringComparison.OrdinalIgnoreCase);
    }

    public sealed class ExtractCheck
    {
        public string Name { get; init; } = "";

        /// <summary>Single-value SELECT; compared with Expected, or against a pass file's rows for its cutoff.</summary>
        public string Query { get; init; } = "";

        public decimal? Expected { get; init; }

        /// <summary>
        /// The cutoff the pass that ran this check used. Null for checks of an unfiltered snapshot.
        /// </summary>
        public string? ForCutoff { get; init; }

        /// <summary>The extract file the count verifies, when its table filters nothing.</summary>
        public string? File { get; init; }

        /// <summary>The numeric key column to compare against the extract, e.g. ArtikelID.</summary>
        public string? Column { get; init; }
    }

    public sealed class ExtractWish
    {
        public string Wish { get; init; } = "";
        public List<string> Files { get; init; } = new();
        public string? Note { get; init; }
    }

    public sealed class ExtractSource
    {
        public string Server { get; init; } = "";
        public string Database { get; init; } = "";

        /// <summary>The read-only user.</summary>
        public string? User { get; init; }

        /// <summary>
        /// The name of the stored credential that reaches the source system; only the name travels.
        /// </summary>
        public string? CredentialName { get; init; }

        /// <summary>
        /// The application database behind the source; null when there is none.
        /// </summary>
        public string? ApplicationDatabase { get; init; }
    }

    public sealed class ExtractBrief
    {
        /// <summary>Decisions taken about the conversion.</summary>
        public List<string> Decisions { get; init; } = new();

        /// <summary>The cutoff date for the standing setup.</summary>
        public string? CutoffDate { get; init; }

        /// <summary>First date of history to carry.</summary>
        public string? FiscalYearStart { get; init; }

        /// <summary>The financial year this extract was cut at, so the next run knows where it starts from.</summary>
        public string? LoadedUntil { get; init; }

        /// <summary>
        /// Questions to ask before building, e.g. where a CRM module was switched off
        /// and let sales go to paper, so closed-year sales never reached the source system.
        /// </summary>
        public List<string> OpenQuestions { get; init; } = new();
    }

    public sealed class ExtractFile
    {
        /// <summary>
        /// The import action code for a setup file; null for document files.
        /// </summary>
        public string? SaperaAction { get; init; }

        /// <summary>One source table, or a comma-separated set of named tables, read with the plan filter and orderBy.</summary>
        public string? Table { get; init; }

        /// <summary>
        /// The conversion filters of a single document file: an optional WHERE fragment and
        /// ORDER BY fragment over the source columns. The fragments are spliced into the
        /// source query unescaped, so they are reviewed in the plan and checked against
        /// statements that would read, write or reconfigure anything: a plan is not
        /// trusted input. Unfiltered files carry every row of the table.
        /// </summary>
        public string? Filter { get; init; }
        public string? OrderBy { get; init; }

        /// <summary>A whole read-only SELECT, for documents that need joins, e.g. voucher lines without the voucher.</summary>
        public string? Query { get; init; }

        /// <summary>For a <see cref="Query"/> file: a read-only SELECT that reads only the rows changed since the last run.</summary>
        public string? DeltaQuery { get; init; }

        /// <summary>Built-in snapshot of the books' posting setup.</summary>
        public PostingSetupFileOptions? PostingSetup { get; init; }

        /// <summary>
        /// The login unit the source users' passwords resolve against at the target; null when
        /// there is no single unit.
        /// </summary>
        public string? LoginUnit { get; init; }

        /// <summary>Free-form grouping label (e.g. masterdata, users, usage); null means the master data phase.</summary>
        public string? Phase { get; init; }

        /// <summary>
        /// Column (in the source query) whose value splits the file: one csv per distinct
        /// value, named by the covering file's FileName carrying <see cref="SplitPlaceholder"/>
        /// where the value goes (e.g. "323_stock_{value}.csv").
        /// </summary>
        public string? SplitBy { get; init; }

        public bool IsQuery() => !string.IsNullOrWhiteSpace(Query);

        /// <summary>Placeholder in <see cref="FileName"/> of a split file.</summary>
        public const string SplitPlaceholder = "{value}";
        public bool IsPostingSetup() => PostingSetup != null;

        public bool IsSplit() => !string.IsNullOrWhiteSpace(SplitBy);

        /// <summary>The name of the piece covering one value of the split column.</summary>
        public string SplitFileName(string? value)
        {
            // A null or blank value still gives a piece a name, "blank", so no two pieces end up
            // with an empty name part.
            var safe = string.IsNullOrWhiteSpace(value) ? "blank" : value.Trim();
            // Characters that are invalid in a file name, plus space, slashes and colon, become
            // '_'. E.g. "Oslo / Main" gives "Oslo___Main", and "323_stock_{value}.csv" becomes
            // "323_stock_Oslo___Main.csv".
            safe = new string(safe.Select(it =>
                Path.GetInvalidFileNameChars().Contains(it) || it is ' ' or '/' or '\\' or ':' ? '_' : it).ToArray());
            // Distinct values can map to the same name after this replacement, e.g. "a b" and
            // "a/b" both give "a_b".
            return FileName.Replace(SplitPlaceholder, safe, StringComparison.Ordinal);
        }

        /// <summary>
        /// True when <paramref name="fileName"/> is one of the pieces this covers: itself for an
        /// unsplit file, otherwise a name carrying the same halves around {value}.
        /// </summary>
        public bool Produces(string fileName)
        {
            // An unsplit file produces only its own name, ignoring case.
            if (!IsSplit())
                return string.Equals(fileName, FileName, StringComparison.OrdinalIgnoreCase);
            // This expects a split file's name to contain {value}; CheckShape reports a plan where
            // it does not.
            var at = FileName.IndexOf(SplitPlaceholder, StringComparison.Ordinal);
            var prefix = FileName[..at];
            var suffix = FileName[(at + SplitPlaceholder.Length)..];
            // The name must be longer than the two halves together, so at least one character
            // stands where the value goes. E.g. "323_stock_.csv" is not a piece of
            // "323_stock_{value}.csv".
            return fileName.Length > prefix.Length + suffix.Length
                && fileName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                && fileName.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The file's own shape, without reading the source.
        /// </summary>
        public IEnumerable<string> CheckShape()
        {
            if (!ExtractPlan.IsPlainFileName(FileName))
                yield return "fileName must be a plain name ending in .csv.";

            // Each of table, query and postingSetup counts once, so giving none or two fails the
            // same way.
            var shapes = (string.IsNullOrWhiteSpace(Table) ? 0 : 1) + (IsQuery() ? 1 : 0) + (IsPostingSetup() ? 1 : 0);
            if (shapes != 1)
                yield return "give exactly one of table, query or postingSetup.";

            // splitBy without {value}, or {value} without splitBy, is rejected in either
            // direction.
            if (IsSplit() != FileName.Contains(SplitPlaceholder, StringComparison.Ordinal))
                yield return "splitBy and a fileName with {value} go together (e.g. \"323_stock_{value}.csv\" split by \"Location\").";
            if (IsSplit() && IsPostingSetup())
                yield return "a postingSetup file can't be split.";

            // The checks are yielded one by one, so the caller gets every problem, not just the
            // first.
            if (IsPostingSetup())
            {
                // A posting setup file builds its own content, so columns, filter and decode have
                // nothing to apply to.
                if (Columns.Count > 0 || Filter != null || Decode.Count > 0)
                    yield return "a postingSetup file has no columns/filter/decode.";
            }
            else if (IsQuery())
            {
                // A whole query goes through the full SELECT check, while a table file's filter
                // and orderBy go through the fragment check.
                var error = SqlSelectGuard.Check(Query!);
                if (error != null) yield return "query: " + error;
                if (!string.IsNullOrWhiteSpace(DeltaQuery))
                {
                    var deltaError = SqlSelectGuard.Check(DeltaQuery!);
                    if (deltaError != null) yield return "deltaQuery: " + deltaError;
                }
                if (Columns.Count > 0 || Filter != null)
                    yield return "a query file has no columns/filter: put them in the query.";
            }
            else
            {
                // Each fragment is checked on its own, so an error names which fragment failed.
                var filterError = SqlSelectGuard.CheckFragment(Filter);
                if (filterError != null) yield return "filter: " + filterError;
                var orderError = SqlSelectGuard.CheckFragment(OrderBy);
                if (orderError != null) yield return "orderBy: " + orderError;
                if (Decode.Count > 0)
                    yield return "decode is for query files; a table file decodes its option columns by itself.";
            }

            // Duplicates are found by output name, ignoring case, so a Source "Name" and another
            // column with As "name" collide.
            foreach (var duplicate in Columns.GroupBy(it => it.OutputName(), StringComparer.OrdinalIgnoreCase).Where(it => it.Count() > 1))
                yield return $"column '{duplicate.Key}' appears {duplicate.Count()} times.";
        }

        public string FileName { get; init; } = "";
        public string Purpose { get; init; } = "";
        public List<ExtractColumn> Columns { get; init; } = new();
        public Dictionary<string, string> Decode { get; init; } = new();
        public List<string> IdentifierColumns { get; init; } = new();
    }

    /// <summary>Options of a posting setup file.</summary>
    public sealed class PostingSetupFileOptions
    {
        public const string CategoriesOutput = "categories";
        public const string DeviationsOutput = "deviations";

        public string? GroupBy { get; init; }
        public string? ParentBy { get; init; }
        public string? Output { get; init; }
        public string? BusinessGroup { get; init; }
        public string? ExportBusinessGroup { get; init; }
        public string? Location { get; init; }
        public string? ActiveSince { get; init; }
        public string? ListUsedSince { get; init; }
    }

    public sealed class ExtractColumn
    {
        public string Source { get; init; } = "";

        /// <summary>Column name in the exported document files; defaults to the source column name.</summary>
        public string? As { get; init; }

        /// <summary>For <see cref="ExtractFile.Decode"/>: export the original value instead of translating it.</summary>
        public bool Raw { get; init; }

        /// <summary>Allowlisted transform applied to the column.</summary>
        public string? Transform { get; init; }

        /// <summary>
        /// A blank As counts as unset, so whitespace never becomes a column name.
        /// </summary>
        public string OutputName() => string.IsNullOrWhiteSpace(As) ? Source : As!;
    }
}
