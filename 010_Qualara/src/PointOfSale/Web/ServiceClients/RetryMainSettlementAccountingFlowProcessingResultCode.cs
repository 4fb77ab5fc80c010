/*
 * Retry outcomes: Retried is 1 and WrongState is 2.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum RetryMainSettlementAccountingFlowProcessingResultCode
	{
		Retried = 1,
		WrongState
	}
}
