/*
 * Paged query for purchase order items. Count and Offset are required, IncludeOverallEntryCount is
 * a nullable bool, and there are Optional filters on delivery, organizational units, products and
 * order states.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrderItemPageRequest : IRequest, IGetEntryPageRequestBase
{
	public required int Count { get; set; }
	public bool? IncludeOverallEntryCount { get; set; }
	public required int Offset { get; set; }
	public Optional<BoolFilterOptions> IsDeliveredOptions { get; set; }
	public Optional<IList<int>> OrganizationalUnitIds { get; set; }
	public Optional<IList<int>> ProductIds { get; set; }
	public Optional<IList<PurchaseOrderState>> PurchaseOrderStates { get; set; }
}
