/*
 * Extends the synchronous inventory claim contract with Task-returning forms of its three members:
 * create, which yields a CreateInventoryClaimResult, a single read wrapped in GetResult, and a
 * page read. Both interfaces must be implemented together.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryClaimApiServiceAsyncClient : IInventoryClaimApiServiceClient
{
    [MustUseReturnValue] Task<Response<CreateInventoryClaimResult>> CreateInventoryClaimAsync(CreateInventoryClaimCommand command);
    [MustUseReturnValue] Task<Response<GetResult<InventoryClaim>>> GetInventoryClaimAsync(GetInventoryClaimRequest request);
    [MustUseReturnValue] Task<Response<InventoryClaimPageResult>> GetInventoryClaimPageAsync(GetInventoryClaimPageRequest request);
}
