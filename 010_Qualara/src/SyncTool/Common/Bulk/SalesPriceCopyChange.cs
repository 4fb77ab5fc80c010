using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Inventory.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>Copies one sales price type to another per organisational unit. Which organisational
    /// unit the price belongs to is resolved from the rows already listed, because one create
    /// call takes the unit for all of them.</summary>
    public sealed class SalesPriceCopyChange : PerOrgUnitProductChange
    {
        /// <summary>
        /// Null until chosen; Validate reports a missing type and Plan throws, so nothing runs
        /// without both.
        /// </summary>
        public int? SourceTypeId { get; set; }

        public int? DestinationTypeId { get; set; }

        /// <summary>
        /// Only read through ShouldCopy; a value outside the three handled cases throws there
        /// rather than silently copying nothing.
        /// </summary>
        public SalesPriceCopyWhen When { get; set; }

        /// <summary>The decision, separated from reading the two prices so that it can be tested
        /// without the server. Without a source price nothing is copied; without a destination price
        /// there is nothing to overwrite or to keep, so the new one is created.</summary>
        public static bool ShouldCopy(
            SalesPriceCopyWhen when, decimal? source, DateTimeOffset? sourceChanged,
            decimal? destination, DateTimeOffset? destinationChanged) =>
            source is { } priceAmount && (destination is not { } existingAmount || when switch
            {
                SalesPriceCopyWhen.DestinationMissing => false,
                SalesPriceCopyWhen.SourceNewer =>
                    priceAmount != existingAmount
                    && sourceChanged is { } sourceDate && destinationChanged is { } destinationDate
                    && sourceDate > destinationDate,
                SalesPriceCopyWhen.Different => priceAmount != existingAmount,
                _ => throw ExhaustiveMatch.Failed(when),
            });

        /// <summary>
        /// The format key is built from the rule's name, so renaming a SalesPriceCopyWhen member
        /// needs a matching text entry.
        /// </summary>
        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text) =>
            SourceTypeId is { } source && DestinationTypeId is { } destination
                ? string.Format(text($"BulkCopyPrices_{When}Format"),
                    catalog.PriceTypeName(source), catalog.PriceTypeName(destination)) + UnitsSuffix(catalog)
                : string.Empty;

        public override string? Validate(ProductBulkCatalog catalog, Func<string, string> text)
        {
            if (SourceTypeId is not { } || DestinationTypeId is not { })
                return text("BulkCopyPricesNone");
            return SourceTypeId == DestinationTypeId ? text("BulkCopyPricesSame") : null;
        }

        // Read up front; the prices taken here are what the confirmation shows.
        private readonly Dictionary<int, List<(int? UnitId, decimal Amount)>> _planned = new();

        /// <summary>
        /// Reads happen here and the writes in ApplyOne use only what was stored, so a price
        /// changed on the server after the preview is not picked up.
        /// </summary>
        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
            IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            var source = SourceTypeId ?? throw new InvalidOperationException("No source price type chosen.");
            var destination = DestinationTypeId ?? throw new InvalidOperationException("No destination price type chosen.");
            var ids = products.Select(it => it.Id).ToList();
            // One read per unit, because the request names one unit or none at all and
            // a price outside it simply is not in the reply.
            var prices = Units().Select(unit => (Unit: unit, Page: client.GetSalesPrices(ids, new[] { source, destination },
                cancellationToken, unit))).ToList();
            // Cleared so that products left out of a second plan are not written with amounts from
            // an earlier one.
            _planned.Clear();
            return products.Select(product =>
            {
                var write = new List<(int? UnitId, decimal Amount)>();
                var changed = new List<string>();
                var after = new List<string>();
                foreach (var (unit, page) in prices)
                {
                    // A product missing from a unit's reply counts as having neither price there,
                    // so ShouldCopy returns false for it.
                    var row = page.GetValueOrDefault(product.Id) ?? new Dictionary<int, SalesPrice>();
                    var from = row.GetValueOrDefault(source);
                    var existing = row.GetValueOrDefault(destination);
                    // With SourceNewer, a price lacking both an update and a creation stamp is
                    // never copied over an existing destination price.
                    var copy = ShouldCopy(When, from?.Amount, Changed(from), existing?.Amount, Changed(existing));
                    if (copy)
                        write.Add((unit, from!.Amount));
                    // The descriptions per unit.
                    changed.Add(Label(catalog, unit, Price(existing, text)));
                    // Two units give "a | b", in the order Units() returned them, matching the
                    // before column.
                    after.Add(Label(catalog, unit, copy ? Price(from, text) : Price(existing, text)));
                }
                _planned[product.Id] = write;
                // A product is marked as changing when at least one unit gets a write; with none
                // it is still listed with its prices.
                return new BulkPlanItem(product, write.Count > 0, string.Join(" | ", changed),
                    string.Join(" | ", after));
            }).ToList();
        }

        protected override string? ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
        {
            var destination = DestinationTypeId
                ?? throw new InvalidOperationException("No destination price type chosen.");
            // One call per unit because the unit is a single argument for the whole call; the
            // first failure stops the rest of that product's units.
            foreach (var (unit, amount) in _planned.GetValueOrDefault(product.Id) ?? new())
            {
                var message = client.SetProductSalesPrices(product.Id, new[]
                {
                    new SetSalePriceModel { SalesPriceTypeId = destination, Amount = amount },
                }, unit);
                if (message != null) return message;
            }
            return null;
        }

        // ApplyOne is overridden above, so this is never called.
        protected override List<IModelUpdateContract<ProductUpdateModel>> Updates(
            ProductRow product, ProductBulkCatalog catalog) => throw new NotSupportedException();

        /// <summary>
        /// The last update wins over the creation time; a price that was never updated uses the
        /// moment it was created.
        /// </summary>
        private static DateTimeOffset? Changed(SalesPrice? price) => price?.UpdatedInfo?.ModifiedAt ?? price?.CreatedInfo?.ModifiedAt;

        private static string Price(SalesPrice? price, Func<string, string> text) => price is null
            ? text("BulkCopyPricesNoPrice")
            : Changed(price) is { } when
                ? $"{price.Amount.ToString("N2", CultureInfo.CurrentCulture)} ({when.ToLocalTime():dd-MM-yyyy})"
                : price.Amount.ToString("N2", CultureInfo.CurrentCulture);
    }
}
