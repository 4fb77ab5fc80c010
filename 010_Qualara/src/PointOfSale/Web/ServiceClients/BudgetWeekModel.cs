/*
 * A week of budget days, numbered within its year. The constructor starts Days as an empty list.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class BudgetWeekModel
{
    public IList<BudgetDayModel> Days { get; set; }
    public int WeekNumberInYear { get; set; }
    public BudgetWeekModel()
    {
        Days = new List<BudgetDayModel>();
    }
}
