/*
 * String constants for one category. Name holds the category's own string, and each other member
 * holds a key inside it. Every value but one equals its member name. Because these are const, the
 * literals are copied into each calling assembly at compile time, so a changed value reaches a
 * caller only after that caller is rebuilt.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class SettlementCategory
{
    public const string Name = "Settlement";
    
    public const string CashDifferenceEmailBCCAddress = "CashDifferenceEmailBCCAddress";
    
    public const string CashDifferenceEmailBodyTemplate = "CashDifferenceEmailBodyTemplate";
    
    public const string CashDifferenceEmailRecipientAddress = "CashDifferenceEmailRecipientAddress";
    
    public const string CashDifferenceEmailSubjectTemplate = "CashDifferenceEmailSubjectTemplate";
    
    /// <summary>
    /// This literal is not the same text as the member name, so search for the literal rather than
    /// the name when tracing where the key is read or written.
    /// </summary>
    public const string DifferenceThresholdPercent = "DifferenceTresholdPercent";
    
    public const string FixedOpeningAmount = "FixedOpeningAmount";
    
    public const string GroupSettlementEntriesByProductCategories = "GroupSettlementEntriesByProductCategories";
    
    public const string PaymentDueDateCalculationKind = "PaymentDueDateCalculationKind";
    
    public const string PrepareSettlementReport = "PrepareSettlementReport";
    
    public const string SendCashDifferenceEmail = "SendCashDifferenceEmail";
    
    public const string SendSettlementReport = "SendSettlementReport";
    
    public const string SettlementCopyRecipientEmailSetting = "SettlementCopyRecipientEmailSetting";
    
    public const string SettlementCountBiggestNotesFirst = "SettlementCountBiggestNotesFirst";
    
    public const string SettlementReportEmail = "SettlementReportEmail";
    
    public const string SettlementReportEmailBody = "SettlementReportEmailBody";
    
    public const string SettlementReportEmailSender = "SettlementReportEmailSender";
    
    public const string SettlementReportEmailSubject = "SettlementReportEmailSubject";
    
    public const string SettlementReportWarnProductsStockAvailabilityBelowMinLevels = "SettlementReportWarnProductsStockAvailabilityBelowMinLevels";
    
    public const string ShowSettlementRevisionLogDefaultValue = "ShowSettlementRevisionLogDefaultValue";
    
    public const string SkipProblematicSalesCheck = "SkipProblematicSalesCheck";
    
    /// <summary>
    /// Shares its name with the SettlementTotalCashCalculationKind enum in this namespace, whose
    /// zero member is Undefined.
    /// </summary>
    public const string TotalCashCalculationKind = "TotalCashCalculationKind";
    
    public const string UseCashAccountSumAsOpeningAmount = "UseCashAccountSumAsOpeningAmount";
    
    public const string UseSettlementIdentifierForAccountingAppendixNumber = "UseSettlementIdentifierForAccountingAppendixNumber";
}
