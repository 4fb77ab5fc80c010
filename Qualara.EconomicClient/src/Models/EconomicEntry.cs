/*
 * Models a ledger entry as flat values: account, customer and supplier are plain numbers rather
 * than reference objects as in EconomicEntryBase, with amounts in entry and base currency.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicEntry : EconomicEntity
{
    public int EntryNumber { get; set; }
    public DateTimeOffset Date { get; set; }
    public DateTimeOffset? DueDate { get; set; }
    public int? VoucherNumber { get; set; }
    public int? Type { get; set; }
    public string? Text { get; set; }
    public string? ObjectVersion { get; set; }
    public int AccountNumber { get; set; }
    public int? ContraAccountNumber { get; set; }
    /// <summary>
    /// A string, unlike the int account numbers beside it.
    /// </summary>
    public string? VatAccountNumber { get; set; }
    public decimal Amount { get; set; }
    public decimal? AmountInBaseCurrency { get; set; }
    public string? CurrencyCode { get; set; }
    public decimal? CurrencyRate { get; set; }
    public decimal? VatAmount { get; set; }
    public decimal? VatAmountInBaseCurrency { get; set; }
    public int? CustomerNumber { get; set; }
    public int? CustomerInvoiceNumber { get; set; }
    public int? SupplierNumber { get; set; }
    /// <summary>
    /// A string, while CustomerInvoiceNumber is an int.
    /// </summary>
    public string? SupplierInvoiceNumber { get; set; }
    public decimal? Remainder { get; set; }
    public bool? IsOpeningEntry { get; set; }
    public string? AccountingYear { get; set; }
    public string? AltAppendixNo { get; set; }
    public string? AppendixPath { get; set; }
    /// <summary>
    /// Non-nullable, so 0 when absent, unlike the nullable appendix text fields.
    /// </summary>
    public int AppendixNumber { get; set; }
}
