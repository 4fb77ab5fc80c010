/*
 * Declares the blocking product usage query, which returns PosProductUsagesResult in a Response;
 * the async client interface inherits it.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.PointOfSale.Web.ServiceClients;

public interface IPosProductApiServiceClient
{
    [MustUseReturnValue]
    Response<PosProductUsagesResult> GetPosProductUsages(GetPosProductUsagesRequest request);
}
