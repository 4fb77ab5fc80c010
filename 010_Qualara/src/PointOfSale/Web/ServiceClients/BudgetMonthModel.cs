/*
 * A budgeted month split into weeks. The constructor starts Weeks as an empty list, so it is not
 * null after construction.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class BudgetMonthModel
{
    public int Month { get; set; }
    public IList<BudgetWeekModel> Weeks { get; set; }
    public int Year { get; set; }
    public BudgetMonthModel()
    {
        Weeks = new List<BudgetWeekModel>();
    }
}
