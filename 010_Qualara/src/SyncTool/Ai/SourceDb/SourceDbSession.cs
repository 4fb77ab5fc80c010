using System.Globalization;
using Qualara.SyncTool.Common;
using Microsoft.Data.SqlClient;
using System.Text;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Everything an agent does with one source database: connect, look (tables, columns, value ranges),
/// check (what the first plan checks run says), save and open plans, and run them into BC files.
/// </summary>
public sealed class SourceDbSession
{
	private const int MaxListedTables = 250;
	private const int MaxUnaddressedListed = 80;
	private const int MaxSampleRows = 500;
	private const int DefaultProfileRows = 20000;
	private const int QueryTimeoutSeconds = 120;
	private const int CountTimeoutSeconds = 180;
	private const int ExtractTimeoutSeconds = 3600;

	public SourceDbSession(Func<string> workingFolder)
	{
		WorkingFolder = workingFolder ?? throw new ArgumentNullException(nameof(workingFolder));
	}

	/// <summary>Where relative plan and output paths resolve when no plan has been opened or saved.</summary>
	public Func<string> WorkingFolder { get; }

	/// <summary>Whatever extraction writes or saves — the plan file, the manifest, the posting-setup files —
	/// is a file produced; this hands a file to whoever tracks produced files. Null: nothing.</summary>
	public Action<string>? FileSaved { get; init; }

	/// <summary>Sapera's own books — what the category/account check (AnalyzePostingSetup) compares against.
	/// Null when Sapera can't be read from here: that's said, and not compared.</summary>
	public ISaperaSetupSource? Sapera { get; init; }

	/// <summary>What is known about the source's tables, assembled once per session.</summary>
	public SourceKnowledge Knowledge { get; init; } = new(SourceKnowledge.DefaultFolder);

	public ExtractSource? Source { get; private set; }
	public SourceSchema? Schema { get; private set; }
	public string? Company { get; private set; }
	public ExtractPlan? Plan { get; private set; }
	public string? PlanPath { get; private set; }

	private string? _connectionString;

	// ---------------- connect ----------------

	public ConnectResult Connect(string server, string database, string? user, string? credentialName,
		string? company, CancellationToken cancellationToken, string? applicationDatabase = null)
	{
		var source = new ExtractSource
		{
			Server = server.Trim(), Database = database.Trim(), User = Blank(user), CredentialName = Blank(credentialName),
			ApplicationDatabase = Blank(applicationDatabase)
		};
		var connectionString = ConnectionString(source);
		var schema = SqlServerSchemaReader.ReadAsync(connectionString, cancellationToken, source.ApplicationDatabase).GetAwaiter().GetResult();
		_connectionString = connectionString;
		Source = source;
		Schema = schema;
		Company = ResolveCompany(schema, company);
		return Describe();
	}

	public ConnectResult SelectCompany(string? company)
	{
		var schema = RequireSchema();
		Company = ResolveCompany(schema, company);
		return Describe();
	}

	// ---------------- understand ----------------

	public TableListing ListTables(string? category, string? search, bool includeEmpty, bool includeSystem, int? limit, int? offset = null)
	{
		var schema = RequireSchema();
		// An unknown or empty category name parses to nothing, and then no category filter
		// applies.
		TableCategory? wanted = Enum.TryParse<TableCategory>(category, true, out var parsed) ? parsed : null;
		var matching = schema.TablesOf(Company)
			.Concat(schema.TablesOf(null).Where(it => it.Category == TableCategory.Media))            // the file index, from any database
			.Where(it => includeEmpty || it.RowCount > 0)
			// an explicit category fetches it even without includeSystem
			.Where(it => includeSystem || it.Category != TableCategory.System || wanted == TableCategory.System)
			.Where(it => wanted == null || it.Category == wanted)
			.Where(it => string.IsNullOrWhiteSpace(search) || it.Name.Contains(search.Trim(), StringComparison.OrdinalIgnoreCase))
			.OrderBy(it => it.Category).ThenByDescending(it => it.RowCount).ToList();
		// limit is clamped into 1..250; zero or a negative limit still lists one table.
		var take = Math.Clamp(limit ?? MaxListedTables, 1, MaxListedTables);
		var skip = Math.Max(0, offset ?? 0);
		var chosen = matching.Skip(skip).Take(take)
			.Select(it => new TableSummary(it.Name, it.Category.ToString(), it.RowCount,
				it.Columns.Count(column => !column.IsSystem),
				it.Parts.Skip(1).Select(part => part.AppId ?? "?").ToList(),          // extensions beyond the base
				it.BasePart.AppId is { } app && app is not ("437dbf0e-84ff-417a-965d-ed2bb9650972" or "63ca2fa4-4f03-4f2b-a480-172fef340d3f") ? app : null)).ToList(); // null = the base application
		// missing is what lies beyond this page. Example: 300 matches, offset 0, take 250 leaves
		// 50, and the next call should use offset 250. An offset past the end gives a negative
		// count and no note.
		var missing = matching.Count - skip - chosen.Count;
		return new TableListing(Company, matching.Count, missing > 0 ? $"{missing} more: call again with offset {skip + chosen.Count}" : null, chosen);
	}

	public TableDescription DescribeTable(string tableName, bool profile, int? profileRows, CancellationToken cancellationToken)
	{
		var builder = Builder();
		var table = builder.Table(tableName);
		var profiles = new Dictionary<string, ColumnProfile>(StringComparer.OrdinalIgnoreCase);
		var profiled = 0;
		if (profile && table.RowCount > 0)
		{
			// sampled from the top of the table, not TABLESAMPLE: that takes whole pages
			var sampling = Math.Clamp(profileRows ?? DefaultProfileRows, 100, 200000);
			// Binary and timestamp columns are left out: their values say nothing a profile can
			// use.
			var businessColumns = table.Columns.Where(it => !it.IsSystem && it.SqlType is not ("image" or "varbinary" or "timestamp")).ToList();
			var projection = string.Join(", ", businessColumns.Select(it => "t." + ExtractSqlBuilder.Quote(it.Name)));
			var values = businessColumns.ToDictionary(it => it.Name, _ => new List<object?>(), StringComparer.OrdinalIgnoreCase);
			Read($"SELECT TOP ({sampling}) {projection} FROM {ExtractSqlBuilder.TableSource(table)} t", QueryTimeoutSeconds, reader =>
			{
				for (var index = 0; index < businessColumns.Count; index++)
				{
					values[businessColumns[index].Name].Add(reader.IsDBNull(index) ? null : reader.GetValue(index));
				}
				profiled++;
				return true;
			}, cancellationToken, onSchema: null);
			foreach (var column in businessColumns)
			{
				profiles[column.Name] = ColumnProfiler.Profile(values[column.Name], column.Options);
			}
		}
		var columns = table.Columns.Select(it =>
		{
			// "char" and "varchar" are two bytes a character in BC's SQL: MaxLength is halved to give the field's length
			var declaredIn = it.MaxLength > 0 && it.SqlType.Contains("char", StringComparison.OrdinalIgnoreCase)
				? $"{it.SqlType}({it.MaxLength / 2})" : it.SqlType;
			return new ColumnDescription(it.Name, declaredIn, it.Caption, it.KeyOrdinal,
				it.AppId == table.BasePart.AppId ? null : it.AppId, it.IsSystem ? true : null,
				it.Options?.Take(40).Select(option => $"{option.Ordinal}={option.Text}").ToList(), profiles.GetValueOrDefault(it.Name));
		}).ToList();
		return new TableDescription(table.Name, table.Company, table.Category.ToString(), table.RowCount,
			"{{" + table.Name + "}}",
			table.Parts.Select(it => it.SqlName + " (" + (it.AppId ?? "no app") + ")").ToList(), profiled, columns);
	}

