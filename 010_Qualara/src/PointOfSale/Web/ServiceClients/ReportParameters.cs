/*
 * Report parameter name "settlementId", in the same camel case as
 * SaleReportConstants.SaleIdParameter.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class ReportParameters
	{
		public const string SettlementId = "settlementId";
	}
}
