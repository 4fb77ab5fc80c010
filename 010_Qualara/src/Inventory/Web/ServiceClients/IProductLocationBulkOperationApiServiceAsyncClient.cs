/*
 * Asynchronous contract for product-location bulk operations that inherits the synchronous
 * interface, so both forms must be implemented. Each Async member takes the same command or
 * request as its synchronous twin and returns the same result type inside a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.BulkOperations.Models;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductLocationBulkOperationApiServiceAsyncClient : IProductLocationBulkOperationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CancelBulkOperationResult>> CancelProductLocationBulkOperationAsync(CancelProductLocationBulkOperationCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateProductLocationDeleteBulkOperationAsync(CreateProductLocationDeleteBulkOperationCommand command);

        [MustUseReturnValue]
        Task<Response<CreateBulkOperationResult>> CreateProductLocationSetPriorityBulkOperationAsync(CreateProductLocationSetPriorityBulkOperationCommand command);

        [MustUseReturnValue]
        Task<Response<Qualara.Core.Contract.Api.Response.Result.GetResult<BulkOperationStatus>>> GetProductLocationBulkOperationStatusAsync(GetProductLocationBulkOperationStatusRequest request);
    }
}
