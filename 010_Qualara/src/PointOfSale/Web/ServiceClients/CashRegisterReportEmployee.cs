/*
 * An employee shown on a cash register report, with an id and a display name that starts as null
 * until set.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class CashRegisterReportEmployee
{
    public string DisplayName { get; set; } = null!;
    public int EmployeeId { get; set; }
}
