/*
 * Extends the inventory actor contract with Task-returning forms of its three reads. Each keeps
 * its request type and response shape, so an implementer provides both a synchronous and an
 * asynchronous member for every read.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryActorApiServiceAsyncClient : IInventoryActorApiServiceClient
{
    [MustUseReturnValue] Task<Response<IList<Actor>>> GetActorsAsync(GetInventoryActorsRequest request);
    [MustUseReturnValue] Task<Response<GetActorsPageResult>> GetActorsPageAsync(GetInventoryActorsPageRequest request);
    [MustUseReturnValue] Task<Response<IList<KeyedResult<int, EntityDescriptor>>>> GetActorTextsAsync(GetInventoryActorTextsRequest request);
}
