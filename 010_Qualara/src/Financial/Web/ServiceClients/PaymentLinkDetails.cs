/*
 * Settable data carrier for one payment link's details: accept and callback URLs, merchant and
 * order text, amount, a capture flag and a JSON text of all parameters.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class PaymentLinkDetails
	{
		public string AcceptUrl { get; set; }

		public string AllParamsAsJson { get; set; }

		public string CallbackUrl { get; set; }

		public bool InstantCapture { get; set; }

		public string MerchantNumber { get; set; }

		public string OrderDescription { get; set; }

		public string OrderIdentifier { get; set; }

		public decimal PaymentAmount { get; set; }
	}
}
