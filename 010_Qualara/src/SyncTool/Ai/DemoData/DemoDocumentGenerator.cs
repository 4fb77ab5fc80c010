/*
 * Builds a demo history of purchases and sales for a date window and loads it into the system.
 * Generate gives each month a revenue target that follows a seasonal curve and a growth trend. It
 * splits each month into professional and private sales invoices with randomly built lines. At the
 * start of each month it buys enough stock, per supplier, to cover that month's sales plus a
 * buffer. Purchase invoices are written to semicolon CSV files and imported, sales invoices are
 * created directly, purchases are processed, and settling payments come last; random, stock and
 * sequence state stay on the instance between calls.
 */
using System.Buffers.Text;
using System.Globalization;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Ai.DemoData;
using Qualara.SyncTool.Common;
using ModelController = Qualara.SyncTool.Common.ModelController;

namespace Qualara.SyncTool.Ai.DemoData;

/// <summary>
/// Calling Generate twice on one instance continues the same random sequence, running stock and
/// purchase numbering, so a second run does not repeat the first.
/// </summary>
public sealed class DemoDocumentGenerator
{
    /// <summary>
    /// Import action names passed to DemoImportRunner; headers must be imported before items
    /// because item rows refer to a header by supplier and invoice number.
    /// </summary>
    private const string PurchaseHeaderAction = "Purchase Invoice";
    private const string PurchaseItemAction = "Purchase Invoice Item";

    
    private static readonly decimal AnnualRevenue = 30000000m; // exactly 30 mio. DKK ex VAT, all years.
    /// <summary>
    /// Unscaled monthly revenue; Generate multiplies it by the normalized seasonal factor and the
    /// growth trend for each month in the window.
    /// </summary>
    private const decimal BaseMonthlyRevenue = 2500000m;
    private const double TrendPerYear = 0.05;                  // 5 % growth per year.
    private const int TargetInvoicesPer24Months = 5000;        // scaled by (windowMonths / 24).
    /// <summary>
    /// Used both as the default window length and as the divisor that scales
    /// TargetInvoicesPer24Months to the actual number of months.
    /// </summary>
    private const int BootstrapMonths = 24;

    // Month order is January (index 0) … December (index 11).
    private static readonly double[] SeasonalRaw =
        { 0.45, 0.55, 0.90, 1.40, 1.70, 1.50, 0.90, 1.10, 1.05, 1.25, 1.15, 0.70 };

    /// <summary>
    /// Each curve is divided by its own average in CategorySeasonal, so only its shape matters.
    /// Keys must match the weight tables and CategorySuppliers, or lookups throw.
    /// </summary>
    private static readonly Dictionary<string, double[]> CategorySeasonalRaw = new()
    {
        ["DEMO_HAVE"] = new[] { 0.4, 0.55, 1.0, 1.6, 1.8, 1.5, 1.0, 0.9, 0.9, 0.8, 0.65, 0.4 },
        ["DEMO_SKOV"] = new[] { 0.95, 0.85, 0.9, 1.0, 1.0, 0.8, 0.7, 0.9, 1.1, 1.5, 1.6, 1.15 },
        ["DEMO_RESV"] = new[] { 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0 },
        ["DEMO_MOEB"] = new[] { 0.4, 0.5, 0.9, 1.4, 1.8, 1.9, 1.5, 1.2, 0.8, 0.5, 0.3, 0.4 },
        ["DEMO_SIKR"] = new[] { 0.9, 0.9, 1.0, 1.0, 1.0, 0.9, 0.9, 1.0, 1.1, 1.2, 1.2, 0.9 },
        ["DEMO_PLNT"] = new[] { 0.5, 0.7, 1.3, 1.8, 1.9, 1.4, 0.9, 0.8, 1.0, 0.9, 0.5, 0.3 }
    };

    /// <summary>
    /// Applied to each month's revenue target, independently of ProInvoiceCountShare, so
    /// professional invoices end up far larger on average than private ones.
    /// </summary>
    private const decimal ProRevenueShare = 0.75m;
    private const double ProInvoiceCountShare = 0.25;