	public QueryResult SampleQuery(string sql, int? maxRows, CancellationToken cancellationToken)
	{
		var refusal = SqlSelectGuard.Check(sql);
		if (refusal != null)
		{
			throw new InvalidOperationException(refusal);
		}
		var sampleRows = Math.Clamp(maxRows ?? 50, 1, MaxSampleRows);
		var builder = Builder().Expand(sql);
		// The expanded SQL is returned only up to 2000 characters, to keep long generated queries
		// out of the answer.
		return ReadRows(builder, sampleRows, null, QueryTimeoutSeconds, cancellationToken) with { Sql = builder.Length <= 2000 ? builder : null };
	}

	// ---------------- plan & check ----------------

	/// <summary>
	/// Change the session's plan in place: what an agent does after being told its plan has problems, without handing the
	/// whole plan back every time. The changed files are counted again; the unchanged ones keep their last estimate.
	/// </summary>
	public PlanCheck UpdatePlan(ExtractPlanUpdate update, CancellationToken cancellationToken)
	{
		var plan = Plan ?? throw new InvalidOperationException("No plan yet: propose_extract_plan or load_extract_plan first.");
		var changed = update.UpsertFiles.Select(it => it.FileName).ToHashSet(StringComparer.OrdinalIgnoreCase);
		// Only upserted files are recounted; files an update removes simply leave the plan.
		return ProposePlan(update.ApplyTo(plan), true, cancellationToken, changed);
	}

	/// <summary>The last check of a plan: its per-file row estimates are reused for files an update didn't change.</summary>
	public PlanCheck? LastCheck { get; private set; }

	/// <summary>
	/// Checks a plan and makes it the session's plan: each file's shape and query, optionally its row count, the tables
	/// no file or exclusion addresses, and the plan's own checks. What the handed plan leaves empty (brief, output folder,
	/// runbook, conversion) is kept from the session's plan.
	/// </summary>
	public PlanCheck ProposePlan(ExtractPlan plan, bool countRows, CancellationToken cancellationToken, IReadOnlySet<string>? countOnly = null)
	{
		var schema = RequireSchema();
		var source = Source!;                                              // set by Connect, next to Schema
		var company = plan.Company != null ? ResolveCompany(schema, plan.Company) : Company;
		// The plan is rebuilt with the session's source, so a plan opened or handed in with
		// another server or database is always checked and run against the connected one.
		plan = new ExtractPlan
		{
			Version = plan.Version, Source = source, Company = company,
			Brief = plan.Brief.Decisions.Count == 0 && plan.Brief.CutoffDate == null ? Plan?.Brief ?? plan.Brief : plan.Brief,
			Files = plan.Files,
			OutputFolder = plan.OutputFolder ?? Plan?.OutputFolder, Excluded = plan.Excluded, Wishes = plan.Wishes, Checks = plan.Checks,
			Runbook = plan.Runbook.Count == 0 ? Plan?.Runbook ?? plan.Runbook : plan.Runbook,
			Conversion = plan.Conversion ?? Plan?.Conversion
		};
		// The plan becomes the session's plan before it is checked, so a plan with problems is
		// still the one later updates and runs work on.
		Plan = plan;
		Company = company;

		var level = plan.CheckPlanLevel().ToList();

		var builder = Builder();
		var fileChecks = new List<PlanFileCheck>();
		foreach (var file in plan.Files)
		{
			var problems = file.CheckShape().ToList();
			long? rows = null;
			// only a clean shape gets the query run; a posting-setup file reads the books itself, not one query
			if (problems.Count == 0 && !file.IsPostingSetup())
			{
				try
				{
					var built = builder.Build(file);
					// A TOP 0 read makes the server compile and check the query without returning
					// rows. A query starting with WITH can't be wrapped, so it is read in full
					// with a row limit of 0, which stops at the first row.
					ReadRows(IsCte(built.Sql) ? built.Sql : ExtractSqlBuilder.TopSql(built.Sql, 0), 0, null, QueryTimeoutSeconds, cancellationToken);
					// A file this update didn't change keeps the row count the last check found for it.
					var reported = countOnly == null || countOnly.Contains(file.FileName)
										? null
										: LastCheck?.FileChecks.FirstOrDefault(it => string.Equals(it.FileName, file.FileName, StringComparison.OrdinalIgnoreCase))?.Rows;
					rows = reported.HasValue ? reported
							: countRows && !IsCte(built.Sql)
								? Scalar(ExtractSqlBuilder.CountSql(built.Sql), CountTimeoutSeconds, cancellationToken)
							: null;
				}
				catch (Exception exception) when (exception is SqlException or KeyNotFoundException or ArgumentException)
				{
					problems.Add(exception.Message);
				}
			}
			fileChecks.Add(new PlanFileCheck(file.FileName, file.SaperaAction, rows, problems));
		}

		// A table counts as addressed when any file's query reads it or an exact exclusion names
		// it; pattern exclusions are matched separately below.
		var addressed = plan.Files.SelectMany(ExtractSqlBuilder.ReferencedTables)
			.Concat(plan.Excluded.Where(it => !it.IsPattern()).Select(it => it.Table)).ToHashSet(StringComparer.OrdinalIgnoreCase);
		var patterns = plan.Excluded.Where(it => it.IsPattern()).ToList();

		// An exclusion by a name no level of the database has is reported.
		var unmatched = plan.Excluded.Where(it => !it.IsPattern() && schema.Find(company, it.Table) == null && schema.Find(null, it.Table) == null)
			.Select(it => $"excluded '{it.Table}': no such table — remove it with removeExcluded (table names are exact, spaces included).").ToList();
		level.AddRange(unmatched);
		// Empty tables and system tables are never reported as unaddressed.
		var unaddressed = schema.TablesOf(company)
			.Where(it => it.RowCount > 0 && it.Category != TableCategory.System && !addressed.Contains(it.Name)
					 && !patterns.Any(pattern => pattern.Matches(it.Name)))
			.OrderByDescending(it => it.RowCount).ToList();

		var queryChecks = RunChecks(plan, cancellationToken);

		// The problem count adds each file's problems to the plan-level ones, the unknown
		// exclusions included.
		return LastCheck = new PlanCheck(company, plan.Files.Count, plan.Excluded.Count, plan.Wishes.Count, plan.Checks.Count,
			fileChecks.Sum(it => it.Problems.Count) + level.Count, level,
			fileChecks, queryChecks, unaddressed.Count,
			unaddressed.Take(MaxUnaddressedListed).Select(it => new TableSummary(it.Name, it.Category.ToString(), it.RowCount,
				it.Columns.Count(column => !column.IsSystem), [], null)).ToList(),
			// A wish anchored to nothing: no files, no note.
			plan.Wishes.Count(it => it.Files.Count == 0 && string.IsNullOrWhiteSpace(it.Note)));
	}

