
/*
 * Payment data on a sale: optional ids, a reference and a state, all of which may be unset.
 */
namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SaleVippsEPaymentData {
        public int? AgetnProfileId { get; set; }
        public int? PaymentId { get; set; }
        public string PaymentReference { get; set; }
        public PosVippsEPaymentState? State { get; set; }
    }
}
