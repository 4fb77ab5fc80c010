/*
 * Request for the default payment due date of an invoice, given its date and organizational unit,
 * with an optional payment term.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDefaultInvoicePaymentDueDateRequest : IRequest
	{
		public required DateTimeOffset InvoiceDate { get; set; }

		public required int OrganizationalUnitId { get; set; }

		public Optional<PaymentTermInfo> PaymentTerm { get; set; }
	}
}
