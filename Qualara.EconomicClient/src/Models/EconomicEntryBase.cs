/*
 * Shared fields of the journal entry types, such as amount, date, contra account, currency,
 * voucher and journal; subclasses such as EconomicCustomerPayment and EconomicFinanceVoucher set
 * EntryType in their constructors.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Qualara.EconomicClient.Models;

public abstract class EconomicEntryBase : EconomicEntity
{
    public int JournalEntryNumber { get; set; }
    public decimal Amount { get; set; }
    public decimal? AmountBaseCurrency { get; set; }
    public EconomicAccountReference? ContraAccount { get; set; }
    public EconomicVatAccountReference? ContraVatAccount { get; set; }
    public decimal? ContraVatAmount { get; set; }
    public decimal? ContraVatAmountInBaseCurrency { get; set; }
    public EconomicCurrencyReference? Currency { get; set; }
    /// <summary>
    /// DateTime here, while EconomicEntry uses DateTimeOffset for its date.
    /// </summary>
    public DateTime Date { get; set; }
    public EconomicDepartmentalDistributionReference? DepartmentalDistribution { get; set; }
    public EconomicEmployeeReference? Employee { get; set; }

    /// <summary>
    /// StringEnumConverter writes the enum as its name, e.g. customerPayment, rather than as a
    /// number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public EconomicEntryType EntryType { get; set; }

    public decimal? Remainder { get; set; }
    public decimal? RemainderInDefaultCurrency { get; set; }
    public string? Text { get; set; }
    public EconomicVoucherReference? Voucher { get; set; }
    public decimal? ExchangeRate { get; set; }
    public EconomicJournalReference? Journal { get; set; }
}
