/*
 * Holds the account numbers for sale and discount postings. It also holds nullable VAT and
 * used-VAT rates with their account numbers, which default to null.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemFinancialData {
    public int DiscountFinancialAccountNumber { get; set; }
    public int SaleFinancialAccountNumber { get; set; }
    public int? UsedVatFinancialAccountNumber { get; set; }
    public decimal? UsedVatRate { get; set; }
    public int? VatFinancialAccountNumber { get; set; }
    public decimal? VatRate { get; set; }

    public SaleItemFinancialData() { }

}
