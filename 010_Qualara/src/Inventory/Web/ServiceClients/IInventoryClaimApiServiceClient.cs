/*
 * Synchronous inventory claim operations: create, which returns a CreateInventoryClaimResult
 * rather than a bare ID, a single read wrapped in GetResult, and a page read returning
 * InventoryClaimPageResult.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryClaimApiServiceClient
{
    [MustUseReturnValue] Response<CreateInventoryClaimResult> CreateInventoryClaim(CreateInventoryClaimCommand command);
    [MustUseReturnValue] Response<GetResult<InventoryClaim>> GetInventoryClaim(GetInventoryClaimRequest request);
    [MustUseReturnValue] Response<InventoryClaimPageResult> GetInventoryClaimPage(GetInventoryClaimPageRequest request);
}
