/*
 * Journal entry for a finance voucher; the constructor fixes EntryType to financeVoucher, and the
 * class adds an account, two quantity and unit pairs, VAT and a project.
 */
namespace Qualara.EconomicClient.Models;

public class EconomicFinanceVoucher : EconomicEntryBase
{
    public EconomicFinanceVoucher()
        : base()
    {
        EntryType = EconomicEntryType.financeVoucher;
    }

    public EconomicAccountReference? Account { get; set; }
    public decimal? Quantity1 { get; set; }
    public decimal? Quantity2 { get; set; }
    public EconomicUnitReference? Unit1 { get; set; }
    public EconomicUnitReference? Unit2 { get; set; }
    public EconomicVatAccountReference? VatAccount { get; set; }
    /// <summary>
    /// Non-nullable, so 0 unless set, while the base-currency VAT amount is nullable.
    /// </summary>
    public decimal VatAmount { get; set; }
    public decimal? VatAmountBaseCurrency { get; set; }
    public EconomicProjectReference? Project { get; set; }
}
