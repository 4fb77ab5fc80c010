/*
 * Declares two blocking product queries: usages returned as a FinancialProductUsagesResult, and
 * upcoming delivery data returned as KeyedResult entries keyed by int.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Financial.Web.ServiceClients;

public interface IFinancialProductApiServiceClient
{
    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<FinancialProductUsagesResult> GetFinancialProductUsages(GetFinancialProductUsagesRequest request);

    [MustUseReturnValue]
    Qualara.Core.Contract.Api.Response.Response<IList<Core.Contract.Api.Response.Result.KeyedResult<int, ProductUpcomingDeliveryInfo>>> GetProductUpcomingDeliveryInfos(
        GetProductUpcomingDeliveryInfosRequest request);
}
