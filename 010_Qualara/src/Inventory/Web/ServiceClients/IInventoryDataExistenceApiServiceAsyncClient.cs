/*
 * Adds a Task-returning CheckInventoryDataExistenceAsync to the synchronous contract it extends,
 * returning a List of InventoryDataExistenceResult.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryDataExistenceApiServiceAsyncClient : IInventoryDataExistenceApiServiceClient
{
    [MustUseReturnValue] Task<Response<List<InventoryDataExistenceResult>>> CheckInventoryDataExistenceAsync(CheckInventoryDataExistenceRequest request);
}
