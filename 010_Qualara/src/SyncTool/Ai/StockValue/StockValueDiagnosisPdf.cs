/*
 * Builds an A4 PDF report comparing stock value, FIFO value and booked value, with MigraDocCore
 * laying out the document and PdfSharpCore rendering it. Write is the entry point: it registers
 * image support, defines named styles, adds a logo header and a page-number footer, then appends
 * the title, reconciliation table, summary bullets, analysis sections and numbered actions, each
 * only when its input is present. The file is saved next to the source file under a derived name,
 * or in a fallback folder, with a numbered suffix when that name is taken. Exceptions become an
 * error message in the result instead of propagating.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Fonts;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using MdTable = MigraDocCore.DocumentObjectModel.Tables.Table;

namespace Qualara.SyncTool.Ai.StockValue;

/// <summary>
/// Writes a stock-value diagnosis report as a PDF with the Misavia logo and page numbers.
/// </summary>
public static class StockValueDiagnosisPdf
{
    /// <summary>
    /// Used for dates and amounts in the text, and as the thread culture while rendering.
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");
    /// <summary>
    /// Set once ConfigureFonts has run, so later reports skip the setup.
    /// </summary>
    private static bool _fontsConfigured;

    public static StockValueDiagnosisPdfResult Write(StockValueDiagnosisPdfInput input)
    {
        // The output name is derived from this path, so without it nothing is written and a
        // failure result is returned.
        if (input is null || string.IsNullOrWhiteSpace(input.FilePath))
            return new StockValueDiagnosisPdfResult(null, "No source file path given.", false);

        try
        {
            // The image source must be registered before the logo is rendered.
            ConfigureFonts();

            var title = string.IsNullOrWhiteSpace(input.Title)
                ? "Lagerværdi vs. FIFO – diagnose"
                : input.Title.Trim();

            var doc = new Document();
            doc.Info.Title = title;
            // Styles must exist before any paragraph refers to them by name, such as "DocTitle"
            // below.
            BuildStyles(doc);

            var section = doc.AddSection();
            section.PageSetup.PageFormat = PageFormat.A4;
            // Primary header and footer belong to the section, so they repeat on every page.
            AddLogoHeader(section);
            AddFooter(section);

            section.AddParagraph(title).Style = "DocTitle";

            var subtitle = new List<string>();
            if (!string.IsNullOrWhiteSpace(input.CustomerName))
                subtitle.Add(input.CustomerName!.Trim());
            subtitle.Add($"Genereret {DateTime.Now.ToString("d. MMMM yyyy HH:mm", Danish)}");
            section.AddParagraph(string.Join("   ·   ", subtitle)).Style = "Subtitle";

            var r = input.Reconciliation;
            if (r is not null)
                AddReconciliationTable(section, r);

            if (input.SummaryLines is { Count: > 0 })
            {
                AddHeading(section, "Resumé");
                foreach (var line in input.SummaryLines.Where(it => !string.IsNullOrWhiteSpace(it)))
                    AddBullet(section, line.Trim());
            }

            if (input.Sections is { Count: > 0 })
            {
                AddHeading(section, "Analyse og årsager");
                foreach (var s in input.Sections)
                {
                    // Entries that are null, or have neither heading nor body, add nothing.
                    if (s is null || (string.IsNullOrWhiteSpace(s.Heading) && string.IsNullOrWhiteSpace(s.Body)))
                        continue;

                    if (!string.IsNullOrWhiteSpace(s.Heading))
                        section.AddParagraph(s.Heading.Trim()).Style = "SubHeading";

                    foreach (var para in SplitParagraphs(s.Body))
                        section.AddParagraph(para);

                    if (s.PriorAdjustmentsFound)
                        section.AddParagraph("Tidligere justeringer fundet.");
                }
            }

            if (input.Actions is { Count: > 0 })
            {
                AddHeading(section, "Anbefalede handlinger");
                // The counter only advances for non-blank actions, so the numbers run 1, 2, 3
                // without gaps.
                var i = 1;
                foreach (var action in input.Actions.Where(it => !string.IsNullOrWhiteSpace(it)))
                {
                    var item = section.AddParagraph($"{i}. {action.Trim()}");
                    item.Format.LeftIndent = Unit.FromCentimeter(0.4);
                    i++;
                }
            }

            var outputPath = ResolveOutputPath(input.FilePath);
            var renderer = new PdfDocumentRenderer { Document = doc };

            // The culture is switched only for rendering and restored in finally, so the caller's
            // thread culture is unchanged even if rendering throws.
            var previousCulture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = Danish;
            try
            {
                renderer.RenderDocument();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = previousCulture;
            }

            renderer.Save(outputPath);
            return new StockValueDiagnosisPdfResult(outputPath, null, false);
        }
        catch (Exception ex)
        {
            // Failures such as an unwritable folder come back as the message, with no output path.
            return new StockValueDiagnosisPdfResult(null, ex.Message, false);
        }
    }

    internal static void ConfigureFonts()
    {
        if (_fontsConfigured) return;

        // PdfSharpCore's own font resolver finds Arial in the platform's font folders; images are read with ImageSharp.
        ImageSource.ImageSourceImpl ??= new PdfSharpCore.Utils.ImageSharpImageSource<SixLabors.ImageSharp.PixelFormats.Rgba32>();
        _fontsConfigured = true;
    }

    internal static void BuildStyles(Document doc)
    {
        // Every style below is based on "Normal", so each inherits Arial at 10 pt unless it
        // overrides the value.
        var normal = doc.Styles["Normal"];
        normal.Font.Name = "Arial";
        normal.Font.Size = 10;
        normal.ParagraphFormat.SpaceAfter = Unit.FromPoint(4);

        var docTitle = doc.AddStyle("DocTitle", "Normal");
        docTitle.Font.Size = 20;
        docTitle.Font.Bold = true;
        docTitle.ParagraphFormat.SpaceAfter = Unit.FromPoint(2);

        var subtitle = doc.AddStyle("Subtitle", "Normal");
        subtitle.Font.Size = 9;
        subtitle.Font.Color = Colors.Gray;
        subtitle.ParagraphFormat.SpaceAfter = Unit.FromPoint(14);

        var heading = doc.AddStyle("SectionHeading", "Normal");
        heading.Font.Size = 13;
        heading.Font.Bold = true;
        heading.Font.Color = Colors.Navy;
        heading.ParagraphFormat.SpaceBefore = Unit.FromPoint(12);
        heading.ParagraphFormat.SpaceAfter = Unit.FromPoint(4);

        var subHeading = doc.AddStyle("SubHeading", "Normal");
        subHeading.Font.Size = 11;
        subHeading.Font.Bold = true;
        subHeading.ParagraphFormat.SpaceBefore = Unit.FromPoint(8);
        subHeading.ParagraphFormat.SpaceAfter = Unit.FromPoint(2);
    }

    internal static void AddHeading(Section section, string text)
        => section.AddParagraph(text).Style = "SectionHeading";

    internal static void AddBullet(Section section, string text)
    {
        var p = section.AddParagraph("• " + text);
        p.Format.LeftIndent = Unit.FromCentimeter(0.4);
    }

    private static void AddReconciliationTable(Section section, StockValueReconciliation r)
    {
        AddHeading(section, "Afstemning (overordnet)");

        // Two columns: a 10 cm label column and a 5 cm right-aligned amount column.
        var table = section.AddTable();
        table.Borders.Width = 0.5;
        table.Borders.Color = Colors.LightGray;
        table.AddColumn(Unit.FromCentimeter(10));
        table.AddColumn(Unit.FromCentimeter(5)).Format.Alignment = ParagraphAlignment.Right;

        // Totals always get a row; a missing value shows as a dash.
        void TotalRow(string label, decimal? value)
        {
            var row = table.AddRow();
            row.Cells[0].AddParagraph(label).Format.Font.Bold = true;
            row.Cells[1].AddParagraph(value is null ? "–" : value.Value.ToString("N2", Danish) + " kr");
        }

        // Example: a = 120 and b = 100 give diff 20 and pct 20 / 100 × 100 = 20, shown as "20,00
        // kr (20,0 %)" in Danish format.
        void DiffRow(string label, decimal? a, decimal? b)
        {
            if (a is null || b is null) return;
            var diff = a.Value - b.Value;
            // When b is zero the percentage is left out to avoid dividing by zero.
            var pct = b.Value != 0 ? $" ({(diff / b.Value * 100m).ToString("N1", Danish)} %)" : "";
            var row = table.AddRow();
            row.Cells[0].AddParagraph(label);
            row.Cells[1].AddParagraph(diff.ToString("N2", Danish) + " kr" + pct);
        }

        // Rows with no value are skipped; highlighted rows get a yellow background and bold navy
        // text.
        void AttributionRow(string label, decimal? value, bool highlight)
        {
            if (value is null) return;
            var row = table.AddRow();
            var cell0 = row.Cells[0].AddParagraph(label);
            var cell1 = row.Cells[1].AddParagraph(value.Value.ToString("N2", Danish) + " kr");
            if (highlight)
            {
                row.Cells[0].Shading.Color = Colors.LightYellow;
                row.Cells[1].Shading.Color = Colors.LightYellow;
                cell0.Format.Font.Bold = cell1.Format.Font.Bold = true;
                cell0.Format.Font.Color = cell1.Format.Font.Color = Colors.Navy;
            }
        }

        // The two indented attribution rows follow the stock-versus-FIFO difference they break
        // down; the leading spaces in their labels show that they belong to it.
        TotalRow("Lagerværdi (StockValue)", r.StockValue);
        TotalRow("Fifo lagerværdi (FifoStockValue)", r.FifoValue);
        TotalRow("Bogført lagerværdi (finans)", r.BookedValue);
        DiffRow("Diff: Lagerværdi − Fifo lagerværdi", r.StockValue, r.FifoValue);
        AttributionRow("  heraf negativ lager (anbefal optælling)", r.TemporaryNegativeStockValue, false);
        AttributionRow("  ANDET (permanent — kræver handling)", r.PermanentDiff, true);
        DiffRow("Diff: Lagerværdi − Bogført lagerværdi", r.StockValue, r.BookedValue);
        DiffRow("Diff: Fifo lagerværdi − Bogført lagerværdi", r.FifoValue, r.BookedValue);

        // An empty paragraph adds space between the table and the next heading.
        section.AddParagraph();
    }

    internal static void AddLogoHeader(Section section)
    {
        var assembly = typeof(StockValueDiagnosisPdf).Assembly;
        // Manifest resource names carry a namespace prefix, so the logo is matched by name ending;
        // when none is found the report is built without a header image.
        var resourceName = assembly.GetManifestResourceNames()
            .FirstOrDefault(it => it.EndsWith("MisaviaLogo.png", StringComparison.Ordinal));
        if (resourceName is null) return;

        using var logoStream = assembly.GetManifestResourceStream(resourceName);
        if (logoStream is null) return;

        // The bytes are copied because the resource stream is disposed when this method returns,
        // while the image delegate runs later during rendering; MemoryStream.ToArray still works
        // after the stream is disposed.
        using var bytes = new MemoryStream();
        logoStream.CopyTo(bytes);

        var header = section.Headers.Primary.AddParagraph();
        header.Format.Alignment = ParagraphAlignment.Right;
        // The image is handed over from memory, so no temporary file is written.
        var image = header.AddImage(ImageSource.FromBinary(resourceName, () => bytes.ToArray()));
        // Only the height is fixed; the width follows from the locked aspect ratio.
        image.Height = Unit.FromCentimeter(0.9);
        image.LockAspectRatio = true;
    }

    internal static void AddFooter(Section section)
    {
        var footer = section.Footers.Primary.AddParagraph();
        footer.Format.Alignment = ParagraphAlignment.Center;
        footer.Format.Font.Size = 8;
        footer.Format.Font.Color = Colors.Gray;
        // The page and page-count fields are filled in at render time, giving text like "Side 2 af
        // 5".
        footer.AddText("Side ");
        footer.AddPageField();
        footer.AddText(" af ");
        footer.AddNumPagesField();
    }

    internal static IEnumerable<string> SplitParagraphs(string? body)
    {
        // A null or blank body yields no paragraphs.
        if (string.IsNullOrWhiteSpace(body))
            yield break;

        // CRLF is normalised to LF so both line-ending styles split the same way; each non-empty
        // trimmed line becomes its own paragraph, e.g. "a\r\n\r\n b" yields "a" and "b".
        foreach (var para in body.Replace("\r\n", "\n").Split('\n'))
        {
            var trimmed = para.Trim();
            if (trimmed.Length > 0)
                yield return trimmed;
        }
    }

    private static string ResolveOutputPath(string sourcePath)
    {
        // Example: a source file "stock.xlsx" gives "stock_lagervaerdi_diagnose.pdf".
        var fileName = Path.GetFileNameWithoutExtension(sourcePath) + "_lagervaerdi_diagnose.pdf";
        var outputDir = Path.GetDirectoryName(Path.GetFullPath(sourcePath));

        // When the source folder cannot be used, the Downloads folder under the user profile is
        // tried, then the Documents folder.
        if (string.IsNullOrEmpty(outputDir) || !Directory.Exists(outputDir))
        {
            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            var downloads = Path.Combine(userProfile, "Downloads");
            outputDir = Directory.Exists(downloads)
                ? downloads
                : Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
        }

        return MakeUniquePath(Path.Combine(outputDir, fileName));
    }

    internal static string MakeUniquePath(string path)
    {
        // A free path is returned unchanged.
        if (!File.Exists(path))
            return path;

        var directory = Path.GetDirectoryName(path) ?? "";
        var stem = Path.GetFileNameWithoutExtension(path);
        var extension = Path.GetExtension(path);
        // Suffixes start at 2, e.g. "report.pdf" becomes "report_2.pdf", then "report_3.pdf", up
        // to "_999".
        for (var i = 2; i < 1000; i++)
        {
            var candidate = Path.Combine(directory, $"{stem}_{i}{extension}");
            if (!File.Exists(candidate)) return candidate;
        }
        // When every numbered name from 2 to 999 exists, the original path is returned unchanged.
        return path;
    }
}
