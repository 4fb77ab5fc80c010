/*
 * Blocking client contract with a single member, which returns a product instance economy overview
 * for a request, wrapped in Response.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Accounting.Web.ServiceClients
{
    public interface IProductInstanceEconomyApiServiceClient
    {
        [MustUseReturnValue]
        Response<ProductInstanceEconomyOverview> GetProductInstanceEconomyOverview(GetProductInstanceEconomyOverviewRequest request);
    }
}
