/*
 * Request for dispatches of the sales order items with the listed ids.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDispatchesBySalesOrderItemIdsRequest : IRequest
	{
		public required IList<int> SalesOrderItemIds { get; set; }
	}
}