	public ExtractRunResult RunExtract(string? folder, IReadOnlyCollection<string>? onlyFiles, CancellationToken cancellationToken)
	{
		var plan = Plan ?? throw new InvalidOperationException("No plan yet: propose_extract_plan or load_extract_plan first.");
		var problems = plan.CheckShape();
		if (problems.Count > 0)
		{
			throw new InvalidOperationException("The plan has problems; fix them first: " + string.Join(" | ", problems.Take(5)));
		}

		var outputFolder = ResolveOutputFolder(folder, plan);
		Directory.CreateDirectory(outputFolder);
		plan.OutputFolder = outputFolder;

		if (PlanPath != null)
		{
			// The plan is saved with the resolved output folder before extracting, so an
			// interrupted run still leaves the plan pointing at the folder it wrote to.
			File.WriteAllText(PlanPath, plan.ToJson());      // the next call decides against the same folder the run wrote
		}

		var builder = Builder();
		var started = DateTime.UtcNow;
		var partial = onlyFiles is { Count: > 0 };
		// Only a partial run reads the old manifest; a full run rebuilds it from scratch. With no
		// manifest in the folder, the skipped files get no entries.
		var manifestHere = partial ? ExtractManifest.TryRead(outputFolder) : null;
		var files = new List<ExtractedFile>();
		foreach (var file in plan.Files)
		{
			// A re-run of part of the plan: the rest of the plan's files stay as they are, and their older manifest entries say for them.
			if (partial && !onlyFiles!.Contains(file.FileName, StringComparer.OrdinalIgnoreCase))
			{
				files.AddRange(manifestHere?.Files.Where(it => file.Produces(it.FileName))
					.Select(it => it with { SaperaAction = file.SaperaAction, LoginUnit = file.LoginUnit, Phase = ConversionPhase.Of(file.Phase, file.SaperaAction) })
					?? []);
				continue;
			}
			cancellationToken.ThrowIfCancellationRequested();
			files.AddRange(ExtractFile(builder, file, outputFolder, cancellationToken)
				.Select(it => it with { LoginUnit = file.LoginUnit, Phase = ConversionPhase.Of(file.Phase, file.SaperaAction) }));
		}

		var queryChecks = RunChecks(plan, cancellationToken);
		var importFindings = SaperaImportRules.Check(outputFolder, files);
		// The manifest always lists every file of the plan, a partial run's old entries included,
		// so the folder stays described in full.
		var manifest = new ExtractManifest(1, DateTime.Now, plan.Source.Server, plan.Source.Database,
			plan.Company, PlanPath, plan.Brief,
			"CSV, separator ';', UTF-8 with BOM, header row, decimals with '.', dates yyyy-MM-dd (with time: yyyy-MM-dd HH:mm:ss), BC's blank date (1753-01-01) and blank texts empty, option fields as their text unless the column says otherwise.",
			files, queryChecks, plan.Excluded, plan.Wishes, plan.Runbook, importFindings, plan.Conversion);
		var manifestPath = manifest.Write(outputFolder);
		FileSaved?.Invoke(manifestPath);
		// What this run wrote: a partial run reports only the files it re-read.
		var runFiles = files.Where(it => !partial || plan.Files.Any(file => onlyFiles!.Contains(file.FileName, StringComparer.OrdinalIgnoreCase) && file.Produces(it.FileName)))
			.ToList();
		var fixes = runFiles.Where(it => it.Fixes is { Count: > 0 }).ToDictionary(it => it.FileName, it => it.Fixes!);
		return new ExtractRunResult(outputFolder, manifestPath, runFiles.Count, runFiles.Count(it => it.Error != null),
			runFiles.Sum(it => it.Rows), Seconds(started),
			runFiles.Select(it => new ExtractRunFile(it.FileName, it.Rows, it.Seconds, it.Error)).ToList(), queryChecks,
			MissingInFolder(plan, outputFolder), importFindings, fixes.Count > 0 ? fixes : null);
	}

	/// <summary>The plan's files the folder holds nothing for: what the run didn't write.</summary>
	public static IReadOnlyList<string> MissingInFolder(ExtractPlan plan, string folder)
	{
		// Only CSV files in the folder count, and subfolders are not searched. A missing folder
		// means every file is missing.
		var present = Directory.Exists(folder) ? Directory.GetFiles(folder, "*.csv").Select(Path.GetFileName).OfType<string>().ToList() : [];
		return plan.Files.Where(file => !present.Any(file.Produces)).Select(it => it.FileName).ToList();
	}

	// ---------------- execution ----------------

