/*
 * Outcome kind of outgoing payment file generation plus the ids of payments already exported; that
 * list starts empty.
 */
namespace Qualara.Financial.Web.ServiceClients
{
	public class GenerateOutgoingPaymentFileResult
	{
		public List<int> AlreadyExportedPaymentIds { get; set; }

		public GenerateOutgoingPaymentFileResultKind Kind { get; set; }

		public GenerateOutgoingPaymentFileResult()
		{
			AlreadyExportedPaymentIds = new List<int>();
		}
	}
}
