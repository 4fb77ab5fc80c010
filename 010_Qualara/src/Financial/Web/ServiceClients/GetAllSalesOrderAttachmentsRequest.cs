/*
 * Request for all attachments of the sales order with the given id.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetAllSalesOrderAttachmentsRequest : IRequest
	{
		public required int SalesOrderId { get; set; }
	}
}
