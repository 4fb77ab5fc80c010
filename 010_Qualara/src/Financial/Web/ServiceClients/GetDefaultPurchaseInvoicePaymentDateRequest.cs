/*
 * Request for the default payment date of a purchase invoice, given its date and organizational
 * unit, optionally for one supplier.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;


namespace Qualara.Financial.Web.ServiceClients
{
	public class GetDefaultPurchaseInvoicePaymentDateRequest : IRequest
	{
		public required DateTimeOffset InvoiceDate { get; set; }

		public required int OrganizationalUnitId { get; set; }

		public Optional<int> SupplierId { get; set; }
	}
}
