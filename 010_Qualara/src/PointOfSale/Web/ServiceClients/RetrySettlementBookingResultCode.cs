/*
 * Retry booking outcomes numbered 1 to 3; the trailing comma adds no member.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum RetrySettlementBookingResultCode
	{
		RetryBookingStarted = 1,
		IncorrectSettlementState,
		CannotDiscardDraftSourceFlow,
	}
}
