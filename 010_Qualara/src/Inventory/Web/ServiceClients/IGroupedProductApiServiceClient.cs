/*
 * Synchronous reads of a grouped product candidate and a grouped product model. Each returns its
 * value inside GetResult, which sits inside Response, so callers unwrap two layers.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IGroupedProductApiServiceClient
{
    [MustUseReturnValue] Response<GetResult<GroupedProductCandidate>> GetGroupedProductCandidate(GetGroupedProductCandidateRequest request);
    [MustUseReturnValue] Response<GetResult<GetGroupedProductModelResult>> GetGroupedProductModel(GetGroupedProductModelRequest request);
}
