/*
 * Reads one small source of each format through DataRetrieverFactory into Row objects and checks
 * the values that come out. The controller's mappings tie the Identifier and Price columns to
 * source columns, an optional callback may change the active step's settings first, and Process
 * runs a callback that fills each row and returns whether to keep it. Most sources include a
 * record without an identifier, which the callback rejects, so AssertRows expects exactly A-1 at
 * 12.5 and B-2 at 3. WriteWorkbook packs a minimal .xlsx by hand for the Excel case.
 */
using System.IO.Compression;
using System.Text;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using SyncTool.Sync.BaseClasses;
using Xunit;

namespace Qualara.SyncTool.Tests;

/// <summary>Each kind of source file, read through DataRetrieverFactory into the import's columns.</summary>
public class DataSourceTests
{
    /// <summary>
    /// Nullable members, so a missing value is left null rather than zero or empty.
    /// </summary>
    public class Row
    {
        public string? Identifier;
        public decimal? Price;
    }

    /// <summary>
    /// Mappings pair an import column with a source column; setUp runs before the retriever is
    /// created, so it sees the changed settings.
    /// </summary>
    private static List<Row> Read(string file, Action<StepSettings>? setUp = null)
    {
        var controller = SyncToolHost.ControllerFor(file, ("Identifier", "Item no"), ("Price", "Price"));
        setUp?.Invoke(controller.Model.Settings.ActiveStepSettings);
        // The retriever is disposed when Read returns.
        using var retriever = DataRetrieverFactory.Create<Row>(controller, null);
        // The callback's result decides whether the row is kept: a record with an empty Item no
        // gives a null Identifier and false, so it is left out of the list.
        var rows = retriever.Process((record, row) =>
        {
            row.Identifier = record.GetStringOrNull("Identifier");
            row.Price = record.GetDecimalOrNull("Price");
            return row.Identifier != null;
        }, out _);
        return rows;
    }

    /// <summary>
    /// A new temporary folder per call keeps the files of different tests apart.
    /// </summary>
    private static string TempFile(string extension) => Path.Combine(Directory.CreateTempSubdirectory("synctool-src").FullName, "items" + extension);

    private static void AssertRows(List<Row> rows)
    {
        Assert.Equal(["A-1", "B-2"], rows.Select(it => it.Identifier));
        // Decimals compare by value, so 3 and 3.00 both pass.
        Assert.Equal([12.5m, 3m], rows.Select(it => it.Price));
    }

    [Fact]
    public void Csv()
    {
        var file = TempFile(".csv");
        // The middle line has an empty Item no and is dropped; the Note column has no mapping.
        File.WriteAllText(file, "Item no;Price;Note\nA-1;12.5;x\n;1;skipped\nB-2;3;y\n");
        AssertRows(Read(file, step => step.Delimiter = ";"));
    }

    [Fact]
    public void CsvDateWithFourDigitYear()
    {
        var file = TempFile(".csv");
        // An eight-digit value with no separators; the check expects a date with a four-digit
        // year.
        File.WriteAllText(file, "Item no;Date\nA-1;31121999\n");
        var controller = SyncToolHost.ControllerFor(file, ("Identifier", "Item no"), ("Date", "Date"));
        controller.Model.Settings.ActiveStepSettings.Delimiter = ";";
        using var retriever = DataRetrieverFactory.Create<Row>(controller, null);
        DateTime? date = null;
        // The callback keeps only the last date it sees; with one data row that is the one
        // asserted.
        retriever.Process((record, row) =>
        {
            date = record.GetDateTimeOrNull("Date");
            return true;
        }, out _);
        Assert.Equal(new DateTime(1999, 12, 31), date);
    }

    [Fact]
    public void Xml()
    {
        var file = TempFile(".xml");
        // The mapping @no reads the attribute and price the child element; the empty item has
        // neither and is dropped.
        File.WriteAllText(file, """<items><item no="A-1"><price>12.5</price></item><item no="B-2"><price>3</price></item><item /></items>""");
        var controller = SyncToolHost.ControllerFor(file, ("Identifier", "@no"), ("Price", "price"));
        using var retriever = DataRetrieverFactory.Create<Row>(controller, null);
        var rows = retriever.Process((record, row) =>
        {
            row.Identifier = record.GetStringOrNull("Identifier");
            row.Price = record.GetDecimalOrNull("Price");
            return row.Identifier != null;
        }, out _);
        AssertRows(rows);
    }

