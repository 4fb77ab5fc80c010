/*
 * Field holder for one creditor category; nullable numbers and flags distinguish unset from zero
 * or false.
 */
namespace Qualara.SyncTool.Actions.DebtorCategoriesImportAction;

public class ExternalCreditorCategory
{
    public int? AccountNumber;

    public string CurrencyCode;

    public int? DefaultVatType;

    public int? DiscountAccountNumber;

    public string DisplayName;

    public bool? ExemptVat;

    public string PaymentTerms;

    public string SystemName;
}
