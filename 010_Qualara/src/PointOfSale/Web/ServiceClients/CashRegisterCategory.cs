/*
 * Setting keys for the cash register category. Each value equals its member name except
 * CategoryName, which holds the category's own name, PosCashRegister. Because these are const,
 * their strings are compiled into every caller, so editing one means rebuilding those callers, and
 * it also changes which stored setting the key matches.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class CashRegisterCategory
{
    public const string AlwaysShowRoundedAmountInSaleHeader = "AlwaysShowRoundedAmountInSaleHeader";
    /// <summary>
    /// One of three security code keys, with NegativeCardPaymentSecurityCode and
    /// OpenCashDrawerSecurityCode; CancelLatestCardTransactionResultCode and
    /// CheckPosSecurityCodeResultCode each have their own code for a security code that isn't
    /// defined.
    /// </summary>
    public const string CancelLatestCardTransactionSecurityCode = "CancelLatestCardTransactionSecurityCode";
    public const string CategoryName = "PosCashRegister";
    public const string CheckAllItemsOnExchangeLabelCreation = "CheckAllItemsOnExchangeLabelCreation";
    public const string CheckSaleItemsWithNegativeProfit = "CheckSaleItemsWithNegativeProfit";
    public const string ConfigureSupplementsOnAddToBasket = "ConfigureSupplementsOnAddToBasket";
    public const string ForceOperatorSelectOnStartSaleScreen = "ForceOperatorSelectOnStartSaleScreen";
    public const string IsCustomerRequiredOnSaleOrReturnProductInstance = "IsCustomerRequiredOnSaleOrReturnProductInstance";
    public const string IsFetchSalesOrdersInDraftStateAllowed = "IsFetchSalesOrdersInDraftStateAllowed";
    public const string IsMultipleAutomaticPaymentsAllowedForSale = "IsMultipleAutomaticPaymentsAllowedForSale";
    public const string IsPurchasingProductInstanceWithUsedVatSupported = "IsPurchasingProductInstanceWithUsedVatSupported";
    public const string IsReturningProductInstanceSupported = "IsReturningProductInstanceSupported";
    /// <summary>
    /// CreateSaleResultCode and GenerateXReportResultCode both have codes for signed transactions
    /// not being supported, and CreateSaleResultCode has another for a missing signing certificate
    /// on the cash register.
    /// </summary>
    public const string IsSignedTransactionsRequired = "IsSignedTransactionsRequired";
    public const string NegativeCardPaymentSecurityCode = "NegativeCardPaymentSecurityCode";
    public const string OpenCashDrawerSecurityCode = "OpenCashDrawerSecurityCode";
    public const string PosProductLocationOutOfStockSelectionKind = "PosProductLocationOutOfStockSelectionKind";
    public const string PreferPrintSaleWithProductInstancesAsInvoice = "PreferPrintSaleWithProductInstancesAsInvoice";
    public const string PrintReceiptByDefault = "PrintReceiptByDefault";
    public const string PrintRelatedSaleInvoicesByDefault = "PrintRelatedSaleInvoicesByDefault";
    public const string ProductDashboardWidthInPercents = "ProductDashboardWidthInPercents";
    public const string SelectProductVariantOnProductDashboard = "SelectProductVariantOnProductDashboard";
    public const string ShouldPrefillCashPayment = "ShouldPrefillCashPayment";
    public const string ShowAllPaymentOptionsButton = "ShowAllPaymentOptionsButton";
    public const string ShowCashRegisterContextButtons = "ShowCashRegisterContextButtons";
    public const string ShowMoreButtonAfterPaymentButtons = "ShowMoreButtonAfterPaymentButtons";
    public const string ShowProductIdentifierInBasket = "ShowProductIdentifierInBasket";
    public const string ShowPublicAndInternalNoteTabs = "ShowPublicAndInternalNoteTabs";
    public const string ShowSaleProfitInfo = "ShowSaleProfitInfo";
    public const string ShowStartSaleDialog = "ShowStartSaleDialog";
    public const string ShowTouchInputBoxNearUserTap = "ShowTouchInputBoxNearUserTap";
    public const string SkipSaleItemDisplayNameOnTabNavigation = "SkipSaleItemDisplayNameOnTabNavigation";
    /// <summary>
    /// As with ProductDashboardWidthInPercents, the unit appears only in the key text; this class
    /// holds no default or range for the value.
    /// </summary>
    public const string StartSaleDialogTimeoutInSeconds = "StartSaleDialogTimeoutInSeconds";
}
