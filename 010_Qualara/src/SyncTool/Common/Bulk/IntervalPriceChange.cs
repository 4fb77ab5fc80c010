/*
 * Plans and applies one sales price of a chosen price type across each organisational unit that
 * Units() yields. Plan fetches the current prices per unit, merges them with the requested amount
 * and applicability, and stores the per-unit result in _planned by product id. ApplyOne then
 * writes only the units marked as changing. Plan must therefore run before ApplyOne, and ApplyOne
 * reads whatever the latest Plan stored.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Sets one interval price on every unit the product has. The
/// <see cref="PerOrgUnitProductChange.Units"/> picker lets the run target one organisational unit
/// instead of blindly writing every unit.
/// </summary>
public sealed class IntervalPriceChange : PerOrgUnitProductChange
{
    public int? SalesPriceTypeId { get; set; }
    public bool? IsApplicable { get; set; }
    public decimal? Amount { get; set; }

    public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
    {
        // Without a chosen price type the description is empty; otherwise only the fields actually
        // set are listed, joined with commas.
        if (SalesPriceTypeId is not int priceTypeId) return string.Empty;

        var parts = new List<string>();
        if (IsApplicable is not null)
            parts.Add(text(IsApplicable.Value ? "BulkIntervalOn" : "BulkIntervalOff"));
        if (Amount is not null)
            parts.Add(string.Format(text("BulkIntervalAmountFormat"), Money(Amount.Value)));

        return string.Format(text("BulkChangeIntervalFormat"),
            catalog.PriceTypeName(priceTypeId), string.Join(", ", parts)) + UnitsSuffix(catalog);
    }

    public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
    {
        if (SalesPriceTypeId is null) return text("BulkChangeIntervalNoType");
        // At least one of applicability or amount must be set; an amount of zero passes, only
        // negatives are rejected.
        if (IsApplicable is null && Amount is null)
            return text("BulkChangeIntervalNothing");
        if (Amount is not null && Amount.Value < 0) return text("BulkChangeIntervalNegative");
        return null;
    }

    public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
        IReadOnlyList<ProductRow> products, Func<string, string> text,
        CancellationToken cancellationToken)
    {
        var typeId = SalesPriceTypeId ?? throw new InvalidOperationException("No interval price type chosen.");
        var ids = products.Select(it => it.Id).ToList();
        // One price lookup is made per unit, each covering all products and only the chosen type,
        // so the call count equals the unit count.
        var prices = Units().Select(unit => (unit, row: client.GetSalesPrices(ids, new[] { typeId }, cancellationToken, unit)))
            .ToList();
        // Clearing drops plans left from an earlier Plan call, so ApplyOne never acts on a stale
        // run.
        _planned.Clear();
        return products.Select(product =>
        {
            var plans = prices.Select(price =>
            {
                SalesPrice? current = price.row.GetValueOrDefault(product.Id)?.GetValueOrDefault(typeId);
                // Unset fields keep the current value, e.g. Amount null with a current price of
                // 100 that is off yields amount 100 and off, so no change; with no current price,
                // applicability defaults to on.
                decimal? amount = Amount ?? current?.Amount;
                bool applicable = IsApplicable ?? current?.IsApplicable ?? true;
                // With no amount given and no existing price, the unit reports an error, stores 0
                // as a placeholder and is never written.
                string? error = amount is null ? text("BulkIntervalNoPrice") : null;
                bool changes = error is null && (current is null || current.Amount != amount.Value
                    || current.IsApplicable != applicable);
                return new UnitPlan(price.unit, amount ?? 0, applicable, changes,
                    priceText(current?.Amount, current?.IsApplicable, text),
                    priceText(amount, applicable, text), error);
            }).ToList();
            // A product id seen twice keeps only its last plans.
            _planned[product.Id] = plans;
            var planErrors = plans.Where(it => it.Error is not null)
                .Select(it => PerOrgUnitProductChange.Label(catalog, it.OrganizationalUnitId, it.Error!)).ToList();
            // A product counts as changing if any unit changes; each unit's before and after are
            // labelled and joined with " | ".
            return new BulkPlanItem(product, plans.Any(it => it.Changes),
                string.Join(" | ", plans.Select(it => PerOrgUnitProductChange.Label(catalog, it.OrganizationalUnitId, it.Before))),
                string.Join(" | ", plans.Select(it => PerOrgUnitProductChange.Label(catalog, it.OrganizationalUnitId, it.After))),
                planErrors.Count == 0 ? null : string.Join(" | ", planErrors));
        }).ToList();
    }

    private readonly Dictionary<int, List<UnitPlan>> _planned = new();

    protected override string ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
    {
        if (SalesPriceTypeId is not int priceTypeId)
            throw new InvalidOperationException("No interval price type chosen.");
        var changed = new List<string>();
        // A product Plan did not cover gets no plans, so nothing is written.
        var plans = _planned.GetValueOrDefault(product.Id) ?? [];
        foreach (var it in plans.Where(it => it.Changes))
        {
            var model = new SetSalePriceModel
            {
                SalesPriceTypeId = priceTypeId,
                Amount = it.Amount,
                IsApplicable = Qualara.Core.Contract.Api.Optional.ToOptional(it.IsApplicable),
            };
            // Each changed unit is written with its own call; a null result is left out of the
            // summary.
            var result = client.SetProductSalesPrices(product.Id, [model], it.OrganizationalUnitId);
            if (result is not null) changed.Add(PerOrgUnitProductChange.Label(catalog, it.OrganizationalUnitId, result));
        }

        // Null signals that nothing was written for this product.
        return changed.Count == 0 ? null! : string.Join(" | ", changed);
    }

    /// <summary>
    /// This change never builds update models; every write goes through ApplyOne.
    /// </summary>
    protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog) =>
        throw new NotSupportedException("Interval prices are set per product and unit (ApplyOne).");

    private static string priceText(decimal? amount, bool? applicable, Func<string, string> text)
    {
        // A missing amount shows as a dash, and an unknown applicability shows as on.
        if (amount is not decimal value) return "–";
        return $"{Money(value)} · {text(applicable == false ? "BulkIntervalOff" : "BulkIntervalOn")}";
    }

    /// <summary>
    /// The culture is fixed, so 1234.5 renders as "1.234,50" whatever the machine's settings.
    /// </summary>
    internal static string Money(decimal amount) =>
        amount.ToString("N2", System.Globalization.CultureInfo.GetCultureInfo("da-DK"));

    /// <summary>One organisational unit's "before → after" for one product's interval price.</summary>
    private sealed record UnitPlan(int? OrganizationalUnitId, decimal Amount, bool IsApplicable, bool Changes,
        string Before, string After, string? Error);
}
