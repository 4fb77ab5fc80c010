/*
 * Short description of one discount, including whether it is manual, as listed in calculation
 * results.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class DiscountInfo
{
    public int DiscountId { get; set; }
    public string DisplayName { get; set; }
    public bool IsManual { get; set; }
    public string SystemName { get; set; }
}
