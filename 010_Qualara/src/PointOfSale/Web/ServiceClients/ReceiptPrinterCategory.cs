/*
 * Receipt printer setting names. Most values begin with "PosPrt", while the receipt template,
 * composition sheet, product identifier and logo keys use other "Pos" prefixes.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class ReceiptPrinterCategory
	{
		/// <summary>
		/// Each template key has a matching Enabled key, both here and for the sale receipt
		/// template.
		/// </summary>
		public const string CompositionSheetTemplate = "PosCompositionSheetTemplate";
		public const string CompositionSheetTemplateEnabled = "PosCompositionSheetTemplateEnabled";
		public const string Disabled = "PosPrtDisabled";
		public const string EjectDrawerCommand = "PosPrtEjectDrawerCommand";
		/// <summary>
		/// There are three column length keys, for the first, second and third columns.
		/// </summary>
		public const string FirstColumnLength = "PosPrtFirstColumnLength";
		public const string Font = "PosPrtFont";
		public const string FontSize = "PosPrtFontSize";
		public const string GiftCardText = "PosPrtGiftCardText";
		public const string MarginBottom = "PosPrtMarginBottom";
		public const string MarginLeft = "PosPrtMarginLeft";
		public const string MarginRight = "PosPrtMarginRight";
		public const string MarginTop = "PosPrtMarginTop";
		/// <summary>
		/// Name and ReceiptPrinter share the value "PosReceiptPrinter", so they compare equal.
		/// </summary>
		public const string Name = "PosReceiptPrinter";
		public const string PrinterName = "PosPrtPrinterName";
		/// <summary>
		/// This is a default printer name value, not a setting key like the members around it.
		/// </summary>
		public const string PrinterNameDefaultValue = "SII RP-D10";
		public const string PrintInBold = "PosPrtInBold";
		public const string PrintProductIdentifier = "PosReceiptPrintProductIdentifier";
		public const string ReceiptLogoImage = "PosReceiptLogoImage";
		public const string ReceiptPrinter = "PosReceiptPrinter";
		public const string RefundCouponText = "PosPrtRefundCouponText";
		public const string SaleReceiptTemplate = "PosSaleReceiptTemplate";
		public const string SaleReceiptTemplateEnabled = "PosSaleReceiptTemplateEnabled";
		public const string SecondaryPrinterName = "PosPrtSecondaryPrinterName";
		public const string SecondColumnLength = "PosPrtSecondColumnLength";
		/// <summary>
		/// The member names say Top and Bottom, while the values end in Pre and Post.
		/// </summary>
		public const string ShopInfoBottom = "PosPrtShopInfoPost";
		public const string ShopInfoTop = "PosPrtShopInfoPre";
		public const string ThirdColumnLength = "PosPrtThirdColumnLength";
	}
}
