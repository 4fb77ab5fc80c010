using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using CsvHelper;
using CsvHelper.Configuration;
using System.Globalization;
using System.Text;

namespace Qualara.SyncTool.Ai.DemoData;

public sealed record DemoDataConstructionResult(
    bool Ok,
    string WorkingDirectory,
    int SupplierCount,
    int CustomerCount,
    int CategoryCount,
    int ProductCount,
    IReadOnlyList<DemoImportResult> Steps,
    IReadOnlyList<string> Errors,
    DemoDocumentResult? Documents);

/// <summary>
/// Writes a self-consistent set of demo CSV inputs (suppliers, customers, categories and products — see
/// <see cref="DemoActors"/>/<see cref="DemoAssortment"/>) and has the active session's selected organization
/// import them in a fixed order — suppliers, customers, product categories, products (so cross-references
/// resolve) — then, only if all four initial steps succeed, hands off to <see cref="DemoDocumentGenerator"/>
/// to generate demo documents. Writes into the OS temp directory.
/// </summary>
public sealed class DemoDataConstructor
{
    private const string SuppliersAction = "Suppliers";
    private const string CustomersAction = "Customers";
    private const string ProductCategoriesAction = "Product categories";
    private const string ProductsAction = "Products";
    private const string WorkingDirName = "qualara-demo-data";

    // Product stock account, linked to every demo category on both the addition and substraction side.
    private const string StockAccountNumber = "6080";

    private readonly ModelController _modelController;
    private readonly DemoImportRunner _runner;

    public DemoDataConstructor(ModelController modelController)
    {
        // The controller is required because both the runner and the document generator work
        // through its model and active session.
        _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
        _runner = new DemoImportRunner(modelController);
    }

    private Model Model => _modelController.Model;

    /// <summary>
    /// Generates the demo CSVs, runs the four standard import steps (Suppliers → Customers → Product
    /// categories → Products), and — only if all of those succeed — generates the demo documents.
    /// <paramref name="fromDate"/> is forwarded to <see cref="DemoDocumentGenerator.Generate"/> unchanged.
    /// </summary>
    public DemoDataConstructionResult Construct(DateTimeOffset? fromDate = default)
    {
        EnsureOrganizationalUnit();

        var dir = Path.Combine(Path.GetTempPath(), WorkingDirName);
        // The folder is shared across runs, and each CSV is overwritten rather than appended, so
        // repeated runs leave exactly one set of files.
        Directory.CreateDirectory(dir);

        var suppliersPath = WriteSuppliersCsv(dir);
        var customersPath = WriteCustomersCsv(dir);
        var categoriesPath = WriteCategoriesCsv(dir);
        var productsPath = WriteProductsCsv(dir);

        // Both create and update are allowed, so rerunning against an organization that already
        // holds the DEMO_ rows updates them instead of failing on duplicates.
        var createUpdate = new[]
        {
            (BaseImportActionParameterNames.AllowCreate, "true"),
            (BaseImportActionParameterNames.AllowUpdate, "true"),
        };

        // The list order is the import order and must stay suppliers, customers, categories,
        // products: products name a CategoryIdentifier, so categories must exist first. All four
        // imports run even if an earlier one fails.
        var steps = new List<DemoImportResult>
        {
            _runner.RunImport(SuppliersAction, suppliersPath, createUpdate),
            _runner.RunImport(CustomersAction, customersPath, createUpdate),
            _runner.RunImport(ProductCategoriesAction, categoriesPath, createUpdate),
            _runner.RunImport(ProductsAction, productsPath, createUpdate),
        };

        // The document phase only runs when all four setup imports succeeded; its steps flow into the
        // same step list and error roll-up as the import steps.
        DemoDocumentResult? documents = null;
        // Runs only when every setup import succeeded, because generated documents reference the
        // imported suppliers, customers and products; any failed import skips document generation
        // entirely and Documents stays null.
        if (steps.All(s => s.Ok))
        {
            documents = new DemoDocumentGenerator(_modelController).Generate(fromDate);
            steps.AddRange(documents.Steps);
        }

        var errors = steps.SelectMany(s => s.Errors).ToList();

        // Ok is recomputed over the combined list, so a failing document step also makes the whole
        // result fail. The counts come from the static demo lists, not from what was actually
        // imported.
        return new DemoDataConstructionResult(
            Ok: steps.All(s => s.Ok),
            WorkingDirectory: dir,
            SupplierCount: DemoActors.Suppliers.Count,
            CustomerCount: DemoActors.Customers.Count,
            CategoryCount: DemoAssortment.Categories.Count,
            ProductCount: DemoAssortment.Products.Count,
            Steps: steps,
            Errors: errors,
            Documents: documents);
    }

