/*
 * Shared limits and defaults for sales, products, receipts and settlements.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PointOfSaleConstants
	{
		public const int MaxBestSellersTopCount = 200;
		/// <summary>
		/// With MinSaleGlobalDiscountPercent, this bounds the global discount percent to the range
		/// 1 to 99.
		/// </summary>
		public const int MaxSaleGlobalDiscountPercent = 99;
		public const int MinParkPosition = 1;
		public const int MinSaleGlobalDiscountPercent = 1;
		public const int ProductBarCodeMaxLength = 50;
		/// <summary>
		/// The default of 58 lies inside the range of 15 to 85 set by the Min and Max widths below.
		/// </summary>
		public const int ProductDashboardWidthInPercentsDefault = 58;
		public const int ProductDashboardWidthInPercentsMax = 85;
		public const int ProductDashboardWidthInPercentsMin = 15;
		public const string ProductLocationPrefix = "?Z";
		/// <summary>
		/// The maximum lengths here are separate values, so a change to one leaves the others
		/// alone.
		/// </summary>
		public const int ReceiptMaxLength = 10000;
		public const int SaleIdentifierMaxLength = 50;
		public const int SaleNoteMaxLength = 255;
		public const int SettlementStatusEntryMaxLength = 16000;
		public const int VoucherNumberMaxLength = 50;
	}
}
