using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Payments.Web.ServiceClients;

public class FakeBillwerkStateResult
{
    /// <summary>
    /// Is currently operating against Billwerk or using a cached fake state?
    /// </summary>
    public bool IsEnabled { get; set; }

    /// <summary>
    /// The lists are nullable, so null can mean no state was returned, which differs from an empty
    /// list.
    /// </summary>
    public IReadOnlyList<BillwerkInvoiceDto>? Invoices { get; set; }
    public IReadOnlyList<BillwerkPlanDto>? Plans { get; set; }
    public IReadOnlyList<BillwerkSubscriptionDto>? Subscriptions { get; set; }
}