    /// <summary>
    /// These weights sum to 1.0, but EffectiveCategoryWeights renormalizes after seasonal scaling,
    /// so they need not.
    /// </summary>
    private static readonly Dictionary<string, double> ProCategoryWeight = new()
    {
        ["DEMO_HAVE"] = 0.40, ["DEMO_SKOV"] = 0.38, ["DEMO_RESV"] = 0.10,
        ["DEMO_MOEB"] = 0.05, ["DEMO_SIKR"] = 0.05, ["DEMO_PLNT"] = 0.02
    };

    private static readonly Dictionary<string, double> PrivateCategoryWeight = new()
    {
        ["DEMO_HAVE"] = 0.20, ["DEMO_SKOV"] = 0.14, ["DEMO_RESV"] = 0.14,
        ["DEMO_MOEB"] = 0.24, ["DEMO_SIKR"] = 0.04, ["DEMO_PLNT"] = 0.24
    };

    /// <summary>
    /// Written only to the VatRate column of the item CSV; purchase totals apply a literal 1.25
    /// factor, so changing this constant does not change them.
    /// </summary>
    private const decimal VatRate = 25m;
    /// <summary>
    /// Fixed currency values copied into every purchase header row.
    /// </summary>
    private const string CurrencyCode = "danish_krone";
    private const string CurrencyRate = "100";

    /// <summary>Two-supplier set per category — realistic spread rather than one dedicated supplier.</summary>
    private static readonly Dictionary<string, string[]> CategorySuppliers = new()
    {
        ["DEMO_HAVE"] = new[] { "DEMO-SUP-001", "DEMO-SUP-003" },
        ["DEMO_SKOV"] = new[] { "DEMO-SUP-002", "DEMO-SUP-004" },
        ["DEMO_RESV"] = new[] { "DEMO-SUP-005", "DEMO-SUP-006" },
        ["DEMO_MOEB"] = new[] { "DEMO-SUP-009", "DEMO-SUP-010" },
        ["DEMO_SIKR"] = new[] { "DEMO-SUP-007", "DEMO-SUP-008" },
        ["DEMO_PLNT"] = new[] { "DEMO-SUP-011", "DEMO-SUP-012" }
    };

    /// <summary>
    /// Seeds _rng for each new instance, so the sequence of random draws repeats per instance; the
    /// output still changes with today's date because the window moves.
    /// </summary>
    private const int FixedSeed = 20260726;

    /// <summary>
    /// Subfolder of the system temp path; the CSV files in it are overwritten on each run.
    /// </summary>
    private const string WorkingDirName = "qualara-demo-data";

    private readonly ModelController _modelController;
    private readonly DemoImportRunner _runner;

    /// <summary>
    /// Units on hand per product identifier. It starts at 0, is raised by GeneratePurchases and
    /// lowered after each month's sales.
    /// </summary>
    private readonly Dictionary<string, int> _runningStock;

    private readonly Random _rng = new(FixedSeed);

    private readonly IReadOnlyDictionary<string, DemoProduct> _productsByIdentifier;

    private readonly IReadOnlyDictionary<string, List<DemoProduct>> _productsByCategory;

    private readonly IReadOnlyList<DemoCustomer> _proCustomers;

    private readonly IReadOnlyList<DemoCustomer> _privateCustomers;

    /// <summary>
    /// Next number for DEMO_PI_ purchase invoice numbers; it increments once per supplier invoice.
    /// </summary>
    private int _nextPurchaseSeq = 1;

    public DemoDocumentGenerator(ModelController modelController)
    {
        _modelController = modelController ?? throw new ArgumentNullException(nameof(modelController));
        _runner = new DemoImportRunner(modelController);

        // ToDictionary throws if two products or customers share an identifier, so the assortment
        // must have unique identifiers.
        _productsByIdentifier = DemoAssortment.Products.ToDictionary(p => p.Identifier, p => p);
        _productsByCategory = DemoAssortment.Products
            .GroupBy(p => p.CategoryIdentifier)
            .ToDictionary(g => g.Key, g => g.ToList());

        // A customer with a non-blank Organization is professional and any other is private; the
        // two lists partition the customers.
        _proCustomers = DemoActors.Customers.Where(c => !string.IsNullOrWhiteSpace(c.Organization)).ToList();
        _privateCustomers = DemoActors.Customers.Where(c => string.IsNullOrWhiteSpace(c.Organization)).ToList();

        _runningStock = DemoAssortment.Products.ToDictionary(p => p.Identifier, _ => 0);
    }

