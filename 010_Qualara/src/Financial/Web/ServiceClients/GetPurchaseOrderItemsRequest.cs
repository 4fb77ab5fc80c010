/*
 * Request carrying a required list of purchase order item ids.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class GetPurchaseOrderItemsRequest : IRequest
{
	public required IList<int> ItemIds { get; set; }
}