    [Fact]
    public void FixedWidth()
    {
        var file = TempFile(".txt");
        // With Start counted from 1, characters 1 to 6 hold Item no and 7 to 10 Price, so the
        // second line's price field, 3 followed by spaces, must come out as 3.
        File.WriteAllText(file, "A-1   12.5\nB-2   3   \n");
        AssertRows(Read(file, step =>
        {
            step.FileType = FileType.FixedWidth;
            // No header line, so columns are known only by their positions.
            step.FirstRowIsHeader = false;
            step.FixedWidthFields = [new FixedWidthField { Name = "Item no", Start = 1, Length = 6 }, new FixedWidthField { Name = "Price", Start = 7, Length = 4 }];
        }));
    }

    [Fact]
    public void Excel()
    {
        var file = TempFile(".xlsx");
        // Header, a row with an empty identifier, then the two expected rows; values that parse as
        // numbers become number cells.
        WriteWorkbook(file, ["Item no", "Price"], ["A-1", "12.5"], ["", "1"], ["B-2", "3"]);
        AssertRows(Read(file));
    }

    /// <summary>A minimal .xlsx: one sheet of inline strings and numbers.</summary>
    private static void WriteWorkbook(string file, params string[][] rows)
    {
        using var zip = ZipFile.Open(file, ZipArchiveMode.Create);
        void Entry(string name, string xml)
        {
            // UTF-8 without a byte-order mark.
            using var writer = new StreamWriter(zip.CreateEntry(name).Open(), new UTF8Encoding(false));
            writer.Write(xml);
        }
        const string ns = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
        const string rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        // Content types, the package relationship to the workbook, the workbook with one sheet,
        // and that sheet's relationship together make a minimal package.
        Entry("[Content_Types].xml", """<?xml version="1.0" encoding="UTF-8"?><Types xmlns="http://schemas.openxmlformats.org/package/2006/content-types"><Default Extension="rels" ContentType="application/vnd.openxmlformats-package.relationships+xml"/><Default Extension="xml" ContentType="application/xml"/><Override PartName="/xl/workbook.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml"/><Override PartName="/xl/worksheets/sheet1.xml" ContentType="application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml"/></Types>""");
        Entry("_rels/.rels", $"""<?xml version="1.0" encoding="UTF-8"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships"><Relationship Id="rId1" Type="{rel}/officeDocument" Target="xl/workbook.xml"/></Relationships>""");
        // The sheet's r:id rId1 resolves through xl/_rels/workbook.xml.rels to
        // worksheets/sheet1.xml.
        Entry("xl/workbook.xml", $"""<?xml version="1.0" encoding="UTF-8"?><workbook xmlns="{ns}" xmlns:r="{rel}"><sheets><sheet name="Items" sheetId="1" r:id="rId1"/></sheets></workbook>""");
        Entry("xl/_rels/workbook.xml.rels", $"""<?xml version="1.0" encoding="UTF-8"?><Relationships xmlns="http://schemas.openxmlformats.org/package/2006/relationships"><Relationship Id="rId1" Type="{rel}/worksheet" Target="worksheets/sheet1.xml"/></Relationships>""");
        // Rows count from 1 and columns are lettered from A, so the second value of the third row
        // is B3; the letters only reach Z. Values that parse as invariant-culture decimals become
        // number cells, others, the empty string included, inline strings.
        var cells = rows.Select((row, r) => $"<row r=\"{r + 1}\">" + string.Concat(row.Select((value, c) =>
            decimal.TryParse(value, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out _)
                ? $"<c r=\"{(char)('A' + c)}{r + 1}\"><v>{value}</v></c>"
                : $"<c r=\"{(char)('A' + c)}{r + 1}\" t=\"inlineStr\"><is><t>{value}</t></is></c>")) + "</row>");
        Entry("xl/worksheets/sheet1.xml", $"""<?xml version="1.0" encoding="UTF-8"?><worksheet xmlns="{ns}"><sheetData>{string.Concat(cells)}</sheetData></worksheet>""");
    }
}
