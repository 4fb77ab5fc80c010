/*
 * Extends the synchronous product attribute client with a Task-returning counterpart for each of
 * its nine operations, so an implementation has to provide both forms. Each async method takes the
 * same request or command type as its synchronous twin and yields the same Response payload, only
 * wrapped in a Task that must be awaited before the Response can be read.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductAttributeApiServiceAsyncClient : IProductAttributeApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateProductAttributeAsync(CreateProductAttributeCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteProductAttributeAsync(DeleteProductAttributeCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<MissingInventoryAttributesModel>>> GetMissingInventoryAttributesAsync(GetMissingInventoryAttributesRequest request);

        [MustUseReturnValue]
        Task<Response<ProductAttribute>> GetProductAttributeAsync(GetProductAttributeRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductAttribute>>> GetProductAttributeBySystemNameAsync(GetProductAttributeBySystemNameRequest request);

        [MustUseReturnValue]
        Task<Response<IList<ProductAttribute>>> GetProductAttributesAsync(GetProductAttributesRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductAttributeUsageKind>>>> GetProductAttributeUsageAsync(GetProductAttributeUsageRequest request);

        /// <summary>
        /// As in the synchronous form, uniqueness comes back as a plain bool inside Response, with
        /// no GetResult wrapper.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<bool>> IsProductAttributeSystemNameUniqueAsync(IsProductAttributeSystemNameUniqueRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateProductAttributeAsync(UpdateProductAttributeCommand command);
    }
}
