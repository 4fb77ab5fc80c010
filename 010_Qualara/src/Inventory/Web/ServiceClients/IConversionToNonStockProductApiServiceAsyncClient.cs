/*
 * Asynchronous client, extending the synchronous interface, that fetches requisitions for
 * conversion to a non-stock product as an IList inside a Response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Inventory.Web.ServiceClients
{
    public interface IConversionToNonStockProductApiServiceAsyncClient : IConversionToNonStockProductApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<IList<ConvertToNonStockProductRequisition>>> GetConvertToNonStockProductRequisitionsAsync(GetConvertToNonStockProductRequisitionsRequest request);
    }
}
