/*
 * Reads entities of one type through a read database scope that is opened for each call and
 * disposed when the call ends. GetList lets a derived handler change the query through
 * ModifyListQuery before applying it. GetKeyedList builds on GetList and pairs every requested id
 * with its entity or a not-exists result. The extension methods turn filters, includes, requests,
 * ids or system names into a ListQuery, KeyedListQuery or SingleQuery and pass it to the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Data.Session;
using Qualara.Core.ServiceImpl.Requests.Queries;

namespace Qualara.Core.ServiceImpl.Requests
{
    public class RequestHandler<T> : IRequestHandler<T>
        where T: class, IDomainEntity 
    {
        private readonly IDbScopeContext _dbScopeContext;

        public RequestHandler(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public IList<T> GetList(ListQuery<T> query)
        {
            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                var repo = scope.GetRepository<T>();

                // The hook changes the caller's query object itself, so anything it adds stays on
                // that object after the call.
                ModifyListQuery(query);
                
                return query.Apply(repo.Query());
            }
        }

        /// <summary>
        /// Runs before the query is applied, inside the open scope; the base version leaves the
        /// query unchanged.
        /// </summary>
        protected virtual void ModifyListQuery(ListQuery<T> query)
        {
            //override this to add filter or additional include
        }

        /// <summary>
        /// With keys, the output follows the requested key order and has one entry per key, so keys
        /// [3, 5] with only entity 3 found give [success 3, not-exists 5].
        /// </summary>
        public IList<KeyedResult<int, T>> GetKeyedList(KeyedListQuery<T> query)
        {
            var result = GetList(query);

            if (query.Keys != null)
            {
                // ToDictionary throws if the loaded list holds two entities with the same Id.
                var resultValuesMap = result.ToDictionary(i => i.Id);

                // A key listed twice gives two entries, and entities loaded for ids not in the key
                // list are left out.
                return query.Keys
                            .Select(id => KeyedResult.SuccessOrNotExists(id, resultValuesMap.GetOrDefault(id)))
                            .ToList();
            }
            else
            {
                // Without keys, every loaded entity becomes a result keyed by its own Id.
                return result.Select(i => KeyedResult.SuccessOrNotExists(i.Id, i))
                             .ToList();
            }
        }

        public T GetEntity(SingleQuery<T> query)
        {
            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                // Returns whatever the SingleQuery yields against the repository query; the scope
                // is disposed after that.
                return query.Apply(scope.GetRepository<T>().Query());
            }
        }
    }

    public static class RequestHandlerExtensions
    {
        public static IList<T> GetList<T>(this IRequestHandler<T> requestHandler)
            where T : class, IDomainEntity
        {
            // A query with no filter or include, so every entity of the type is read.
            return requestHandler.GetList(ListQuery.For<T>());
        }

        public static IList<T> GetList<T>(this IRequestHandler<T> requestHandler,
                                          Func<IQueryable<T>, IQueryable<T>> query,
                                          Func<IQuery<T>, IQuery<T>> customInclude = null)
            where T : class, IDomainEntity
        {
            // Null filter or include arguments pass through as no filter and the default include.
            return requestHandler.GetList(ListQuery.For<T>()
                                                   .WithFilter(query)
                                                   .WithInclude(customInclude));
        }

        public static IList<T> GetList<T>(this IRequestHandler<T> requestHandler,
                                          IGetEntitiesRequest request)
            where T : class, IDomainEntity
        {
            return requestHandler.GetList(ListQuery.For<T>(request));
        }

        public static IList<T> GetList<T>(this IRequestHandler<T> requestHandler,
                                          IGetEntitiesRequest request,
                                          Func<IQuery<T>, IQuery<T>> customInclude = null,
                                          Func<IQueryable<T>, IQueryable<T>> additionalFilter = null)
            where T : class, IDomainEntity
        {
            // The request's own criteria come first, then the optional include and extra filter
            // are added to the same query.
            ListQuery<T> query = ListQuery.For<T>(request)
                                          .WithInclude(customInclude)
                                          .WithFilter(additionalFilter);

            return requestHandler.GetList(query);
        }

        public static IList<KeyedResult<int, T>> GetKeyedList<T>(this IRequestHandler<T> requestHandler,
                                                                 IGetEntitiesRequest request,
                                                                 Func<IQuery<T>, IQuery<T>> customInclude = null,
                                                                 Func<IQueryable<T>, IQueryable<T>> additionalFilter = null )
            where T : class, IDomainEntity
        {
            // KeyedFor takes the ids from the request, so the result follows those keys as
            // described in GetKeyedList.
            KeyedListQuery<T> query = ListQuery.KeyedFor<T>(request)
                                               .WithFilter(additionalFilter)
                                               .WithInclude(customInclude);

            return requestHandler.GetKeyedList(query);
        }

        public static T GetEntity<T>(this IRequestHandler<T> requestHandler,
                                     int id,
                                     Func<IQuery<T>, IQuery<T>> customInclude = null) 
            where T : class, IDomainEntity
        {
            // Looks up by id with an optional include; the result is whatever GetEntity returns
            // when the id is missing.
            var query = SingleQuery.ById<T>(id)
                                   .WithInclude(customInclude);

            return requestHandler.GetEntity(query);
        }

        /// <summary>
        /// Only the request's SystemName is read; the request type is limited to system-name
        /// requests for the same entity type.
        /// </summary>
        public static TResult GetEntityBySystemName<TRequest, TResult>(this IRequestHandler<TResult> requestHandler,
                                                                TRequest request,
                                                                Func<IQuery<TResult>, IQuery<TResult>> customInclude = null)
            where TRequest : EntitySystemNameRequest<TResult>
            where TResult : class, IDomainEntity, IHaveSystemName
        {
            var query = SingleQuery.BySystemName<TResult>(request.SystemName)
                                   .WithInclude(customInclude);

            return requestHandler.GetEntity(query);
        }

        public static T GetEntity<T>(this IRequestHandler<T> requestHandler,
                                     SingularEntityRequestBase request,
                                     Func<IQuery<T>, IQuery<T>> customInclude = null) 
            where T : class, IDomainEntity
        {
            // Same as the id overload, with the id taken from the request.
            var query = SingleQuery.ById<T>(request.Id)
                                   .WithInclude(customInclude);

            return requestHandler.GetEntity(query);
        }
    }
}
