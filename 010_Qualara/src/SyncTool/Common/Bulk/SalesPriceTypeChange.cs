/*
 * Plans and applies making one chosen sales price type current for many products in each org unit
 * that Units() returns. Plan asks the client, per unit, which products already have that type,
 * stores in _planned the units each product still lacks, and builds before and after labels.
 * ApplyAsync relies on that state, so Plan must run first on the same instance. It writes the
 * remaining products per unit in batches and reports one merged outcome per product.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Sets the current sales price type for many products at once, per org unit.
/// Where the server does not set it for a product, that row is reported as
/// failed rather than failing the whole set.
/// </summary>
public sealed class SalesPriceTypeChange : PerOrgUnitProductChange
{
    /// <summary>
    /// Set this many prices in each call.
    /// </summary>
    private const int BatchSize = 100;

    /// <summary>
    /// Product id to the units that still lack the type. Plan fills it and ApplyAsync reads it.
    /// </summary>
    private readonly Dictionary<int, List<int?>> _planned = new();

    public int? SalesPriceTypeId { get; set; }

    public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
    {
        // With no type chosen there is nothing to describe, so an empty string is returned.
        if (SalesPriceTypeId is not { } id)
        {
            return string.Empty;
        }

        return string.Format(text("BulkChangePriceTypeFormat"), catalog.PriceTypeName(id)) + UnitsSuffix(catalog);
    }

    public override string Validate(ProductBulkCatalog catalog, Func<string, string> text)
    {
        // Null means the change is valid; otherwise the localized reason is returned.
        return SalesPriceTypeId != null ? null : text("BulkChangePriceTypeNone");
    }

    public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
    {
        var id = SalesPriceTypeId ?? throw new InvalidOperationException("No price type chosen.");
        var name = catalog.PriceTypeName(id);
        var ids = products.Select(it => it.Id).ToList();

        // One server query per unit, each giving the ids that already have the type current.
        var already = Units().Select(unit => (unit, ProductIds: client.WithCurrentSalesPriceType(ids, id, cancellationToken, unit))).ToList();

        // Cleared so entries from an earlier Plan call do not steer the next ApplyAsync.
        _planned.Clear();

        return products.Select(product =>
        {
            // A product changes when at least one unit lacks the type. With units A and B, a
            // product listed only for A gets missing [B], so only B is written for it.
            var missing = already.Where(it => !it.ProductIds.Contains(product.Id)).Select(it => it.unit).ToList();
            _planned[product.Id] = missing;

            return new BulkPlanItem(
                product,
                missing.Count > 0,
                string.Join(" | ", already.Select(it => Label(catalog, it.unit, it.ProductIds.Contains(product.Id) ? name : "–"))),
                string.Join(" | ", already.Select(it => Label(catalog, it.unit, name))),
                null);
        }).ToList();
    }

    public override async Task ApplyAsync(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<BulkPlanItem> plan, Action<BulkResult> report, Func<string, string> text, CancellationToken cancellationToken)
    {
        var id = SalesPriceTypeId ?? throw new InvalidOperationException("No price type chosen.");

        foreach (var item in plan.Where(it => !it.Changes))
        {
            report(new(item.Row, BulkOutcome.Unchanged, item.Before));
        }

        var work = plan.Where(it => it.Changes).ToList();
        var results = work.ToDictionary(
            it => it.Row.Id,
            _ => new List<(int? Unit, BulkOutcome Result, string Detail)>());

        foreach (var unit in Units())
        {
            // A product with no entry in _planned falls to true and is sent for every unit.
            var need = work.Where(it => _planned.GetValueOrDefault(it.Row.Id)?.Contains(unit) ?? true).ToList();

            // For example, 250 products give batches of 100, 100 and 50.
            for (var at = 0; at < need.Count; at += BatchSize)
            {
                cancellationToken.ThrowIfCancellationRequested();

                var batch = need.Skip(at).Take(BatchSize).ToList();

                IReadOnlyDictionary<int, SetCurrentSalesPriceTypeResultCode?> set;
                try
                {
                    set = await Task.Run(
                        () => client.Throttle.Measure(
                            "write-batch",
                            cancellationToken,
                            () => client.SetCurrentSalesPriceType(batch.Select(it => it.Row.Id).ToList(), id, unit)),
                        cancellationToken);
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    foreach (var item in batch)
                    {
                        results[item.Row.Id].Add((unit, BulkOutcome.Failed, ex.Message));
                    }

                    continue;
                }

                foreach (var item in batch)
                {
                    // An id missing from the answer becomes null and falls to the last arm, which
                    // reports it as failed with no answer.
                    var code = set.TryGetValue(item.Row.Id, out var value) ? value : null;

                    results[item.Row.Id].Add(code switch
                    {
                        SetCurrentSalesPriceTypeResultCode.Success => (unit, BulkOutcome.Changed, catalog.PriceTypeName(id)),
                        SetCurrentSalesPriceTypeResultCode.AlreadySet => (unit, BulkOutcome.Unchanged, catalog.PriceTypeName(id)),
                        SetCurrentSalesPriceTypeResultCode.SalesPriceNotDefined => (unit, BulkOutcome.Failed, text("BulkPriceTypeNoPrice")),
                        SetCurrentSalesPriceTypeResultCode.SalesPriceKindNotExpected => (unit, BulkOutcome.Failed, text("BulkPriceTypeWrongKind")),
                        _ => (unit, BulkOutcome.Failed, text("BulkPriceTypeNoAnswer"))
                    });
                }
            }
        }

        foreach (var item in work)
        {
            // Any failure in any unit makes the product failed, listing each failing unit.
            // Otherwise it counts as changed if any unit changed, else unchanged.
            var failures = results[item.Row.Id].Where(it => it.Result == BulkOutcome.Failed).ToList();

            report(new(
                item.Row,
                failures.Count > 0
                    ? BulkOutcome.Failed
                    : results[item.Row.Id].Any(it => it.Result == BulkOutcome.Changed) ? BulkOutcome.Changed : BulkOutcome.Unchanged,
                failures.Count > 0
                    ? string.Join(" | ", failures.Select(it => Label(catalog, it.Unit, it.Detail)))
                    : item.After));
        }
    }

    protected override List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
    {
        // Always throws. This change writes only through the batched calls in ApplyAsync.
        throw new NotSupportedException("The price type is set per batch (ApplyAsync).");
    }
}
