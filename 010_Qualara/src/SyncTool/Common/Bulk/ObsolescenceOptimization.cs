/*
 * Records describing a stock obsolescence write-down, where a product's proposal holds its stock
 * layers and the proposed write-down lines. Totals for count, value and write-down are computed
 * from those lists each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk
{
    public sealed record ObsolescenceLayer(
        int? VariantId,
        int? InstanceId,
        int OrganizationalUnitId,
        int LocationId,
        DateTimeOffset StockDate,
        DateTimeOffset OriginalStockDate,
        decimal Count,
        decimal CostPrice,
        decimal BaseCostPrice,
        decimal WrittenDownPercent);

    public sealed record ObsolescenceLine(
        int? VariantId,
        int? InstanceId,
        int OrganizationalUnitId,
        int LocationId,
        DateTimeOffset StockDate,
        DateTimeOffset OriginalStockDate,
        decimal Count,
        decimal CostPrice,
        decimal NewCostPrice,
        decimal Percent)
    {
        /// <summary>
        /// Ten units at cost 5 marked down to 3 write down 20; a new cost above the old one gives a
        /// negative amount.
        /// </summary>
        public decimal WriteDown => Count * (CostPrice - NewCostPrice);
    }

    public sealed record ObsolescenceProposal(
        ProductRow Product,
        IReadOnlyList<ObsolescenceLayer> Layers,
        IReadOnlyList<ObsolescenceLine> Lines,
        decimal ClassPercent,
        bool Excluded)
    {
        public decimal Count => Layers.Sum(it => it.Count);

        /// <summary>
        /// Value comes from layers while WriteDown comes from lines.
        /// </summary>
        public decimal Value => Layers.Sum(it => it.Count * it.CostPrice);

        public decimal WriteDown => Lines.Sum(it => it.WriteDown);

        /// <summary>
        /// Null with no layers; uses the original date, not StockDate.
        /// </summary>
        public DateTimeOffset? OldestStockDate => Layers.Count == 0 ? null : Layers.Min(it => it.OriginalStockDate);

        /// <summary>
        /// DefaultIfEmpty yields zero for no lines instead of Max throwing.
        /// </summary>
        public decimal MaxPercent => Lines.Select(it => it.Percent).DefaultIfEmpty(decimal.Zero).Max();
    }
}
