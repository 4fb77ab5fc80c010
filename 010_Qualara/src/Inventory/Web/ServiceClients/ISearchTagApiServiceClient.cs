/*
 * Declares the blocking search tag client calls, with one command or request object in and one
 * Response out per call, all marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Inventory.Web.ServiceClients;

public interface ISearchTagApiServiceClient
{
    [MustUseReturnValue]
    Response<int> CreateSearchTag(CreateSearchTagCommand command);

    [MustUseReturnValue]
    Response<DeleteResultCode> DeleteSearchTag(DeleteSearchTagCommand command);

    [MustUseReturnValue]
    Response<IList<SearchTag>> GetAllSearchTags(GetAllSearchTagsRequest request);

    [MustUseReturnValue]
    Response<GetResult<SearchTag>> GetSearchTag(GetSearchTagRequest request);

    [MustUseReturnValue]
    Response<SearchTagPageResult> GetSearchTagPage(GetSearchTagPageRequest request);

    [MustUseReturnValue]
    Response<GetResult<EntityUsage<SearchTagUsageKind>>> GetSearchTagUsage(GetSearchTagUsageRequest request);

    /// <summary>
    /// Lookup returns a concrete List&lt;SearchTag&gt; while GetAllSearchTags returns
    /// IList&lt;SearchTag&gt;, so code that accepts IList&lt;SearchTag&gt; can handle both results.
    /// </summary>
    [MustUseReturnValue]
    Response<List<SearchTag>> LookupSearchTags(LookupSearchTagsRequest request);

    [MustUseReturnValue]
    Response<Unit> UpdateSearchTag(UpdateSearchTagCommand command);
}
