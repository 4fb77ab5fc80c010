namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Information about a customer's subscription in Billwerk
/// </summary>
public class BillwerkSubscriptionInfo
{
    /// <summary>
    /// A unique handle of the subscription registered in Billwerk
    /// </summary>
    /// <remarks>
    /// Billwerk dictates subscription handle has this format
    /// <see href="https://reference.billwerk.com/reference/get_partner-companies"/>"
    /// </remarks>
    public required string Handle { get; set; }

    /// <summary>
    /// Is the user charged if another subscription is started? This subscription has been cancelled 
    /// if so, either it was explicitly cancelled, e.g. by a customer, or there's no payment method and Billwerk 
    /// automatically did it
    /// </summary>
    public required bool IsCancelled { get; set; }

    /// <summary>
    /// Next charge, or null if there will be no charge
    /// </summary>
    public required DateTime? NextPeriodStart { get; set; }

    /// <summary>
    /// A handle of a plan that is related to the subscription
    /// </summary>
    public required string Plan { get; set; }
}
