namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains info about the state of the subscription
/// </summary>
public class CheckBillwerkSubscriptionApprovalStateResult
{
    /// <summary>
    /// Was any payment method created for a customer associated with the subscription?
    /// </summary>
    public bool HasActivePaymentMethod { get; set; }

    /// <summary>
    /// A terminal state of the email if the email was sent and reached a terminal state, 
    /// with possible values of <see cref="BillwerkEmailState"/>.
    /// </summary>
    public BillwerkEmailState? SignUpEmailState { get; set; }

    /// <summary>
    /// Subscription with the specified UniqueId exists
    /// </summary>
    public bool SubscriptionExists { get; set; }
}
