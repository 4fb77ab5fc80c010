/*
 * Builds a reusable list query over domain entities from an optional id list, an optional
 * exclusion list, caller filters in the order they were added, a row limit and a custom include.
 * Apply picks the include, IncludeAll by default, and hands the queryable to QueryFrom. QueryFrom
 * applies the ids, exclusions, filters and then Take before materializing with ToList. The static
 * ListQuery helpers create instances, mapping a request's id lists where a request is given.
 */
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Requests;
using Qualara.Core.Data.Session;

namespace Qualara.Core.ServiceImpl.Requests.Queries
{
    public class ListQuery<T> where T : class, IDomainEntity
    {
        /// <summary>
        /// Null means no id restriction, and the parameterless constructor leaves both id lists
        /// null.
        /// </summary>
        protected readonly IList<int> _ids;
        private readonly IList<int> _idsToExclude;
        protected List<System.Func<IQueryable<T>, IQueryable<T>>> _filters = new List<System.Func<IQueryable<T>, IQueryable<T>>>();
        protected System.Nullable<int> _take;
        protected System.Func<IQuery<T>, IQuery<T>> _customInclude;

        public ListQuery() { }

        public ListQuery(IList<int> ids, IList<int> idsToExclude) {
            _ids = ids;
            _idsToExclude = idsToExclude;
        }

        public ListQuery<T> WithInclude(System.Func<IQuery<T>, IQuery<T>> include) {
            _customInclude = include;
            return this;
        }

        /// <summary>
        /// Adds filter to query. Filters are applied in the order they were added, before the query is materialized.
        /// </summary>
        public ListQuery<T> WithFilter(System.Func<IQueryable<T>, IQueryable<T>> filter) {
            // Null filters are skipped, so callers can pass a conditional filter without
            // branching.
            if (filter != null) {
                _filters.Add(filter);
            }
            return this;
        }

        public ListQuery<T> Take(int take) {
            _take = take;
            return this;
        }

        /// <summary>
        /// Applies conditions to query and materializes it.
        /// Mostly useful in read-layer repositories.
        /// Use <see cref="QueryFrom(IQueryable{T})"/> if you already have session opened.
        /// </summary>
        public List<T> Apply(IQuery<T> dbQuery) {
            IQuery<T> query = _customInclude == null ? dbQuery.IncludeAll() : _customInclude(dbQuery);
            return QueryFrom(query.AsQueryable());
        }

        /// <summary>
        /// Take runs last: with ids [1,2,3], a filter keeping 2 and 3, and Take(1), one row is
        /// returned from the filtered set, not from the ids before filtering.
        /// </summary>
        public List<T> QueryFrom(IQueryable<T> dbQuery) {
            var query = dbQuery.AsQueryable();
            if (_ids != null) {
                query = query.WhereIdIn(_ids);
            }
            if (_idsToExclude != null) {
                query = query.WhereIdNotIn(x => x.Id, _idsToExclude);
            }
            foreach (var filter in _filters) {
                query = filter(query);
            }
            if (_take != null) {
                query = query.Take(_take.Value);
            }
            return query.ToList();
        }
    }

    public static class ListQuery {
        public static ListQuery<T> For<T>() where T : class, IDomainEntity {
            return new ListQuery<T>();
        }

        public static ListQuery<T> For<T>(IGetEntitiesRequest request) where T : class, IDomainEntity {
            // Null-conditional access lets a null request or missing id wrappers produce a query
            // with no id restriction.
            return ByIds<T>(request?.Ids?.Value, request?.IdsToExclude?.Value);
        }
        
        public static KeyedListQuery<T> KeyedFor<T>(IGetEntitiesRequest request) where T : class, IDomainEntity {
            // Builds the keyed variant with the same mapping of request id lists.
            return new KeyedListQuery<T>(request?.Ids?.Value, request?.IdsToExclude?.Value);
        }

        /// <summary>
        /// Create query for ids.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public static ListQuery<T> ByIds<T>(IList<int> ids) where T : class, IDomainEntity {
            return new ListQuery<T>(ids, null);
        }

        /// <summary>
        /// Creates query for ids while excluding ids not wanted.
        /// </summary>
        public static ListQuery<T> ByIds<T>(IList<int> ids, IList<int> idsToExclude) where T : class, IDomainEntity {
            return new ListQuery<T>(ids, idsToExclude);
        }
    }
}