    /// <summary>
    /// Keeps the organizational unit the user configured; otherwise adopts the one of the active session.
    /// If there's no session either, it is left unset.
    /// </summary>
    private void EnsureOrganizationalUnit()
    {
        // Settings are read and written on the UI thread, and this call blocks until that finishes
        // so the imports below see the adopted unit. The return value 0 is only there to satisfy
        // the delegate.
        UiBridge.OnUIAsync(() =>
        {
            var session = _modelController.ActiveSessionInfo;
            if (string.IsNullOrWhiteSpace(Model.Settings.OrganizationalUnit))
            {
                if (!string.IsNullOrWhiteSpace(session?.OrganizationalUnit))
                    Model.Settings.OrganizationalUnit = session!.OrganizationalUnit;
            }
            // Same for the numeric unit id, which defaults to 0.
            if (Model.Settings.OrganizationalUnitId == 0 && session is not null && session.OrganizationalUnitId > 0)
                Model.Settings.OrganizationalUnitId = session.OrganizationalUnitId;
            return 0;
        }).GetAwaiter().GetResult();
    }

    private static string WriteSuppliersCsv(string dir)
    {
        var path = Path.Combine(dir, "demo_suppliers.csv");
        string[] header = ["Identifier", "Organization", "AddressLine1", "ZipCode", "City", "Country", "Email", "Phone", "CompanyTaxNumber"];
        WriteCsv(path, header, DemoActors.Suppliers.Select(s => new[]
        {
            s.Identifier, s.Organization, s.AddressLine1, s.ZipCode, s.City, s.Country, s.Email, s.Phone, s.CompanyTaxNumber
        }));
        return path;
    }

    private static string WriteCustomersCsv(string dir)
    {
        var path = Path.Combine(dir, "demo_customers.csv");
        string[] header = ["Identifier", "Organization", "FirstName", "LastName", "AddressLine1", "ZipCode", "City", "Country", "Email", "CompanyTaxNumber"];
        WriteCsv(path, header, DemoActors.Customers.Select(c => new[]
        {
            c.Identifier, c.Organization ?? "", c.FirstName ?? "", c.LastName ?? "", c.AddressLine1, c.ZipCode,
            c.City, c.Country, c.Email, c.CompanyTaxNumber ?? ""
        }));
        return path;
    }

    private static string WriteCategoriesCsv(string dir)
    {
        var path = Path.Combine(dir, "demo_categories.csv");
        string[] header = ["Identifier", "DisplayName", "AutoBookStock", "AutoUpdateCostPrice", "AdditionStockAccountNumber", "SubstractionStockAccountNumber"];
        WriteCsv(path, header, DemoAssortment.Categories.Select(c => new[]
        {
            c.Identifier, c.DisplayName, "true", "true", StockAccountNumber, StockAccountNumber
        }));
        return path;
    }

    private static string WriteProductsCsv(string dir)
    {
        var path = Path.Combine(dir, "demo_products.csv");
        string[] header = ["Identifier", "DisplayName", "CategoryIdentifier", "CostPrice", "SalesPrice", "ProductKind"];
        WriteCsv(path, header, DemoAssortment.Products.Select(p => new[]
        {
            p.Identifier, p.DisplayName, p.CategoryIdentifier,
            p.CostPrice.ToString(CultureInfo.InvariantCulture), p.SalesPrice.ToString(CultureInfo.InvariantCulture),
            p.ProductKind
        }));
        return path;
    }

    private static void WriteCsv(string path, IReadOnlyList<string> header, IEnumerable<string[]> rows)
    {
        // Import CSVs are semicolon-delimited.
        using var writer = new StreamWriter(path, append: false, encoding: new UTF8Encoding(encoderShouldEmitUTF8Identifier: false));
        // InvariantCulture keeps prices like 2395 free of locale group separators, and the
        // semicolon delimiter means CsvHelper quotes any field that contains a semicolon.
        using var csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";" });
        foreach (var h in header) csv.WriteField(h);
        csv.NextRecord();
        foreach (var row in rows)
        {
            foreach (var v in row) csv.WriteField(v);
            csv.NextRecord();
        }
    }
}
