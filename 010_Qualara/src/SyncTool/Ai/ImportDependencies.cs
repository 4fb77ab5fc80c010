namespace Qualara.SyncTool.Ai;

/// <summary>
/// Knows, for each import action, which actions must be imported before it and which of its columns
/// reference the data of another action. From this it plans the execution order of the requested
/// actions and the cross-references to validate.
/// </summary>
public static class ImportDependencies
{
    public const string ProductCategories = "Product categories";
    public const string Suppliers = "Suppliers";
    public const string Products = "Products";
    public const string ChartOfAccounts = "Chart of accounts";
    public const string VatTypes = "VAT Types";
    public const string DebtorCategories = "Debtor Categories";
    public const string CreditorCategories = "Creditor Categories";
    public const string PaymentTerms = "Payment Terms";
    public const string Customers = "Customers";
    public const string CustomerDeliveryAddresses = "Customer delivery addresses";
    public const string CustomerContactPersons = "Customer contact persons";
    public const string Invoice = "Invoice";
    public const string InvoiceItem = "Invoice Item";
    public const string SalesOrder = "Sales Order";
    public const string SalesOrderItem = "Sales Order Item";
    public const string ExchangeRates = "Exchange Rates";
    public const string PurchaseOrder = "Purchase Order";
    public const string PurchaseOrderItem = "Purchase Order Item";
    public const string StockDraftEntries = "Stock draft entries";
    public const string NonStockEntries = "Non stock entries";
    public const string ProductInstances = "Product Instances";

    private static readonly string[] CategoryAccountColumns =
    [
        "SalesAccountNumber", "UsedSalesAccountNumber",
        "CostOfSalesAccountNumber", "UsedCostOfSalesAccountNumber",
        "DiscountAccountNumber",
        "AdditionStockAccountNumber", "UsedAdditionStockAccountNumber",
        "SubstractionStockAccountNumber", "UsedSubstractionStockAccountNumber",
        "SalesAccountWithoutVatNumber",
    ];

    /// <summary>
    /// dependentAction.dependentColumn holds an identifier owned by requiredAction.requiredColumn.
    /// </summary>
    public static readonly IReadOnlyList<ImportReference> References = BuildReferences();

    private static IReadOnlyList<ImportReference> BuildReferences()
    {
        // Required is carried along to whoever validates the references; this class does not read
        // it.
        var references = new List<ImportReference>
        {
            new(Products, "CategoryIdentifier", ProductCategories, "Identifier", Required: true),
            new(Products, "SupplierIdentifier", Suppliers, "SupplierNumber", Required: false),

            // The optional VAT-type column of the chart of accounts.
            new(ChartOfAccounts, "VatType", VatTypes, "Code", Required: false),

            new(ProductInstances, "ProductIdentifier", Products, "Identifier", Required: true),
            new(InvoiceItem, "ProductIdentifier", Products, "Identifier", Required: false),
            new(SalesOrderItem, "ProductIdentifier", Products, "Identifier", Required: false),

            new(PurchaseOrder, "SupplierIdentifier", Suppliers, "SupplierNumber", Required: true),
            new(PurchaseOrderItem, "ProductIdentifier", Products, "Identifier", Required: true),

            new(NonStockEntries, "ProductIdentifier", Products, "Identifier", Required: false),

            new(CustomerDeliveryAddresses, "CustomerIdentifier", Customers, "Identifier", Required: true),
            new(CustomerContactPersons, "CustomerIdentifier", Customers, "Identifier", Required: true),
        };

        // Each account column of a product category holds an account number of the chart of accounts.
        references.AddRange(CategoryAccountColumns.Select(col =>
            new ImportReference(ProductCategories, col, ChartOfAccounts, "AccountNumber", Required: false)));

        return references;
    }

    /// <summary>
    /// Pairs of actions: the first must be imported before the second.
    /// </summary>
    private static readonly (string Dependent, string Required)[] Edges =
    [
        (ProductCategories, Products),
        (Suppliers, Products),
        (Products, ProductInstances),
        (Products, StockDraftEntries),
        (Products, NonStockEntries),
        (Products, InvoiceItem),
        (Products, SalesOrderItem),

        (Invoice, InvoiceItem),
        (SalesOrder, SalesOrderItem),

        (Suppliers, PurchaseOrder),
        (ExchangeRates, PurchaseOrder),
        (ExchangeRates, Invoice),
        (ExchangeRates, SalesOrder),
        (Products, PurchaseOrderItem),
        (PurchaseOrder, PurchaseOrderItem),
        (ChartOfAccounts, ProductCategories),

        (ChartOfAccounts, DebtorCategories),
        (ChartOfAccounts, CreditorCategories),
        (PaymentTerms, DebtorCategories),
        (PaymentTerms, CreditorCategories),
        (DebtorCategories, Customers),
        (CreditorCategories, Suppliers),
        (Customers, ProductInstances),
        (Customers, CustomerDeliveryAddresses),
        (Customers, CustomerContactPersons),
    ];

