/*
 * Asynchronous contract for product suppliers that inherits the synchronous interface, so an
 * implementation supplies both forms. Each Async member takes the same command or request as its
 * synchronous twin and wraps the identical result type in a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductSupplierApiServiceAsyncClient : IProductSupplierApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateProductSupplierAsync(CreateProductSupplierCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> DeleteProductSupplierAsync(DeleteProductSupplierCommand command);

        [MustUseReturnValue]
        Task<Response<System.Collections.Generic.List<ProductSupplier>>> GetAllProductSuppliersAsync(GetAllProductSuppliersRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductSupplier>>> GetProductSupplierAsync(GetProductSupplierRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<decimal>>> GetProductSupplierPriceAsync(GetProductSupplierPriceRequest request);

        [MustUseReturnValue]
        Task<Response<System.Collections.Generic.List<ProductSupplier>>> GetProductSuppliersAsync(GetProductSuppliersRequest request);

        [MustUseReturnValue]
        Task<Response<System.Collections.Generic.IList<KeyedResult<string, System.Collections.Generic.List<ProductSupplierByIdentifierResultItem>>>>> GetProductSuppliersByIdentifiersAsync(GetProductSuppliersByIdentifiersRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<decimal>>> GetProductVariantSupplierPriceAsync(GetProductVariantSupplierPriceRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkProductSupplierAsMainAsync(MarkProductSupplierAsMainCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> MarkProductSupplierAsNotMainAsync(MarkProductSupplierAsNotMainCommand command);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateProductSupplierAsync(UpdateProductSupplierCommand command);
    }
}