	private IReadOnlyList<ExtractedFile> ExtractFile(ExtractSqlBuilder builder, ExtractFile file, string folder, CancellationToken cancellationToken)
	{
		var valueStarted = DateTime.UtcNow;
		var path = Path.Combine(folder, file.FileName);
		var tables = ExtractSqlBuilder.ReferencedTables(file).ToList();
		long rows = 0;
		IReadOnlyList<ExtractedColumn>? columns = null;
		// Parts this run has opened for writing: the file itself, or a split file with every part this run writes.
		var parts = new Dictionary<string, (CsvExtractWriter Writer, long Rows)>(StringComparer.OrdinalIgnoreCase);
		try
		{
			// Posting setup takes no select: the file is what the category/account check writes, the proposal or its deviations.
			if (file.PostingSetup is { } postingSetup)
			{
				var deviations = string.Equals(postingSetup.Output, "deviations", StringComparison.OrdinalIgnoreCase);
				var report = AnalyzePostingSetupCore(postingSetup, deviations ? null : path, deviations ? path : null, cancellationToken);
				var setupColumns = (deviations ? DeviationColumns : PostingSetupColumns)
					.Select(it => new ExtractedColumn(it, null, null, "nvarchar", null)).ToList();
				return [new ExtractedFile(file.FileName, file.Purpose, file.SaperaAction, tables,
					deviations ? report.DeviatingItems : report.Analysis.ProposedCategories, Seconds(valueStarted), setupColumns, null, null, null, null)];
			}

			var query = builder.Build(file);
			var names = new List<string>();
			// Each part's finishing, and what it changed
			SaperaImportRules.RowFixer? fixer = null;
			bool addLineId = false;
			int splitIndex = -1;

			// Re-extracting replaces: a split file leaves its old parts in the folder, and they go before the new ones are written
			if (file.IsSplit())
			{
				// The old parts are deleted before the query runs: a value that no longer occurs
				// would otherwise leave its old part in the folder, and MissingInFolder and the
				// partial re-run would count it as produced.
				foreach (var stale in Directory.GetFiles(folder, "*.csv").Where(it => file.Produces(Path.GetFileName(it))))
				{
					File.Delete(stale);
				}
			}

			try
			{
				Read(query.Sql, ExtractTimeoutSeconds, reader =>
				{
					// The record gets one more slot than the reader has fields when a line id is
					// needed; the reader loop below fills only the first FieldCount slots, so the
					// id always sits last, matching the "Id" appended to the header names.
					var record = new string[reader.FieldCount + (addLineId ? 1 : 0)];   // the line id a detail import needs, in its last column
					if (addLineId)
					{
						// The line id counts from 1 over the rows written so far, before this row
						// is counted. Example: the third row kept gets "3". Rows the fixer drops
						// don't advance it, so ids stay consecutive across kept rows and across
						// split parts.
						record[^1] = (rows + 1).ToString(CultureInfo.InvariantCulture);
					}
					for (var index = 0; index < reader.FieldCount; index++)
					{
						var name = reader.GetName(index);
						record[index] = SourceValues.Format(reader.IsDBNull(index) ? null : reader.GetValue(index),
							query.Decoders.GetValueOrDefault(name));
						if (query.IdentifierColumns.Contains(name))
						{
							record[index] = SourceValues.SaperaIdentifier(record[index]);
						}
					}
					// fixer is only null before onSchema has run, and Read always calls onSchema
					// before the first row. A false from Fix drops the row but keeps reading.
					if (!fixer!.Fix(record)) return true;
					// Saved under the name it will be imported as: one CSV per value of splitBy.
					var partName = splitIndex < 0 ? file.FileName : file.SplitFileName(record[splitIndex]);
					if (!parts.TryGetValue(partName, out var part))
					{
						// A new part starts at 0 rows; it is only stored in parts on the next
						// line, so an exception from WriteRow leaves it out of the finally that
						// disposes writers.
						part = (new(Path.Combine(folder, partName), names), 0);
					}
					part.Writer.WriteRow(record);
					// The tuple is a copy: the count must be written back into the dictionary or
					// it never grows.
					parts[partName] = (part.Writer, part.Rows + 1);
					rows++;
					return true;
				}, cancellationToken, onSchema: reader =>
				{
					// The header names come from the reader, not from the plan, so an alias in the
					// query decides the CSV column name.
					names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
					addLineId = SaperaImportRules.NeedsLineId(file.SaperaAction, names);
					if (addLineId)
					{
						names.Add("Id");
					}
					fixer = new SaperaImportRules.RowFixer(file.SaperaAction, names);
					if (file.IsSplit())
					{
						// The split column is looked up in the final names, the added "Id"
						// included, with case ignored.
						splitIndex = names.FindIndex(it => string.Equals(it, file.SplitBy, StringComparison.OrdinalIgnoreCase));
						if (splitIndex < 0)
						{
							throw new InvalidOperationException($"splitBy '{file.SplitBy}' is not a column of the output ({string.Join(", ", names)}).");
						}
					}
					else
					{
						// One file per run: it exists even with no rows, so the manifest never promises a file that isn't there.
						parts[file.FileName] = (new(path, names), 0);
					}
					// The plan's own column list wins when given. Otherwise each reader column is
					// described by its SQL type, and the appended "Id" column, which has no reader
					// index, is reported as "int".
					columns = query.Columns ?? names.Select((name, index) => new ExtractedColumn(name, null, null,
						index < reader.FieldCount ? reader.GetDataTypeName(index) : "int",
						query.Decoders.TryGetValue(name, out var optionValues) ? optionValues.Select(option => $"{option.Ordinal}={option.Text}").ToList() : null)).ToList();
				});
			}
			finally
			{
				// Every writer opened is disposed even when the read fails or is cancelled, so no
				// file stays locked and what was written so far is flushed.
				foreach (var (writer, _) in parts.Values)
				{
					writer.Dispose();
				}
			}
			var fixes = fixer?.Done();
			fixes = fixes is { Count: > 0 } ? fixes : null;

			if (!file.IsSplit())
			{
				return [new ExtractedFile(file.FileName, file.Purpose, file.SaperaAction, tables, rows, Seconds(valueStarted), columns ?? [], null, null, fixes, null)];
			}
			var seconds = Seconds(valueStarted);
			// Split parts are reported in name order, each as its own file, all sharing the run's
			// duration and fixes, since they came from one query.
			return parts.OrderBy(it => it.Key, StringComparer.OrdinalIgnoreCase).Select(it => new ExtractedFile(
				it.Key, $"{file.Purpose} [{file.SplitBy} = {SplitValue(file, it.Key)}]",
				file.SaperaAction, tables, it.Value.Rows, seconds, columns ?? [], null, null, fixes, null))
				.ToList();
		}
		catch (Exception exception) when (exception is SqlException or KeyNotFoundException or ArgumentException or IOException or InvalidOperationException)
		{
			// A failing file becomes a manifest entry with its error rather than stopping the run;
			// rows and columns say how far it got before the failure.
			return [new ExtractedFile(file.FileName, file.Purpose, file.SaperaAction, tables, rows, Seconds(valueStarted), columns ?? [], exception.Message, null, null, null)];
		}
	}

	/// <summary>The literal of a split file's value, as written in its name.</summary>
	private static string SplitValue(ExtractFile file, string partName)
	{
		// The part name is the file name with "{value}" replaced, so the text before and after it
		// has the same length in both. Example: "Item_{value}.csv" and "Item_DK.csv": start 5,
		// suffix 4, value "DK". A file name without "{value}" gives start -1 and a wrong cut.
		var start = file.FileName.IndexOf("{value}", StringComparison.Ordinal);
		var suffix = file.FileName.Length - start - "{value}".Length;
		return partName.Substring(start, partName.Length - start - suffix);
	}

	private IReadOnlyList<CheckResult> RunChecks(ExtractPlan plan, CancellationToken cancellationToken)
	{
		var builder = Builder();
		var results = new List<CheckResult>();
		foreach (var check in plan.Checks)
		{
			try
			{
				var refusal = SqlSelectGuard.Check(check.Query);
				if (refusal != null)
				{
					throw new InvalidOperationException(refusal);
				}
				decimal? actual = null;
				Read(builder.Expand(check.Query), CountTimeoutSeconds, reader =>
				{
					actual = reader.IsDBNull(0) ? null : Convert.ToDecimal(reader.GetValue(0), CultureInfo.InvariantCulture);
					return false;
				}, cancellationToken);
				results.Add(CheckEvaluation.Evaluate(check, actual, plan.Brief.CutoffDate));
			}
			catch (Exception exception) when (exception is SqlException or KeyNotFoundException or InvalidOperationException or
				FormatException or InvalidCastException)
			{
				results.Add(CheckEvaluation.Failed(check, check.Name + ": " + exception.Message));
			}
		}
		return results;
	}

	private string ResolveOutputFolder(string? folder, ExtractPlan plan)
	{
		var basedir = PlanPath != null ? Path.GetDirectoryName(PlanPath)! : WorkingFolder();
		if (!string.IsNullOrWhiteSpace(folder))
		{
			return Path.GetFullPath(Path.IsPathRooted(folder) ? folder : Path.Combine(basedir, folder));
		}
		return plan.OutputFolder ?? Path.Combine(basedir, plan.Source.Database + "_udtraek");
	}

