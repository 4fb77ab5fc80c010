/*
 * Plans and applies a change to products' standard cost price for each organizational unit
 * returned by Units(), with preview text, validation and per-unit before and after values. Plan
 * loads each product's current cost price per unit, computes the new price and stores the per-unit
 * results in _planned, keyed by product Id. ApplyOne then writes only the rows marked as changing
 * from that stored plan, so Plan must run on the same instance first. Describe and Validate read
 * only the configured settings and do not touch the plan.
 */
using System.Globalization;
using ExhaustiveMatching;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// Changes the standard cost price of the products — per organizational unit.
    /// </summary>
    public sealed class CostPriceChange : PerOrgUnitProductChange
    {
        /// <summary>
        /// Only Set, Percent and Amount are handled: margin and markup operations make Describe
        /// throw and give every row a no-basis error in Plan.
        /// </summary>
        public PriceOperation Operation { get; set; }

        /// <summary>
        /// The amount of the operation: the new standard cost price at <see cref="PriceOperation.Set"/>, otherwise
        /// the percent or amount change. Can be negative only for a change, not for a set price. Empty means
        /// nothing to change.
        /// </summary>
        public decimal? Value { get; set; }

        public PriceRounding Rounding { get; set; }

        /// <summary>
        /// Per-unit plans written by Plan and read by ApplyOne, keyed by product Id.
        /// </summary>
        private readonly Dictionary<int, List<UnitPlan>> _planned = [];

        /// <summary>
        /// OrganizationalUnitId is null for the rows passed into Plan; Before and After are display
        /// text, and Error is null when the new price could be computed.
        /// </summary>
        private sealed record UnitPlan(int? OrganizationalUnitId, decimal Amount, bool Changes, string Before, string After, string Error);

        public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
        {
            if (Value is not { } change) return string.Empty;

            // Percent and Amount show a plus sign for zero and positive values, and a negative
            // value carries its own minus; with the da-DK culture, Percent 12.5 gives "+12,5 %".
            string amount = Operation switch
            {
                PriceOperation.Set => "= " + IntervalPriceChange.Money(change),
                PriceOperation.Percent => (change < 0 ? string.Empty : "+") + change.ToString(CultureInfo.GetCultureInfo("da-DK")) + " %",
                PriceOperation.Amount => (change < 0 ? string.Empty : "+") + IntervalPriceChange.Money(change) + " kr.",
                PriceOperation.MarginAmount => throw new NotSupportedException("The cost price is not set by margin."),
                PriceOperation.MarginPercent => throw new NotSupportedException("The cost price is not set by margin."),
                PriceOperation.MarkupPercent => throw new NotSupportedException("The cost price is not set by markup."),
                _ => throw ExhaustiveMatch.Failed(Operation)
            };

            // The rounding label's text key is built from the enum name, and None adds nothing.
            string rounding = Rounding == PriceRounding.None ? string.Empty : ", " + text($"BulkPricesRound_{Rounding}");
            return string.Format(text("BulkChangeCostPriceFormat"), amount + rounding) + UnitsSuffix(catalog);
        }

        public override string Validate(ProductBulkCatalog catalog, Func<string, string> text)
        {
            if (Value is not { } change) return text("BulkChangeCostPriceNone");
            // Null means valid; a negative amount is rejected only for Set, because Percent and
            // Amount may lower the price.
            return Operation != PriceOperation.Set || change >= 0 ? null : text("BulkChangeIntervalNegative");
        }

        public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog,
            IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
        {
            List<int> ids = products.Select(it => it.Id).ToList();
            // Builds one product lookup per unit, with a null unit keyed as 0 and using the rows
            // passed in, while any other unit reloads the same product Ids for that unit from the
            // client.
            var byUnit = Units().ToDictionary(
                it => it ?? 0,
                it => (it.HasValue ? client.Load(ids, catalog, cancellationToken, it.Value) : products)
                    .ToDictionary(product => product.Id));

            // Results from an earlier Plan call are dropped, so ApplyOne sees only this run.
            _planned.Clear();
            return products.Select(product =>
            {
                // A product missing from a unit's loaded rows gets no row for that unit.
                List<UnitPlan> rows = Units()
                    .Where(unit => byUnit[unit ?? 0].ContainsKey(product.Id))
                    .Select(unit =>
                    {
                        int org = unit ?? 0;
                        decimal? before = byUnit[org][product.Id].StandardCostPrice;

                        // Lifted decimal arithmetic gives null when before is null, so Percent and
                        // Amount need an existing cost price; for example, before 80 with Percent
                        // 25 gives 80 * 1.25 = 100.
                        decimal? after = Operation switch
                        {
                            PriceOperation.Set => Value,
                            PriceOperation.Percent => before * (1 + (Value / 100)),
                            PriceOperation.Amount => before + Value,
                            _ => null
                        };

                        if (after != null)
                        {
                            // Rounding comes first and the result is then clamped, so before 80
                            // with Amount -100 plans 0 rather than -20.
                            after = Math.Max(0, PriceGrid.Round(after.Value, Rounding));
                        }

                        string error = after == null ? text("BulkCostPriceNoBasis") : null;
                        // A row with an error stores amount 0 but is not marked as changing, and
                        // neither is a row whose new price equals the old one.
                        return new UnitPlan(unit, after ?? 0m, error == null && after != before, Money(before), after == null ? "–" : IntervalPriceChange.Money(after.Value), error);
                    })
                    .ToList();

                _planned[product.Id] = rows;
                List<string> errors = rows.Where(it => it.Error != null).Select(it => Label(catalog, it.OrganizationalUnitId, it.Error)).ToList();
                // The product counts as changing if any of its units changes, and each text joins
                // the unit-labelled values with " | ".
                return new BulkPlanItem(product, rows.Any(it => it.Changes),
                    string.Join(" | ", rows.Select(it => Label(catalog, it.OrganizationalUnitId, it.Before))),
                    string.Join(" | ", rows.Select(it => Label(catalog, it.OrganizationalUnitId, it.After))),
                    errors.Count == 0 ? null : string.Join(" | ", errors));
            }).ToList();
        }

        protected override string ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
        {
            List<string> errors = [];
            // A product that Plan did not cover has no rows, so nothing is written and null is
            // returned.
            foreach (UnitPlan row in _planned.GetValueOrDefault(product.Id) ?? [])
            {
                if (!row.Changes) continue;
                string error = client.UpdateStandardCostPrice(product.Id, row.Amount, row.OrganizationalUnitId);
                // A failing unit does not stop the remaining units; its error is labelled with the
                // unit and collected.
                if (error != null) errors.Add(Label(catalog, row.OrganizationalUnitId, error));
            }

            return errors.Count == 0 ? null : string.Join(" | ", errors);
        }

        protected override List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
        {
            throw new NotSupportedException("The cost price is set per product and unit (ApplyOne).");
        }

        private static string Money(decimal? amount) => amount == null ? "–" : IntervalPriceChange.Money(amount.Value);
    }
}
