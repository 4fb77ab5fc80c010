/*
 * Holds two flags about the day before and the day after, both false by default.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class RentalSettings
{
    public bool ShouldBlockDayAfter { get; set; }
    public bool ShouldBlockDayBefore { get; set; }
}
