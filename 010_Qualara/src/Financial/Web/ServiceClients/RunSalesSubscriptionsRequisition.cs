/*
 * Models a requisition to run sales subscriptions. The requisition holds its date, state, error
 * text, invoicing method and grouping choice, plus two child lists, historic records and
 * subscriptions. Each child points back to its owner through its Requisition property. A page type
 * wraps lists of requisitions for paged results. The constructors start every list empty, and the
 * DebuggerDisplay attributes show each object's Id in the debugger.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WorkQueues;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("RunSalesSubscriptionsRequisition Id={Id}")]
public class RunSalesSubscriptionsRequisition
{
    public DateTimeOffset CreatedAt { get; set; }
    public DateTime Date { get; set; }
    public string Error { get; set; }
    public IList<RunSalesSubscriptionsRequisitionHistoricRecord> HistoricRecords { get; set; }
    public int Id { get; set; }
    public SalesSubscriptionInvoicingMethod InvoicingMethod { get; set; }
    public int OrganizationalUnitId { get; set; }
    /// <summary>
    /// RequestedBy is a plain integer id, not a user object.
    /// </summary>
    public int RequestedBy { get; set; }
    public bool ShouldGroupPerCustomer { get; set; }
    public BackgroundWorkerRequisitionState State { get; set; }
    public IList<RunSalesSubscriptionsRequisitionSubscription> Subscriptions { get; set; }
    public DateTimeOffset UpdatedAt { get; set; }

    public RunSalesSubscriptionsRequisition()
    {
        HistoricRecords = new List<RunSalesSubscriptionsRequisitionHistoricRecord>();
        Subscriptions = new List<RunSalesSubscriptionsRequisitionSubscription>();
    }
}

[DebuggerDisplay("RunSalesSubscriptionsRequisitionHistoricRecord Id={Id}")]
public class RunSalesSubscriptionsRequisitionHistoricRecord
{
    public SalesSubscriptionHistoricRecord HistoricRecord { get; set; }
    public int Id { get; set; }
    /// <summary>
    /// Back-reference to the owning requisition; when both sides are filled, the object graph
    /// contains a cycle.
    /// </summary>
    public RunSalesSubscriptionsRequisition Requisition { get; set; }
}

public class RunSalesSubscriptionsRequisitionsPage : IPageResult<RunSalesSubscriptionsRequisition>
{
	public IList<RunSalesSubscriptionsRequisition> Entries { get; set; }
	public int? OverallEntryCount { get; set; }

	public RunSalesSubscriptionsRequisitionsPage ()
	{
		Entries = new List<RunSalesSubscriptionsRequisition>();
	}
}

[DebuggerDisplay("RunSalesSubscriptionsRequisitionSubscription Id={Id}")]
public class RunSalesSubscriptionsRequisitionSubscription
{
    public CustomerSubscription CustomerSubscription { get; set; }
    /// <summary>
    /// The customer subscription id is nullable while SubscriptionId is not, so an entry may have
    /// no customer subscription.
    /// </summary>
    public int? CustomerSubscriptionId { get; set; }
    public int Id { get; set; }
    public RunSalesSubscriptionsRequisition Requisition { get; set; }
    public SalesSubscription Subscription { get; set; }
    public int SubscriptionId { get; set; }
}