    /// <summary>
    /// Returns a failed result with no side effects when the window start is not before today.
    /// Otherwise it generates all data in memory, then runs imports and creations in a fixed order
    /// and gathers each step's outcome.
    /// </summary>
    public DemoDocumentResult Generate(DateTimeOffset? fromDate)
    {
        var warnings = new List<string>();

        DateTimeOffset from;
        DemoWindowSource windowSource;
        var today = DateTimeOffset.Now.Date;

        if (fromDate is { } overrideDate)
        {
            // An explicit override is the only source for the window start.
            from = overrideDate.Date;
            windowSource = DemoWindowSource.Override;
        }
        else
        {
            // No watermark is read: bootstrap the window instead — see the note below.
            from = today.AddMonths(-1 * BootstrapMonths);
            windowSource = DemoWindowSource.Bootstrap;
            warnings.Add(
                "Window start was BOOTSTRAPPED to today − 24 months: no auto-watermark query was " +
                "wired because the invoice page API filters by a single CustomerId, not a set of " +
                "DEMO customer actor ids, so reading the max DEMO invoice date would require paging " +
                "the whole tenant. Pass fromDate to override.");
        }

        // Covers an override date of today or later; nothing is written or imported in that case.
        if (from.Date >= today)
        {
            return new DemoDocumentResult(
                false, from, today, windowSource,
                0, 0, 0, 0, 0, 0, 0,
                Array.Empty<DemoImportResult>(),
                new[] { "Window start is not before today — nothing to generate." },
                warnings);
        }

        warnings.Add(
            "Running stock was bootstrapped to 0 for every DEMO product (freshly seeded in Fase 0). " +
            "Purchases replenish each product to cover the month's projected sales plus a buffer, so " +
            "stock stays ≥ 0.");

        var purchaseHeaders = new List<PurchaseHeaderRow>();
        var purchaseItems = new List<PurchaseItemRow>();
        var purchaseDescriptors = new List<DemoPurchaseInvoiceDescriptor>();
        var salesInvoices = new List<DemoSalesInvoice>();

        // One entry per calendar month from the window start's month to today's month, inclusive.
        // A start on the 15th and today on the 10th two years later gives 25 months.
        var months = EnumerateMonths(from.Date, today).ToList();

        // Monthly revenue target: base month scaled by seasonality and growth trend.
        var monthTargets = months.ToDictionary(
            m => m,
            m => BaseMonthlyRevenue
                * (decimal)Seasonal(m.Month)
                * (decimal)Trend(from.Date, m));

        // Guards the targetRevenue / windowRevenue division in the month loop. Each month keeps a
        // full month's target even when the window covers only part of it.
        var windowRevenue = monthTargets.Values.Sum();
        if (windowRevenue <= 0)
        {
            return new DemoDocumentResult(
                false, from, today, windowSource,
                0, 0, 0, 0, 0, 0, 0,
                Array.Empty<DemoImportResult>(),
                new[] { "Computed revenue for the window was zero." },
                warnings);
        }

        // With 25 months: 5000 × 25 / 24 = 5208.33, rounded to 5208 sales invoices spread over the
        // window.
        var totalSalesInvoices = (int)Math.Round(
            TargetInvoicesPer24Months * (months.Count / (double)BootstrapMonths));

        foreach (var month in months)
        {
            var businessDays = BusinessDaysInMonth(month, from.Date, today);
            // A month whose in-window days are all weekend days gets no sales and no purchases.
            if (businessDays.Count == 0)
            {
                continue;
            }

            var targetRevenue = monthTargets[month];

            // Each month gets invoices in proportion to its share of window revenue, at least one.
            // A month with 4 % of revenue and 5208 in total gets 208 invoices: round(208 × 0.25) =
            // 52 professional and 156 private.
            var monthInvoiceCount = Math.Max(1,
                (int)Math.Round(totalSalesInvoices * (double)(targetRevenue / windowRevenue)));
            var proInvoiceCount = (int)Math.Round(monthInvoiceCount * ProInvoiceCountShare);
            var privateInvoiceCount = Math.Max(0, monthInvoiceCount - proInvoiceCount);

            // Exactly 75/25 by revenue: Pro and Private segments each get a fixed share,
            // regardless of how many invoices each side ends up carrying.
            var proRevenue = targetRevenue * ProRevenueShare;
            var privateRevenue = targetRevenue - proRevenue;
            // With a 4,000,000 target and 52/156 invoices, professional invoices average 3,000,000
            // / 52 ≈ 57,692 and private ones 1,000,000 / 156 ≈ 6,410.
            var proAvgInvoice = proInvoiceCount > 0 ? proRevenue / proInvoiceCount : 0m;
            var privateAvgInvoice = privateInvoiceCount > 0
                ? privateRevenue / privateInvoiceCount
                : 0m;

            var monthDemand = new Dictionary<string, int>();

            // Both segments add sold quantities into the same monthDemand, which GeneratePurchases
            // then uses to size the month's restocking.
            GenerateSegmentInvoices(
                isProfessional: true, proInvoiceCount, proAvgInvoice,
                month.Month, businessDays, monthDemand, salesInvoices);
            GenerateSegmentInvoices(
                isProfessional: false, privateInvoiceCount, privateAvgInvoice,
                month.Month, businessDays, monthDemand, salesInvoices);

            // Purchases are dated on the month's first in-window business day, so they precede or
            // share the date of every sale in that month.
            GeneratePurchases(
                businessDays[0],
                monthDemand,
                purchaseHeaders, purchaseItems, purchaseDescriptors);

            // Deduct the month's sold quantities from running stock.
            foreach (var (productIdentifier, quantity) in monthDemand)
            {
                // After restocking, this leaves each sold product at exactly its buffer, so
                // running stock never goes negative.
                _runningStock[productIdentifier] -= quantity;
            }
        }

        // ---- write CSVs ------------------------------------------------------

        var workingDir = Path.Combine(Path.GetTempPath(), WorkingDirName);
        // The CSV files are written even when there are no purchase rows; they then hold only the
        // header line.
        Directory.CreateDirectory(workingDir);
        var purchaseHeaderCsv = WritePurchaseHeaders(workingDir, purchaseHeaders);
        var purchaseItemCsv = WritePurchaseItems(workingDir, purchaseItems);

        var allowCreate = new[]
        {
            (BaseImportActionParameterNames.AllowCreate, "true"),
            (BaseImportActionParameterNames.AllowUpdate, "true")
        };

        var steps = new List<DemoImportResult>();

        // The purchase imports and the later processing step run only when at least one purchase
        // invoice was generated.
        if (purchaseHeaders.Count > 0)
        {
            steps.Add(_runner.RunImport(PurchaseHeaderAction, purchaseHeaderCsv, allowCreate));
            steps.Add(_runner.RunImport(PurchaseItemAction, purchaseItemCsv, allowCreate));
        }

        // Sales invoices skip the CSV path and are created directly from the in-memory list.
        var invoiceCreator = new DemoSalesInvoiceCreator(_modelController);
        var invoiceCreateResult = invoiceCreator.Create(salesInvoices);

        steps.Add(new DemoImportResult(
            "Invoice (direct create)", string.Empty,
            invoiceCreateResult.InvoiceCount,
            invoiceCreateResult.Errors.Count == 0,
            $"Created {invoiceCreateResult.InvoiceCount} sales invoices ({invoiceCreateResult.LineCount} lines) via CreateInvoiceAndReserve.",
            invoiceCreateResult.Errors,
            Array.Empty<string>()));

        if (purchaseHeaders.Count > 0)
        {
            var purchaseProcessor = new DemoPurchaseInvoiceProcessor(_modelController);
            // Processing is keyed by the same supplier and invoice number pairs that were imported
            // above.
            var purchaseProcessResult = purchaseProcessor.Process(
                purchaseHeaders.Select(h => (h.Supplier, h.InvoiceNumber)).ToList());

            steps.Add(new DemoImportResult(
                "Purchase Invoice (process)", string.Empty,
                purchaseProcessResult.ProcessedCount,
                purchaseProcessResult.Errors.Count == 0,
                $"Processed {purchaseProcessResult.ProcessedCount} purchase invoices to Behandl.",
                purchaseProcessResult.Errors,
                Array.Empty<string>()));
        }

        // Payments use the created sales invoices and the purchase descriptors, so this step must
        // follow both creation steps.
        var paymentCreator = new DemoPaymentCreator(_modelController);
        var paymentResult = paymentCreator.Create(invoiceCreateResult.Invoices, purchaseDescriptors);
        warnings.AddRange(paymentResult.Notes);

        steps.Add(new DemoImportResult(
            "Payments (settlement)", string.Empty,
            paymentResult.CustomerPaymentCount + paymentResult.SupplierPaymentCount,
            paymentResult.Errors.Count == 0,
            $"Created {paymentResult.CustomerPaymentCount} customer + {paymentResult.SupplierPaymentCount} supplier settling payments (unbooked kladde entries); {paymentResult.OpenInvoiceCount} invoices left open (payment date in the future).",
            paymentResult.Errors,
            Array.Empty<string>()));

        var errors = steps.SelectMany(s => s.Errors).ToList();

        // Overall success requires every step to be Ok; errors from all steps are flattened into
        // one list.
        return new DemoDocumentResult(
            steps.All(s => s.Ok),
            from,
            today,
            windowSource,
            purchaseHeaders.Count,
            purchaseItems.Count,
            invoiceCreateResult.InvoiceCount,
            invoiceCreateResult.LineCount,
            paymentResult.CustomerPaymentCount,
            paymentResult.SupplierPaymentCount,
            paymentResult.OpenInvoiceCount,
            steps,
            errors,
            warnings);
    }

