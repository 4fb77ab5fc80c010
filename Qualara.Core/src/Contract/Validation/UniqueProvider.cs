/*
 * Checks the uniqueness of an entity type against a caller-supplied query filter, in a read
 * database scope. The caller's filter is applied to the repository query first, then the
 * ApplyAdditionalFilters hook, then the exclusion of the given ids. The entity is unique when
 * nothing matches. Derived types override the hook to add constraints to every check.
 */
using Qualara.Core.App;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.Core.Contract.Validation
{
    public class UniqueProvider<T> : IUniqueProvider<T>
        where T : class, IDomainEntity
    {
        /// <summary>
        /// Upper bound on excluded ids, checked before any query runs.
        /// </summary>
        private const int MaxIdsToExclude = 1000;
        readonly IDbScopeContext _dbScopeContext;

        public UniqueProvider(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public bool IsUnique(Func<IQueryable<T>, IQueryable<T>> uniqueFilter, IList<int> entityIdsToExclude = null)
        {
            if (uniqueFilter == null)
                throw new ArgumentException("Unique filter is expected");

            // Example: 1000 ids pass, while 1001 throw InvalidOperationException.
            if (entityIdsToExclude != null && entityIdsToExclude.Count > MaxIdsToExclude)
                throw new InvalidOperationException($"Ids to exclude count is bigger then max allowed( {MaxIdsToExclude})");

            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                var query = uniqueFilter(scope.GetRepository<T>().Query());
                query = ApplyAdditionalFilters(query);

                if (entityIdsToExclude != null && entityIdsToExclude.Any())
                {
                    query = query.WhereIdNotIn(it => it.Id, entityIdsToExclude);
                }

                return !query.Any();
            }
        }

        /// <summary>
        /// Returns the query unchanged by default; overrides run after the caller's filter and
        /// before the id exclusion.
        /// </summary>
        protected virtual IQueryable<T> ApplyAdditionalFilters(IQueryable<T> query)
        {
            return query;
        }
    }
}
