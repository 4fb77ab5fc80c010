/*
 * Adds awaitable forms of the search tag calls to ISearchTagApiServiceClient, each returning a
 * Task around the same Response as its blocking twin. Creation yields a Response<int>, update
 * returns the payload-free Unit, and delete returns a DeleteResultCode.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISearchTagApiServiceAsyncClient : ISearchTagApiServiceClient
{
    [MustUseReturnValue]
    Task<Response<int>> CreateSearchTagAsync(CreateSearchTagCommand command);

    [MustUseReturnValue]
    Task<Response<DeleteResultCode>> DeleteSearchTagAsync(DeleteSearchTagCommand command);

    [MustUseReturnValue]
    Task<Response<IList<SearchTag>>> GetAllSearchTagsAsync(GetAllSearchTagsRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<SearchTag>>> GetSearchTagAsync(GetSearchTagRequest request);

    /// <summary>
    /// Paging returns a dedicated SearchTagPageResult rather than a plain list, unlike
    /// GetAllSearchTagsAsync and LookupSearchTagsAsync.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<SearchTagPageResult>> GetSearchTagPageAsync(GetSearchTagPageRequest request);

    [MustUseReturnValue]
    Task<Response<GetResult<EntityUsage<SearchTagUsageKind>>>> GetSearchTagUsageAsync(GetSearchTagUsageRequest request);

    [MustUseReturnValue]
    Task<Response<List<SearchTag>>> LookupSearchTagsAsync(LookupSearchTagsRequest request);

    [MustUseReturnValue]
    Task<Response<Unit>> UpdateSearchTagAsync(UpdateSearchTagCommand command);
}
