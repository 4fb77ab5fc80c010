/*
 * Pairs a sale and an optional payment with an amount and the amount still remaining.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public class SalePaymentRefundCandidate {
    public decimal Amount { get; set; }
    public RegularSalePayment? Payment { get; set; }
    public decimal RemainingAmount { get; set; }
    public Sale Sale { get; set; }

    public SalePaymentRefundCandidate() { }
}
