/*
 * Holds the source type name "Settlement", the same text as
 * SaleReportConstants.SettlementSystemName.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosAppendixSourceTypeNames
	{
		public const string Settlement = nameof(Settlement);
	}
}
