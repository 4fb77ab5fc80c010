/*
 * Field holder for one debtor category read from the external source, its fields largely matching
 * the import's column names. SupportEmail, SupportInvoicingByEmail and SupportPrint start true,
 * the other flags start false, and nullable numbers stay null when unset.
 */
namespace Qualara.SyncTool.Actions.DebtorCategoriesImportAction;

public class ExternalDebtorCategory
{
    public int? AccountNumber;

    public decimal? CreditLimit;

    public string CurrencyCode;

    public string DefaultPriceType;

    public string DisplayName;

    public bool ExemptVat;

    public bool IsContactPersonRequired;

    public bool IsCustomerReferenceRequired;

    public bool IsRequestorRequired;

    public string PaymentTerms;

    public int? ReminderFeeAccountNumber;

    public readonly Dictionary<string, int?> SalesAccountNumbers = new();

    public bool SupportEan;

    public bool SupportEmail = true;

    public bool SupportInvoicingByEmail = true;

    public bool SupportPrint = true;

    public bool SuppressReminder;

    public string SystemName;
}
