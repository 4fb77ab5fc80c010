/*
 * Request for the bulk invoicing requisitions with the listed ids.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetBulkInvoiceSalesOrdersRequisitionsRequest : IRequest
	{
		public required IList<int> RequisitionIds { get; set; }
	}
}
