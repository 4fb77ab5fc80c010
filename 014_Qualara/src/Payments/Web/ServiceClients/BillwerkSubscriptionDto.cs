/*
 * Holds subscription fields as read from Billwerk, referring to its customer and plan by string
 * handles.
 */
namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains subscription data retrieved from Billwerk service
/// </summary>
public class BillwerkSubscriptionDto
{
    public IList<string> ActivePaymentMethods { get; set; }
    public bool AnyActivePaymentMethod { get; set; }
    public string? Customer { get; set; }
    public string Handle { get; set; } = null!;
    public bool IsCancelled { get; set; }
    public DateTime? NextPeriodStart { get; set; }
    public string? Plan { get; set; }
    public string State { get; set; } = null!;

    public BillwerkSubscriptionDto()
    {
        // Empty by default, so ActivePaymentMethods is never null on a new instance;
        // AnyActivePaymentMethod is a separate flag not derived from it.
        ActivePaymentMethods = [];
    }
}
