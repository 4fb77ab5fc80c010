/*
 * Asynchronous twin of the product-reference-info client: it inherits the synchronous interface
 * and adds one paged read that returns the same page result inside a Task.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IProductReferenceInfoApiServiceAsyncClient : IProductReferenceInfoApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<ProductReferenceInfoPageResult>> GetProductReferenceInfoPageAsync(GetProductReferenceInfoPageRequest request);
    }
}
