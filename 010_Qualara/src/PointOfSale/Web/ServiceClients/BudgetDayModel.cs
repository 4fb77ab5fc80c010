/*
 * One budgeted day: an amount, its date, and the date parts stored as separate fields. Nothing
 * here ties Day, Month, Year or DayOfWeek to Date.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class BudgetDayModel
{
    public decimal Amount { get; set; }
    public DateTimeOffset Date { get; set; }
    public int Day { get; set; }
    public DayOfWeek DayOfWeek { get; set; }
    public Guid GlobalId { get; set; }
    public int Month { get; set; }
    public int Year { get; set; }
}