    /// <summary>
    /// Put the import steps into a valid execution order, and list in
    /// <see cref="ImportPlan.ReferencesToValidate"/> the references between the requested actions.
    /// </summary>
    public static ImportPlan Plan(IReadOnlyList<string> actions)
    {
        // The same action may be asked for more than once.
        var present = actions.Distinct(StringComparer.OrdinalIgnoreCase).ToList();

        // The chart of accounts must be imported without mapping the VatType column: the VAT types
        // don't exist yet at that point, and accounts only reference them. Once the VAT types are
        // in, the accounts are imported again — with AllowUpdate=true and the VatType column mapped
        // — to set the VAT types on them.
        var twoPassAccounts = present.Contains(ChartOfAccounts, StringComparer.OrdinalIgnoreCase)
            && present.Contains(VatTypes, StringComparer.OrdinalIgnoreCase);

        // The chart of accounts is imported twice (above), so the two-pass plan must put VAT types in
        // between the two passes rather than sort it in one node like any other action.
        var nodes = present.Where(a => !twoPassAccounts || !a.Equals(VatTypes, StringComparison.OrdinalIgnoreCase)).ToList();
        var order = TopologicalSort(nodes);

        var steps = new List<PlannedImportStep>();
        var next = 0;
        foreach (var action in order)
        {
            // When VAT types are present, the chart of accounts takes the place of three steps.
            // Since VAT types were removed from the sort, the chart's place in the order also sets
            // where the VAT types go.
            if (twoPassAccounts && action.Equals(ChartOfAccounts, StringComparison.OrdinalIgnoreCase))
            {
                steps.Add(new PlannedImportStep(next++, ChartOfAccounts,
                    "Pass 1: import accounts WITHOUT mapping the VatType column (VAT types do not exist yet).", true));
                steps.Add(new PlannedImportStep(next++, VatTypes,
                    "VAT types — these reference accounts created in pass 1.", false));
                steps.Add(new PlannedImportStep(next++, ChartOfAccounts,
                    "Pass 2: import accounts again with AllowUpdate=true and the VatType column mapped, to set VAT on the accounts.", false));
            }
            else
                steps.Add(new PlannedImportStep(next++, action, null, false));
        }

        // Only references whose two actions are both requested are checked. The chart's VatType
        // reference is kept in a one-pass plan too, when both sides are present.
        var references = References
            .Where(r => present.Contains(r.DependentAction, StringComparer.OrdinalIgnoreCase)
                     && present.Contains(r.RequiredAction, StringComparer.OrdinalIgnoreCase))
            .ToList();

        return new ImportPlan(steps, references);
    }

    /// <summary>
    /// Put the requested import steps into dependency order and return their indices. Actions without
    /// a dependency between them keep the order of their earliest extract file; the steps of one action
    /// are ordered by their file. A step whose third element contains '2' takes the last planned pass of
    /// its action, any other step the first.
    /// </summary>
    public static IReadOnlyList<int> OrderSteps(IReadOnlyList<(string Action, string? File, string?)> steps)
    {
        // Each action is ranked by the smallest file among its steps, so an action with files "3a"
        // and "10b" sorts as if by "3a".
        var actions = steps
            .GroupBy(it => it.Action, StringComparer.OrdinalIgnoreCase)
            .OrderBy(it => it.Select(step => step.File).Min(ExtractFileOrder), ExtractFileOrder)
            .Select(it => it.Key)
            .ToList();
        // Plan never sees the files; the file order only shapes the order of the action list,
        // which TopologicalSort uses to break ties between unrelated actions.
        var planned = Plan(actions).Steps;
        int FinalPass((string Action, string? _, string?) step)
        {
            var orders = planned
                .Where(it => it.Action.Equals(step.Action, StringComparison.OrdinalIgnoreCase))
                .Select(it => it.Order)
                .ToList();
            // Defensive: every step's action reaches Plan, so this is reached only if planning
            // drops an action; such steps then sort after all planned ones.
            if (orders.Count == 0) return int.MaxValue;
            // For the two-pass chart of accounts, orders holds the indices of pass 1 and pass 2,
            // so a step marked with '2' lands after the VAT types and any other step before them.
            // For actions planned once, both branches give the same index.
            return step.Item3?.Contains('2') == true ? orders[^1] : orders[0];
        }

        // The sort returns indices rather than steps, so the caller can reorder whatever data it
        // keeps beside each step.
        return Enumerable.Range(0, steps.Count)
            .OrderBy(it => FinalPass(steps[it]))
            .ThenBy(it => steps[it].File, ExtractFileOrder)
            .ThenBy(it => steps[it].Item3 ?? "", StringComparer.OrdinalIgnoreCase)
            .ToList();
    }

