/*
 * Reasons a file was not saved: WriteFailed is 1 and AgentNotConnected is 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum OutgoingPaymentFileNotSavedReason
	{
		WriteFailed = 1,
		AgentNotConnected
	}
}
