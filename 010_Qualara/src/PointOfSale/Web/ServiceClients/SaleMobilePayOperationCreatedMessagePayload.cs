/*
 * Push payload with the amount, two Guid ids and a flag telling whether the sandbox environment is
 * used.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Push;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleMobilePayOperationCreatedMessagePayload : IPushMessagePayload, IPolymorphicModel {
    public decimal Amount { get; set; }
    public bool IsSandboxEnvironment { get; set; }
    public Guid MobilePayPaymentId { get; set; }
    public Guid MobilePayPosId { get; set; }

    public SaleMobilePayOperationCreatedMessagePayload() { }
}
