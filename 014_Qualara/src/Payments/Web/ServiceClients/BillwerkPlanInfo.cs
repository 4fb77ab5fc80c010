namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Information about a billable item registered in Billwerk. 
/// It has billing interval cycle and can include one or more subscriptions.
///</summary>
public class BillwerkPlanInfo
{
    /// <summary>
    /// The amount that a subscription under this plan will pay every billing period,
    /// e.g. monthly.
    /// </summary>
    /// <remarks>
    /// To charge other amounts, use invoices and invoice lines.
    /// See https://reference.billwerk.com/reference/post_partner-plans.
    /// </remarks>
    public required int AmountInMinorUnits { get; set; }

    /// <summary>
    /// The plan's unique handle. It cannot be changed.
    /// </summary>
    public required string Handle { get; set; }
    
    /// <summary>
    /// The length of an interval. 
    /// </summary>
    public required int IntervalLength { get; set; }

    /// <summary>
    /// This name will be shown in the Billwerk merchant portal, 
    /// and to the consumer during the subscription approval flow.
    /// </summary>
    public required string Name { get; set; }

    /// <summary>
    /// How the plan charges, typically <see cref="ScheduleType.Periodically"/>.
    /// </summary>
    public required string ScheduleType { get; set; }
}
