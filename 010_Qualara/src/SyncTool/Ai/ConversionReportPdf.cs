/*
 * Builds the conversion report as a PDF and the standard-mapping CSV. Write reuses the stock-value
 * diagnosis helpers for fonts, styles, logo header, footer, headings and bullets. It adds the
 * report parts in a fixed order, and the Bullets and Table helpers leave out any part that has no
 * rows. It renders under the Danish culture, appends every page of each attachment PDF and saves.
 * MappingCsv is independent of Write.
 */
using System.Globalization;
using System.Text;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf.IO;
using Qualara.SyncTool.Ai.StockValue;

namespace Qualara.SyncTool.Ai;

/// <summary>
/// Writes the conversion report (<see cref="ConversionReportData"/>) as a PDF, in the layout of the stock-value
/// diagnosis, with the reconciliation sheets' PDFs appended; and the standard chart mapping as CSV for the package.
/// </summary>
public static class ConversionReportPdf
{
    /// <summary>
    /// Numbers and dates use da-DK formatting. For example, N2 turns 1234.5 into "1.234,50", and
    /// month names come out in Danish.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    /// <summary>A mapping as ';'-separated CSV: number and name, then the standard number and name.</summary>
    public static string MappingCsv(IReadOnlyList<StandardMappingRow> rows, string column, string standardColumn)
    {
        // For column "Konto" and standardColumn "Std" the header is "Konto;Navn;Std;Navn (Std)".
        // Lines end in CRLF.
        var csv = new StringBuilder($"{column};Navn;{standardColumn};Navn ({standardColumn})\r\n");
        foreach (var row in rows)
            csv.Append(string.Join(';', new[] { row.Number, row.Name, row.StandardNumber, row.StandardName }.Select(Escape))).Append("\r\n");
        return csv.ToString();
    }

    /// <summary>Writes the report to <paramref name="path"/> (replacing a file there) and returns the path.</summary>
    public static string Write(ConversionReportData data, string path)
    {
        // Fonts are configured and styles built before any paragraph is given a style name.
        StockValueDiagnosisPdf.ConfigureFonts();
        var doc = new Document();
        doc.Info.Title = data.Title;
        StockValueDiagnosisPdf.BuildStyles(doc);
        var section = doc.AddSection();
        section.PageSetup.PageFormat = PageFormat.A4;
        StockValueDiagnosisPdf.AddLogoHeader(section);
        StockValueDiagnosisPdf.AddFooter(section);

        section.AddParagraph(data.Title).Style = "DocTitle";
        // Blank parts are dropped, so no empty separator appears. The cutoff shows only when
        // given, and the timestamp is local time at the moment of writing.
        section.AddParagraph(string.Join("   ·   ", new[] { data.Company, data.Tenant, string.IsNullOrWhiteSpace(data.Cutoff) ? null : "Skæringsdato " + data.Cutoff,
            $"Genereret {DateTime.Now.ToString("d. MMMM yyyy HH:mm", Danish)}" }.Where(it => !string.IsNullOrWhiteSpace(it)))).Style = "Subtitle";
        if (!string.IsNullOrWhiteSpace(data.Source)) section.AddParagraph("Kilde: " + data.Source);

        Bullets(section, "Resumé", data.Summary);
        // Each row array holds six cells in header order. Table writes cell i of a row into column
        // i, so the widths, header and rows must stay the same length.
        Table(section, "Nøgletal", [5, 2.3, 2.3, 2.3, 1.5, 4], ["Tal", "Kunde", "Kilde", "Sapera", "Stemmer", "Note"],
            data.Figures.Select(it => new[] { it.Name, Amount(it.Customer), Amount(it.Source), Amount(it.Sapera), YesNo(it.Matches), it.Note }));
        Table(section, "Importerede filer", [4.5, 3.5, 1.8, 3, 4.6], ["Fil", "Import", "Rækker", "Status", "Kontrol"],
            data.Files.Select(it => new[] { it.File, it.What, it.Rows.ToString("N0", Danish), it.State, it.Verified }));
        // The reference-file count line appears only when the count is positive.
        if (data.ReferenceFiles > 0)
            section.AddParagraph($"{data.ReferenceFiles:N0} filer er kun reference/kontrol og importeres ikke.");
        // The null check is needed before Select. An empty list would already be skipped by Table.
        if (data.FinanceSetup is { Count: > 0 })
            Table(section, "Økonomiopsætning", [4.5, 2, 10.9], ["Område", "Status", "Resultat"],
                data.FinanceSetup.Select(it => new[] { it.Title, it.Status, it.Message }));
        // This one-line mapping summary is written only when a mapping is present.
        if (data.StandardMapping is { } mapping)
            section.AddParagraph($"Standardkontoplan: {mapping.UnmappedAccounts:N0} af {mapping.Accounts.Count:N0} konti og {mapping.UnmappedVatTypes:N0} af {mapping.VatTypes.Count:N0} momstyper er ikke knyttet til en standardkonto/-momstype.");
        if (data.HealthCheck is { } health)
            Bullets(section, "Sapera health check", [$"{health.At:dd-MM-yyyy HH:mm}: {health.FindingCount:N0} fund. {health.Message}"]);
        foreach (var part in data.Sections)
        {
            StockValueDiagnosisPdf.AddHeading(section, part.Heading);
            foreach (var paragraph in StockValueDiagnosisPdf.SplitParagraphs(part.Body)) section.AddParagraph(paragraph);
        }
        Bullets(section, "Beslutninger", data.DecisionLines);
        // Empty parts are skipped. Label "A3", Priority 2 and Text "Check VAT" give "A3 prio 2
        // Check VAT".
        Bullets(section, "Åbne punkter", data.OpenPoints.Select(it => string.Join(" ", new[] { it.Label, it.Priority is null ? null : "prio " + it.Priority, it.Text }.Where(text => !string.IsNullOrEmpty(text)))).ToList());
        // Attachments may be null, and Bullets then writes nothing.
        Bullets(section, "Bilag", data.Attachments?.Select(it => it.Title).ToList());

        var renderer = new PdfDocumentRenderer { Document = doc };
        // Rendering formats with the current thread culture, so it is switched to Danish only for
        // RenderDocument. The finally block restores it even when rendering throws.
        var culture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = Danish;
        try { renderer.RenderDocument(); }
        finally { Thread.CurrentThread.CurrentCulture = culture; }
        // The reconciliation sheets follow the report as its last pages.
        foreach (var attachment in data.Attachments ?? [])
        {
            // Attachment pages are imported in list order after the rendered pages. A missing or
            // unreadable file throws before Save, so no report is written.
            using var sheet = PdfReader.Open(attachment.PdfPath, PdfDocumentOpenMode.Import);
            foreach (var page in sheet.Pages) renderer.PdfDocument.AddPage(page);
        }
        // Any existing file at the path is replaced.
        renderer.Save(path);
        return path;
    }

