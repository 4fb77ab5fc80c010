/*
 * Adds GetActorUnsettledAmountAsync, a Task-returning form of the base interface's single call,
 * which yields a decimal amount inside a Response.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPointOfSaleActorsApiServiceAsyncClient : IPointOfSaleActorsApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<decimal>> GetActorUnsettledAmountAsync(
        GetActorUnsettledAmountRequest request);
}
