/*
 * Help tag names in three groups: reports, screens and setting categories, separated by blank
 * lines. Every value comes from nameof, so each one equals its member name exactly, and renaming a
 * member changes its stored text.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosHelpTags
	{
		/// <summary>
		/// Each report tag begins with ReportPos. ReportPosSale is also the start of
		/// ReportPosSaleLight, so those two values differ only by the trailing Light.
		/// </summary>
		public const string ReportPosExchangeLabels = nameof(ReportPosExchangeLabels);
		public const string ReportPosMobilePayQrCodeSign = nameof(ReportPosMobilePayQrCodeSign);
		public const string ReportPosRevisions = nameof(ReportPosRevisions);
		public const string ReportPosSale = nameof(ReportPosSale);
		public const string ReportPosSaleLight = nameof(ReportPosSaleLight);
		public const string ReportPosSettlement = nameof(ReportPosSettlement);

		/// <summary>
		/// Screen tags begin with Screen and, like the other groups, are kept in alphabetical
		/// order.
		/// </summary>
		public const string ScreenOutgoingExpenseList = nameof(ScreenOutgoingExpenseList);
		public const string ScreenRecalculateStockConsumption = nameof(ScreenRecalculateStockConsumption);
		public const string ScreenSettlementEdit = nameof(ScreenSettlementEdit);
		public const string ScreenSettlementList = nameof(ScreenSettlementList);

		/// <summary>
		/// Setting category tags begin with SettingCategoryPos. The ones for the agent application
		/// continue with AgentApp, and the rest name a feature area directly.
		/// </summary>
		public const string SettingCategoryPosAgentAppFlatpay = nameof(SettingCategoryPosAgentAppFlatpay);
		public const string SettingCategoryPosAgentApplication = nameof(SettingCategoryPosAgentApplication);
		public const string SettingCategoryPosAgentAppMobilePay = nameof(SettingCategoryPosAgentAppMobilePay);
		/// <summary>
		/// Six tags, from NetsDevice through NetsPaymentTerminal, share the AgentAppNets stem.
		/// </summary>
		public const string SettingCategoryPosAgentAppNetsDevice = nameof(SettingCategoryPosAgentAppNetsDevice);
		public const string SettingCategoryPosAgentAppNetsGeneral = nameof(SettingCategoryPosAgentAppNetsGeneral);
		public const string SettingCategoryPosAgentAppNetsHost = nameof(SettingCategoryPosAgentAppNetsHost);
		public const string SettingCategoryPosAgentAppNetsLog = nameof(SettingCategoryPosAgentAppNetsLog);
		public const string SettingCategoryPosAgentAppNetsMsgRouter = nameof(SettingCategoryPosAgentAppNetsMsgRouter);
		public const string SettingCategoryPosAgentAppNetsPaymentTerminal = nameof(SettingCategoryPosAgentAppNetsPaymentTerminal);
		public const string SettingCategoryPosAgentAppReceiptPrinter = nameof(SettingCategoryPosAgentAppReceiptPrinter);
		public const string SettingCategoryPosAgentAppSoftpay = nameof(SettingCategoryPosAgentAppSoftpay);
		public const string SettingCategoryPosAgentAppStripe = nameof(SettingCategoryPosAgentAppStripe);
		public const string SettingCategoryPosAgentAppVerifoneGeneral = nameof(SettingCategoryPosAgentAppVerifoneGeneral);
		/// <summary>
		/// This help tag value is "SettingCategoryPosAgentAppVerifoneP400General", which is not the
		/// same text as P400GeneralCategory.Name, "PosAgentVerifoneP400General", so the two strings
		/// are not interchangeable.
		/// </summary>
		public const string SettingCategoryPosAgentAppVerifoneP400General = nameof(SettingCategoryPosAgentAppVerifoneP400General);
		public const string SettingCategoryPosAgentAppVerifoneP400Terminal = nameof(SettingCategoryPosAgentAppVerifoneP400Terminal);
		public const string SettingCategoryPosAgentAppVerifonePaymentTerminal = nameof(SettingCategoryPosAgentAppVerifonePaymentTerminal);
		public const string SettingCategoryPosAgentAppVippsEPayment = nameof(SettingCategoryPosAgentAppVippsEPayment);
		public const string SettingCategoryPosAgentAppWorldline = nameof(SettingCategoryPosAgentAppWorldline);
		/// <summary>
		/// From here on, the setting categories drop the AgentApp stem.
		/// </summary>
		public const string SettingCategoryPosBarcodeScanner = nameof(SettingCategoryPosBarcodeScanner);
		public const string SettingCategoryPosCashRegister = nameof(SettingCategoryPosCashRegister);
		public const string SettingCategoryPosExchangeLabel = nameof(SettingCategoryPosExchangeLabel);
		public const string SettingCategoryPosFinancial = nameof(SettingCategoryPosFinancial);
		/// <summary>
		/// nameof copies the casing of PdF exactly, which matters to any case-sensitive comparison.
		/// </summary>
		public const string SettingCategoryPosNativePdFPrinting = nameof(SettingCategoryPosNativePdFPrinting);
		public const string SettingCategoryPosOfflineServer = nameof(SettingCategoryPosOfflineServer);
		public const string SettingCategoryPosReports = nameof(SettingCategoryPosReports);
		public const string SettingCategoryPosRevenueBudget = nameof(SettingCategoryPosRevenueBudget);
		/// <summary>
		/// This value differs from PosRootCategory.Name, which is "PosRoot".
		/// </summary>
		public const string SettingCategoryPosRoot = nameof(SettingCategoryPosRoot);
		public const string SettingCategoryPosSettlement = nameof(SettingCategoryPosSettlement);
		public const string SettingCategoryPosSupplierPurchaseOrderExport = nameof(SettingCategoryPosSupplierPurchaseOrderExport);
		public const string SettingCategoryPosUiSettings = nameof(SettingCategoryPosUiSettings);
	}
}
