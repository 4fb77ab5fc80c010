/*
 * Budget summary at a date. It pairs the current financial period and part with the previous ones,
 * and holds budget summary items for the period and the part plus a flag marking a previous period
 * with a different split kind.
 */
using Qualara.Core.Contract.Budget.Models;

namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialAccountBudgetSummary
{
    public DateTimeOffset Date { get; set; }
    public FinancialPeriod FinancialPeriod { get; set; }
    public FinancialPeriodPart FinancialPeriodPart { get; set; }
    public bool IsPreviousFinancialPeriodHaveDifferentSplitKind { get; set; }
    public BudgetSummaryItem PeriodPartSummaryItem { get; set; }
    public BudgetSummaryItem PeriodSummaryItem { get; set; }
    public FinancialPeriod PreviousFinancialPeriod { get; set; }
    public FinancialPeriodPart PreviousFinancialPeriodPart { get; set; }
}
