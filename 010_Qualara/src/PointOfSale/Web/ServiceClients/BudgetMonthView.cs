/*
 * Pairs a month's budget with an optional model of the previous year's actual amounts. BudgetModel
 * starts as null until assigned.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class BudgetMonthView
{
    public BudgetMonthModel BudgetModel { get; set; } = null!;
    public int Month { get; set; }
    public BudgetMonthModel? PreviousYearActualAmountsModel { get; set; }
    public int Year { get; set; }
}
