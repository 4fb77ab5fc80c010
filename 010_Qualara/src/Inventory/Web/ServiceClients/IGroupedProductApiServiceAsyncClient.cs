/*
 * Extends the synchronous grouped-product contract with Task-returning versions of its two reads.
 * Each async member keeps the same request type and wraps the same Response<GetResult<...>> in a
 * Task, so the two interfaces must stay in step.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface IGroupedProductApiServiceAsyncClient : IGroupedProductApiServiceClient
{
    [MustUseReturnValue] Task<Response<GetResult<GroupedProductCandidate>>> GetGroupedProductCandidateAsync(GetGroupedProductCandidateRequest request);
    [MustUseReturnValue] Task<Response<GetResult<GetGroupedProductModelResult>>> GetGroupedProductModelAsync(GetGroupedProductModelRequest request);
}