	private static double Seconds(DateTime started) => Math.Round((DateTime.UtcNow - started).TotalSeconds, 1);

	// ---------------- the category and account file ----------------

	/// <summary>
	/// Sapera's Sales Posting Setup File, computed from the source's books and compared with Sapera's own.
	/// Writes the proposal to <paramref name="writeFile"/> and the items whose accounts don't follow from their
	/// category to <paramref name="deviationsFile"/>, when given; each file written is reported as saved.
	/// </summary>
	public PostingSetupReport AnalyzePostingSetup(PostingSetupFileOptions options, string? writeFile, string? deviationsFile, CancellationToken cancellationToken)
	{
		var report = AnalyzePostingSetupCore(options, writeFile, deviationsFile, cancellationToken);
		foreach (var saved in new[] { report.WrittenFile, report.DeviationsFile }.OfType<string>())
		{
			FileSaved?.Invoke(saved);
		}
		return report;
	}

	private PostingSetupReport AnalyzePostingSetupCore(PostingSetupFileOptions options, string? writeFile, string? deviationsFile, CancellationToken cancellationToken)
	{
		var builder = Builder();
		var setup = builder.Table("General Posting Setup");
		var stocks = builder.Table("Inventory Posting Setup");

		// With no business group given, the one most customers use is taken, blanks excluded; null
		// when no customer has one.
		var businessGroup = options.BusinessGroup ?? FirstValue(builder.Expand(
			"SELECT TOP 1 [Gen_ Bus_ Posting Group] FROM {{Customer}} c WHERE [Gen_ Bus_ Posting Group] <> '' " +
			"GROUP BY [Gen_ Bus_ Posting Group] ORDER BY COUNT(*) DESC"), cancellationToken);
		// The export group is the first of these codes the source has, in the order EU, UDLAND,
		// EXPORT.
		var exportBusinessGroup = options.ExportBusinessGroup ?? FirstValue(builder.Expand(
			"SELECT TOP 1 [Code] FROM {{Gen_ Business Posting Group}} g WHERE [Code] IN ('EU', 'UDLAND', 'EXPORT') " +
			"ORDER BY CASE [Code] WHEN 'EU' THEN 0 WHEN 'UDLAND' THEN 1 ELSE 2 END"), cancellationToken);
		var location = options.Location ?? FirstValue(builder.Expand(
			"SELECT TOP 1 [Location Code] FROM {{Item Ledger Entry}} e GROUP BY [Location Code] ORDER BY COUNT(*) DESC"), cancellationToken) ?? "";

		// A column the source doesn't have is read as an empty account
		static bool Has(SourceTable table, string column) =>
			table.Columns.Any(it => string.Equals(it.Name, column, StringComparison.OrdinalIgnoreCase));
		static string? Of(string alias, SourceTable table, string column) => Has(table, column) ? alias + "." + ExtractSqlBuilder.Quote(column) : null;
		var roles = new[]
		{
			Of("d", setup, "Sales Account"), Of("x", setup, "Sales Account"), Of("d", setup, "COGS Account"),
			Of("d", setup, "Sales Line Disc_ Account"), Of("s", stocks, "Inventory Account"),
			Of("d", setup, "Sales Account (Trade in)"),
		};
		// Each role the source lacks is read as an empty 20-character text, so the column
		// positions read below never shift.
		var roleColumns = string.Join(", ", roles.Select(it => it ?? "CAST('' AS nvarchar(20))"));
		const string fields = "i.[No_], i.[Description], i.[Inventory Posting Group], i.[Gen_ Prod_ Posting Group], i.[Item Category Code]";
		// With a cutoff, only items posted since then are read.
		var cutoff = options.ActiveSince != null && DateTime.TryParse(options.ActiveSince, CultureInfo.InvariantCulture, DateTimeStyles.None, out var activeSince) ? activeSince : (DateTime?)null;
		var itemFilter = cutoff == null ? ""
			: builder.Expand("WHERE EXISTS (SELECT 1 FROM {{Item Ledger Entry}} e WHERE e.[Item No_] = i.[No_] AND e.[Posting Date] >= @since)");
		// LastUsed is always the twelfth column, index 11, after five item fields and six role
		// columns.
		var sql = "SELECT " + fields + ", " + roleColumns + ",\r\n" +
			"       (SELECT MAX(e.[Posting Date]) FROM {{Item Ledger Entry}} e WHERE e.[Item No_] = i.[No_]) AS LastUsed\r\n" +
			"FROM {{Item}} i\r\n" +
			"LEFT JOIN {{General Posting Setup}} d ON d.[Gen_ Bus_ Posting Group] = @business AND d.[Gen_ Prod_ Posting Group] = i.[Gen_ Prod_ Posting Group]\r\n" +
			"LEFT JOIN {{General Posting Setup}} x ON x.[Gen_ Bus_ Posting Group] = @export AND x.[Gen_ Prod_ Posting Group] = i.[Gen_ Prod_ Posting Group]\r\n" +
			"LEFT JOIN {{Inventory Posting Setup}} s ON s.[Location Code] = @location AND s.[Invt_ Posting Group Code] = i.[Inventory Posting Group]\r\n" +
			itemFilter;

		var items = new List<BcPostingItem>();
		Read(builder.Expand(sql), QueryTimeoutSeconds, reader =>
		{
			string String(int index) => reader.IsDBNull(index) ? "" : Convert.ToString(reader.GetValue(index)) ?? "";
			items.Add(new(String(0), String(1), new(String(2), String(3), String(4), 1,
				new Dictionary<string, string>
				{
					["SalesAccountNumber"] = String(5), ["SalesAccountWithoutVatNumber"] = String(6),
					["CostOfSalesAccountNumber"] = String(7), ["DiscountAccountNumber"] = String(8),
					["AdditionStockAccountNumber"] = String(9), ["SubstractionStockAccountNumber"] = String(9),
					["UsedSalesAccountNumber"] = String(10),
				})) { LastUsed = reader.IsDBNull(11) ? null : reader.GetDateTime(11) });
			return true;
		}, cancellationToken, parameters: new Dictionary<string, object>
		{
			["@business"] = businessGroup ?? "", ["@export"] = exportBusinessGroup ?? "", ["@location"] = location,
			["@since"] = cutoff ?? DateTime.MinValue.AddYears(1800),   // unused when the cutoff isn't set: the query has no such parameter
		});
		// Items with the same groups, category and accounts form one combination, counted in
		// Items.
		var combinations = items.GroupBy(it => (it.Combination.InventoryPostingGroup, it.Combination.GenProdPostingGroup, it.Combination.ItemCategoryCode, it.Combination.AccountSignature()))
			.Select(group => group.First().Combination with { Items = group.Count() }).ToList();

		var descriptions = new Dictionary<string, IReadOnlyDictionary<string, string>>
		{
			["Inventory Posting Group"] = Descriptions(builder, "Inventory Posting Group", cancellationToken),
			["Gen_ Prod_ Posting Group"] = Descriptions(builder, "Gen_ Product Posting Group", cancellationToken),
			["Item Category Code"] = Descriptions(builder, "Item Category", cancellationToken),
		};
		var parentMaps = new Dictionary<string, IReadOnlyDictionary<string, string>>
		{
			["Item Category Code"] = Parents(builder, cancellationToken),
		};
		var analysis = PostingSetupAnalysis.Analyze(combinations, descriptions, options.GroupBy, parentMaps, options.ParentBy);

		// An unparsable date means every deviating item is listed, as with no date.
		var listUsedSince = DateTime.TryParse(options.ListUsedSince, CultureInfo.InvariantCulture, DateTimeStyles.None, out var since) ? since : (DateTime?)null;
		var deviations = PostingSetupAnalysis.Deviations(items, analysis, listUsedSince);

		// The other side of the verification: Sapera's own categories and accounts
		SaperaComparison? comparison = null;
		string? saperaReach = null;
		IReadOnlyList<string> financeNotes = Array.Empty<string>();
		// Without the target system the report still has the proposal and deviations, with a note
		// why nothing was compared.
		if (Sapera == null)
		{
			saperaReach = "Sapera can't be read from here.";
		}
		else if (Sapera.ProductCategories() is { } categories)
		{
			comparison = PostingSetupAnalysis.Compare(analysis.All, categories, Sapera.AccountNumbers());
			financeNotes = FinanceComparison(builder, businessGroup, Sapera.DefaultActorAccounts(), cancellationToken);
		}
		else
		{
			saperaReach = "Sapera's product categories could not be read (logged in, and to the right org unit?).";
		}

		var written = WriteRows(writeFile, PostingSetupColumns, PostingSetupRows(analysis.All));
		var deviationsWritten = WriteRows(deviationsFile, DeviationColumns, DeviationRows(deviations));

		// The rows themselves stay out of the answer: they are in the files.
		return new PostingSetupReport(businessGroup, exportBusinessGroup, location, cutoff?.ToString("yyyy-MM-dd"), items.Count,
			Sapera?.OrganizationalUnit,
			PostingSetupAnalysis.Roles.Select(it => it.Item1 + " ← " + it.Item2).ToList(),
			analysis with { All = [] }, comparison, saperaReach, financeNotes, written)
		{
			DeviatingItems = deviations.Count,
			DeviationExamples = deviations.Take(15).ToList(),
			DeviationsFile = deviationsWritten,
		};
	}

