using System.Text;
using System.Text.RegularExpressions;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Knowledge of how Sapera's import consumes a customer file, taken from the
/// code (Sapera Import.cs 2.5.9 and the Sapera XML 2.5.10) and from what the
/// import once did to a customer's data. The extract detects the omissions
/// here afterwards; every answer about which file a customer gets comes from
/// here.
/// </summary>
public static class SaperaImportRules
{
    public const string Identifier = "Identifier";

    public const string DisplayName = "DisplayName";

    public const string AddressLine1 = "AddressLine1";

    public const string ZipCode = "ZipCode";

    public const string City = "City";

    public const string CustomerDeliveryAddresses = "Customer delivery addresses";

    public const string CustomerIdentifier = "CustomerIdentifier";

    public const string CustomerContactPersons = "Customer contact persons";

    public const string ContactPersonIdentifier = "ContactPersonIdentifier";

    const int MaxContactPersonsPerCustomer = 50;

    public const string LineId = "Id";

    /// <summary>
    /// The key a barcode is bound by: digits only, no leading zeros. The import sees
    /// "0012340000186" and "12340000186" as two different product barcodes, so two
    /// products with those barcodes are compared as the same value here.
    /// </summary>
    public static string BarcodeKey(string code)
    {
        // Surrounding whitespace goes first, so " 0012340000186 " and "12340000186" give the same
        // key "12340000186".
        string key = code.Trim();
        // Only all-digit codes lose their zeros: "00A12" stays "00A12", and "000" becomes empty,
        // which AddBarcode then ignores.
        if (key.Length > 0 && key.All(char.IsAsciiDigit))
        {
            key = key.TrimStart('0');
        }
        return key;
    }

    /// <summary>Draft entries the import keys on the Id column.</summary>
    static readonly HashSet<string> LineIdActions =
        new(StringComparer.OrdinalIgnoreCase)
        {
            "Stock draft entries",
            "Financial draft entries",
        };

    static readonly HashSet<string> KeyedActions = new(StringComparer.OrdinalIgnoreCase)
    {
        "Products", "Product Instances", "Product categories", "Customers", "Suppliers",
        "Debtor Categories", "Creditor Categories", "Payment Terms", "VAT Types", "WebShop Categories",
    };