    // ---- generation helpers --------------------------------------------------

    private void GenerateSegmentInvoices(
        bool isProfessional,
        int count,
        decimal targetPerInvoice,
        int monthNumber,
        IReadOnlyList<DateTimeOffset> businessDays,
        Dictionary<string, int> monthDemand,
        List<DemoSalesInvoice> salesInvoices)
    {
        // A segment with no invoices, a zero average or no customers of that kind adds nothing for
        // the month.
        if (count <= 0 || targetPerInvoice <= 0)
        {
            return;
        }

        var customers = isProfessional ? _proCustomers : _privateCustomers;
        if (customers.Count == 0)
        {
            return;
        }

        for (var i = 0; i < count; i++)
        {
            // Date and customer are drawn uniformly, and the draw order on _rng is part of what
            // makes a run repeatable.
            var date = businessDays[_rng.Next(businessDays.Count)];
            var customer = customers[_rng.Next(customers.Count)];

            // Target ± 25 % variance around this invoice's share of the month's revenue.
            var invoiceTarget = targetPerInvoice * (decimal)(0.75 + (_rng.NextDouble() * 0.5));

            var lines = BuildInvoiceLines(isProfessional, invoiceTarget, monthNumber);
            var salesLines = new List<DemoSalesLine>(lines.Count);
            foreach (var (product, quantity) in lines)
            {
                salesLines.Add(new DemoSalesLine(product.Identifier, product.DisplayName, quantity, product.SalesPrice));
                monthDemand.TryGetValue(product.Identifier, out var existing);
                monthDemand[product.Identifier] = existing + quantity;
            }

            salesInvoices.Add(new DemoSalesInvoice(customer.Identifier, date, salesLines));
        }
    }

