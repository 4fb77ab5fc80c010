/*
 * Runs a text lookup over one entity type. The request pattern is split into sub-patterns, and
 * each one narrows an IQueryable through the subclass filter. Excluded ids and any extra filter
 * are applied next. Candidates are ranked by search weight (highest first) and then a tie-breaker,
 * and the ranked ids are cut to MaxOptions. A second query reloads those entities with custom
 * includes before Convert turns them into TResult. Subclasses must supply ApplyFilter and Convert.
 * The other virtual hooks default to no extra filtering, no includes, zero weight and ascending id
 * order. Both queries run inside a single read scope created per lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Search;
using Qualara.Core.Contract.Response;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Scope.Extensions;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Contract.Lookup
{
    public abstract class LookupManagerBase<TEntity, TRequest, TResult> : ILookupManager<TRequest, TResult> where TEntity : class, IDomainEntity
        where TRequest : ILookupRequest
    {
        private readonly IDbScopeContext _dbScopeContext;

        protected LookupManagerBase(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public Response<List<TResult>> Lookup(TRequest options)
        {
            // Always wraps the result as a success; any exception from the lookup propagates
            // instead of becoming a failed response.
            return Response.Response.Success(GetLookupResult(options));
        }

        public List<TResult> GetLookupResult(TRequest options)
        {
            var innerResult = DoLookup(options);
            // ConvertToResult also receives the request, so overrides can shape the output per
            // request.
            return ConvertToResult(innerResult, options);
        }


        protected virtual List<TResult> ConvertToResult(List<TEntity> innerResult, TRequest lookupRequest)
        {
            return innerResult.Select(Convert).ToList();
        }

        protected abstract IQueryable<TEntity> ApplyFilter(IQueryable<TEntity> source, string pattern);

        protected abstract TResult Convert(TEntity source);

        protected virtual IQueryable<TEntity> ApplyLookupFilter(TRequest options, IQueryable<TEntity> source, string pattern)
        {
            return ApplyFilter(source, pattern);
        }

        private List<TEntity> DoLookup(TRequest request)
        {
            var result = new List<TEntity>();
            var subPatterns = SearchFilter.SplitToSubPatterns(request.Pattern, SubPatternsBehaviour.TakeAll);
            // When the pattern yields no sub-patterns, no scope is opened, no query runs, and an
            // empty list is returned.
            if (!subPatterns.Any())
            {
                return result;
            }

            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                IQueryable<TEntity> query = scope.Query<TEntity>();
                query = ApplyLookup(request, query, subPatterns);
                // IdsToExclude is optional; a NOT IN condition is added only when a value is
                // present and the list is non-empty.
                if (request.IdsToExclude != null)
                {
                    var idsToExclude = request.IdsToExclude.Value;
                    if (idsToExclude.Any())
                    {
                        query = query.WhereIdNotIn(x => x.Id, idsToExclude);
                    }
                }

                query = ApplyAdditionalFilter(query, request);

                var searchWeightRequest = new LookupSearchWeightRequest<TEntity, TRequest>(query, subPatterns, request);
                // OrderByDescending puts higher weights first. Sort then adds tie-breakers with
                // ThenBy on this ordered query.
                var resultQuery = ResolveSearchWeights(searchWeightRequest)
                    .OrderByDescending(it => it.SearchWeight);

                var sorted = Sort(resultQuery, request);

                // Take runs after the ordering, so MaxOptions keeps the top-ranked ids rather than
                // an arbitrary subset.
                var orderedIds = sorted.Select(it => it.Entity.Id).Take(request.MaxOptions).ToList();

                // The second query loads the full entities with includes. It is keyed by Id so the
                // ranked order can be restored, because an IN filter does not guarantee row order.
                var entitiesDictionary = scope.Query<TEntity>()
                    .IncludeFrom(q => CustomInclude(q, request))
                    .WhereIdIn(it => it.Id, orderedIds)
                    .ToDictionary(it => it.Id);
                // The indexer throws KeyNotFoundException if a ranked id is missing from the
                // second query's results.
                return orderedIds.Select(id => entitiesDictionary[id]).ToList();
            }
        }

        protected virtual IOrderedQueryable<EntityWithSearchWeight<TEntity>> Sort(IOrderedQueryable<EntityWithSearchWeight<TEntity>> query, TRequest request)
        {
            // The default tie-break is ascending Id, so entities with equal weight come back in a
            // repeatable order.
            return query.ThenBy(it => it.Entity.Id);
        }

        protected virtual IQueryable<TEntity> ApplyLookup(
            TRequest request,
            IQueryable<TEntity> query, 
            List<string> subPatterns)
        {
            // Each sub-pattern filter is applied to the output of the previous one, so an entity
            // must match every sub-pattern. For example, sub-patterns a and b give
            // ApplyLookupFilter(ApplyLookupFilter(query, a), b).
            return subPatterns.Aggregate(query, (entities, s) => ApplyLookupFilter(request, entities, s));
        }

        protected virtual IQueryable<EntityWithSearchWeight<TEntity>> ResolveSearchWeights(
            LookupSearchWeightRequest<TEntity, TRequest> searhWeightRequest)
        {
            // Gives every entity weight 0 by default, so ordering is left entirely to Sort.
            return searhWeightRequest.ToNoWeightResult();
        }

        protected virtual IQuery<TEntity> CustomInclude(IQuery<TEntity> source, TRequest lookupRequest)
        {
            return source;
        }

        protected virtual IQueryable<TEntity> ApplyAdditionalFilter(IQueryable<TEntity> source, TRequest request)
        {
            return source;
        }
    }
}
