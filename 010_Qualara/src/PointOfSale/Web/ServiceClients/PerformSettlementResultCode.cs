/*
 * Settlement outcome codes numbered 1 to 5; the trailing comma adds no member.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public enum PerformSettlementResultCode
	{
		Success = 1,
		AgentProfileNotConnected,
		IncorrectSettlementState,
		ProblemSalesExists,
		OtherSettlementDraftsExistsForPeriod,
	}
}
