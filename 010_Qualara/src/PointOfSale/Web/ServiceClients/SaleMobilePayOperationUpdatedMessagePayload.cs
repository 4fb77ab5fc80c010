/*
 * Push payload keyed by MobilePayPaymentId. It carries both a MobilePayPaymentStatus and a
 * PaymentState, which are two separate status types.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleMobilePayOperationUpdatedMessagePayload : IPushMessagePayload, IPolymorphicModel {
    public Guid MobilePayPaymentId { get; set; }
    public MobilePayPaymentStatus MobilePayPaymentStatus { get; set; }
    public PaymentState PaymentState { get; set; }

    public SaleMobilePayOperationUpdatedMessagePayload() { }
}