	/// <summary>The receivables and payables accounts most customers and vendors post to, beside Sapera's default accounts.</summary>
	private IReadOnlyList<string> FinanceComparison(ExtractSqlBuilder builder, string? businessGroup,
		(int? DomesticGroup, int? ExportGroup)? sapera, CancellationToken cancellationToken)
	{
		var notes = new List<string>();
		var claims = FirstValue(builder.Expand(
			"SELECT TOP 1 g.[Receivables Account] FROM {{Customer}} c JOIN {{Customer Posting Group}} g ON g.[Code] = c.[Customer Posting Group] GROUP BY g.[Receivables Account] ORDER BY COUNT(*) DESC"), cancellationToken);
		var debts = FirstValue(builder.Expand(
			"SELECT TOP 1 g.[Payables Account] FROM {{Vendor}} v JOIN {{Vendor Posting Group}} g ON g.[Code] = v.[Vendor Posting Group] GROUP BY g.[Payables Account] ORDER BY COUNT(*) DESC"), cancellationToken);
		notes.Add($"Debitorsamlekonto: BC {claims ?? "?"} (flest kunders bogføringsgruppe) / Sapera standard kundekonto {sapera?.DomesticGroup?.ToString() ?? "ikke sat"}");
		notes.Add($"Kreditorsamlekonto: BC {debts ?? "?"} (flest leverandørers bogføringsgruppe) / Sapera standard leverandørkonto {sapera?.ExportGroup?.ToString() ?? "ikke sat"}");
		return notes;
	}

	/// <summary>The categories in the setup file's order — the parents first, then the rest — and the account per role.</summary>
	private static IEnumerable<IReadOnlyList<string>> PostingSetupRows(IEnumerable<ProposedCategory> categories) =>
		categories.OrderBy(it => it.IsParent ? 0 : 1).Select(category => (IReadOnlyList<string>)new List<string>
			{
				SourceValues.SaperaIdentifier(category.Identifier), category.DisplayName,
				category.ParentIdentifier is { } parent ? SourceValues.SaperaIdentifier(parent) : "",
				category.IsParent ? "false" : "true", category.Identifier
			}
			.Concat(PostingSetupAnalysis.Roles.Select(it => category.Accounts.GetValueOrDefault(it.Item1) ?? ""))
			.ToList());

	private IReadOnlyDictionary<string, string> Parents(ExtractSqlBuilder builder, CancellationToken cancellationToken)
	{
		var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		// With no Item Category table, or one without Parent Category, categories have no parents.
		var source = Schema!.Find(Company, "Item Category");
		if (source == null || source.Columns.All(it => it.Name != "Parent Category"))
		{
			return result;
		}
		Read(builder.Expand("SELECT [Code], [Parent Category] FROM {{Item Category}} t WHERE [Parent Category] <> ''"), QueryTimeoutSeconds,
			reader => { result[reader.GetString(0)] = reader.GetString(1); return true; }, cancellationToken);
		return result;
	}

	private IReadOnlyDictionary<string, string> Descriptions(ExtractSqlBuilder builder, string table, CancellationToken cancellationToken)
	{
		var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		var source = Schema!.Find(Company, table);
		// Without a Description column every code is shown without a name.
		if (source == null || source.Columns.All(it => it.Name != "Description"))
		{
			return result;
		}
		Read(builder.Expand("SELECT [Code], [Description] FROM {{" + table + "}} t"), QueryTimeoutSeconds,
			reader => { result[reader.GetString(0)] = reader.GetString(1); return true; }, cancellationToken);
		return result;
	}

