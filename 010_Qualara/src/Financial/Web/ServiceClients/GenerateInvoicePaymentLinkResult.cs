/*
 * Outcome kind of an invoice payment link request and the link URL, if any.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateInvoicePaymentLinkResult
	{
		public GenerateInvoicePaymentLinkResultKind ResultKind { get; set; }

		public string? Url { get; set; }
	}
}
