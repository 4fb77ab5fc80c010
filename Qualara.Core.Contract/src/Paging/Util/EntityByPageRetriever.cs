/*
 * Collects paged results into lists by running EntityByPageProcessor with a callback that appends
 * each page. The plain variants page a single request. The criteria variants first split a
 * criteria list by the page size and run a full paging sequence per batch, accumulating all
 * results in batch order. PageArgs carries the offset and count handed to request factories.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Core.Contract.Paging.Util;

public record PageArgs(int Offset, int Count);

public class EntityByPageRetriever
{
    public static IList<TEntity> GetByPages<TRequest, TEntity>(
        Func<PageArgs, TRequest> requestCreator, 
        Func<TRequest, IPageResult<TEntity>> serviceCall) 
            where TRequest : IGetEntryPageRequestBase
    {
        var entities = new List<TEntity>();
        
        var pageProcessor = new EntityByPageProcessor<TEntity, TRequest>();
        
        pageProcessor.Process(requestCreator, serviceCall, it => entities.AddRange(it));

        return entities;
    }
    
    public static async Task<IList<TEntity>> GetByPagesAsync<TRequest, TEntity>(
        Func<PageArgs, TRequest> requestCreator, 
        Func<TRequest, Task<IPageResult<TEntity>>> serviceCall) 
            where TRequest : IGetEntryPageRequestBase
    {
        var entities = new List<TEntity>();
        
        var pageProcessor = new EntityByPageProcessor<TEntity, TRequest>();
        
        await pageProcessor.ProcessAsync(requestCreator, serviceCall, it => entities.AddRange(it));

        return entities;
    }
    
    public static IList<TEntity> GetByCollectionCriteria<TCriteriaItem, TRequest, TEntity>(
        IList<TCriteriaItem> criteriaItems, 
        Func<IList<TCriteriaItem>, PageArgs, TRequest> requestCreator, 
        Func<TRequest, IPageResult<TEntity>> serviceCall) 
            where TRequest : IGetEntryPageRequestBase
    {
        var entities = new List<TEntity>();
        
        var pageProcessor = new EntityByPageProcessor<TEntity, TRequest>();

        // Each batch yielded by Split gets its own full paging sequence, with counting requested
        // on its first page.
        foreach (var batch in criteriaItems.Split(EntityByPageProcessingConstants.PageSize))
        {
            // The factory is wrapped so each page request for this batch receives the batch items
            // along with the page arguments; ToList builds a fresh list for every request.
            pageProcessor.Process(args => requestCreator(batch.ToList(), args), serviceCall, it => entities.AddRange(it));
        }

        return entities.ToList();
    }
    
    public static async Task<IList<TEntity>> GetByCollectionCriteriaAsync<TCriteriaItem, TRequest, TEntity>(
        IList<TCriteriaItem> criteriaItems,  
        Func<IList<TCriteriaItem>, PageArgs, TRequest> requestCreator, 
        Func<TRequest, Task<IPageResult<TEntity>>> serviceCall) 
            where TRequest : IGetEntryPageRequestBase
    {
        var entities = new List<TEntity>();
        
        var processor = new EntityByPageProcessor<TEntity, TRequest>();

        foreach (var batch in criteriaItems.Split(EntityByPageProcessingConstants.PageSize))
        {
            // Batches are awaited one after another, so requests never overlap and results keep
            // batch order.
            await processor.ProcessAsync(args => requestCreator(batch.ToList(), args), serviceCall, it => entities.AddRange(it));
        }

        return entities.ToList();
    }
}
