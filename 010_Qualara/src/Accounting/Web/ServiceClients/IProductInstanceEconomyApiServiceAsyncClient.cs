/*
 * Declares the awaitable form of the product instance economy client. It inherits the synchronous
 * overview lookup and adds a Task-returning method that takes the same request and yields the same
 * Response.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IProductInstanceEconomyApiServiceAsyncClient : IProductInstanceEconomyApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<ProductInstanceEconomyOverview>> GetProductInstanceEconomyOverviewAsync(GetProductInstanceEconomyOverviewRequest request);
    }
}
