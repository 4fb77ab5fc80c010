/*
 * Records a payment made in a foreign currency: the currency id and name, the exchange rate, the
 * foreign amount with preformatted display text, and the linked payment.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SalePaymentForeignCurrencyData Id={Id}")]
public class SalePaymentForeignCurrencyData {
    public string CurrencyDisplayName { get; set; }
    public int CurrencyId { get; set; }
    public decimal ExchangeRate { get; set; }
    public decimal ForeignAmount { get; set; }
    public string ForeignAmountDisplayValue { get; set; }
    public int Id { get; set; }
    public RegularSalePayment? Payment { get; set; }

    public SalePaymentForeignCurrencyData() { }

}
