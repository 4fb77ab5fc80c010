/*
 * Request for several purchase orders by id, with a required property-load selection.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrdersByIdsRequest : IRequest
{
	public required IList<int> Ids { get; set; }
	public required PurchaseOrderProperties PropertiesToLoad { get; set; }
}
