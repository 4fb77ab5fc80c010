/*
 * Declares the Task-returning calls for starting a Vipps e-payment on a sale and for registering
 * its refund, on top of the blocking interface it extends. Each returns a result type inside
 * Response<T>, and callers are marked to read it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Task-based VippsEPaymentIntegration calls, extending the blocking client; written from the operations of VippsEPaymentIntegrationApiServiceClient.
/// </summary>
public interface IVippsEPaymentIntegrationApiServiceAsyncClient : IVippsEPaymentIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<RegisterSaleVippsEPaymentRefundResult>> RegisterSaleVippsEPaymentRefundAsync(RegisterSaleVippsEPaymentRefundCommand command);

    [MustUseReturnValue]
    Task<Response<StartSaleVippsEPaymentResult>> StartSaleVippsEPaymentAsync(StartSaleVippsEPaymentCommand command);
}