    /// <summary>
    /// Fills an invoice line by line until the line count is reached or at most 50 of the target
    /// remains. A line's quantity is rounded, so the invoice total only approximates the target and
    /// may exceed it.
    /// </summary>
    private List<(DemoProduct Product, int Quantity)> BuildInvoiceLines(
        bool isProfessional,
        decimal target,
        int monthNumber)
    {
        var weights = EffectiveCategoryWeights(isProfessional, monthNumber);
        // Random.Next has an exclusive upper bound: professional invoices get 2 to 6 lines,
        // private ones 1 to 3.
        var lineCount = isProfessional ? _rng.Next(2, 7) : _rng.Next(1, 4);

        var result = new List<(DemoProduct, int)>();
        var remaining = target;

        for (var i = 0; i < lineCount && remaining > 50m; i++)
        {
            var category = WeightedPick(weights);
            var product = PickProduct(category, isProfessional);

            var price = product.SalesPrice;
            // The last line, or one where the remainder is under 1.5 unit prices, takes all that
            // is left. Otherwise it takes 40 to 80 % of it. Example: 1000 left at price 300, draw
            // 0.6 gives 600, so quantity 2 and 400 left. Then 400 < 450 takes all, so round(1.33)
            // = 1 unit and 100 left.
            var lineTarget = i == lineCount - 1 || remaining < price * 1.5m
                ? remaining
                : remaining * (decimal)(0.4 + (_rng.NextDouble() * 0.4));

            // At least one unit, so a price above the line target still yields a line; remaining
            // can go negative, which ends the loop.
            var quantity = Math.Max(1, (int)Math.Round(lineTarget / price));
            result.Add((product, quantity));
            remaining -= quantity * price;
        }

        // A target of 50 or less never enters the loop.
        if (result.Count == 0)
        {
            // Small invoices can clip the loop before a line is seeded — guarantee one line.
            var category = WeightedPick(weights);
            result.Add((PickProduct(category, isProfessional), 1));
        }

        return result;
    }

