/*
 * Asynchronous contract for product-location operations. It inherits
 * IProductLocationApiServiceClient, so an implementation supplies both the blocking and the
 * Task-returning form of each call. Each Async member mirrors the synchronous member of the same
 * name, taking the same command or request parameter and returning the same result type wrapped in
 * a Task. Every member carries MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Because this interface extends the synchronous one, a caller holding it can use either form,
    /// and a new operation belongs in both interfaces to keep the one-to-one pairing.
    /// </summary>
    public interface IProductLocationApiServiceAsyncClient : IProductLocationApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<int>> CreateProductLocationAsync(CreateProductLocationCommand command);

        [MustUseReturnValue]
        Task<Response<DeleteResultCode>> DeleteProductLocationAsync(DeleteProductLocationCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductLocation>>> GetDefaultProductLocationOfOuAsync(GetDefaultProductLocationOfOuRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductLocation>>> GetDefaultProductLocationOfStockOuAsync(GetDefaultProductLocationOfStockOuRequest request);

        [MustUseReturnValue]
        Task<ResponseList<OrganizationalUnitToDefaultLocation>> GetDefaultProductLocationsAsync(GetDefaultProductLocationsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<ProductLocation>>> GetProductLocationAsync(GetProductLocationRequest request);

        [MustUseReturnValue]
        Task<Response<GetProductLocationPageResult>> GetProductLocationPageAsync(GetProductLocationPageRequest request);

        [MustUseReturnValue]
        Task<ResponseList<KeyedResult<int, ProductLocation>>> GetProductLocationsAsync(GetProductLocationsRequest request);

        [MustUseReturnValue]
        Task<ResponseList<ProductLocation>> GetProductLocationsByOrganizationalUnitIdsAsync(GetProductLocationsByOrganizationalUnitIdsRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<int>>> GetProductLocationsCountAsync(GetProductLocationsCountRequest request);

        [MustUseReturnValue]
        Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductLocationUsageKind>>>> GetProductLocationUsageAsync(GetProductLocationUsageRequest request);

        [MustUseReturnValue]
        Task<Response<System.Collections.Generic.List<ProductLocation>>> LookupProductLocationsAsync(LookupProductLocationsRequest request);

        [MustUseReturnValue]
        Task<Response<System.Collections.Generic.IList<ProductLocationLookupResultItem>>> LookupProductLocationsWithAvailabilityAsync(LookupProductLocationsWithAvailabilityRequest request);

        [MustUseReturnValue]
        Task<Response<Unit>> UpdateProductLocationAsync(UpdateProductLocationCommand command);
    }
}
