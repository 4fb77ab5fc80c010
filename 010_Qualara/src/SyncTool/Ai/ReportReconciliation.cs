using System.Text.Encodings.Web;
using System.Text.Json;
using Qualara.Core.Contract.Api;
using Qualara.Reports.Web.ServiceClients;
using Qualara.SyncTool.Common;
using ExcelDataReader;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Generates the reconciliation reports of a converted period (balance, debtor
/// list, creditor list, stock value and setup) through Misavia's report service,
/// and keeps the control figures that are recorded by hand.
///
/// Generation never stops the conversion: a report that will not run is recorded
/// on its own row.
/// </summary>
public sealed class ReportReconciliation
{
    public const string FolderName = "Afstemning";

    /// <summary>
    /// File name prefix of the setup report.
    /// </summary>
    public const string SetupFilePrefix = "Opsaetning_";

    private const string FiguresFile = "afstemning.json";
    private const string ReplacedFile = "afloeste_kontroltal.json";
    private const int PollTimeoutSeconds = 600;
    private const int MaxRowsPerReport = 800;
    private const string SetupReport = "Common.Setup";
    private static readonly JsonSerializerOptions Json = new()
    {
        WriteIndented = true,
        // Danish letters and € are written as they are.
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };

    private readonly ModelController _modelController;

    private const string OnlySumAccounts = "onlysumaccounts";

    private static readonly (string Prefix, string Title)[] AttachmentTitles =
    {
        ("Saldobalance", "Saldobalance"),
        ("Debitorsaldo", "Debitorsaldo"),
        ("Kreditorsaldo", "Kreditorsaldo"),
        ("Lagervaerdi", "Lagerværdi pr. lagerkonto"),
        ("Opsaetning", "Opsætning")
    };

    static ReportReconciliation()
    {
        // Legacy code pages in the workbooks are only readable once the
        // code-page provider is registered.
        System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
    }

    public ReportReconciliation(ModelController modelController)
    {
        _modelController = modelController;
    }

    public ReconciliationReportsResult Generate(
        string folder,
        DateTime from,
        DateTime cutoff,
        bool includeDraft,
        CancellationToken cancellationToken,
        IReadOnlyCollection<string>? only = null)
    {
        var target = Path.Combine(folder, FolderName);
        Directory.CreateDirectory(target);

        // Each figure is measured on the last day of the period, inclusive: one
        // tick before the next midnight.
        var last = cutoff.Date.AddDays(1).AddTicks(-1);
        // The stamp ends every file name, for example a cutoff of 31 March 2024 with drafts gives
        // "20240331_med_kladde". Attachments relies on the "_med_kladde" part to tell the two
        // kinds of file apart.
        var stamp = $"{cutoff:yyyyMMdd}{(includeDraft ? "_med_kladde" : "")}";
        // Built once and shared: the debtor and creditor requests get it appended in GenerateOne,
        // and the balance request already carries it in its own list. Its value is 1 only when
        // draft postings are asked for.
        var includeNotBooked = IntParam("includenotbooked", includeDraft ? 1 : 0);

        var requests = new List<ReportRequest>
        {
            new("Saldobalance", "Balance", $"Saldobalance_{stamp}", new List<ReportParameterValue>
            {
                DateParam("fromfinancialdate", from.Date),
                DateParam("tofinancialdate", last),
                IntParam("layoutType", 3),
                IntParam("includezero", 0),
                IntParam("groupbyou", 0),
                IntParam("groupbyperiod", 0),
                IntParam("showpreviousyear", 0),
                IntParam("showindex", 0),
                IntParam("showbudget", 0),
                IntParam("filteronmeta", 1),
                IntParam(OnlySumAccounts, 0),
                includeNotBooked
            }, false),
            new("Debitorsaldo", "Debitorsaldo", $"Debitorsaldo_{stamp}", new List<ReportParameterValue>
            {
                DateParam("tofinancialdatecurrentdate", last),
                IntParam("isarrears", 1),
                IntParam("coloredOrder", 0)
            }, true),
            new("Kreditorsaldo", "Kreditorsaldo", $"Kreditorsaldo_{stamp}", new List<ReportParameterValue>
            {
                DateParam("tofinancialdatecurrentdate", last),
                IntParam("grouponou", 0)
            }, true)
        };

        // The stock and setup reports are only asked for without draft postings.
        if (!includeDraft)
        {
            requests.Add(new ReportRequest(
                "Lagerværdi pr. lagerkonto",
                "Stock",
                $"Lagervaerdi_{stamp}",
                new List<ReportParameterValue>
                {
                    DateParam("stckdate", last),
                    IntParam("groupby1", 3),
                    IntParam("stockcount", 1),
                    IntParam("productinstances", 0),
                    IntParam("includereservations", 0),
                    IntParam("orderby", 1),
                    IntParam("showfifostockvalue", 0)
                },
                false));

            // The setup report gets no parameters and is never read as rows; only its files are
            // kept.
            requests.Add(new ReportRequest("Opsætning", SetupReport, $"{SetupFilePrefix}{stamp}",
                new List<ReportParameterValue>(), false));
        }

        var reports = new List<ReconciliationReport>();
        // With only null or empty every request runs; otherwise a request runs when only holds its
        // display name or its system name, ignoring case. A name that matches nothing runs
        // nothing.
        foreach (var request in requests.Where(it => only == null || only.Count == 0
                     || only.Contains(it.Name, StringComparer.OrdinalIgnoreCase)
                     || only.Contains(it.SystemName, StringComparer.OrdinalIgnoreCase)))
        {
            cancellationToken.ThrowIfCancellationRequested();
            reports.Add(GenerateOne(request, target, includeNotBooked, cancellationToken));
        }

        return new ReconciliationReportsResult(target, from.Date, cutoff.Date, includeDraft, reports);
    }

    /// <summary>
    /// Downloads both formats, reads the Excel one, and says why when it will not.
    /// One report failing is recorded on that row; the whole run never stops for it.
    /// </summary>
    private ReconciliationReport GenerateOne(
        ReportRequest request,
        string target,
        ReportParameterValue draft,
        CancellationToken cancellationToken)
    {
        var parameters = request.Parameters;
        // The draft switch is appended last to a fresh copy, so request.Parameters stays without
        // it and the retry in the catch below can fall back to it.
        if (request.DraftParameter) parameters = [.. request.Parameters, draft];

        // Declared outside the try so a failed report still carries the note.
        string? note = null;
        try
        {
            var reportId = ReportId(request.SystemName);
            byte[] excel;
            try
            {
                excel = Download(reportId, parameters, ReportFormat.Xlsx, cancellationToken);
            }
            catch (Exception exception) when (request.DraftParameter && exception is not OperationCanceledException)
            {
                // The report did not take the draft switch: it is run again
                // without it, and the note says so.
                parameters = request.Parameters;
                excel = Download(reportId, parameters, ReportFormat.Xlsx, cancellationToken);
                note = "Rapporten tager ikke 'Medtag kladdeposteringer' her (" + exception.Message + "): kun bogførte poster er med.";
            }

            var excelFile = Path.Combine(target, request.FileName + ".xlsx");
            File.WriteAllBytes(excelFile, excel);

            // The setup report is kept as files only; its rows are not read.
            var setup = request.SystemName == SetupReport;
            var pdfFile = Path.Combine(target, request.FileName + ".pdf");
            File.WriteAllBytes(pdfFile, Download(reportId, ForPdf(parameters), ReportFormat.Pdf, cancellationToken));

            // SheetText is skipped for the setup report, and a null text is what adds the "rows
            // not read" wording to the note.
            var text = setup ? null : SheetText(excel);
            return new ReconciliationReport(
                request.Name, request.SystemName, excelFile, pdfFile, null,
                text == null ? string.Join(" ", new[] { note, "Gemt til konverteringsrapporten; rækkerne er ikke læst." }.OfType<string>()) : note,
                text);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            // The note is passed through here, so a report that fell back to posted entries and
            // then failed still says so.
            return new ReconciliationReport(request.Name, request.SystemName, null, null, exception.Message, note, null);
        }
    }

    /// <summary>
    /// The parameters for the PDF rendering: the only-sum switch is passed as an
    /// explicit 0/1 string; every other parameter is passed unchanged.
    /// </summary>
    private static IReadOnlyList<ReportParameterValue> ForPdf(IReadOnlyList<ReportParameterValue> parameters)
        => [.. parameters.Select(it =>
        {
            // Only an onlysumaccounts parameter that holds an integer is rewritten; one without an
            // IntValue is passed on as it is. The Excel download keeps the integer form.
            if (it.Name == OnlySumAccounts && it.Value.IntValue is { } flag)
                return new ReportParameterValue
                {
                    Name = it.Name,
                    Value = new ParameterValue
                    {
                        ParameterKind = ReportParameterKind.String,
                        StringValue = Optional.ToOptional(flag.Value.ToString(System.Globalization.CultureInfo.InvariantCulture))
                    }
                };
            return it;
        })];

    private int ReportId(string systemName)
        => SaperaReports.FindId(_modelController, systemName)
           ?? throw new InvalidOperationException($"Misavia has no report '{systemName}'.");

    /// <summary>
    /// Runs the report to completion and downloads the rendered bytes.
    /// </summary>
    private byte[] Download(int reportId, IReadOnlyList<ReportParameterValue> parameters, ReportFormat format, CancellationToken cancellationToken)
        => SaperaReports.Download(_modelController, reportId, parameters, format, PollTimeoutSeconds, cancellationToken);

    /// <summary>
    /// The report as a checkable table: one row per line, the non-empty cells
    /// joined with " | " and the rows ending with LF. Nothing here interprets
    /// figures. After <see cref="MaxRowsPerReport"/> rows the text is cut off.
    /// </summary>
    private static string SheetText(byte[] xlsx)
    {
        using var stream = new MemoryStream(xlsx);
        using var reader = ExcelReaderFactory.CreateReader(stream);
        var text = new System.Text.StringBuilder();
        var rows = 0;
        do
        {
            while (reader.Read())
            {
                // Empty cells are dropped; a row without any cell is skipped.
                var cells = Enumerable.Range(0, reader.FieldCount)
                    .Select(index => Convert.ToString(reader.GetValue(index), System.Globalization.CultureInfo.InvariantCulture)?.Trim() ?? "")
                    .Where(it => it.Length > 0)
                    .ToList();
                if (cells.Count == 0) continue;
                // Counting happens after empty rows are dropped, so the limit is on rows that have
                // content, summed over all sheets. The 801st such row ends the text with a marker
                // instead of its content.
                if (++rows > MaxRowsPerReport) return text.Append("… (more than ").Append(MaxRowsPerReport).Append(" rows: read the file)").ToString();
                text.Append(string.Join(" | ", cells)).Append('\n');
            }
        } while (reader.NextResult());

        return text.ToString();
    }

    /// <summary>
    /// The PDF of each reconciliation report: for every report the file without
    /// draft postings is preferred, and among those the newest.
    /// </summary>
    public static IReadOnlyList<ConversionReportAttachment> Attachments(string folder)
    {
        var target = Path.Combine(folder, FolderName);
        if (!Directory.Exists(target)) return Array.Empty<ConversionReportAttachment>();

        var pdfs = Directory.GetFiles(target, "*.pdf").Select(it => new FileInfo(it)).ToList();
        return [.. AttachmentTitles
            .Select(it => pdfs.Where(pdf => pdf.Name.StartsWith(it.Prefix + "_", StringComparison.OrdinalIgnoreCase))
                .OrderBy(pdf => pdf.Name.Contains("_med_kladde", StringComparison.OrdinalIgnoreCase))
                .ThenByDescending(pdf => pdf.LastWriteTime)
                .Select(pdf => new ConversionReportAttachment(
                    pdf.Name.Contains("_med_kladde", StringComparison.OrdinalIgnoreCase) ? it.Title + " (med kladdeposteringer)" : it.Title,
                    pdf.FullName))
                .FirstOrDefault())
            .OfType<ConversionReportAttachment>()];
    }

    /// <summary>
    /// The figures recorded for the reconciliation; empty when none are recorded.
    /// </summary>
    public static IReadOnlyList<ReconciliationFigure> ReadFigures(string folder)
    {
        var file = Path.Combine(folder, FolderName, FiguresFile);
        // A missing file gives an empty list, and so does a file holding JSON null.
        return File.Exists(file) ? JsonSerializer.Deserialize<List<ReconciliationFigure>>(File.ReadAllText(file), Json) ?? [] : [];
    }

    /// <summary>
    /// Writes the record of one figure, replacing a record of the same name. Every
    /// other record is passed through unchanged.
    /// <para>
    /// <paramref name="replaces"/> names records this figure supersedes: they are
    /// dropped from the figures and added to the list of replaced names.
    /// </para>
    /// </summary>
    public static string RecordFigure(
        string folder,
        ReconciliationFigure figure,
        IReadOnlyCollection<string>? replaces = null)
    {
        var target = Path.Combine(folder, FolderName);
        Directory.CreateDirectory(target);
        // Blank names and the figure's own name are left out, so a figure never lists itself as
        // replaced.
        var replaced = (replaces ?? [])
            .Where(it => !string.IsNullOrWhiteSpace(it)
                         && !string.Equals(it, figure.Name, StringComparison.OrdinalIgnoreCase))
            .ToList();
        if (replaced.Count > 0)
        {
            // A name already listed is removed before the new ones are appended, so the file holds
            // each name once, ignoring case.
            var previous = ReadReplaced(folder).Where(it => !replaced.Contains(it, StringComparer.OrdinalIgnoreCase)).ToList();
            File.WriteAllText(Path.Combine(target, ReplacedFile), JsonSerializer.Serialize(previous.Concat(replaced).ToList(), Json));
        }

        // Records are matched by name ignoring case; the new figure always goes last, so a
        // rewritten figure moves to the end of the file.
        var figures = ReadFigures(folder)
            .Where(it => !string.Equals(it.Name, figure.Name, StringComparison.OrdinalIgnoreCase)
                          && !replaced.Contains(it.Name, StringComparer.OrdinalIgnoreCase))
            .Append(figure)
            .ToList();
        var file = Path.Combine(target, FiguresFile);
        File.WriteAllText(file, JsonSerializer.Serialize(figures, Json));
        return file;
    }

    /// <summary>
    /// Names of records that have been superseded.
    /// </summary>
    public static IReadOnlySet<string> ReadReplaced(string folder)
    {
        var file = Path.Combine(folder, FolderName, ReplacedFile);
        var names = File.Exists(file)
            ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(file), Json) ?? []
            : [];
        // The set ignores case, matching how RecordFigure compares names.
        return names.ToHashSet(StringComparer.OrdinalIgnoreCase);
    }

    private static ReportParameterValue IntParam(string name, int value) => new()
    {
        Name = name,
        Value = new ParameterValue
        {
            ParameterKind = ReportParameterKind.Integer,
            IntValue = Optional.ToOptional(value)
        }
    };

    private static ReportParameterValue DateParam(string name, DateTime value) => new()
    {
        Name = name,
        Value = new ParameterValue
        {
            ParameterKind = ReportParameterKind.DateTime,
            DateTimeValue = Optional.ToOptional(new DateTimeOffset(value))
        }
    };

    private sealed record ReportRequest(
        string Name,
        string SystemName,
        string FileName,
        List<ReportParameterValue> Parameters,
        bool DraftParameter);
}
