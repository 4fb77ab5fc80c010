/*
 * Gives the web screen id to open for each help area. Fixed areas are string constants, document
 * lists are chosen by DocumentKind, and voucher lists are chosen by a flag. The ids are used
 * exactly as written, so changing one changes which screen opens.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using ExhaustiveMatching;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Which web screen to open for each help area. The values are the screen ids.
/// </summary>
public static class ScreenHelp
{
	public const string Customers = "ScreenActorDirectoryCustomerList";
	public const string Suppliers = "ScreenActorDirectorySupplierList";
	public const string Invoices = "FinancialScreenInvoiceList";
	public const string SalesOrders = "ScreenSalesOrderList";
	public const string SalesOrder = "ScreenSalesOrderEdit";
	public const string Tasks = "ScreenFinancialTasksList";
	public const string GoodsReceipt = "ScreenPurchaseDeliveryList";
	public const string Unsettled = "ScreenUnsettledDebtorsList";
	public const string Products = "ScreenProductList";
	public const string ProductInstances = "ScreenProductInstanceList";
	public const string StockDrafts = "ScreenStockDraftList";
	public const string StockTransfers = "ScreenStockTransferDraftList";
	public const string LabelDrafts = "ScreenLabelDraftList";
	public const string Bookkeeping = "ScreenAccountingDraftList";
	public const string BankReconciliation = "ScreenAccountingImportDrafts";
	public const string Reminders = "ScreenReminderOperationList";
	public const string Settlements = "ScreenSettlementList";

	/// <summary>
	/// Only three kinds have a screen. Any other DocumentKind throws the exception built by
	/// ExhaustiveMatch.Failed instead of returning a fallback id.
	/// </summary>
	public static string Documents(DocumentKind kind) => kind switch
	{
		DocumentKind.Quotes => "ScreenSalesOrderQuoteList",
		DocumentKind.PurchaseOrders => "ScreenPurchaseOrderList",
		DocumentKind.PurchaseInvoices => "ScreenPurchaseInvoiceList",
		_ => throw ExhaustiveMatch.Failed(kind),
	};

	/// <summary>
	/// True selects the gift card list and false selects the refund coupon list.
	/// </summary>
	public static string Vouchers(bool giftCards) => giftCards ? "ScreenGiftCardList" : "ScreenRefundCouponList";
}
