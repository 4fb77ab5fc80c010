/*
 * Holds the settings that tune min/max analysis: a reference month, a look-back length in months,
 * which calendar months count as winter, sold-out, slow-sale and newness thresholds, a cost
 * threshold, per-class cover months, and category and supplier exclusions. Every property is
 * init-only, so an instance is set up once through an object initializer and only read afterwards.
 * Any property left unset keeps the default shown here.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Analysis
{
    public sealed class MinMaxParameters
    {
        /// <summary>
        /// Defaults to the first day of the current month, read when the instance is created; a
        /// parameters object made on the 20th still points at the 1st.
        /// </summary>
        public DateTime AsOf { get; init; } = new DateTime(
            DateTime.Today.Year,
            DateTime.Today.Month,
            1);

        public int Months { get; init; } = 12;

        /// <summary>
        /// Uses month numbers 1 to 12 as DateTime.Month gives them; the default covers September
        /// through February.
        /// </summary>
        public IReadOnlySet<int> WinterMonths { get; init; } = new HashSet<int> { 9, 10, 11, 12, 1, 2 };

        public int SoldOutDays { get; init; } = 7;

        public decimal MaxSoldOutCorrection { get; init; } = 2;

        public int OftenSoldOutMonths { get; init; } = 3;

        public int SlowSoldMonths { get; init; } = 3;

        public decimal ExpensiveCostPrice { get; init; } = 2000m;

        public int NewSoldMonths { get; init; } = 6;

        public int NewProductMonths { get; init; } = 6;

        /// <summary>
        /// Per product class, the months of cover for min and for max; for example class B uses
        /// 0.75 and 1.5 months.
        /// </summary>
        public IReadOnlyDictionary<string, (decimal Min, decimal Max)> Cover { get; init; } =
            new Dictionary<string, (decimal, decimal)>
            {
                ["A"] = (1m, 2m),
                ["B"] = (0.75m, 1.5m),
                ["C"] = (0.5m, 1m)
            };
        /// <summary>
        /// Both exclusion sets start empty, so nothing is excluded unless sets are supplied.
        /// </summary>
        public IReadOnlySet<int> ExcludedCategoryIds { get; init; } = new HashSet<int>();
        public IReadOnlySet<int> ExcludedSupplierIds { get; init; } = new HashSet<int>();

        /// <summary>
        /// Checks only the configured set: with the defaults, 11 gives true and 5 gives false.
        /// </summary>
        public bool IsWinter(int month) => WinterMonths.Contains(month);
    }
}
