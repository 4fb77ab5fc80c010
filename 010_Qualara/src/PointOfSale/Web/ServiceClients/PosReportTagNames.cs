/*
 * Report tag names, each with the "PointOfSale." prefix. "PointOfSale.SettlementRevisionLog" also
 * begins with the text of the settlement tag.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosReportTagNames
	{
		public const string AllReportsTagSystemName = "PointOfSale.Reports";
		public const string PosExchangeLabelSystemName = "PointOfSale.ExchangeLabel";
		public const string PosSettlementTagSystemName = "PointOfSale.Settlement";
		public const string PosSettlementRevLogTagSystemName = "PointOfSale.SettlementRevisionLog";
	}
}
