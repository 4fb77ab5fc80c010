/*
 * Command asking for a payment link for one invoice, optionally sent to the customer, and answered
 * with GenerateInvoicePaymentLinkResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateInvoicePaymentLinkCommand : ICommandWithResult<GenerateInvoicePaymentLinkResult>
	{
		public required int InvoiceId { get; set; }

		public required bool SendLinkToCustomer { get; set; }
	}
}
