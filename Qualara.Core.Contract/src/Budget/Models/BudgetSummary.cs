/*
 * Budget figures for one date: a required current-day item, optional month-to-date and
 * year-to-date items, and an optional previous-year amount with its own date.
 */
using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Contract.Budget.Models
{
    [PublicModel]
    public class BudgetSummary
    {
        public DateTimeOffset Date { get; set; }

        public DateTimeOffset PreviousYearDate { get; set; }

        public Optional<decimal> PreviousYearAmount { get; set; }

        /// <summary>
        /// The required modifier makes every object initializer set this item; CreateEmpty gives a
        /// zero item when there is nothing to report.
        /// </summary>
        public required BudgetSummaryItem CurrentDaySummaryItem { get; set; }

        public Optional<BudgetSummaryItem> MonthToCurrentDaySummaryItem { get; set; }

        public Optional<BudgetSummaryItem> YearToCurrentDaySummaryItem { get; set; }
    }
}
