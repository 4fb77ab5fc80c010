/*
 * Checks, in a read database scope, that no entity of a type already uses a given system name,
 * comparing case-insensitively. Callers can narrow the search with an extra filter. They can also
 * exclude entities by id, such as the entity being updated, so that its own name does not count as
 * a clash.
 */
using Qualara.Core.App;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Scope.Extensions;
using Qualara.Core.Data.Session;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Qualara.Core.Contract.Validation
{
    public class SystemNameUniqueProvider : ISystemNameUniqueProvider
    {
        readonly IDbScopeContext _dbScopeContext;

        public SystemNameUniqueProvider(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public bool IsSystemNameUnique<T>(string systemName, IList<int> entityIdsToExclude, Expression<Func<T, bool>> additionalFilter = null)
            where T : class, IDomainEntity, IHaveSystemName
        {
            // A null, empty or whitespace name is rejected with ArgumentNullException instead of
            // being checked.
            if (string.IsNullOrWhiteSpace(systemName))
                throw new ArgumentNullException(nameof(systemName));

            using (var scope = _dbScopeContext.CreateReadDbScope())
            {
                // Rows with a null system name never match.
                var query = scope.Query<T>().Where(x => x.SystemName != null && x.SystemName.Equals(systemName, StringComparison.InvariantCultureIgnoreCase));
                if (additionalFilter != null)
                {
                    query = query.Where(additionalFilter);
                }
                if (entityIdsToExclude != null && entityIdsToExclude.Any())
                {
                    query = query.WhereIdNotIn(x => x.Id, entityIdsToExclude);
                }
                // The name is unique when no row remains after all filters.
                return !query.Any();
            }
        }
    }
}
