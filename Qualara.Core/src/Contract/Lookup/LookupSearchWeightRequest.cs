/*
 * Bundles the already-filtered query, the search sub-patterns and the original lookup request, so
 * a weighting override can score each entity. ToNoWeightResult is the fallback: it projects every
 * entity with weight zero, leaving ranking to the sort that follows.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Response;

namespace Qualara.Core.Contract.Lookup
{
    public class LookupSearchWeightRequest<TEntity, TLookupRequest> where TEntity : IDomainEntity
        where TLookupRequest : ILookupRequest
    {
        public IQueryable<TEntity> Source { get; }
        public List<string> SearchSubPatterns { get; }
        public TLookupRequest Request { get; }

        public LookupSearchWeightRequest(IQueryable<TEntity> source, List<string> searchSubPatterns, TLookupRequest request)
        {
            Source = source;
            SearchSubPatterns = searchSubPatterns;
            Request = request;
        }

        public IQueryable<EntityWithSearchWeight<TEntity>> ToNoWeightResult()
        {
            // The projection is composed into the IQueryable rather than run in memory here, so it
            // becomes part of the query that is later ordered and limited.
            return Source
                .Select(it => new EntityWithSearchWeight<TEntity>
                {
                    Entity = it,
                    SearchWeight = 0
                });
        }
    }
}