    /// <summary>
    /// Rows the import rejects because the identifier belongs to a Sapera row
    /// seeded in every tenant: the product TXT, and the product categories
    /// Qualara_Gift_Card and CannotBeBooked.
    /// </summary>
    static readonly Dictionary<string, string[]> SaperaOwnIdentifiers = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Products"] = ["TXT"],
        ["Product categories"] = ["Qualara_Gift_Card", "CannotBeBooked"],
    };

    static readonly HashSet<string> ActorActions = new(StringComparer.OrdinalIgnoreCase)
    {
        "Customers", "Suppliers", CustomerDeliveryAddresses,
    };

    /// <summary>
    /// True only for a stock or financial draft file that has no Id column; a null action is never
    /// one.
    /// </summary>
    public static bool NeedsLineId(string saperaAction, IReadOnlyList<string> columns) =>
        saperaAction is not null && LineIdActions.Contains(saperaAction) && IndexOf(columns, LineId) < 0;

    public static bool IsKeyed(string saperaAction) =>
        saperaAction is not null && KeyedActions.Contains(saperaAction);

    /// <summary>An address Sapera would accept as an e-mail: one '@', and a domain with a dot followed by at least two characters.</summary>
    static readonly System.Text.RegularExpressions.Regex EmailRule =
        new("^[^@]+@[^@]+\\.[^@]{2,}$", System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>BC writes the postal code into the city: '"2950 Vedbæk"' or '"1565 København V"'.</summary>
    static readonly System.Text.RegularExpressions.Regex PostalCodeInCity =
        new(@"^\s*(\d{4})\b\s*(.*)$", System.Text.RegularExpressions.RegexOptions.Compiled);

    /// <summary>
    /// The file's own barcode columns, most direct first: products sell through BarCode,
    /// the books through the cross-reference.
    /// </summary>
    static readonly string[] BarcodeColumns = ["BarCode", "Cross-Reference No_", "Reference No_"];

    static readonly string[] BarcodeProductColumns = ["ProductIdentifier", "Item No_"];

    /// <summary>
    /// What the import does with what it reads, in Sapera's XML 2.5.10: a product
    /// instance's state must be O (in stock), S (sold–in which case it must have a
    /// 'SoldAt' date) or X. And a product instance's ProductIdentifier binds it to a
    /// product by its identifier; one the file's products don't carry is 'could not
    /// be found'.
    /// </summary>
    public static IReadOnlyList<ImportRuleFinding> Check(string folder, IReadOnlyList<ExtractedFile> files)
    {
        List<ImportRuleFinding> findings = [];
        // Only files with an action, no extract error and a file on disk are read. The dictionary
        // throws if two of them share a file name that differs only in case.
        List<ExtractedFile> delimited = [.. files.Where(it => it.SaperaAction is not null && it.Error is null
            && File.Exists(Path.Combine(folder, it.FileName)))];
        Dictionary<string, CsvTable> tables = delimited.ToDictionary(
            it => it.FileName, it => ReadTable(Path.Combine(folder, it.FileName)),
            StringComparer.OrdinalIgnoreCase);

        // Two products or machines that get the same barcode: Sapera keeps one and
        // rejects the other with 'There is another product bar code' / 'is a
        // ProductIdentifier bar code'. Products, machines and BarCodes rows are all
        // compared, without leading zeros. A product's identifier counts as one of its
        // barcodes, and a machine without a barcode counts by its identifier.
        // Customer files bind no barcode and pass through.
        Dictionary<string, HashSet<string>> barcodes = new(StringComparer.OrdinalIgnoreCase);
        foreach (ExtractedFile file in delimited)
        {
            CsvTable table = tables[file.FileName];
            bool machines = Is(file, "Product Instances");
            if (!machines && !Is(file, "Products") && !Is(file, "BarCodes"))
            {
                continue;
            }
            // The first of BarCode, Cross-Reference No_ and Reference No_ the header has, or -1
            // when it has none of them.
            int barcode = BarcodeColumns.Select(table.Index).FirstOrDefault(it => it >= 0, -1);
            // Products and machines key on Identifier. BarCodes rows key on ProductIdentifier,
            // else Item No_. Either way a missing column falls back to column 0.
            int identifier = machines || Is(file, "Products")
                ? table.Index(SaperaImportRules.Identifier) is var index && index >= 0 ? index : 0
                : BarcodeProductColumns.Select(table.Index).FirstOrDefault(it => it >= 0, 0);
            // A BarCodes file without any barcode column has nothing to compare, while products
            // and machines still count through their identifiers.
            if (barcode < 0 && !machines && !Is(file, "Products"))
            {
                // BarCodes rows carry a barcode and a product and nothing else of use.
                continue;
            }
            foreach (string[] row in table.Rows)
            {
                // The prefix keeps a product and a machine with the same identifier text apart as
                // two owners, so such a pair is reported as shared.
                string owner = (machines ? "machine " : "product ") + (identifier < row.Length ? row[identifier] : "");
                // A machine with an empty barcode falls back to its identifier. A product with an
                // empty barcode passes "", which AddBarcode drops.
                string code = barcode >= 0 && barcode < row.Length && row[barcode].Length > 0
                    ? row[barcode] : machines && identifier < row.Length ? row[identifier] : "";
                AddBarcode(barcodes, code, owner);
                // The product itself sells through its identifier even when the product
                // row carries its own barcode.
                if (Is(file, "Products") && identifier < row.Length)
                {
                    AddBarcode(barcodes, row[identifier], owner);
                }
            }
        }
        // Owners are a set, so a code is shared only between different owners. A product whose
        // barcode equals its own identifier counts once.
        List<KeyValuePair<string, HashSet<string>>> shared = [.. barcodes.Where(it => it.Value.Count > 1)];
        if (shared.Count > 0)
        {
            findings.Add(new(
                "barcode", null, shared.Count,
                "Barcodes that more than one product or machine would get, compared without leading zeros and counting every product's identifier as its barcode — Sapera refuses the second ('There is another product bar code', 'is a ProductIdentifier bar code'). Machines: give them another code (e.g. a prefix). Products: the same code on two items in the old system — leave it out and give the list to the customer.",
                [.. shared.Take(10).Select(it => it.Key + ": " + string.Join(", ", it.Value.Take(3)))]));
        }
        // When there is no Products file the set stays empty and the missing-product check below
        // is skipped, instead of flagging every machine.
        HashSet<string> products = new(delimited.Where(it => Is(it, "Products"))
            .SelectMany(it => ProductIdentifiers(tables[it.FileName])), StringComparer.OrdinalIgnoreCase);
        foreach (ExtractedFile file in delimited.Where(it => Is(it, "Product Instances")))
        {
            CsvTable table = tables[file.FileName];
            int state = table.Index("State");
            int soldAt = table.Index("SoldAt");
            int product = table.Index("ProductIdentifier");

            if (state >= 0)
            {
                // States compare exactly and with case: "o" or "O " is flagged. Rows too short to
                // reach the State column are not judged.
                List<string[]> bad = [.. table.Rows.Where(row => state < row.Length
                    && row[state] is not ("O" or "S" or "X"))];
                if (bad.Count > 0)
                {
                    findings.Add(new("state", file.FileName, bad.Count,
                        "State must be O (in stock), S (sold, with SoldAt) or X (neither).",
                        Samples(table, bad)));
                }
                if (soldAt >= 0)
                {
                    // A row that ends before the SoldAt column counts as having no date.
                    List<string[]> noDate = [.. table.Rows.Where(row => state < row.Length
                        && row[state] == "S" && (soldAt >= row.Length || row[soldAt].Length == 0))];
                    if (noDate.Count > 0)
                    {
                        findings.Add(new("sold-without-date", file.FileName, noDate.Count,
                            "State S without SoldAt: give a sale date (the last sale in the ledger), or X when there is none.",
                            Samples(table, noDate)));
                    }
                }
            }

            // Empty ProductIdentifiers are not reported. The lookup ignores case but not
            // surrounding spaces.
            if (product >= 0 && products.Count > 0)
            {
                List<string[]> missing = [.. table.Rows.Where(row => product < row.Length
                    && row[product].Length > 0 && !products.Contains(row[product]))];
                if (missing.Count > 0)
                {
                    findings.Add(new("missing-product", file.FileName, missing.Count,
                        "ProductIdentifier that no Products file of the extract has.",
                        [.. missing.Select(row => row[product]).Distinct().Take(10)]));
                }
            }
        }

        // Addresses and e-mails Sapera refuses: an address line without a postal
        // code, an e-mail that isn't one, and a postal code or city without an
        // address line.
        foreach (ExtractedFile file in delimited.Where(it => ActorActions.Contains(it.SaperaAction!)))
        {
            CsvTable table = tables[file.FileName];
            int line1 = table.Index(AddressLine1);
            int zip = table.Index(ZipCode);
            int city = table.Index(City);
            // Both columns are needed for any address rule, so a file without one of them gets no
            // address or e-mail checks.
            if (line1 < 0 || zip < 0)
            {
                continue;
            }
            List<string[]> addressless = [.. table.Rows.Where(row => Has(row, line1) && !Has(row, zip))];
            if (addressless.Count > 0)
            {
                findings.Add(new("address-without-postcode", file.FileName, addressless.Count,
                    "An address without postal code: the customer/supplier import gives it 0000 (Sapera refuses an address without one). Look the code up from the city (BC's Post Code table) in the query; give the rest to the customer to fix.",
                    Samples(table, addressless)));
            }
            int email = table.Index("Email");
            List<string[]> badEmails = email < 0 ? [] : [.. table.Rows.Where(row => Has(row, email)
                && !row[email].Split([';', ',', ' '], StringSplitOptions.RemoveEmptyEntries)
                    .Any(it => it.Trim().Length <= SaperaImportRules.MaxContactPersonsPerCustomer && EmailRule.IsMatch(it.Trim())))];
            if (badEmails.Count > 0)
            {
                findings.Add(new("invalid-email", file.FileName, badEmails.Count,
                    "E-mail addresses Sapera refuses (typos like 'gmail-com', 'x,dk', or longer than 50 characters): the import leaves them out so the row still comes in — give the list to the customer.",
                    [.. badEmails.Take(10).Select(row => (table.Index(Identifier) is var k && k >= 0 && k < row.Length ? row[k] : "") + ": " + row[email])]));
            }
            List<string[]> lineless = [.. table.Rows.Where(row => !Has(row, line1) && (Has(row, zip) || Has(row, city)))];
            if (lineless.Count > 0)
            {
                findings.Add(new("address-without-line1", file.FileName, lineless.Count,
                    "Postal code/city without an address line: the import creates no address, so they are lost. Say it; the customer decides.",
                    Samples(table, lineless)));
            }
        }

        // Per-customer caps: Sapera keeps one delivery address per customer, and a
        // customer with very many contact persons is rarely one to import as is.
        foreach (ExtractedFile file in delimited.Where(it => Is(it, CustomerDeliveryAddresses)))
        {
            CsvTable table = tables[file.FileName];
            int customer = table.Index(CustomerIdentifier);
            if (customer < 0)
            {
                continue;
            }
            // Groups by trimmed customer identifier ignoring case, so "c1" and "C1 " are one
            // customer. Any customer with two or more rows is listed.
            List<IGrouping<string, string[]>> moreThanTwo = [.. table.Rows.Where(row => customer < row.Length
                    && row[customer].Trim().Length > 0)
                .GroupBy(row => row[customer].Trim(), StringComparer.OrdinalIgnoreCase)
                .Where(it => it.Count() > 1)];
            if (moreThanTwo.Count > 0)
            {
                // Of a customer's delivery addresses only the first row can become the
                // delivery address — the rest are financial addresses, which the sales
                // order offers in its address picker beside the delivery address.
                findings.Add(new("several-delivery-addresses", file.FileName, moreThanTwo.Count,
                    "Customers with more than one delivery address: Sapera keeps one delivery address per customer, so the import makes the customer's first row the delivery address and the rest financial addresses, which the sales order offers in its address picker (setting \"Gem adresser\"). Put the preferred address first in the query (BC: the customer's own Ship-to Code).",
                    [.. moreThanTwo.Take(10).Select(it => $"{it.Key}: {it.Count()}")]));
            }
        }
        foreach (ExtractedFile file in delimited.Where(it => Is(it, CustomerContactPersons)))
        {
            CsvTable table = tables[file.FileName];
            int customer = table.Index(CustomerIdentifier);
            // Blank customer identifiers are left out before grouping, so they never count toward
            // one customer.
            List<IGrouping<string, string[]>> moreThanFifty = customer < 0 ? [] : [.. table.Rows.Where(row => Has(row, customer))
                .GroupBy(row => row[customer].Trim(), StringComparer.OrdinalIgnoreCase)
                .Where(it => it.Count() > MaxContactPersonsPerCustomer)];
            if (moreThanFifty.Count > 0)
            {
                findings.Add(new("many-contact-persons", file.FileName, moreThanFifty.Count,
                    $"Customers with more than {MaxContactPersonsPerCustomer} contact persons: these are rarely contacts, more likely buyers (BC: the webshop's standard customer, whose contacts are its web orders' buyers). Leave the customer out of the file unless the customer says otherwise.",
                    [.. moreThanFifty.Take(10).Select(it => $"{it.Key}: {it.Count()}")]));
            }
            int email = table.Index("Email");
            List<string[]> badEmails = email < 0 ? [] : [.. table.Rows.Where(row => Has(row, email)
                && !row[email].Split([';', ',', ' '], StringSplitOptions.RemoveEmptyEntries)
                    .Any(it => it.Trim().Length <= SaperaImportRules.MaxContactPersonsPerCustomer && EmailRule.IsMatch(it.Trim())))];
            if (badEmails.Count > 0)
            {
                findings.Add(new("invalid-email", file.FileName, badEmails.Count,
                    "E-mail addresses Sapera refuses (typos like 'gmail-com', 'x,dk', or longer than 50 characters): the import leaves them out so the contact person still comes in — give the list to the customer.",
                    [.. badEmails.Take(10).Select(row => (table.Index(ContactPersonIdentifier) is var k && k >= 0 && k < row.Length ? row[k] : "") + ": " + row[email])]));
            }
        }

        // Identifiers the import rejects by design, and dates at year 1 or 9999.
        foreach (ExtractedFile file in delimited)
        {
            CsvTable table = tables[file.FileName];
            int key = table.Index(Identifier);
            if (key >= 0 && SaperaOwnIdentifiers.TryGetValue(file.SaperaAction!, out string[]? own))
            {
                // Matches ignore case, so "txt" in Products clashes as well. Each matching row is
                // listed, including repeats.
                List<string> clashes = [.. table.Rows.Where(row => key < row.Length && own.Contains(row[key], StringComparer.OrdinalIgnoreCase))
                    .Select(row => row[key])];
                if (clashes.Count > 0)
                {
                    findings.Add(new("sapera-own", file.FileName, clashes.Count,
                        "Identifiers Sapera has in every tenant: importing them overwrites Sapera's own row — leave them out of the file.", clashes));
                }
            }
            // Every field of every file is scanned as text. Take(5) caps both the sample and the
            // count reported at five.
            List<string> extreme = [.. table.Rows.SelectMany(row => row.Where(value =>
                value.StartsWith("0001-", StringComparison.Ordinal) || value.StartsWith("9999-", StringComparison.Ordinal))).Take(5)];
            if (extreme.Count > 0)
            {
                findings.Add(new("date-range", file.FileName, extreme.Count,
                    "Dates at year 1 or 9999: write them empty.", extreme));
            }
        }
        return findings;
    }

    static bool Is(ExtractedFile file, string action) =>
        string.Equals(file.SaperaAction, action, StringComparison.OrdinalIgnoreCase);

    static int IndexOf(IReadOnlyList<string> columns, string name)
    {
        for (int index = 0; index < columns.Count; index++)
        {
            if (string.Equals(columns[index], name, StringComparison.OrdinalIgnoreCase))
            {
                return index;
            }
        }
        return -1;
    }

    static List<string> Samples(CsvTable table, IEnumerable<string[]> rows)
    {
        // Without an Identifier column the sample shows column 0.
        int key = table.Index("Identifier") is var index && index >= 0 ? index : 0;
        return [.. rows.Take(10).Select(row => key < row.Length ? row[key] : "")];
    }

    /// <summary>
    /// A semicolon-delimited file with a title row, as extracts are written.
    /// </summary>
    static CsvTable ReadTable(string path)
    {
        using var reader = new StreamReader(path, System.Text.Encoding.UTF8);
        List<string[]> all = [.. ReadRecords(reader)];
        // The first record is the header. An empty file gives no columns and no rows, and every
        // Index then returns -1.
        return new(all.Count > 0 ? all[0] : [], [.. all.Skip(1)]);
    }

    static IEnumerable<string[]> ReadRecords(TextReader reader)
    {
        // Fields come out after Sapera's own reading of the file: ';'
        // separates, '"' quotes, and a '"' inside a quoted field is itself two
        // '"'.
        List<string> fields = [];
        StringBuilder field = new();
        bool quoted = false;
        int next;
        // A '"' only toggles quoting, so one in the middle of an unquoted field starts quoting
        // there. A '\n' inside quotes stays in the field.
        while ((next = reader.Read()) >= 0)
        {
            char c = (char)next;
            if (quoted)
            {
                if (c != '"')
                {
                    field.Append(c);
                }
                else if (reader.Peek() == '"')
                {
                    // The doubled quote is read here as well, so the loop does not see it as a new
                    // opening quote.
                    field.Append((char)reader.Read());
                }
                else
                {
                    quoted = false;
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ';')
            {
                fields.Add(field.ToString());
                field.Clear();
            }
            else if (c == '\n')
            {
                // Only the last field of a line loses its '\r', which is enough for CRLF line
                // ends.
                fields.Add(field.ToString().TrimEnd('\r'));
                field.Clear();
                yield return [.. fields];
                fields.Clear();
            }
            else
            {
                field.Append(c);
            }
        }
        // A last line without a trailing newline is still returned. A file that ends on '\n'
        // yields no extra empty record.
        if (field.Length > 0 || fields.Count > 0)
        {
            fields.Add(field.ToString());
            yield return [.. fields];
        }
    }

    sealed class CsvTable
    {
        IReadOnlyList<string>? columns;

        public CsvTable(IReadOnlyList<string> header, List<string[]> rows)
        {
            columns = header;
            Rows = rows;
        }

        public List<string[]> Rows
        {
            get;
        }

        /// <summary>
        /// The constructor always sets the columns, so the null-forgiving use holds.
        /// </summary>
        public int Index(string name) => SaperaImportRules.IndexOf(columns!, name);
    }

    /// <summary>
    /// A field of only whitespace counts as empty.
    /// </summary>
    static bool Has(string[] row, int index) => index >= 0 && index < row.Length && row[index].Trim().Length > 0;

    /// <summary>
    /// Repairs a row before it is written, in stream order, never adding a column
    /// or reordering one: a repeated identifier takes a '_2' (or higher) suffix, an
    /// empty DisplayName takes the identifier, a postal code written into the city
    /// moves to an empty ZipCode, and a BarCodes row repeating a barcode its product
    /// already has is left out. Used by the extract and by the modules it writes.
    /// </summary>
    public sealed class RowFixer
    {
        const int MaxExamples = 5;

        readonly HashSet<string> _seen = new(StringComparer.OrdinalIgnoreCase);
        readonly List<string> _renamed = [];
        readonly int _identifier;
        readonly int _displayName;
        readonly int _zipCode;
        readonly int _city;
        readonly int _barcode = -1;
        readonly int _barcodeProduct = -1;
        readonly HashSet<string> _barcodesSeen = new(StringComparer.OrdinalIgnoreCase);
        readonly List<string> _barcodeTwins = [];
        int _zipFromCityCount;
        int _renamedCount;
        int _namedCount;
        int _barcodeTwinCount;

        public RowFixer(string saperaAction, IReadOnlyList<string> columns)
        {
            // Renaming and naming only apply to keyed actions; other files keep their identifiers
            // as they are.
            bool keyed = IsKeyed(saperaAction);
            _identifier = keyed ? SaperaImportRules.IndexOf(columns, Identifier) : -1;
            _displayName = keyed ? SaperaImportRules.IndexOf(columns, DisplayName) : -1;
            // BC writes its rows as '"2950 Vedbæk"' into the city field (ZipCode
            // stays empty), and Sapera has no address without a postal code: move
            // the digits where the address has an empty ZipCode to go.
            bool actor = saperaAction is not null && ActorActions.Contains(saperaAction);
            _zipCode = actor ? SaperaImportRules.IndexOf(columns, ZipCode) : -1;
            _city = actor ? SaperaImportRules.IndexOf(columns, City) : -1;
            // BarCodes rows are checked for a barcode the same product already has.
            if (string.Equals(saperaAction, "BarCodes", StringComparison.OrdinalIgnoreCase))
            {
                // The same column preference as Check, but with no fallback to column 0: without
                // both columns the barcode rule stays off.
                _barcode = BarcodeColumns.Select(it => SaperaImportRules.IndexOf(columns, it)).FirstOrDefault(it => it >= 0, -1);
                _barcodeProduct = BarcodeProductColumns
                    .Select(it => SaperaImportRules.IndexOf(columns, it)).FirstOrDefault(it => it >= 0, -1);
            }
        }

        /// <summary>True when the row should be written; false when a rule cancelled it.</summary>
        public bool Fix(string[] row)
        {
            // A barcode and the same barcode without its leading zeros stand for one
            // code in Sapera ('0012340000186' beside '12340000186'), so the second
            // spelling on the same product is left out.
            if (_barcode >= 0 && _barcodeProduct >= 0 && row[_barcode].Trim().Length > 0
                && !_barcodesSeen.Add(row[_barcodeProduct] + "\u001F" + BarcodeKey(row[_barcode])))
            {
                // The key joins product and barcode key with a unit separator, so the same code on
                // two different products is never cancelled here. Only a repeat on one product is.
                if (_barcodeTwins.Count < MaxExamples)
                {
                    _barcodeTwins.Add(row[_barcodeProduct] + ": " + row[_barcode]);
                }
                _barcodeTwinCount++;
                return false;
            }
            // The row is indexed directly, so it must be at least as wide as the columns given to
            // the constructor. A zip code already present is never overwritten.
            if (_zipCode >= 0 && _city >= 0 && row[_zipCode].Trim().Length == 0)
            {
                // "2950 Vedbæk" gives ZipCode "2950" and City "Vedbæk". "29501 Vedbæk" does not
                // match, because exactly four digits must end at a word boundary. A city of only
                // "2950" leaves City empty.
                Match match = PostalCodeInCity.Match(row[_city]);
                if (match.Success)
                {
                    row[_zipCode] = match.Groups[1].Value;
                    row[_city] = match.Groups[2].Value.Trim();
                    _zipFromCityCount++;
                }
            }
            if (_identifier < 0)
            {
                return true;
            }
            string value = row[_identifier];
            // Empty identifiers are never recorded or renamed, so several empty rows stay empty.
            if (value.Length > 0 && !_seen.Add(value))
            {
                int suffix = 2;
                // Each generated name is added to the seen set too. So A, A, A becomes A, A_2,
                // A_3, and a later real "A_2" becomes "A_2_2". The comparison ignores case.
                while (!_seen.Add($"{value}_{suffix}"))
                {
                    suffix++;
                }
                row[_identifier] = $"{value}_{suffix}";
                if (_renamed.Count < MaxExamples)
                {
                    _renamed.Add(value + " → " + row[_identifier]);
                }
                _renamedCount++;
            }
            // This runs after renaming, so an empty name takes the unique identifier. An empty
            // identifier leaves the name empty.
            if (_displayName >= 0 && string.IsNullOrWhiteSpace(row[_displayName]))
            {
                row[_displayName] = row[_identifier];
                _namedCount++;
            }
            return true;
        }

        /// <summary>What the rules changed, one line per rule, for the module to report.</summary>
        public IReadOnlyList<string> Done()
        {
            List<string> done = [];
            if (_renamedCount > 0)
            {
                // Only the first five changes are listed, while the count covers all of them.
                done.Add($"{_renamedCount} identifier(s) the file already had made unique: {string.Join(", ", _renamed)}");
            }
            if (_namedCount > 0)
            {
                done.Add($"{_namedCount} empty DisplayName(s) set to the identifier");
            }
            if (_zipFromCityCount > 0)
            {
                done.Add($"{_zipFromCityCount} postal code(s) moved out of the city field");
            }
            if (_barcodeTwinCount > 0)
            {
                done.Add($"{_barcodeTwinCount} barcode(s) left out that the product already has with/without a leading zero (Sapera reads them as one): {string.Join(", ", _barcodeTwins)}");
            }
            return done;
        }
    }

    /// <summary>
    /// Adds a barcode to the file's map. Digits-only codes with and without leading zeros are
    /// one code here: '0012340000186' against '12340000186'.
    /// </summary>
    static void AddBarcode(Dictionary<string, HashSet<string>> barcodes, string? code, string owner)
    {
        // Null and codes that reduce to empty, such as "000", add nothing.
        string key = code is null ? "" : BarcodeKey(code);
        if (key.Length == 0)
        {
            return;
        }
        if (!barcodes.TryGetValue(key, out HashSet<string>? owners))
        {
            // Owner names compare ignoring case, like the codes.
            barcodes[key] = owners = new(StringComparer.OrdinalIgnoreCase);
        }
        owners.Add(owner);
    }

    static IEnumerable<string> ProductIdentifiers(CsvTable table)
    {
        // Without an Identifier column the products are taken from column 0, as in Check's barcode
        // pass.
        int key = table.Index(Identifier) is var index && index >= 0 ? index : 0;
        return table.Rows.Where(row => key < row.Length).Select(row => row[key]);
    }
}
