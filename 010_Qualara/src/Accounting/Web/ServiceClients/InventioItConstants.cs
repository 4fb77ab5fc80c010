/*
 * Fixed text values and limits: account type labels, default journal template and batch names, a
 * VAT-free posting group, a department dimension code, yes and no literals, an OK status, appendix
 * number prefix rules and one default reference per smart API method kind.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.Accounting.Web.ServiceClients;

public static class InventioItConstants
{
    /// <summary>
    /// Account type labels. There is one for each non-Unknown member of InventioItAccountType, plus
    /// Creditor, Debtor and Financial, which that enum does not have.
    /// </summary>
    public const string AccountTypeBeginTotal = "Fra-sum";
    public const string AccountTypeCreditor = "Kreditor";
    public const string AccountTypeDebtor = "Debitor";
    public const string AccountTypeEndTotal = "Til-sum";
    public const string AccountTypeFinancial = "Finanskonto";
    public const string AccountTypeHeading = "Overskrift";
    public const string AccountTypePosting = "Konto";
    public const string AccountTypeTotal = "Sum";
    public const int AppendixNumberPrefixMaxLength = 5;
    /// <summary>
    /// The pattern limits which characters are allowed but not how many;
    /// AppendixNumberPrefixMaxLength of 5 carries the length bound. "AB_12" matches and "AB-12"
    /// does not, because of the hyphen. "ABC_123" matches the pattern even though it is 7
    /// characters long.
    /// </summary>
    public const string AppendixNumberPrefixPattern = "^[_a-zA-Z0-9]*$";
    public const string DefaultJournalBatchName = "POS";
    public const string DefaultJournalTemplateName = "KASSE";
    public const string DefaultVatFreeProductPostingGroup = "FRITAGET";
    public const string DimensionCodeDepartment = "AFDELING";
    public const string FalseLiteral = "Nej";
    public const string PostActorStatusOk = "OK";
    /// <summary>
    /// Default references: one for each of the eight InventioItSmartApiMethodKind members. Each is
    /// the member name in upper case, with a hyphen before GET or POST. For example, GlAccountGet
    /// becomes GLACCOUNT-GET.
    /// </summary>
    public const string SmartApiMethodCustomerGetDefaultReference = "CUSTOMER-GET";
    public const string SmartApiMethodCustomerPostDefaultReference = "CUSTOMER-POST";
    public const string SmartApiMethodDimensionValueGetDefaultReference = "DIMENSIONVALUE-GET";
    public const string SmartApiMethodGeneralJournalBatchNameGetDefaultReference = "GENERALJOURNALBATCHNAME-GET";
    public const string SmartApiMethodGeneralJournalPostDefaultReference = "GENERALJOURNAL-POST";
    public const string SmartApiMethodGlAccountGetDefaultReference = "GLACCOUNT-GET";
    public const string SmartApiMethodVendorGetDefaultReference = "VENDOR-GET";
    public const string SmartApiMethodVendorPostDefaultReference = "VENDOR-POST";
    public const string TrueLiteral = "Ja";
}
