/*
 * Fetches a result set page by page and hands each page to a callback as it arrives. The first
 * request asks for the overall entry count. Later requests step the offset by the shared page size
 * until that count is passed. The sync and async variants follow the same sequence, and
 * CreateRequest sets the count flag on whatever request the caller's factory builds.
 */
namespace Qualara.Core.Contract.Paging.Util;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

public static class EntityByPageProcessingConstants
{
    /// <summary>
    /// Shared mutable page size read by both the processor and the retriever; changing it affects
    /// every later paging call and the criteria batching.
    /// </summary>
    public static int PageSize = 100;
}

public class EntityByPageProcessor<TEntity, TRequest>
    where TRequest : IGetEntryPageRequestBase
{
    public delegate void EntityPageAction(IList<TEntity> entities);

    public void Process(
        Func<PageArgs, TRequest> requestCreator,
        Func<TRequest, IPageResult<TEntity>> serviceCall,
        EntityPageAction action)
    {
        var firstPageRequest = CreateRequest(requestCreator, 0, true);

        var page = serviceCall(firstPageRequest);

        action(page.Entries);

        // A missing count is treated as zero, so only the first page is processed.
        var overallCount = page.OverallEntryCount ?? 0;

        if (overallCount == 0)
        {
            return;
        }

        // Example: with 250 entries and size 100, offsets 100 and 200 are requested after the
        // first page, and the loop stops at 300.
        for (var offset = EntityByPageProcessingConstants.PageSize; offset < overallCount; offset += EntityByPageProcessingConstants.PageSize)
        {
            var pageRequest = CreateRequest(requestCreator, offset, false); //overall count is not required anymore 

            var entities = serviceCall(pageRequest).Entries;

            action(entities);
        }
    }

    public async Task ProcessAsync(
        Func<PageArgs, TRequest> requestCreator,
        Func<TRequest, Task<IPageResult<TEntity>>> serviceCallAsync,
        EntityPageAction action)
    {
        var firstPageRequest = CreateRequest(requestCreator, 0, true);

        var page = await serviceCallAsync(firstPageRequest);

        action(page.Entries);

        var overallCount = page.OverallEntryCount ?? 0;

        if (overallCount == 0)
        {
            return;
        }

        for (var offset = EntityByPageProcessingConstants.PageSize; offset < overallCount; offset += EntityByPageProcessingConstants.PageSize)
        {
            var pageRequest = CreateRequest(requestCreator, offset, false); //overall count is not required anymore

            var entities = await serviceCallAsync(pageRequest).ContinueWith(t => t.Result.Entries);

            action(entities);
        }
    }
    
    private static TRequest CreateRequest(Func<PageArgs, TRequest> requestCreator, int offset, bool includeOverallEntryCount)
    {
        var pageRequest = requestCreator(new PageArgs(offset, EntityByPageProcessingConstants.PageSize));
        pageRequest.IncludeOverallEntryCount = includeOverallEntryCount;
        return pageRequest;
    }
}
