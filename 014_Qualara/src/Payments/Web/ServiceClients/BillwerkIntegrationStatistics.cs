namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Contains number of customers, plans, subscriptions, and invoices registered in Billwerk
/// </summary>
public class BillwerkIntegrationStatistics
{
    /// <summary>
    /// These counts are plain settable ints, so zero means no items were counted or no value was
    /// assigned.
    /// </summary>
    public int CustomersCount { get; set; }
    public int InvoicesCount { get; set; }
    public int PlansCount { get; set; }
    public int SubscriptionCount { get; set; }
}
