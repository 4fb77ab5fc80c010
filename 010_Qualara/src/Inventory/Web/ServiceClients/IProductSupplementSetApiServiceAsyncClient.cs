/*
 * Asynchronous contract for product supplement sets that inherits the synchronous interface, so
 * both forms must be implemented. Each Async member takes the same command or request as its
 * synchronous twin and returns the same result type in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductSupplementSetApiServiceAsyncClient : IProductSupplementSetApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateProductSupplementSetAsync(CreateProductSupplementSetCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteProductSupplementSetAsync(DeleteProductSupplementSetCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductSupplementSet>>> GetProductSupplementSetAsync(GetProductSupplementSetRequest request);

        [MustUseReturnValue]
        Task<Response<ProductSupplementSetPagedResult>> GetProductSupplementSetPageAsync(GetProductSupplementSetPageRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductSupplementSetUsageKind>>>> GetProductSupplementSetUsageAsync(GetProductSupplementSetUsageRequest request);

        [MustUseReturnValue]
        Task<Response<GetSupplementSetsForInventoryItemResult>> GetSupplementSetsForInventoryItemAsync(GetSupplementSetsForInventoryItemRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> IsProductSupplementSetSystemNameUniqueAsync(IsProductSupplementSetSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateProductSupplementSetAsync(UpdateProductSupplementSetCommand command);
    }
}
