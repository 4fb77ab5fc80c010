/*
 * Adds Task-returning forms of the two product queries of the synchronous product client it
 * extends, with the same request types and payloads.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialProductApiServiceAsyncClient : IFinancialProductApiServiceClient
{
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<FinancialProductUsagesResult>> GetFinancialProductUsagesAsync(GetFinancialProductUsagesRequest request);

    /// <summary>
    /// Delivery info comes back as a list of KeyedResult entries keyed by int, so each entry
    /// carries its key alongside its ProductUpcomingDeliveryInfo.
    /// </summary>
    [MustUseReturnValue]
    Task<Qualara.Core.Contract.Api.Response.Response<IList<Core.Contract.Api.Response.Result.KeyedResult<int, ProductUpcomingDeliveryInfo>>>>
        GetProductUpcomingDeliveryInfosAsync(
            GetProductUpcomingDeliveryInfosRequest request);
}
