/*
 * Asynchronous twin of the product-search client: it inherits the two synchronous status checks
 * and adds Task-returning forms of each, both yielding a bool inside Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductSearchApiServiceAsyncClient : IProductSearchApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<bool>> CheckFulltextCatalogPopulationStatusIdleAsync(CheckFulltextCatalogPopulationStatusIdleRequest request);

        [MustUseReturnValue]
        Task<Response<bool>> CheckPendingUpdateProductSearchRequisitionsExistsAsync(CheckPendingUpdateProductSearchRequisitionsExistsRequest request);
    }
}
