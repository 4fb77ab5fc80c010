/*
 * Links an import requisition to a customer subscription and a plan handle; each link is held both
 * as a required id and as an object reference that defaults to null.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("ImportBillwerkCustomerRequisitionSubscription Id={Id}")]
public class ImportBillwerkCustomerRequisitionSubscription
{
	public required string BillwerkPlanHandle { get; set; }

	public CustomerSubscription CustomerSubscription { get; set; } = default!;

	public required int CustomerSubscriptionId { get; set; }

	public int Id { get; set; }

	public OriginalPlanDeletedResult? OriginalPlanDeletedResult { get; set; } = default!;

	public ImportBillwerkCustomerRequisition Requisition { get; set; } = default!;

	public required int RequisitionId { get; set; }
}
