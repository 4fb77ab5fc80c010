/*
 * Turns each item's monthly sales history into proposed min/max levels for winter and for the rest
 * of the year, plus an action relative to the current level and the reasons behind it. Only months
 * inside the look-back window and on or after the first movement are counted. Excluded items,
 * items with no sales and slow sellers return early, before any demand is computed. Otherwise
 * monthly demand comes from the optional forecast delegate or from separate winter and non-winter
 * averages, and ABC cover factors scale it into periods.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Common.Analysis
{
    /// <summary>Proposes min/max levels from the sales history.</summary>
    public static class MinMaxCalculator
    {
        public static IReadOnlyList<MinMaxProposal> Calculate(IEnumerable<MinMaxItem> items, MinMaxParameters parameters, Func<MinMaxItem, MinMaxDemand> forecast = null)
        {
            // OfType drops the null results, which are items with no current level and nothing
            // worth proposing.
            return items.Select(it => Calculate(it, parameters, forecast)).OfType<MinMaxProposal>().ToList();
        }

        public static MinMaxProposal Calculate(MinMaxItem item, MinMaxParameters parameters, Func<MinMaxItem, MinMaxDemand> forecast = null)
        {
            var from = parameters.AsOf.AddMonths(-parameters.Months);
            // The first movement is truncated to its month start so that a partial first month
            // still counts; without a first movement, MinValue sets no lower bound.
            var firstMonth = item.FirstMovement == null ? DateTime.MinValue : new DateTime(item.FirstMovement.Value.Year, item.FirstMovement.Value.Month, 1);

            // The window is half-open: with AsOf on 1 March and Months 12, it holds the months
            // starting from 1 March of the previous year through 1 February.
            var months = item.Months.Where(it => it.Start >= from && it.Start >= firstMonth && it.Start < parameters.AsOf).ToList();
            var soldMonths = months.Count(it => it.Sold > 0m);
            var soldOutMonths = months.Count(it => it.DaysOut >= parameters.SoldOutDays);
            var sold = months.Sum(it => it.Sold);

            var reasons = new List<MinMaxReason>();
            decimal? winterDemand = null, seasonDemand = null;

            if (item.CategoryId is int category && parameters.ExcludedCategoryIds.Contains(category)
                || item.SupplierId is int supplier && parameters.ExcludedSupplierIds.Contains(supplier))
            {
                reasons.Add(MinMaxReason.Excluded);
                // Excluded items keep their current level as both the winter and the season
                // period.
                return item.Current != null ? Proposal(MinMaxAction.Unchanged, item.Current, item.Current) : null;
            }

            // An item is new when its first movement is later than AsOf minus NewProductMonths;
            // new items escape the slow-seller and too-few-measurements cut-offs.
            var isNew = item.FirstMovement != null && item.FirstMovement.Value > parameters.AsOf.AddMonths(-parameters.NewProductMonths);
            if (isNew) reasons.Add(MinMaxReason.New);
            if (soldOutMonths >= parameters.OftenSoldOutMonths) reasons.Add(MinMaxReason.OftenSoldOut);
            if (SalesDropped(item, parameters)) reasons.Add(MinMaxReason.SalesDropped);

            if (sold <= 0m)
            {
                reasons.Add(MinMaxReason.NoSales);
                return item.Current != null ? Proposal(MinMaxAction.Remove, null, null) : null;
            }
            // Slow sellers that are not new are removed when expensive, and otherwise pinned at
            // min 1 and max 1.
            if (soldMonths <= parameters.SlowSoldMonths && !isNew)
            {
                if (item.CostPrice >= parameters.ExpensiveCostPrice)
                {
                    reasons.Add(MinMaxReason.SlowExpensive);
                    return item.Current != null ? Proposal(MinMaxAction.Remove, null, null) : null;
                }

                reasons.Add(MinMaxReason.Slow);
                var one = new MinMaxPeriod(1, 1);
                return item.Current != null ? Proposal(ActionFor(item.Current, one), one, one) : null;
            }

            // Demand over the whole window is the fallback when a half-year has no usable months.
            var queried = Demand(months, parameters);
            var fittedDemand = forecast?.Invoke(item);
            if (fittedDemand is not null)
            {
                reasons.Add(MinMaxReason.MlForecast);
                winterDemand = fittedDemand.Winter;
                seasonDemand = fittedDemand.Season;
            }
            else
            {
                // Vinter og sommer hver for seg.
                winterDemand = Demand(months.Where(it => parameters.IsWinter(it.Month)), parameters) ?? queried;
                seasonDemand = Demand(months.Where(it => !parameters.IsWinter(it.Month)), parameters) ?? queried;
            }

            var winter = Period(winterDemand, item.Abc, parameters);
            var season = Period(seasonDemand, item.Abc, parameters);

            if (winter == null && season == null)
                return item.Current != null ? Proposal(MinMaxAction.Remove, null, null) : null;

            // Ny: ville ligge fast på lageret på de få målingene den har.
            if (item.Current == null && soldMonths < parameters.NewSoldMonths && !isNew) return null;

            // The season period wins for the action comparison; winter cannot be null here if
            // season is, because that case returned above.
            var proposed = season ?? winter!;
            return Proposal(ActionFor(item.Current, proposed), winter, season);

            MinMaxProposal Proposal(MinMaxAction action, MinMaxPeriod w, MinMaxPeriod s)
            {
                // Bare det som over den nåværende sesongens nivå legges fysisk på den lille lageret.
                var now = parameters.IsWinter(parameters.AsOf.Month) ? w : s;
                // Only stock above the Max of the period for AsOf's half-year counts; for example,
                // stock 10 with Max 6 gives 4, and with no period the whole stock counts.
                var onSmall = Math.Max(0m, item.Stock - (now?.Max ?? 0));
                return new MinMaxProposal(item, action, w, s, soldMonths, soldOutMonths, sold, onSmall, onSmall * item.CostPrice, reasons, winterDemand, seasonDemand);
            }
        }

        private static MinMaxAction ActionFor(MinMaxPeriod current, MinMaxPeriod proposed)
        {
            if (current == null) return MinMaxAction.New;
            if (current == proposed) return MinMaxAction.Unchanged;
            // Max decides first and min breaks ties, so 2/5 to 3/5 is a Raise and 3/5 to 4/4 is a
            // Lower.
            if (proposed.Max > current.Max || (proposed.Max == current.Max && proposed.Min > current.Min)) return MinMaxAction.Raise;
            return MinMaxAction.Lower;
        }

        private static decimal? Demand(IEnumerable<MonthSales> months, MinMaxParameters parameters)
        {
            // Months with no stock all month are skipped, and partly sold-out months are scaled up
            // to a full month with a cap: Sold 6 over 30 days with 10 days out gives 6*30/20 = 9,
            // capped at 6 times MaxSoldOutCorrection.
            var values = months.Where(it => it.DaysOut < it.Days)
                               .Select(it => it.DaysOut >= parameters.SoldOutDays ? Math.Min(it.Sold * it.Days / (it.Days - it.DaysOut), it.Sold * parameters.MaxSoldOutCorrection) : it.Sold)
                               .ToList();
            return values.Count == 0 ? (decimal?)null : values.Average();
        }

        private static MinMaxPeriod Period(decimal? perMonth, string abc, MinMaxParameters parameters)
        {
            if (perMonth is not > 0m) return null;

            // A blank class is treated as C, and an unknown class falls back to the C entry or to
            // 0.5/1.
            var cover = parameters.Cover.TryGetValue(string.IsNullOrWhiteSpace(abc) ? "C" : abc.Trim().ToUpperInvariant(), out var c) ? c : parameters.Cover.GetValueOrDefault("C", (Min: 0.5m, Max: 1m));
            var min = (int)Math.Ceiling(perMonth.Value * cover.Min);
            // Both limits round up, and max is never below min; 3.2 per month with cover 0.5/1.5
            // gives min 2 and max 5.
            var max = Math.Max(min, (int)Math.Ceiling(perMonth.Value * cover.Max));
            return max == 0 ? null : new MinMaxPeriod(min, max);
        }

        /// <summary>Salget de siste seks månedene er under 40 % av salget i samme periode et år tidligere.</summary>
        private static bool SalesDropped(MinMaxItem item, MinMaxParameters parameters)
        {
            // Sums sales in the half-open range between the two month offsets before AsOf, over
            // all of the item's months rather than the analysis window.
            decimal Sold(int fromMonthsBack, int toMonthsBack) => item.Months.Where(it => it.Start >= parameters.AsOf.AddMonths(-fromMonthsBack) && it.Start < parameters.AsOf.AddMonths(-toMonthsBack)).Sum(it => it.Sold);

            var earlier = Sold(18, 12);
            // At least 4 units a year earlier are required; with 10 earlier and 3 recent, 3 is
            // below 4, so sales dropped.
            return earlier >= 4m && Sold(6, 0) < earlier * 0.4m;
        }
    }
}
