/*
 * Request for the calculated accounting records of one invoice by id.
 */
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetCalculatedInvoiceAccountingRecordsRequest : IRequest
	{
		public required int InvoiceId { get; set; }
	}
}
