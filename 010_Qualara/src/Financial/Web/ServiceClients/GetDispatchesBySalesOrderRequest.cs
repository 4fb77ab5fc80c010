/*
 * Request for dispatches of the sales order with the given id.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDispatchesBySalesOrderRequest : IRequest
	{
		public required int SalesOrderId { get; set; }
	}
}
