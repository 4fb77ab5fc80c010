
/*
 * Refund data on a sale: an optional payment id, a reference and an optional refund id.
 */
namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleVippsEPaymentRefundData {
        public int? PaymentId { get; set; }
        public string PaymentReference { get; set; }
        public int? RefundId { get; set; }
    }
}
