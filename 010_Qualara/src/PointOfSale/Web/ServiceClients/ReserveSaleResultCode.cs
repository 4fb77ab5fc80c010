/*
 * Reserve outcomes numbered 1 to 4, with HavePayments as 4.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum ReserveSaleResultCode
	{
		Success = 1,
		IncorrectState,
		AgentProfileIsNotConnected,
		HavePayments
	}
}
