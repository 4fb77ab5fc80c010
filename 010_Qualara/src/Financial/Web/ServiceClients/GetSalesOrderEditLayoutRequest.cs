/*
 * Request for a sales order edit layout. Both the layout kind and the order type id are required.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetSalesOrderEditLayoutRequest : IRequest
	{
		public required SalesOrderEditLayoutKind Kind { get; set; }
		public required int SalesOrderTypeId { get; set; }
	}
}
