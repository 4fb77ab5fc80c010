/*
 * Rebook outcomes numbered 1 to 4, with Success as 1.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum RebookSettlementResultCode
	{
		Success = 1,
		IncorrectSettlementState,
		HasInProgressAccountingFlows,
		NoAccountingEntriesDifference
	}
}