    /// <summary>Multiplies each base category weight by this month's category seasonality, renormalized.</summary>
    private static Dictionary<string, double> EffectiveCategoryWeights(bool isProfessional, int monthNumber)
    {
        // With the flat DEMO_RESV curve its factor is always 1, so only the other categories shift
        // between months.
        var baseWeights = isProfessional ? ProCategoryWeight : PrivateCategoryWeight;

        var adjusted = baseWeights.ToDictionary(
            kv => kv.Key,
            kv => kv.Value * CategorySeasonal(kv.Key, monthNumber));

        var total = adjusted.Values.Sum();
        // The fallback keeps the unadjusted base weights if every seasonal factor came out zero.
        if (total <= 0)
        {
            return baseWeights.ToDictionary(kv => kv.Key, kv => kv.Value);
        }

        return adjusted.ToDictionary(kv => kv.Key, kv => kv.Value / total);
    }

    /// <summary>Picks a product within a category, biased by chosen weight for segment style.</summary>
    private DemoProduct PickProduct(string category, bool isProfessional)
    {
        // Throws if the chosen category has no products, so every weighted category needs at least
        // one product in the assortment.
        var products = _productsByCategory[category];

        // Pro buyers favour premium/volume by absolute sales price; Private buyers favour
        // cheaper products via inverse price.
        var weights = products.ToDictionary(
            p => p.Identifier,
            p => isProfessional ? p.SalesPrice : 1.0 / Math.Max(1, p.SalesPrice));

        var pickedIdentifier = WeightedPick(
            weights.ToDictionary(kv => kv.Key, kv => (double)kv.Value));

        return _productsByIdentifier[pickedIdentifier];
    }

    private void GeneratePurchases(
        DateTimeOffset date,
        Dictionary<string, int> monthDemand,
        List<PurchaseHeaderRow> purchaseHeaders,
        List<PurchaseItemRow> purchaseItems,
        List<DemoPurchaseInvoiceDescriptor> purchaseDescriptors)
    {
        // Groups the month's restock quantities by supplier, so that one purchase invoice per
        // supplier covers them all.
        var demandBySupplier = new Dictionary<string, List<(DemoProduct Product, int Quantity)>>();

        foreach (var (productIdentifier, demand) in monthDemand)
        {
            var product = _productsByIdentifier[productIdentifier];

            // Target = projected sales for this month + 15 % buffer (plus 2 units).
            var targetStock = (int)Math.Ceiling(demand * 0.15) + 2;
            var needed = demand + targetStock - _runningStock[productIdentifier];

            // Stock already at or above demand plus buffer needs no purchase; products with no
            // sales this month are never bought.
            if (needed <= 0)
            {
                continue;
            }

            _runningStock[productIdentifier] += needed;

            var supplier = SupplierFor(product);
            if (!demandBySupplier.TryGetValue(supplier, out var list))
            {
                list = new List<(DemoProduct, int)>();
                demandBySupplier[supplier] = list;
            }

            list.Add((product, needed));
        }

        // One purchase invoice per supplier, dated the caller-provided date
        // (the first business day of the month).
        var dueDate = date.AddDays(30);

        foreach (var (supplier, items) in demandBySupplier)
        {
            var seq = _nextPurchaseSeq++;
            // Zero-padded to five digits, for example DEMO_PI_00001 for the first invoice.
            var invoiceNumber = $"DEMO_PI_{seq:00000}";

            // CostPrice summed ex VAT; the expected total adds 25 % VAT.
            var costEx = items.Sum(i => i.Quantity * i.Product.CostPrice);
            // Cost total is an integer sum, so × 1.25 has at most two decimals. A cost of 1001
            // gives 1251.25: the header's ExpectedTotal is 1251 and the descriptor keeps 1251.25.
            var expectedTotal = (int)Math.Round(costEx * 1.25m, MidpointRounding.AwayFromZero);

            purchaseHeaders.Add(new PurchaseHeaderRow(supplier, invoiceNumber, date, dueDate, expectedTotal));

            var costExDecimal = decimal.Round(costEx * 1.25m, 2, MidpointRounding.AwayFromZero);
            purchaseDescriptors.Add(new DemoPurchaseInvoiceDescriptor(supplier, invoiceNumber, date, costExDecimal));

            // Item order restarts at 1 for each supplier invoice.
            var order = 1;
            foreach (var (product, quantity) in items)
            {
                purchaseItems.Add(new PurchaseItemRow(
                    supplier, invoiceNumber, order++,
                    product.Identifier, product.DisplayName, quantity, product.CostPrice));
            }
        }
    }

