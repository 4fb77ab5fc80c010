/*
 * Sale report names, tags and the "saleId" parameter. The tags use the "PointOfSale." prefix
 * shared with PosReportTagNames.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class SaleReportConstants
	{
		public const string PosHistoricalSaleTagSystemName = "PointOfSale.HistoricalSale";
		public const string PosNewSaleTagSystemName = "PointOfSale.NewSale";
		public const string RevisionsReportSystemName = "Revisions";
		public const string SaleIdParameter = "saleId";
		public const string SaleLightReportSystemName = "PointOfSale.SaleReportLight";
		public const string SaleReportSystemName = "PointOfSale.SaleReport";
		/// <summary>
		/// This is the same text as PosAppendixSourceTypeNames.Settlement.
		/// </summary>
		public const string SettlementSystemName = "Settlement";
	}
}
