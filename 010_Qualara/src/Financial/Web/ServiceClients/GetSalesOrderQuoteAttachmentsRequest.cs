/*
 * Request for the attachments of one sales order quote, given a required id.
 */
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GetSalesOrderQuoteAttachmentsRequest : IRequest
	{
		public required int SalesOrderQuoteId { get; set; }
	}
}
