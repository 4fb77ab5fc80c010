/*
 * Entity type names. Every member except Sale uses nameof, so Sale alone has a value, "PosSale",
 * that differs from its member name.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosEntityTypeConstants
	{
		public const string ConvertedPosSale = nameof(ConvertedPosSale);
		public const string Sale = "PosSale";
		public const string SaleItem = nameof(SaleItem);
		public const string SaleRefundItem = nameof(SaleRefundItem);
		public const string SaleReturnItem = nameof(SaleReturnItem);
	}
}