    /// <summary>
    /// Picks one of the category's suppliers by the parity of the digits in the product identifier.
    /// Digits 17 give index 1, the second supplier. No digits, or too many to fit an int, give 0.
    /// </summary>
    private static string SupplierFor(DemoProduct product)
    {
        var slots = CategorySuppliers[product.CategoryIdentifier];
        var digits = new string(product.Identifier.Where(char.IsDigit).ToArray());
        var index = int.TryParse(digits, out var n) ? n : 0;
        return slots[index % slots.Length];
    }

    /// <summary>
    /// Roll lands in [0, total) and the first key whose running sum reaches it wins. Results depend
    /// on the dictionary's enumeration order as well as the seeded generator.
    /// </summary>
    private string WeightedPick(Dictionary<string, double> weights)
    {
        var total = weights.Values.Sum();
        var roll = _rng.NextDouble() * total;
        var cumulative = 0d;

        foreach (var (key, weight) in weights)
        {
            cumulative += weight;
            if (roll <= cumulative)
            {
                return key;
            }
        }

        // Used when floating-point rounding leaves the running sum just below the roll.
        return weights.Keys.Last();
    }

    // ---- seasonality & trend -------------------------------------------------

    private static double Seasonal(int month)
    {
        // Normalize so the mean over a full year is 1.0.
        var avg = SeasonalRaw.Average();
        // Raw values average about 1.0542, so May gives 1.70 / 1.0542 ≈ 1.61 and January 0.45 /
        // 1.0542 ≈ 0.43 of the base revenue.
        return SeasonalRaw[month - 1] / avg;
    }

    private static double CategorySeasonal(string category, int month)
    {
        var raw = CategorySeasonalRaw[category];
        var avg = raw.Average();
        return raw[month - 1] / avg;
    }

    /// <summary>
    /// Compound growth at 5 % per year, measured from the window start. A month starting before a
    /// mid-month window start gets a negative exponent, a factor slightly under 1.
    /// </summary>
    private static double Trend(DateTimeOffset windowStart, DateTimeOffset date)
    {
        var years = (date - windowStart).TotalDays / 365.25;
        return Math.Pow(1.0 + TrendPerYear, years);
    }

    // ---- date helpers --------------------------------------------------------

    private static IEnumerable<DateTimeOffset> EnumerateMonths(DateTime from, DateTime today)
    {
        // Both ends are moved to the first of their month, so a window that starts or ends partway
        // through a month still includes it.
        var cursor = new DateTime(from.Year, from.Month, 1);
        var last = new DateTime(today.Year, today.Month, 1);

        while (cursor <= last)
        {
            yield return new DateTimeOffset(cursor, TimeSpan.Zero);
            cursor = cursor.AddMonths(1);
        }
    }