    private static void Bullets(Section section, string heading, IReadOnlyList<string>? lines)
    {
        // A null or empty list writes nothing, not even the heading.
        if (lines is not { Count: > 0 }) return;
        StockValueDiagnosisPdf.AddHeading(section, heading);
        // Blank lines are skipped, but the heading is still written if every line is blank.
        foreach (var line in lines.Where(it => !string.IsNullOrWhiteSpace(it))) StockValueDiagnosisPdf.AddBullet(section, line.Trim());
    }

    private static void Table(Section section, string heading, double[] widthsCm, string[] header, IEnumerable<string?[]> rows)
    {
        // Rows are enumerated once. With none, neither heading nor table is added.
        var list = rows.ToList();
        if (list.Count == 0) return;
        StockValueDiagnosisPdf.AddHeading(section, heading);
        var table = section.AddTable();
        table.Borders.Width = 0.5;
        table.Borders.Color = Colors.LightGray;
        table.Format.Font.Size = 8;
        foreach (var width in widthsCm) table.AddColumn(Unit.FromCentimeter(width));
        // The header is prepended and recognised by reference. HeadingFormat makes MigraDoc repeat
        // it at the top of each page the table spans.
        foreach (var cells in list.Prepend(header))
        {
            var row = table.AddRow();
            row.HeadingFormat = cells == header;
            row.Format.Font.Bold = cells == header;
            // Null cells print as empty text.
            for (var i = 0; i < cells.Length; i++) row.Cells[i].AddParagraph(cells[i] ?? "");
        }
        // An empty paragraph separates the table from what follows.
        section.AddParagraph();
    }

    /// <summary>
    /// A missing amount prints as an en dash.
    /// </summary>
    private static string Amount(decimal? value) => value is { } amount ? amount.ToString("N2", Danish) : "–";

    private static string YesNo(bool? value) => value switch { true => "Ja", false => "Nej", null => "–" };

    /// <summary>
    /// A field containing ';' or '"' is quoted with inner quotes doubled, so Say "hi"; ok becomes
    /// "Say ""hi""; ok".
    /// </summary>
    private static string Escape(string? value) =>
        (value ?? "") is var text && (text.Contains(';') || text.Contains('"')) ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
}
