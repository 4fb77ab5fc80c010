using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.ProductCategoriesImportAction;
using Qualara.SyncTool.Common.DiscountCodes;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

/// <summary>
/// Regelt prijsberekening op basis van kortingscodes:
/// (1) de kostprijs per aankoop volgt uit de verkoopprijs excl. btw en het percentage dat in de kortingstabel
/// van de leverancier bij de kortingscode hoort, en wordt op de gewenste kostprijs-velden gezet;
/// (2) ontbreekt de verkoopprijs in de bron, dan wordt die uit de verkoopprijs excl. btw berekend met het
/// btw-tarief van de verkooprekening van de productcategorie, optioneel naar boven afgerond op een heel getal.
/// </summary>
internal sealed class DiscountCodePricing
{
    private readonly IAppContainer _appContainer;
    private readonly int _organizationalUnitId;
    private readonly DiscountCodeStore? _discountCodeStore;
    private readonly IReadOnlyCollection<string> _costPriceTargets;
    private readonly string? _stepSupplierIdentifier;

    /// <summary>
    /// Caches one table per supplier, ignoring case. A null entry is cached too, so a supplier with
    /// no table is loaded only once and then warned about for each product.
    /// </summary>
    private readonly Dictionary<string, DiscountCodeTable?> _tables = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Null until the first VAT lookup; LoadVatRates then runs at most once for the lifetime of
    /// this instance.
    /// </summary>
    private Dictionary<int, decimal?>? _vatRateBySalesAccount;

    public DiscountCodePricing(IAppContainer appContainer, int organizationalUnitId,
        DiscountCodeStore? store, IReadOnlyCollection<string> costPriceTargets,
        string? stepSupplierIdentifier)
    {
        _appContainer = appContainer;
        _organizationalUnitId = organizationalUnitId;
        _discountCodeStore = store;
        _costPriceTargets = costPriceTargets;
        _stepSupplierIdentifier = stepSupplierIdentifier;
    }

    /// <summary>
    /// In welke producteigenschap(pen) de kostprijs per aankoop komt — afgeleid van de bestemmingsmappings
    /// met een berekende bronkolom zonder C#-expressie.
    /// </summary>
    public static IReadOnlyCollection<string> CostPriceTargetsOf(StepSettings? step)
        => step?.DestinationSourceMappings
              .Where(it => CalculatedSourceColumns.IsCalculated(it.SourceColumn) && string.IsNullOrEmpty(it.CSharpExpression))
              .Select(it => it.DestinationColumn)
              .ToHashSet(StringComparer.Ordinal) ?? [];

    public IReadOnlyCollection<string> CostPriceTargets => _costPriceTargets;

    /// <summary>
    /// Zet de kostprijs per aankoop (uit de kortingscode van de leverancier) op de gekoppelde eigenschap(pen).
    /// De kostprijs per aankoop is altijd afhankelijk van de kortingscode: ontbreekt die (of is hij onbekend,
    /// of geen tabel) dan blijft de kostprijs leeg en wordt het in de waarschuwingen gemeld.
    /// </summary>
    public void ApplyCostPrices(IEnumerable<ExternalProduct> products)
    {
        // With no target property mapped there is nothing to write, so no warnings are recorded
        // either.
        if (_costPriceTargets.Count == 0) return;

        foreach (var product in products)
        {
            var costPrice = CostPriceOf(product);
            // Products without a computable cost price keep their existing cost fields; the reason
            // is left in DiscountCodeWarning.
            if (costPrice == null) continue;

            if (_costPriceTargets.Contains("CostPrice")) product.CostPrice = costPrice;
            if (_costPriceTargets.Contains("SupplierCostPrice")) product.SupplierCostPrice = costPrice;
            if (_costPriceTargets.Contains("VariantCostPrice")) product.VariantCostPrice = costPrice;
        }
    }

