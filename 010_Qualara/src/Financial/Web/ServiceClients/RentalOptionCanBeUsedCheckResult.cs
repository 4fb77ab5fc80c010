/*
 * Pairs a result code with a nullable CustomerSubscription named OtherSubscription.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class RentalOptionCanBeUsedCheckResult
{
    public RentalOptionCanBeUsedCheckResultCode Code { get; set; }

    public CustomerSubscription? OtherSubscription { get; set; }
}
