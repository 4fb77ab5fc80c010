using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// Blocking VippsEPaymentIntegration calls; written from the operations of VippsEPaymentIntegrationApiServiceClient, which ModuleInit registers under this name.
/// </summary>
public interface IVippsEPaymentIntegrationApiServiceClient
{
    [MustUseReturnValue]
    Response<RegisterSaleVippsEPaymentRefundResult> RegisterSaleVippsEPaymentRefund(RegisterSaleVippsEPaymentRefundCommand command);

    [MustUseReturnValue]
    Response<StartSaleVippsEPaymentResult> StartSaleVippsEPayment(StartSaleVippsEPaymentCommand command);
}
