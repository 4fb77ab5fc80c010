/*
 * Outcome kind of a sales order payment link request and its URL, if any.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateSalesOrderPaymentLinkResult
	{
		public GenerateSalesOrderPaymentLinkResultKind ResultKind { get; set; }

		public string? Url { get; set; }
	}
}
