/*
 * Command asking for a payment link for a given amount on one sales order, optionally sent to the
 * customer, answered with GenerateSalesOrderPaymentLinkResult.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateSalesOrderPaymentLinkCommand : ICommandWithResult<GenerateSalesOrderPaymentLinkResult>
	{
		public required decimal PaymentAmount { get; set; }

		public required int SalesOrderId { get; set; }

		public required bool SendLinkToCustomer { get; set; }
	}
}
