using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Api;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// Loads the price table for a product line - one sales price per unit - and applies an edit to it.
    /// No data access of its own.
    /// </summary>
    public static class PriceGrid
    {
        /// <summary>
        /// The most rows the table loads - one per product, variant and instance, summed over
        /// every reported unit. More than that throws <see cref="PriceGridTooLargeException"/>.
        /// </summary>
        public const int MaxRows = 20000;

        /// <summary>
        /// Everything the grid reads per line: the prices, the current price without VAT, the variants'
        /// overridable properties, the sold counts and the VAT rate of the sales price.
        /// </summary>
        internal const ProductPageEntryProperties Facts =
            ProductPageEntryProperties.SalesPrices |
            ProductPageEntryProperties.CurrentSalesPriceWithoutVat |
            ProductPageEntryProperties.VariantOverridableProperties |
            ProductPageEntryProperties.SoldCounts |
            ProductPageEntryProperties.SalesPriceVatRate;

        /// <summary>The same without the current price and the VAT rate, read when the service refuses those.</summary>
        private const ProductPageEntryProperties FactsWithoutVat =
            ProductPageEntryProperties.SalesPrices |
            ProductPageEntryProperties.VariantOverridableProperties |
            ProductPageEntryProperties.SoldCounts;

        /// <summary>
        /// Reads the table.
        /// A line sells one price per reported unit and gives its variants the same - unless its own overrides it -
        /// and per instance a single price. Rows are shown per unit: every product of <paramref name="products"/>
        /// and its price for every unit of <paramref name="units"/>, then every variant of it; unsold instances once.
        /// </summary>
        /// <param name="products">The products the filters select - any page size.</param>
        /// <param name="units">The organizational units the products are viewed from.</param>
        /// <param name="compareTypeId">A sales price type whose price each row is compared with, or null for none.</param>
        public static List<PriceGridRow> Load   (ProductBulkClient client
        ,                                        ProductBulkCatalog catalog
        ,                                        IReadOnlyList<ProductRow> products
        ,                                        IReadOnlyCollection<PriceRowKind> kinds
        ,                                        IReadOnlyList<int?> units
        ,                                        int? intervalTypeId
        ,                                        int? compareTypeId
        ,                                        CancellationToken cancellationToken)
        {
            // Service calls take the product ids in the caller's order; the dictionary keyed by id
            // assumes no product appears twice, since ToDictionary throws on a duplicate key.
            var productIds = products.Select(it => it.Id).ToList();
            var byProduct = products.ToDictionary(it => it.Id);

            var rows = new List<PriceGridRow>();
            Dictionary<int, ProductRow>? unified = null;

            foreach (var unit in units)
            {
                Dictionary<int, ProductRow> facts;
                try
                {
                    // When the service refuses the current price without VAT or the VAT rate, it
                    // throws InvalidOperationException and the line is read again without them.
                    // Rows then carry no VAT rate.
                    facts = client.Load(productIds, catalog, cancellationToken, unit, Facts).ToDictionary(it => it.Id);
                }
                catch (InvalidOperationException)
                {
                    facts = client.Load(productIds, catalog, cancellationToken, unit, FactsWithoutVat).ToDictionary(it => it.Id);
                }
                // The first unit's facts serve the instances, which are not loaded per unit.
                if (unit is null || unified is null)
                {
                    // Only assigns while nothing is kept yet, so the facts read for the first unit
                    // in the list serve every instance row.
                    unified ??= facts;
                }

                var current = client.GetCurrentSalesPrices(productIds, cancellationToken, unit);

                // The interval prices are fetched only when an interval type is chosen; otherwise
                // every row's interval price stays null.
                var interval = intervalTypeId is { } intervalType
                    ? client.GetSalesPrices(productIds, new[] { intervalType }, cancellationToken, unit)
                    : null;

                var productRows = products.Select(product =>
                {
                    var price = current.GetValueOrDefault(product.Id);
                    var intervalPrices = intervalTypeId is not null
                        ? interval?.GetValueOrDefault(product.Id)
                        : null;
                    // The interval price is looked up by the chosen type id, which is known to be
                    // set whenever intervalPrices is not null.
                    var intervalPrice = intervalPrices?.GetValueOrDefault(intervalTypeId!.Value);
                    var fact = facts.GetValueOrDefault(product.Id);

                    var row = new PriceGridRow
                    {
                        Kind = PriceRowKind.Product,
                        ProductId = product.Id,
                        ProductIdentifier = product.Identifier,
                        DisplayName = product.DisplayName,
                        OrganizationalUnitId = unit,
                        StandardTypeId = price?.OrdinalSalesPriceTypeId
                    }.WithCurrent(price?.OrdinalSalesPriceTypeId is { } ? price.OrdinalSalesPrice : null, intervalPrice?.Amount, intervalPrice?.IsApplicable);

                    return row.WithFacts(fact?.Costs?.Standard, fact?.Costs?.Fifo, fact?.Costs?.IsAutoUpdated ?? false, fact?.Facts?.VatRate, compareTypeId is { } compare ? fact?.Facts?.PricesByType.GetValueOrDefault(compare) : null, fact?.Facts?.SoldCounts);
                }).ToDictionary(it => it.ProductId);
                if (kinds.Contains(PriceRowKind.Product))
                {
                    rows.AddRange(productRows.Values);
                }

                if (kinds.Contains(PriceRowKind.Variant))
                {
                    foreach (var loaded in client.LoadVariants(productIds, cancellationToken, unit))
                    {
                        var variant = loaded.ProductVariant;
                        var product = byProduct.GetValueOrDefault(variant.ProductId);
                        var own = variant.OverrideProductSalesPrice;
                        var prices = loaded.SalesPricesModel?.Value;
                        var parent = productRows.GetValueOrDefault(variant.ProductId);

                        // A variant with its own prices uses its own current standard type.
                        // Otherwise it inherits the product's type and amounts for the same unit.
                        var standardType = own ? prices?.PreferencesModel?.CurrentOrdinalSalesPriceTypeId : parent?.StandardTypeId;
                        var intervalLine = own && intervalTypeId is { } type
                            ? prices?.IntervalSalesPriceModels?.FirstOrDefault(price => price.SalesPriceType?.Id == type)
                            : null;

                        var fact = facts.GetValueOrDefault(variant.ProductId);
                        var costAutoUpdated = fact?.Costs?.IsAutoUpdated ?? false;
                        // A variant with no cost entry gets a null standard and FIFO cost rather
                        // than the product's.
                        var cost = fact is not null && fact.Facts?.VariantCosts.TryGetValue(variant.Id, out var costs) == true
                            ? costs
                            : (Stock: null, Cost: null);

                        // The compare price follows the same rule: the variant's own amount when
                        // it overrides, else the parent product's.
                        var compare = compareTypeId is { } compareType
                            ? own ? prices?.OrdinalSalesPriceModels?.FirstOrDefault(price => price.SalesPriceType?.Id == compareType)?.Amount
                            : parent?.Compare
                            : null;

                        rows.Add(new PriceGridRow
                        {
                            Kind = PriceRowKind.Variant,
                            ProductId = variant.ProductId,
                            VariantId = variant.Id,
                            ProductIdentifier = product?.Identifier ?? $"#{variant.ProductId}",
                            VariantIdentifier = variant.Identifier,
                            DisplayName = !string.IsNullOrWhiteSpace(variant.DisplayName)
                                ? variant.DisplayName
                                : product?.DisplayName ?? string.Empty,
                            OrganizationalUnitId = unit,
                            StandardTypeId = standardType
                        }.WithCurrent(
                            own ? prices?.OrdinalSalesPriceModels?.FirstOrDefault(price => price.SalesPriceType?.Id == standardType)?.Amount : parent?.Standard,
                            own ? intervalLine?.Amount : parent?.Interval,
                            own ? intervalLine?.IsApplicable : parent?.IntervalApplicable,
                            usesProductPrices: !own)
                            .WithFacts(costAutoUpdated ? cost.Cost : cost.Stock, costAutoUpdated ? cost.Stock : null, costAutoUpdated, parent?.VatRate, compare, null));
                    }
                }

                // Checked after each unit, so an oversized table stops before the remaining units
                // are requested.
                if (rows.Count > MaxRows)
                {
                    throw new PriceGridTooLargeException();
                }
            }

            if (kinds.Contains(PriceRowKind.Instance))
            {
                // Instances are loaded once and not per unit, so each unsold instance yields a
                // single row with no unit.
                foreach (var instance in client.LoadUnsoldInstances(productIds, cancellationToken))
                {
                    var product = byProduct.GetValueOrDefault(instance.ProductId);
                    var parent = unified?.GetValueOrDefault(instance.ProductId);
                    rows.Add(new PriceGridRow
                    {
                        Kind = PriceRowKind.Instance,
                        ProductId = instance.ProductId,
                        InstanceId = instance.Id,
                        ProductIdentifier = product?.Identifier ?? $"#{instance.ProductId}",
                        InstanceIdentifier = string.IsNullOrWhiteSpace(instance.SerialNumber) ? instance.Identifier : instance.SerialNumber,
                        DisplayName = product?.DisplayName ?? instance.DisplayName ?? string.Empty
                    }.WithCurrent(instance.SalesPrice, instance.DiscountSalesPrice, null)
                     .WithFacts(instance.CostPrice, null, false, parent?.Facts?.VatRate, null, null));
                }
            }

            // Checked again because the instance rows are added after the per-unit loop.
            if (rows.Count > MaxRows)
            {
                throw new PriceGridTooLargeException();
            }

            // Rows of one product stay together and follow the PriceRowKind enum order. Rows with
            // no unit sort as unit 0.
            return rows
                .OrderBy(it => it.ProductIdentifier, StringComparer.CurrentCultureIgnoreCase)
                .ThenBy(it => it.Kind)
                .ThenBy(it => it.VariantIdentifier ?? it.InstanceIdentifier ?? string.Empty, StringComparer.CurrentCultureIgnoreCase)
                .ThenBy(it => it.OrganizationalUnitId ?? 0)
                .ToList();
        }

        /// <summary>
        /// Applies an operation to one price of every selected row that has it and is allowed to be edited,
        /// leaving that row's other prices as they were. Margin and markup operations work on sales prices only.
        /// </summary>
        /// <returns>The number of rows edited.</returns>
        public static int Edit(IEnumerable<PriceGridRow> rows, PriceColumn column, PriceOperation operation, decimal value, PriceRounding rounding, CostBasis basis = CostBasis.FifoElseStandard)
        {
            var edited = 0;

            foreach (var row in rows)
            {
                // Rows whose cost cannot be edited are skipped only for the cost column; their
                // sales prices can still change.
                if (column is PriceColumn.Cost && !row.CanEditCost)
                {
                    continue;
                }

                var current = column switch
                {
                    PriceColumn.Standard => row.EffectiveStandard,
                    PriceColumn.Interval => row.EffectiveInterval,
                    _ => row.EffectiveCost
                };

                // A null current price makes Percent and Amount yield null, so that row is skipped
                // and not counted. MarginPercent at 100 or more is skipped as well, since 1 -
                // value/100 would be zero or negative. For example, cost 60 with margin 40 gives
                // 60 / 0.6 = 100, and markup 50 gives 60 * 1.5 = 90, each before Gross.
                decimal? gross = operation switch
                {
                    PriceOperation.Set => value,
                    PriceOperation.Percent => current * (1 + value / 100),
                    PriceOperation.Amount => current + value,
                    PriceOperation.MarginAmount when column is not PriceColumn.Cost => row.Gross(row.MarginCost(basis) + value),
                    PriceOperation.MarginPercent when column is not PriceColumn.Cost && value < 100 => row.Gross(row.MarginCost(basis) / (1 - value / 100)),
                    PriceOperation.MarkupPercent when column is not PriceColumn.Cost => row.Gross(row.MarginCost(basis) * (1 + value / 100)),
                    _ => null
                };
                if (gross is not { } raw)
                {
                    continue;
                }

                // Clamped to zero after rounding, so a large negative Amount sets the price to 0
                // instead of a negative value.
                var next = Math.Max(0, Round(raw, rounding));
                switch (column)
                {
                    case PriceColumn.Standard: row.NewStandard = next; break;
                    case PriceColumn.Interval: row.NewInterval = next; break;
                    default: row.NewCost = next; break;
                }
                edited++;
            }

            return edited;
        }

        /// <summary>Changes the charge-once flag of the selected rows' interval prices; other rows are left as they are.</summary>
        public static int SetIntervalApplicable(IEnumerable<PriceGridRow> rows, bool applicable)
        {
            var changed = 0;

            // Instances have no charge-once flag, and rows without an interval price have nothing
            // to flag.
            foreach (var row in rows.Where(it => it.Kind != PriceRowKind.Instance && it.EffectiveInterval is not null))
            {
                row.NewIntervalApplicable = applicable;
                changed++;
            }

            return changed;
        }

        /// <summary>
        /// Rounds a price half away from zero: to cents, to whole numbers, or to the nearest amount
        /// ending in .95 or in 9 (39, not 38.90) - never below that ending itself.
        /// </summary>
        public static decimal Round(decimal amount, PriceRounding rounding) => rounding switch
        {
            PriceRounding.None => Math.Round(amount, 2, MidpointRounding.AwayFromZero),
            PriceRounding.Whole => Math.Round(amount, 0, MidpointRounding.AwayFromZero),
            PriceRounding.Ends95 => Math.Max(0.95m, Math.Round(amount - 0.95m, 0, MidpointRounding.AwayFromZero) + 0.95m),
            PriceRounding.Ends9 => Math.Max(9m, Math.Round((amount - 9m) / 10, 0, MidpointRounding.AwayFromZero) * 10 + 9m),
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(rounding)
        };

        /// <summary>
        /// Saves the changed prices of one row into the unit the row shows: an instance's prices, then the cost,
        /// then the sales prices.
        /// </summary>
        /// <param name="text">Looks up the error messages.</param>
        /// <returns>The error, or null when the save succeeded or nothing changed.</returns>
        public static string? Apply(ProductBulkClient client, PriceGridRow row, int? intervalTypeId, Func<string, string> text)
        {
            // An instance's sales and discount prices go out in one call. Its cost is never saved
            // through this path.
            if (row.Kind == PriceRowKind.Instance)
            {
                return client.SetInstancePrices(row.InstanceId!.Value,
                    row.StandardChanges ? row.NewStandard : null,
                    row.IntervalChanges ? row.NewInterval : null);
            }

            // The cost is saved before the sales prices, and a cost error returns at once, so
            // those sales prices are not sent.
            if (row.CostChanges)
            {
                // A variant's standard cost is saved only for the row with no unit. Variant rows
                // of a named unit get an error message instead.
                var costError = row.Kind != PriceRowKind.Variant
                    ? client.UpdateStandardCostPrice(row.ProductId, row.NewCost!.Value, row.OrganizationalUnitId)
                    : row.OrganizationalUnitId is not null
                        ? text("BulkPricesVariantCostOtherUnit")
                        : client.UpdateVariantStandardCostPrice(row.VariantId!.Value, row.NewCost!.Value, row.CostIsAutoUpdated);
                if (costError is not null)
                {
                    return costError;
                }
            }

            var (prices, error) = SalesPrices(row, intervalTypeId, text);
            // When no sales price changed, this returns null, meaning success, without calling the
            // service.
            if (error is not null || prices.Count == 0)
            {
                return error;
            }

            return SetSalesPrices(client, row, prices, row.OrganizationalUnitId);
        }

        /// <summary>Whether the row changes a sales price that can also be stored for other organizational units.</summary>
        public static bool ChangesUnitSalesPrice(PriceGridRow row) =>
            row.Kind != PriceRowKind.Instance &&
            (row.StandardChanges || row.IntervalChanges || row.ApplicableChanges);

        /// <summary>Stores the row's changed sales prices for each of the given organizational units.</summary>
        /// <param name="text">Looks up the error messages.</param>
        /// <returns>One error per unit that failed, prefixed with the unit's name.</returns>
        public static List<string> ApplyInOtherUnits(ProductBulkClient client, PriceGridRow row, int? intervalTypeId, IReadOnlyList<int> organizationalUnitIds, Func<int, string> unitName, Func<string, string> text)
        {
            if (!ChangesUnitSalesPrice(row) || organizationalUnitIds.Count == 0)
            {
                return new();
            }

            // The price list is built once for all units, so a build error is reported once for
            // every unit, and nothing is sent.
            var (prices, priceError) = SalesPrices(row, intervalTypeId, text);
            if (priceError is not null)
            {
                return organizationalUnitIds.Select(it => unitName(it) + ": " + priceError).ToList();
            }

            return organizationalUnitIds
                .Select(unit =>
                {
                    var error = SetSalesPrices(client, row, prices, unit);
                    return error is null ? null : unitName(unit) + ": " + error;
                })
                .OfType<string>()
                .ToList();
        }

        /// <param name="text">Looks up the error messages.</param>
        /// <returns>The sales prices to store, and an error when they cannot be built.</returns>
        private static (List<SetSalePriceModel> Prices, string? Error) SalesPrices(PriceGridRow row, int? intervalTypeId, Func<string, string> text)
        {
            var prices = new List<SetSalePriceModel>();

            if (row.StandardChanges)
            {
                // A standard price cannot be stored without knowing its type. The error is
                // returned before any price is added.
                if (row.StandardTypeId is not { } type)
                {
                    return (prices, text("BulkPricesNoStandardType"));
                }

                prices.Add(new SetSalePriceModel { SalesPriceTypeId = type, Amount = row.NewStandard!.Value });
            }

            // A change to only the charge-once flag still sends the interval amount, because the
            // service stores both together.
            if (row.IntervalChanges || row.ApplicableChanges)
            {
                if (intervalTypeId is not { } type)
                {
                    return (prices, text("BulkPricesNoIntervalType"));
                }

                // The effective amount, changed or not, is sent with the flag. A row with no
                // interval price at all cannot carry a flag.
                if (row.EffectiveInterval is not { } amount)
                {
                    return (prices, text("BulkIntervalNoPrice"));
                }

                prices.Add(new SetSalePriceModel
                {
                    SalesPriceTypeId = type,
                    Amount = amount,
                    IsApplicable = (row.EffectiveIntervalApplicable ?? true).ToOptional()
                });
            }

            return (prices, null);
        }

        private static string? SetSalesPrices(ProductBulkClient client, PriceGridRow row, IReadOnlyList<SetSalePriceModel> prices, int? organizationalUnitId) =>
            row.Kind == PriceRowKind.Variant
                ? client.SetVariantSalesPrices(row.VariantId!.Value, prices, row.UsesProductPrices, organizationalUnitId)
                : client.SetProductSalesPrices(row.ProductId, prices, organizationalUnitId);
    }
}
