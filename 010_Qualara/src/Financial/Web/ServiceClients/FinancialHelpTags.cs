/*
 * Declares string keys in four families marked by member prefix: Report keys, Screen keys,
 * SettingCategory keys and two Survey keys. Each member is a const, so C# copies its literal into
 * every assembly that references it at compile time, and a changed value reaches only code that is
 * rebuilt against it. The rule linking member name to literal differs per family, so when tracing
 * where a key is matched, search for the literal rather than the name.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// A static class of const fields only, so it cannot be instantiated and members are read as
    /// FinancialHelpTags.Name. Members are listed in alphabetical order of name, ignoring case, and
    /// so fall into one block per family. The compiler rejects a duplicate member name but not two
    /// members with the same literal, and the sorted order makes such repeats easier to spot.
    /// </summary>
    public static class FinancialHelpTags
    {
        /// <summary>
        /// Report keys: each literal is the member name with "Report" widened to "ReportFinancial",
        /// for example ReportBackOrder gives "ReportFinancialBackOrder". A new report key built by
        /// the same rule matches the form of the other twenty-nine.
        /// </summary>
        public const string ReportBackOrder = "ReportFinancialBackOrder";
        public const string ReportCustomerRentalContractReference = "ReportFinancialCustomerRentalContractReference";
        public const string ReportCustomerSubscriptionReference = "ReportFinancialCustomerSubscriptionReference";
        /// <summary>
        /// The four dashboard keys share the "ReportFinancialDashboard" prefix, and
        /// "ReportFinancialDashboardRevenue" is itself a prefix of the Simpel and Timeline revenue
        /// literals, so a starts-with test on it matches all three; only an exact comparison tells
        /// them apart.
        /// </summary>
        public const string ReportDashboardCreditorDebtorTimeline = "ReportFinancialDashboardCreditorDebtorTimeline";
        public const string ReportDashboardRevenue = "ReportFinancialDashboardRevenue";
        public const string ReportDashboardRevenueSimpel = "ReportFinancialDashboardRevenueSimpel";
        public const string ReportDashboardRevenueTimeline = "ReportFinancialDashboardRevenueTimeline";
        public const string ReportDashboardStockTimeline = "ReportFinancialDashboardStockTimeline";
        public const string ReportDispatch = "ReportFinancialDispatch";
        /// <summary>
        /// Dispatch, Invoice, SalesOrder and SalesOrderQuote each come with a Light variant whose
        /// literal is the base literal plus "Light", so the base literal is again a prefix of its
        /// variant.
        /// </summary>
        public const string ReportDispatchLight = "ReportFinancialDispatchLight";
        public const string ReportGiftCardEdit = "ReportFinancialGiftCardEdit";
        public const string ReportGiftCardsList = "ReportFinancialGiftCardsList";
        public const string ReportInvoice = "ReportFinancialInvoice";
        public const string ReportInvoiceLight = "ReportFinancialInvoiceLight";
        public const string ReportPurchaseDelivery = "ReportFinancialPurchaseDelivery";
        public const string ReportPurchaseDeliveryList = "ReportFinancialPurchaseDeliveryList";
        public const string ReportPurchaseInvoice = "ReportFinancialPurchaseInvoice";
        public const string ReportPurchaseInvoiceList = "ReportFinancialPurchaseInvoiceList";
        public const string ReportPurchaseOrder = "ReportFinancialPurchaseOrder";
        public const string ReportPurchaseOrderList = "ReportFinancialPurchaseOrderList";
        public const string ReportRefundCouponsList = "ReportFinancialRefundCouponsList";
        public const string ReportSalesOrder = "ReportFinancialSalesOrder";
        public const string ReportSalesOrderLight = "ReportFinancialSalesOrderLight";
        public const string ReportSalesOrderQuote = "ReportFinancialSalesOrderQuote";
        public const string ReportSalesOrderQuoteLight = "ReportFinancialSalesOrderQuoteLight";
        public const string ReportSalesOrderReceipt = "ReportFinancialSalesOrderReceipt";
        /// <summary>
        /// This member has "Orders" in the plural, unlike the other sales-order report keys, and
        /// its literal keeps that spelling: "ReportFinancialSalesOrdersHours".
        /// </summary>
        public const string ReportSalesOrdersHours = "ReportFinancialSalesOrdersHours";
        public const string ReportStockDraftEntries = "ReportFinancialStockDraftEntries";
        public const string ReportSurvey = "ReportFinancialSurvey";
        public const string ReportTasks = "ReportFinancialTasks";
        /// <summary>
        /// Screen keys: for most of them the literal equals the member name exactly, for example
        /// ScreenActionCodeEdit is "ScreenActionCodeEdit". Three members break that rule and are
        /// marked below, so the name alone does not give the literal.
        /// </summary>
        public const string ScreenActionCodeEdit = "ScreenActionCodeEdit";
        public const string ScreenActionCodeList = "ScreenActionCodeList";
        public const string ScreenBankAccountSetupEdit = "ScreenBankAccountSetupEdit";
        public const string ScreenBankAccountSetupList = "ScreenBankAccountSetupList";
        public const string ScreenCreditorPreferencesDialog = "ScreenCreditorPreferencesDialog";
        public const string ScreenCustomerRentalContractList = "ScreenCustomerRentalContractList";
        public const string ScreenCustomerSubscriptionList = "ScreenCustomerSubscriptionList";
        public const string ScreenDebtorPreferencesDialog = "ScreenDebtorPreferencesDialog";
        public const string ScreenDiscountEdit = "ScreenDiscountEdit";
        public const string ScreenDiscountList = "ScreenDiscountList";
        public const string ScreenDispatchEdit = "ScreenDispatchEdit";
        public const string ScreenDispatchList = "ScreenDispatchList";
        public const string ScreenFinancialNumberSeriesSetup = "ScreenFinancialNumberSeriesSetup";
        public const string ScreenFinancialSettings = "ScreenFinancialSettings";
        public const string ScreenFinancialTasksList = "ScreenFinancialTasksList";
        public const string ScreenGiftCardList = "ScreenGiftCardList";
        public const string ScreenGiftCardTypeEdit = "ScreenGiftCardTypeEdit";
        public const string ScreenGiftCardTypeList = "ScreenGiftCardTypeList";
        public const string ScreenIncomingEanRequisitionsList = "ScreenIncomingEanRequisitionsList";
        public const string ScreenInvoiceEanRequisitionsList = "ScreenInvoiceEanRequisitionsList";
        /// <summary>
        /// ScreenInvoiceEdit and ScreenInvoiceList carry a leading "Financial" in their literals,
        /// "FinancialScreenInvoiceEdit" and "FinancialScreenInvoiceList", so a string built from
        /// the member name would not match them.
        /// </summary>
        public const string ScreenInvoiceEdit = "FinancialScreenInvoiceEdit";
        public const string ScreenInvoiceList = "FinancialScreenInvoiceList";
        public const string ScreenLimitEdit = "ScreenLimitEdit";
        public const string ScreenLimitList = "ScreenLimitList";
        /// <summary>
        /// The third screen key with the leading "Financial" in its literal:
        /// "FinancialScreenOutgoingPaymentList".
        /// </summary>
        public const string ScreenOutgoingPaymentList = "FinancialScreenOutgoingPaymentList";
        public const string ScreenPaymentLinkMessageSettings = "ScreenPaymentLinkMessageSettings";
        public const string ScreenPaymentLinksList = "ScreenPaymentLinksList";
        public const string ScreenPurchaseDeliveryEdit = "ScreenPurchaseDeliveryEdit";
        public const string ScreenPurchaseDeliveryList = "ScreenPurchaseDeliveryList";
        public const string ScreenPurchaseInvoiceEdit = "ScreenPurchaseInvoiceEdit";
        public const string ScreenPurchaseInvoiceList = "ScreenPurchaseInvoiceList";
        public const string ScreenPurchaseOrderEdit = "ScreenPurchaseOrderEdit";
        public const string ScreenPurchaseOrderList = "ScreenPurchaseOrderList";
        public const string ScreenRefundCouponList = "ScreenRefundCouponList";
        public const string ScreenRentalContractList = "ScreenRentalContractList";
        public const string ScreenSalesOrderCustomFieldEdit = "ScreenSalesOrderCustomFieldEdit";
        public const string ScreenSalesOrderCustomFieldList = "ScreenSalesOrderCustomFieldList";
        public const string ScreenSalesOrderEdit = "ScreenSalesOrderEdit";
        public const string ScreenSalesOrderItemStateEdit = "ScreenSalesOrderItemStateEdit";
        public const string ScreenSalesOrderItemStateList = "ScreenSalesOrderItemStateList";
        public const string ScreenSalesOrderList = "ScreenSalesOrderList";
        public const string ScreenSalesOrderQuoteEdit = "ScreenSalesOrderQuoteEdit";
        public const string ScreenSalesOrderQuoteList = "ScreenSalesOrderQuoteList";
        public const string ScreenSalesOrderTypeEdit = "ScreenSalesOrderTypeEdit";
        public const string ScreenSalesOrderTypeList = "ScreenSalesOrderTypeList";
        public const string ScreenSaleSubscriptionList = "ScreenSaleSubscriptionList";
        public const string ScreenShippingMethodEdit = "ScreenShippingMethodEdit";
        public const string ScreenShippingMethodList = "ScreenShippingMethodList";
        public const string ScreenUnsettledDebtorsList = "ScreenUnsettledDebtorsList";
        public const string ScreenWorkerList = "ScreenWorkerList";
        /// <summary>
        /// SettingCategory keys: each of these twenty-one literals equals its member name, and
        /// every one starts with "SettingCategoryFinancial".
        /// </summary>
        public const string SettingCategoryFinancialCommunication = "SettingCategoryFinancialCommunication";
        public const string SettingCategoryFinancialEanInvoice = "SettingCategoryFinancialEanInvoice";
        public const string SettingCategoryFinancialEPay = "SettingCategoryFinancialEPay";
        public const string SettingCategoryFinancialGiftCard = "SettingCategoryFinancialGiftCard";
        public const string SettingCategoryFinancialInvoice = "SettingCategoryFinancialInvoice";
        public const string SettingCategoryFinancialLoyaltyPoints = "SettingCategoryFinancialLoyaltyPoints";
        public const string SettingCategoryFinancialOutgoingPayments = "SettingCategoryFinancialOutgoingPayments";
        public const string SettingCategoryFinancialPaymentLinks = "SettingCategoryFinancialPaymentLinks";
        public const string SettingCategoryFinancialPurchaseDelivery = "SettingCategoryFinancialPurchaseDelivery";
        public const string SettingCategoryFinancialPurchaseInvoice = "SettingCategoryFinancialPurchaseInvoice";
        public const string SettingCategoryFinancialPurchaseOrder = "SettingCategoryFinancialPurchaseOrder";
        public const string SettingCategoryFinancialReports = "SettingCategoryFinancialReports";
        /// <summary>
        /// This literal, "SettingCategoryFinancialRoot", is a different string from
        /// FinancialSettingsConstants.SettingsRootSystemName, which is "FinancialRoot".
        /// </summary>
        public const string SettingCategoryFinancialRoot = "SettingCategoryFinancialRoot";
        public const string SettingCategoryFinancialSalesOrder = "SettingCategoryFinancialSalesOrder";
        public const string SettingCategoryFinancialSalesOrderQuote = "SettingCategoryFinancialSalesOrderQuote";
        public const string SettingCategoryFinancialShipmentLabels = "SettingCategoryFinancialShipmentLabels";
        public const string SettingCategoryFinancialSignatureInvitation = "SettingCategoryFinancialSignatureInvitation";
        public const string SettingCategoryFinancialSubscriptions = "SettingCategoryFinancialSubscriptions";
        public const string SettingCategoryFinancialSurveys = "SettingCategoryFinancialSurveys";
        public const string SettingCategoryFinancialTasksAndMyDay = "SettingCategoryFinancialTasksAndMyDay";
        public const string SettingCategoryFinancialTimeTracking = "SettingCategoryFinancialTimeTracking";
        /// <summary>
        /// The two survey keys have no family prefix; their literals equal their member names.
        /// </summary>
        public const string SurveyList = "SurveyList";
        public const string SurveyTypeList = "SurveyTypeList";
    }
}
