/*
 * Holds setting name strings for sales orders, grouped by region into boolean, numeric, enumerable
 * and actor-identifier names, plus a category name. Constant names often differ from their stored
 * strings, for example by a Setting suffix or a SalesOrder prefix, so a lookup must use the string
 * value and not the member name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class SalesOrderSettingSystemNames
{
    /// <summary>
    /// Differs from the quote category string, "SalesOrderQuoteCategory", so the two categories
    /// stay separate.
    /// </summary>
    public const string Category = "SalesOrderCategory";

    #region Booleans
    /// <summary>
    /// The string adds LinesOf and a Setting suffix that the constant name lacks.
    /// </summary>
    public const string AllowModifyingReadySalesOrder = "AllowModifyingLinesOfReadySalesOrderSetting";
    public const string AskAboutOperatorAtInvoicing = "AskAboutOperatorAtInvoicing";
    public const string AutoCompleteSalesOrder = "AutoCompleteSalesOrderSetting";
    public const string AutoFillInvoiceDate = "AutoFillInvoiceDateSetting";
    public const string AutoReadyOnSave = "SalesOrderAutoReadyOnSaveSetting";
    public const string AutoSaveOnCustomerSet = "SalesOrderAutoSaveOnCustomerSetSetting";
    /// <summary>
    /// Has the same member name as in the quote settings, but the string ends in AtCreation, not
    /// AtQuoteCreation, so the two values do not collide.
    /// </summary>
    public const string ForceOperatorSelectionAtCreation = "ForceOperatorSelectionAtCreation";
    public const string IncludeProductInstanceRelatedReportsOnExport = "SalesOrderIncludeProductInstanceRelatedReportsOnExport";
    public const string OmitWorklogStartAndEndTime = "OmitWorklogStartAndEndTime";
    public const string ReserveStockInCollectOu = "ReserveStockInCollectOu";
    public const string ShowAccountOnItem = "SalesOrderShowAccountOnItemSetting";
    public const string ShowActionCodeOnItem = "SalesOrderShowActionCodeOnItemSetting";
    /// <summary>
    /// The string ends in SystemName rather than Setting.
    /// </summary>
    public const string ShowItemStateColumn = "SalesOrderShowItemStateColumnSystemName";
    public const string ShowOperatorSelectionAtCreation = "ShowOperatorSelectionAtCreation";
    public const string ShowOrganizationalUnit = "SalesOrderShowOrganizationalUnitSetting";
    public const string ShowParentSalesOrder = "SalesOrderShowParentSalesOrderSetting";
    public const string SimpleInvoiceFlow = "SalesOrderSimpleInvoiceFlow";
    public const string SupportAbort = "SalesOrderSupportAbortSetting";
    public const string SupportDescription = "SupportDescription";
    public const string SupportInvoicing = "SupportInvoicing";
    public const string SupportMarkCompleted = "SalesOrderSupportMarkCompletedSetting";
    public const string SupportPurchaseBack = "SalesOrderSupportPurchaseBackSetting";
    public const string SupportSignatureFeature = "SalesOrderSupportSignatureFeatureSetting";
    public const string TaskTypeRequired = "SalesOrderTaskTypeRequiredSetting";
    public const string UsePreviousItemStockLocation = "SalesOrderUsePreviousItemStockLocation";
    public const string UseStockLocationBehaviourIfOutOfStock = "SalesOrderUseStockLocationBehaviourIfOutOfStockSetting";
    #endregion Booleans

    #region Numeric
    public const string CompleteDaysBeforePromisedDate = "CompleteDaysBeforePromisedDateSetting";
    /// <summary>
    /// Unlike CompleteDaysBeforePromisedDate above, this string has no Setting suffix.
    /// </summary>
    public const string DeadlineDaysBeforePromisedDate = "DeadlineDaysBeforePromisedDate"; 
    public const string RoundLoggedTimeToClosestXMinutes = "RoundLoggedTimeToClosestXMinutes";
    public const string RoundWorklogStartTimeToClosestXMinutes = "RoundWorklogStartTimeToClosestXMinutes";
    #endregion Numeric

    #region Enumerables
    /// <summary>
    /// The only name in the Enumerables region; the string adds a SalesOrder prefix and a Setting
    /// suffix.
    /// </summary>
    public const string WorklogProduct = "SalesOrderWorklogProductSetting";
    #endregion Enumerables

    #region ActorIdentifier
    /// <summary>
    /// The only name in the ActorIdentifier region; the string also carries the SalesOrder prefix
    /// and Setting suffix.
    /// </summary>
    public const string DefaultTaskTypeId = "SalesOrderDefaultTaskTypeIdSetting";
    #endregion ActorIdentifier
}
