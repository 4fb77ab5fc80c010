/*
 * Payment term data whose flag and due day count are nullable, so either may be absent.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class PaymentTermInfo
	{
		public string Identifier { get; set; }

		public bool? IsRunningMonth { get; set; }

		public int? PaymentDueDays { get; set; }
	}
}
