/*
 * Declares one blocking call that answers a GetActorUnsettledAmountRequest with a decimal amount
 * wrapped in a Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleActorsApiServiceClient
{
    [MustUseReturnValue]
    Response<decimal> GetActorUnsettledAmount(
        GetActorUnsettledAmountRequest request);
}