	private string? FirstValue(string sql, CancellationToken cancellationToken)
	{
		string? value = null;
		Read(sql, QueryTimeoutSeconds, reader =>
		{
			value = reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0));
			return false;
		}, cancellationToken);
		// A blank first value counts as none, so the callers' fallbacks apply.
		return string.IsNullOrWhiteSpace(value) ? null : value;
	}

	private static IEnumerable<IReadOnlyList<string>> DeviationRows(IEnumerable<DeviatingItem> deviations) =>
		deviations.Select(it => (IReadOnlyList<string>)new[] { it.ItemNo, it.Description, it.Category, it.CategoryName,
			it.GenProdPostingGroup, it.InventoryPostingGroup, SourceValues.Format(it.LastUsed, null), it.Changes });

	private static readonly IReadOnlyList<string> DeviationColumns = new[]
		{ "ItemNo", "Description", "Category", "CategoryName", "GenProdPostingGroup", "InventoryPostingGroup", "LastUsed", "Changes" };

	private string? WriteRows(string? file, IReadOnlyList<string> columns, IEnumerable<IReadOnlyList<string>> rows)
	{
		if (string.IsNullOrWhiteSpace(file))
		{
			return null;
		}
		// Relative names resolve next to the saved plan when there is one, else in the working
		// folder, as the output folder does.
		var path = Path.IsPathRooted(file) ? file : Path.Combine(PlanPath != null ? Path.GetDirectoryName(PlanPath)! : WorkingFolder(), file);
		using var writer = new CsvExtractWriter(path, columns);
		foreach (var row in rows)
		{
			writer.WriteRow(row);
		}
		return path;
	}

	/// <summary>Sales Posting Setup File — the import's column names, in its order: the category, then its
	/// parent, then the account per role.</summary>
	private static readonly IReadOnlyList<string> PostingSetupColumns = new List<string>
		{ "Identifier", "DisplayName", "ParentCategoryIdentifier", "AllowProductsInThisCategory", "BcCode" }
		.Concat(PostingSetupAnalysis.Roles.Select(it => it.Item1)).ToList();

	// ---------------- saving ----------------

	/// <summary>Sets the brief on the session's plan, starting an empty plan when there is none.</summary>
	public ExtractBrief SetBrief(ExtractBrief brief)
	{
		// The plan always takes the connected source, never a source from an earlier plan.
		RequireSchema();                                            // no plan without a connected database
		Plan = new ExtractPlan
		{
			Version = Plan?.Version ?? 1, Source = Source!, Company = Plan?.Company ?? Company,
			Brief = brief, Files = Plan?.Files ?? [], OutputFolder = Plan?.OutputFolder,
			Excluded = Plan?.Excluded ?? [], Wishes = Plan?.Wishes ?? [], Checks = Plan?.Checks ?? [],
			Runbook = Plan?.Runbook ?? [], Conversion = Plan?.Conversion
		};
		return brief;
	}

	public QueryResult PreviewFile(string fileName, int? rows, CancellationToken cancellationToken)
	{
		var plan = Plan ?? throw new InvalidOperationException("No plan yet: propose_extract_plan first.");
		var file = plan.Files.FirstOrDefault(it => string.Equals(it.FileName, fileName, StringComparison.OrdinalIgnoreCase))
				   ?? throw new KeyNotFoundException($"The plan has no file '{fileName}'.");
		var sample = Math.Clamp(rows ?? 20, 1, MaxSampleRows);
		// A posting-setup file is not a query: the preview runs the same analysis the run does.
		if (file.PostingSetup is { } preview)
		{
			var report = AnalyzePostingSetupCore(preview, null, null, cancellationToken);
			return string.Equals(preview.Output, "deviations", StringComparison.OrdinalIgnoreCase)
				? new QueryResult(DeviationColumns, DeviationRows(report.DeviationExamples.Take(sample)).ToList(), report.DeviatingItems > sample, null)
				: new QueryResult(PostingSetupColumns, PostingSetupRows(report.Analysis.Proposal.Take(sample)).ToList(),
					report.Analysis.Proposal.Count > sample, null);
		}
		var built = Builder().Build(file);
		// A preview reads at most sample rows; a CTE query runs unwrapped and is cut off by the
		// row limit instead.
		var sql = IsCte(built.Sql) ? built.Sql : ExtractSqlBuilder.TopSql(built.Sql, sample);
		return ReadRows(sql, sample, built.Decoders, QueryTimeoutSeconds, cancellationToken) with { Sql = null };
	}

	/// <summary>
	/// Written under the caller's name; without one, the name the plan was opened or saved under;
	/// without that, the source database's name.
	/// </summary>
	public SavedPlan SavePlan(string? path)
	{
		var plan = Plan ?? throw new InvalidOperationException("No plan yet: propose_extract_plan first.");
		// Without a path the plan keeps the name it was opened or saved under; a name without
		// .json gets .extract.json.
		var target = ResolvePlanPath(path ?? PlanPath ?? plan.Source.Database + ".extract.json");
		Directory.CreateDirectory(Path.GetDirectoryName(target)!);
		File.WriteAllText(target, plan.ToJson());
		PlanPath = target;
		FileSaved?.Invoke(target);
		// The last check is only trusted when it covered as many files as the plan has now; a
		// count alone can't show other changes.
		var check = LastCheck != null && LastCheck.Files == plan.Files.Count ? LastCheck : null;
		return new SavedPlan(target, plan.Files.Count, plan.Excluded.Count, plan.Wishes.Count, plan.Checks.Count,
			check?.ProblemCount, check?.UnaddressedTables, check?.UncoveredWishes,
			plan.OutputFolder, plan.OutputFolder is { } folderName && Directory.Exists(folderName) ? MissingInFolder(plan, folderName) : null,
			check == null ? "The saved plan has not been checked in this form: run update_extract_plan or propose_extract_plan."
			: plan.Wishes.Count == 0 ? "No wish list is recorded in the plan (wishes is empty)." : null);
	}

	/// <summary>
	/// Without <paramref name="files"/>: what a saved plan decided — the whole plan minus every file's SQL, columns
	/// and types, and the purposes cut short.
	/// With them: those files in full — purpose, query, columns.
	/// </summary>
	public object ReadPlan(string? path, IReadOnlyCollection<string>? files)
	{
		var plan = path == null
			? Plan ?? throw new InvalidOperationException("No plan loaded: give the path of the .extract.json.")
			: ExtractPlan.Parse(File.ReadAllText(ResolvePlanPath(path)));
		if (files is { Count: > 0 })
		{
			return new
			{
				Files = plan.Files.Where(file => files.Any(it => Matches(file, it))).ToList(),
				Unknown = files.Where(it => !plan.Files.Any(file => Matches(file, it))).ToList(),
			};
		}
		return new
		{
			plan.Company,
			plan.Source.Database,
			plan.Brief,
			plan.OutputFolder,
			Files = plan.Files.Select(it => new
			{
				it.FileName,
				SaperaAction = it.SaperaAction ?? "(reference/control, not imported)",
				it.Phase,
				it.LoginUnit,
				Purpose = it.Purpose.Length > 300 ? it.Purpose[..300] + "…" : it.Purpose,
			}).ToList(),
			Excluded = plan.Excluded.Select(it => it.Table).ToList(),
			plan.Wishes,
			Checks = plan.Checks.Select(it => new { it.Name, it.Expected, it.ForCutoff }).ToList(),
			plan.Runbook,
			plan.Conversion,
			Note = "Purposes are shortened; read_extract_plan with files gives a file in full (query, columns, purpose).",
		};
	}

	/// <summary>
	/// Opens a saved plan — and reconnects to its database, as running it needs.
	/// </summary>
	public ConnectResult LoadPlan(string path, CancellationToken cancellationToken)
	{
		var opened = ResolvePlanPath(path);
		var plan = ExtractPlan.Parse(File.ReadAllText(opened));
		// An earlier check says nothing about the plan just opened.
		LastCheck = null;
		var connection = Connect(plan.Source.Server, plan.Source.Database, plan.Source.User, plan.Source.CredentialName,
			plan.Company, cancellationToken, plan.Source.ApplicationDatabase);
		// The plan is set after Connect, since Connect only sets the source, schema and company.
		Plan = plan;
		PlanPath = opened;
		return connection with { PlanFiles = plan.Files.Count };
	}

	// ---------------- plumbing ----------------

	public static string ConnectionString(ExtractSource source)
	{
		var builder = new SqlConnectionStringBuilder
		{
			DataSource = source.Server, InitialCatalog = source.Database, TrustServerCertificate = true,
			ApplicationIntent = ApplicationIntent.ReadOnly, ApplicationName = "SyncTool source extract",
			ConnectTimeout = 15
		};
		if (source.User == null)
		{
			builder.IntegratedSecurity = true;
		}
		else
		{
			builder.UserID = source.User;
			// A SQL login always needs a named credential; integrated security is used only when
			// no user is given.
			builder.Password = source.CredentialName != null ? CredentialManager.GetPassword(source.CredentialName)
				: throw new InvalidOperationException("A SQL login needs credentialName: the SyncTool credential that holds its password.");
		}
		return builder.ConnectionString;
	}

	private ConnectResult Describe()
	{
		var schema = RequireSchema();
		var tables = schema.TablesOf(Company).ToList();
		var categories = tables.Where(it => it.RowCount > 0).GroupBy(it => it.Category).OrderBy(it => it.Key)
			.ToDictionary(it => it.Key.ToString(), it => it.Count());
		var apps = tables.SelectMany(it => it.Parts).Select(it => it.AppId)
			.Where(it => it != null && it is not ("437dbf0e-84ff-417a-965d-ed2bb9650972" or "63ca2fa4-4f03-4f2b-a480-172fef340d3f"))
			.GroupBy(it => it!).OrderByDescending(it => it.Count()).Select(it => $"{it.Key} ({it.Count()} tables)").ToList();
		return new ConnectResult(schema.Database, schema.Companies, Company, tables.Count,
			tables.Count(it => it.RowCount > 0), categories, schema.MetadataTables, apps,
			Plan?.Files.Count);
	}

	private static string? ResolveCompany(SourceSchema schema, string? company)
	{
		// No companies: the database has no company levels and tables are read without one.
		if (schema.Companies.Count == 0)
		{
			return null;
		}
		if (string.IsNullOrWhiteSpace(company))
		{
			// With several companies and none named, none is chosen; Builder then refuses to build
			// queries until one is selected.
			return schema.Companies.Count == 1 ? schema.Companies[0] : null;
		}
		return schema.Companies.FirstOrDefault(it => string.Equals(it, company.Trim(), StringComparison.OrdinalIgnoreCase))
			   ?? throw new KeyNotFoundException($"No company '{company}'. The database has: {string.Join(", ", schema.Companies)}.");
	}

	private ExtractSqlBuilder Builder()
	{
		var schema = RequireSchema();
		// A single-company database works with Company null only when it has no companies at all;
		// otherwise ResolveCompany has already chosen it.
		if (schema.Companies.Count > 1 && Company == null)
		{
			throw new InvalidOperationException("Choose a company first (select_company): " + string.Join(", ", schema.Companies) + ".");
		}
		return new ExtractSqlBuilder(schema, Company, Plan?.Brief);
	}

	private SourceSchema RequireSchema() => Schema ?? throw new InvalidOperationException("Not connected: connect_source first.");

	/// <summary>A file asked for by its exact name, or by the name before an underscore.</summary>
	private static bool Matches(ExtractFile file, string wanted) =>
		string.Equals(file.FileName, wanted, StringComparison.OrdinalIgnoreCase) ||
		file.FileName.StartsWith(wanted + "_", StringComparison.OrdinalIgnoreCase);

	/// <summary>A plan name without a trailing .json is saved as name.extract.json.</summary>
	private string ResolvePlanPath(string path)
	{
		var full = Path.IsPathRooted(path) ? path : Path.Combine(WorkingFolder(), path);
		// Example: "plan" becomes "plan.extract.json" and "plan.json" stays as it is.
		return full.EndsWith(".json", StringComparison.OrdinalIgnoreCase) ? full : full + ".extract.json";
	}

	private QueryResult ReadRows(string sql, int maxRows, IReadOnlyDictionary<string, IReadOnlyList<OptionValue>>? decoders,
		int timeoutSeconds, CancellationToken cancellationToken)
	{
		var columns = new List<string>();
		var rows = new List<IReadOnlyList<string>>();
		var more = false;
		Read(sql, timeoutSeconds, reader =>
		{
			// One row beyond maxRows is read only to learn that more exist; it is not kept.
			if (rows.Count >= maxRows)
			{
				more = true;
				return false;
			}
			rows.Add(Enumerable.Range(0, reader.FieldCount).Select(index =>
			{
				var value = reader.IsDBNull(index) ? null : reader.GetValue(index);
				// columns is filled by onSchema before the first row, so the index lookup finds
				// the decoder by column name.
				return ColumnProfiler.Shorten(SourceValues.Format(value, decoders?.GetValueOrDefault(columns[index])));
			}).ToList());
			return true;
		}, cancellationToken, reader => columns.AddRange(Enumerable.Range(0, reader.FieldCount).Select(reader.GetName)));
		return new QueryResult(columns, rows, more, null);
	}

	private long Scalar(string sql, int timeoutSeconds, CancellationToken cancellationToken)
	{
		long value = 0;
		// Only the first row's first column is read; the query is then cancelled.
		Read(sql, timeoutSeconds, reader => { value = Convert.ToInt64(reader.GetValue(0)); return false; }, cancellationToken);
		return value;
	}

	private void Read(string sql, int timeoutSeconds, Func<SqlDataReader, bool> onRow, CancellationToken cancellationToken,
		Action<SqlDataReader>? onSchema = null, IReadOnlyDictionary<string, object>? parameters = null)
	{
		using var connection = new SqlConnection(_connectionString ?? throw new InvalidOperationException("Not connected: connect_source first."));
		connection.Open();
		// Every query runs in a transaction that is rolled back: nothing the session runs is ever committed.
		using var transaction = connection.BeginTransaction(System.Data.IsolationLevel.ReadUncommitted);
		try
		{
			using var command = new SqlCommand(sql, connection, transaction) { CommandTimeout = timeoutSeconds };
			foreach (var (name, value) in parameters ?? new Dictionary<string, object>())
			{
				command.Parameters.AddWithValue(name, value);
			}
			// Cancelling the token cancels the running command on the server rather than only
			// waiting for it.
			using var registration = cancellationToken.Register(command.Cancel);
			using var reader = command.ExecuteReader();
			onSchema?.Invoke(reader);
			while (reader.Read())
			{
				if (!onRow(reader))
				{
					// Stopping early cancels the command so the rest of the result isn't streamed
					// before the reader is disposed.
					command.Cancel();
					break;
				}
			}
		}
		finally
		{
			// The rollback runs on every path, so any statement a query slipped past the guard is
			// undone.
			transaction.Rollback();
		}
	}

	private static bool IsCte(string sql) => sql.TrimStart().StartsWith("WITH", StringComparison.OrdinalIgnoreCase);
	private static string? Blank(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
}

