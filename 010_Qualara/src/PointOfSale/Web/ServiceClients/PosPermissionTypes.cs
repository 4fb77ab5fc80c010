/*
 * Permission type identifiers written as dotted lower-case strings. Every value is a literal, so
 * renaming a member leaves its value unchanged, and a member name does not always match its value.
 * Most values begin with a category from PosPermissionCategories, such as "pos.screen." or
 * "pos.agent.".
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
	public static class PosPermissionTypes
	{
		/// <summary>
		/// This member and ReBookSettlement lack the PermissionType prefix in their names, yet both
		/// values begin with "pos.screen." like most of the others.
		/// </summary>
		public const string ChangeSettlementAccountingDraft = "pos.screen.change.settlement.accounting.draft";
		public const string PermissionTypeAccessAdvancedRevenueBudget = "pos.screen.access.advanced.revenue.budget";
		public const string PermissionTypeAccessExchangeLabels = "pos.screen.access.exchange.labels";
		public const string PermissionTypeAccessOfflineInstances = "pos.screen.access.offline.instances";
		public const string PermissionTypeAccessRevenueBudgetSetup = "pos.screen.access.revenue.budget.setup";
		/// <summary>
		/// This value begins with "pos." but matches no category in PosPermissionCategories. The
		/// same holds for the SAF-T export value and the two sale screen configuration values.
		/// </summary>
		public const string PermissionTypeCashRegisterCertificateAccess = "pos.cash.register.certificate.access";
		public const string PermissionTypeChangeProfile = "pos.agent.change.profile";
		public const string PermissionTypeConfigureLocalAgent = "pos.screen.configure.local.agent";
		public const string PermissionTypeConfigureMobilePayPos = "pos.screen.configure.mobile.pay.pos";
		public const string PermissionTypeDownloadAgent = "pos.agent.download.agent";
		public const string PermissionTypeDownloadOfflineApp = "pos.agent.download.offline.app";
		public const string PermissionTypeDownloadOfflineServer = "pos.agent.download.offline.server";
		public const string PermissionTypeExportSafTCashRegisterDataOperationAccess = "pos.export.saft.cash.register.data.operation.access";
		/// <summary>
		/// The member name and the value use different wording here: the name says Access and the
		/// value says view.
		/// </summary>
		public const string PermissionTypePosAccessCashRegisters = "pos.screen.view.cash.registetars";
		public const string PermissionTypePosAccessNewSale = "pos.screen.create.new.sale";
		public const string PermissionTypePosAccessPreferences = "pos.screen.access.preferences";
		public const string PermissionTypePosAccessProcessedSales = "pos.screen.view.processed.sales";
		public const string PermissionTypePosAccessProductDashboardConfiguration = "pos.screen.product.dashboard.configuration";
		/// <summary>
		/// These two configuration values begin with "pos.sale.screen" rather than "pos.screen", so
		/// a prefix test on "pos.screen." leaves them out.
		/// </summary>
		public const string PermissionTypePosAccessSaleScreenButtonsConfiguration = "pos.sale.screen.buttons.configuration";
		public const string PermissionTypePosAccessSaleScreenToolbarButtonsConfiguration = "pos.sale.screen.toolbar.buttons.configuration";
		public const string PermissionTypePosAccessSettlements = "pos.screen.view.settlements";
		public const string PermissionTypePosCreateCustomer = "pos.screen.create.customer";
		public const string PermissionTypePosDirectRefundInCashRegister = "pos.screen.direct.refund.in.cash.register";
		public const string PermissionTypePosPerformSettlement = "pos.screen.perform.settlement";
		public const string PermissionTypePosScreenChangeSaleGlobalDiscount = "pos.screen.change.sale.global.discount";
		public const string PermissionTypePosScreenMarkInProgressPaymentAsCancelledOrFailed = "pos.screen.mark.in.progress.payment.as.cancelled.or.failed";
		public const string PermissionTypePosScreenMarkInProgressPaymentAsCompleted = "pos.screen.mark.in.progress.payment.as.completed";
		public const string PermissionTypePosScreenSetCustomPrice = "pos.screen.set.custom.price";
		public const string PermissionTypePosSelectCustomer = "pos.screen.select.customer";
		public const string PermissionTypePosViewSettlementExpectedCash = "pos.screen.view.settlement.expected.cash";
		/// <summary>
		/// This is the only value without a "pos." prefix; it begins with "settlement.".
		/// </summary>
		public const string PermissionTypeSettlementChangeCashAmountAtOpening = "settlement.change.cash.amount.at.opening";
		/// <summary>
		/// This value begins with the "pos.ui.dashboard" category rather than with "pos.screen.".
		/// </summary>
		public const string PermissionTypeUiDashboardAccess = "pos.ui.dashboard.access";
		public const string ReBookSettlement = "pos.screen.re.book.settlement";
	}
}
