/*
 * Carries the result for one item: an action, separate winter and season min/max pairs, sales and
 * sold-out counts, overstock quantity and value, reasons, and optional demand figures.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Common.Analysis
{
    public sealed record MinMaxProposal(
        MinMaxItem Item,
        MinMaxAction Action,
        MinMaxPeriod Winter,
        MinMaxPeriod Season,
        int SoldMonths,
        int SoldOutMonths,
        decimal Sold,
        decimal OverstockQuantity,
        decimal OverstockValue,
        IReadOnlyList<MinMaxReason> Reasons,
        decimal? WinterDemand = null,
        decimal? SeasonDemand = null)
    {
        /// <summary>
        /// Looks only at the month of asOf; with the default winter months, October returns Winter
        /// and June returns Season.
        /// </summary>
        public MinMaxPeriod For(DateTime asOf, MinMaxParameters parameters)
        {
            return parameters.IsWinter(asOf.Month) ? Winter : Season;
        }
    }
}
