/*
 * Immutable budget figures whose percentage index is worked out once, in the constructor.
 */
using System;

namespace Qualara.Core.Contract.Budget.Models
{
    public class BudgetSummaryItem
    {
        public decimal ActualAmount { get; }

        public decimal BudgetAmount { get; }

        public decimal PreviousIntervalActualAmount { get; }

        /// <summary>
        /// null if no data in BudgetAmount for time range.
        /// </summary>
        public decimal? Index { get; }

        public decimal DgInPercent { get; }

        public BudgetSummaryItem(decimal actualAmount, decimal budgetAmount, decimal previousIntervalActualAmount, decimal dgInPercent = 100)
        {
            ActualAmount = actualAmount;
            BudgetAmount = budgetAmount;
            PreviousIntervalActualAmount = previousIntervalActualAmount;
            // Must run after ActualAmount and BudgetAmount are assigned, because CalculateIndex
            // reads both of them.
            Index = CalculateIndex();
            DgInPercent = Math.Round(dgInPercent, 2);
        }

        /// <summary>
        /// Actual as a percentage of budget, rounded to two decimals: actual 150 and budget 200
        /// give 75.00. A zero budget returns null, so there is no division error.
        /// </summary>
        private decimal? CalculateIndex()
        {
            if (BudgetAmount == 0)
            {
                return null;
            }

            return Math.Round(ActualAmount / BudgetAmount * 100, 2);
        }

        /// <summary>
        /// All amounts are zero, so Index is null and DgInPercent is 100.
        /// </summary>
        public static BudgetSummaryItem CreateEmpty() => new(0, 0, 0);
    }
}
