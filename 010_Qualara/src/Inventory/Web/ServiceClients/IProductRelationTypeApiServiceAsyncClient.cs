/*
 * Asynchronous contract for product relation types that inherits the synchronous interface, so an
 * implementation supplies both forms. Each Async member keeps its synchronous twin's parameter and
 * result type and wraps the result in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductRelationTypeApiServiceAsyncClient : IProductRelationTypeApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateResult>> CreateProductRelationTypeAsync(CreateProductRelationTypeCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteProductRelationTypeAsync(DeleteProductRelationTypeCommand command);

        [MustUseReturnValue]
        Task<Response<GetListResult<ProductRelationType>>> GetAllProductRelationTypesAsync(GetAllProductRelationTypesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductRelationType>>> GetProductRelationTypeAsync(GetProductRelationTypeRequest request);

        [MustUseReturnValue]
        Task<Response<ProductRelationTypePagedResult>> GetProductRelationTypePageAsync(GetProductRelationTypePageRequest request);

        /// <summary>
        /// Uniqueness of a system name is answered as a bare bool inside Response rather than a
        /// GetResult.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsProductRelationTypeSystemNameUniqueAsync(IsProductRelationTypeSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateProductRelationTypeAsync(UpdateProductRelationTypeCommand command);
    }
}
