/*
 * Synchronous existence check that returns a List of InventoryDataExistenceResult inside a
 * Response.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IInventoryDataExistenceApiServiceClient
{
    [MustUseReturnValue] Response<List<InventoryDataExistenceResult>> CheckInventoryDataExistence(CheckInventoryDataExistenceRequest request);
}