    /// <summary>Business days (Mon–Fri) of a month, clamped to the [from, today] window.</summary>
    private static List<DateTimeOffset> BusinessDaysInMonth(
        DateTimeOffset monthStart,
        DateTime windowStart,
        DateTime today)
    {
        var days = new List<DateTimeOffset>();
        var cursor = monthStart.Date;
        var monthEnd = cursor.AddMonths(1);

        while (cursor < monthEnd)
        {
            if (cursor >= windowStart
                && cursor <= today
                && cursor.DayOfWeek != DayOfWeek.Saturday
                && cursor.DayOfWeek != DayOfWeek.Sunday)
            {
                days.Add(new DateTimeOffset(cursor, TimeSpan.Zero));
            }

            cursor = cursor.AddDays(1);
        }

        return days;
    }

    // ---- CSV writing ----------------------------------------------------------

    private static string WritePurchaseHeaders(string dir, IReadOnlyList<PurchaseHeaderRow> rows)
    {
        var path = Path.Combine(dir, "demo_purchase_invoices.csv");
        var header = new[]
        {
            "SupplierIdentifier", "SupplierInvoiceNumber", "InvoiceDate", "DueDate",
            "CurrencyCode", "CurrencyRate", "InternalNote", "ExpectedTotal"
        };

        var csvRows = rows.Select(r => new[]
        {
            r.Supplier, r.InvoiceNumber, Date(r.InvoiceDate), Date(r.DueDate),
            CurrencyCode, CurrencyRate, "Demodata", Int(r.ExpectedTotal)
        });

        WriteCsv(path, header, csvRows);
        return path;
    }

    private static string WritePurchaseItems(string dir, IReadOnlyList<PurchaseItemRow> rows)
    {
        var path = Path.Combine(dir, "demo_purchase_invoice_items.csv");
        var header = new[]
        {
            "SupplierIdentifier", "SupplierInvoiceNumber", "ItemOrder", "ProductIdentifier",
            "DisplayName", "Quantity", "Price", "VatRate", "ProductKind"
        };

        var csvRows = rows.Select(r => new[]
        {
            r.Supplier, r.InvoiceNumber, Int(r.Order), r.ProductIdentifier,
            r.DisplayName, Int(r.Quantity), Int(r.Price), Num(VatRate), "Stock"
        });

        WriteCsv(path, header, csvRows);
        return path;
    }

    private static string Date(DateTimeOffset value) => value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    private static string Int(int value) => value.ToString(CultureInfo.InvariantCulture);

    private static string Num(decimal value) => value.ToString(CultureInfo.InvariantCulture);

    private static void WriteCsv(string path, IReadOnlyList<string> header, IEnumerable<string[]> rows)
    {
        // Opens the file with append set to false, so the file is overwritten. It writes UTF-8
        // without a byte-order mark, and the invariant culture keeps numbers and dates the same on
        // every machine.
        using var writer = new StreamWriter(path, false, new UTF8Encoding(false));
        // Semicolon-separated; CsvHelper adds quoting when a field contains the delimiter or
        // quotes.
        using var csv = new CsvWriter(writer, new CsvConfiguration(CultureInfo.InvariantCulture) { Delimiter = ";" });

        foreach (var column in header)
        {
            csv.WriteField(column);
        }

        // Each header and data row is ended by NextRecord, so every row has the same column order
        // as the header arrays above.
        csv.NextRecord();

        foreach (var row in rows)
        {
            foreach (var field in row)
            {
                csv.WriteField(field);
            }

            csv.NextRecord();
        }
    }

    /// <summary>
    /// One row per supplier purchase invoice; ExpectedTotal is the VAT-inclusive cost rounded to a
    /// whole amount.
    /// </summary>
    private sealed record PurchaseHeaderRow(
        string Supplier,
        string InvoiceNumber,
        DateTimeOffset InvoiceDate,
        DateTimeOffset DueDate,
        int ExpectedTotal);

    /// <summary>
    /// One row per purchased product; Price is the product's unit cost price, not its sales price.
    /// </summary>
    private sealed record PurchaseItemRow(
        string Supplier,
        string InvoiceNumber,
        int Order,
        string ProductIdentifier,
        string DisplayName,
        int Quantity,
        int Price);
}