    /// <summary>
    /// Order of extract files: a file name that starts with a sequence number (up to 18 digits) sorts
    /// by that number ascending, then by the letters and digits that follow it, then by the rest, all
    /// case-insensitively. Names without such a number, and <c>null</c>, sort after them by name.
    /// </summary>
    public static readonly IComparer<string> ExtractFileOrder = Comparer<string>.Create(CompareExtractFiles);

    private static int CompareExtractFiles(string? a, string? b)
    {
        // Null is treated like an empty name, which has no number and so sorts last.
        var (aSeq, aExport, aRest) = SplitExtractFile(a ?? "");
        var (bSeq, bExport, bRest) = SplitExtractFile(b ?? "");
        // Comparing numbers, not strings, puts "9a" before "10a".
        var bySequence = aSeq.CompareTo(bSeq);
        if (bySequence != 0) return bySequence;
        var byExport = StringComparer.OrdinalIgnoreCase.Compare(aExport, bExport);
        return byExport != 0 ? byExport : StringComparer.OrdinalIgnoreCase.Compare(aRest, bRest);
    }

    private static (long Seq, string Export, string Remainder) SplitExtractFile(string file)
    {
        var digits = file.TakeWhile(char.IsAsciiDigit).Count();
        // More than 18 digits could overflow a long, so such names are treated as having no
        // number. long.MaxValue also places names without a number after every numbered one.
        if (digits == 0 || digits > 18) return (long.MaxValue, "", file);
        // A digit run can have leading zeros, so "007x" and "7x" share sequence 7 and are then
        // told apart by the text that follows.
        var seq = long.Parse(file[..digits], System.Globalization.CultureInfo.InvariantCulture);
        var i = digits;
        while (i < file.Length && char.IsAsciiLetterOrDigit(file[i]))
            i++;
        // Example: "12INV01_lines.csv" splits into (12, "INV01", "_lines.csv").
        return (seq, file[digits..i], file[i..]);
    }

    /// <summary>
    /// Edges whose both endpoints are present, put into an order that imports each entity only after
    /// all of the entities it builds on. Entities without any known dependency (or with missing ones)
    /// keep their requested order.
    /// </summary>
    private static List<string> TopologicalSort(List<string> nodes)
    {
        var presentNodes = new HashSet<string>(nodes, StringComparer.OrdinalIgnoreCase);
        // Edges to an action that was not requested are dropped, so a missing prerequisite never
        // blocks an action.
        var edges = Edges
            .Where(e => presentNodes.Contains(e.Dependent) && presentNodes.Contains(e.Required))
            .ToList();

        // inDegree[x] counts the present actions that must come before x. It starts at 0 for every
        // node so that actions without edges are ready at once.
        var inDegree = nodes.ToDictionary(n => n, _ => 0, StringComparer.OrdinalIgnoreCase);
        foreach (var (_, required) in edges)
            inDegree[required]++;

        var result = new List<string>();
        var ready = nodes.Where(n => inDegree[n] == 0).ToList();
        while (ready.Count > 0)
        {
            // Among the ready actions, the one asked for first is taken, so unrelated actions keep
            // the requested order. IndexOf is case-sensitive, which works because ready only holds
            // keys taken from nodes.
            var next = ready.OrderBy(n => nodes.IndexOf(n)).First();
            ready.Remove(next);
            result.Add(next);

            foreach (var (dependent, required) in edges.Where(e => e.Dependent.Equals(next, StringComparison.OrdinalIgnoreCase)))
            {
                // The tuple is named (Dependent, Required), but Dependent is the one imported
                // first, so required is the later action whose count goes down.
                inDegree[required]--;
                if (inDegree[required] == 0)
                    ready.Add(required);
            }
        }

        // Anything left only had cyclic dependencies; keep it in the requested order.
        result.AddRange(nodes.Where(n => !result.Contains(n, StringComparer.OrdinalIgnoreCase)));
        return result;
    }
}