    private decimal? CostPriceOf(ExternalProduct product)
    {
        // The checks run in a fixed order and only the first failing one is recorded as the
        // warning.
        if (_discountCodeStore == null) return Warn(product, Resource.WarnDiscountCodesOnlyInWeb);

        // A supplier identifier on the product takes precedence over the one configured on the
        // step.
        var supplierIdentifier = string.IsNullOrWhiteSpace(product.SupplierIdentifier)
            ? _stepSupplierIdentifier
            : product.SupplierIdentifier;
        if (string.IsNullOrWhiteSpace(supplierIdentifier)) return Warn(product, Resource.WarnDiscountCodesNoSupplier);

        // A supplier is looked up only after this point, so products that already failed on a
        // missing supplier never trigger a store load.
        if (!_tables.TryGetValue(supplierIdentifier, out var table))
            _tables[supplierIdentifier] = table = _discountCodeStore.Load(supplierIdentifier);
        if (table == null) return Warn(product, string.Format(Resource.WarnDiscountCodesNoTable, supplierIdentifier));

        if (string.IsNullOrWhiteSpace(product.DiscountCode))
            return Warn(product, Resource.WarnDiscountCodeMissing);
        if (table.PercentFor(product.DiscountCode) is not { } percent)
            return Warn(product, string.Format(Resource.WarnDiscountCodeUnknown, product.DiscountCode, supplierIdentifier));

        // The cost price is derived from the price excluding VAT, never from the VAT-inclusive
        // price.
        if (product.SalesPriceExclVat is not { } sellingPrice)
            return Warn(product, Resource.WarnDiscountCodeNoListPrice);

        return DiscountCodeTable.CostPrice(sellingPrice, percent);
    }

    /// <summary>
    /// Overwrites any earlier warning and always returns null, so callers can return it directly.
    /// </summary>
    private static decimal? Warn(ExternalProduct product, string warning)
    {
        product.DiscountCodeWarning = warning;
        return null;
    }

    /// <summary>
    /// Zet de verkoopprijs incl. btw wanneer de bron alleen een prijs excl. btw opgeeft: die wordt omgerekend met
    /// het btw-tarief van de verkooprekening van de productcategorie, desgewenst naar boven afgerond op een heel
    /// getal. Een verkoopprijs die al in de bron staat blijft ongewijzigd.
    /// </summary>
    public void ApplySalesPriceExclVat(ExternalProduct source, ProductCategory? category, bool roundUpToInteger, Action<string> warn)
    {
        // Runs only when the source has no sales price but does have a price excluding VAT; an
        // existing sales price always wins.
        if (source.SalesPrice != null || source.SalesPriceExclVat is not { } salesPriceExclVat) return;

        if (VatRateOf(category) is not { } vatRate)
        {
            warn(string.Format(Resource.WarnSalesPriceExclVatNoVatRate, category?.Identifier ?? "-"));
            return;
        }

        var priceInclVat = DiscountCodeTable.PriceInclVat(salesPriceExclVat, vatRate);
        // Rounding up happens after VAT is added, so for example a computed 12.10 becomes 13.
        source.SalesPrice = roundUpToInteger ? Math.Ceiling(priceInclVat) : priceInclVat;
    }

    /// <summary>
    /// Het btw-tarief dat hoort bij de verkooprekening van deze productcategorie voor de OU; de tarieven worden
    /// eenmalig geladen.
    /// </summary>
    private decimal? VatRateOf(ProductCategory? category)
    {
        if (category == null) return null;

        int salesAccountNumber;
        // If the category has no properties record for this organisational unit, this is treated
        // as a missing VAT rate, which leads to a warning instead of an exception.
        try { salesAccountNumber = category.GetPropertiesRecordForOu(_organizationalUnitId).SalesAccountNumber; }
        catch (InvalidOperationException) { return null; }

        // Loaded lazily, so imports that never need a VAT rate make no accounting calls.
        _vatRateBySalesAccount ??= LoadVatRates();
        return _vatRateBySalesAccount.TryGetValue(salesAccountNumber, out var vatRate) ? vatRate : null;
    }

    private Dictionary<int, decimal?> LoadVatRates()
    {
        var accounts = _appContainer.Resolve<IFinancialAccountApiServiceClient>()
            .GetFinancialAccounts(new GetFinancialAccountsRequest { OrganizationalUnitId = Optional.New(_organizationalUnitId) })
            .UnwrapValue()
            .Where(it => it.IsSuccess()).Select(it => it.UnwrapValue())
            .Where(it => !it.IsDeleted);
        var rateByVatTypeId = _appContainer.Resolve<IVatTypeApiServiceClient>()
            .GetAllVatTypes(new GetAllVatTypesRequest())
            .UnwrapValue()
            .ToDictionary(it => it.Id, it => it.Rate);

        var vatRateBySalesAccount = new Dictionary<int, decimal?>();
        // If account numbers repeat, the last account listed wins.
        foreach (var it in accounts)
            vatRateBySalesAccount[it.Number] = it.VatTypeId is { } vatTypeId && rateByVatTypeId.TryGetValue(vatTypeId, out var rate) ? rate ?? 0 : 0;
        return vatRateBySalesAccount;
    }
}
