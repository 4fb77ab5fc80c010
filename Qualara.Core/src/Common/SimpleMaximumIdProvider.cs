/*
 * Reads the highest Id among all entities of type T in a read scope, or returns null when there
 * are none.
 */
using System.Linq;
using System.Linq.Expressions;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Common
{
    public class SimpleMaximumIdProvider : IMaximumIdProvider
    {
        private readonly IDbScopeContext _dbScopeContext;

        public SimpleMaximumIdProvider(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public int? GetMaximumId<T>() where T : class, IDomainEntity
        {
            using (IReadDbSessionScope scope = _dbScopeContext.CreateReadDbScope())
            {
                IQuery<T> query = scope.GetRepository<T>().Query();

                // Checking Any first gives an empty table null instead of a failing Max. The
                // existence check and the maximum run as two queries.
                return query.Any() ? query.Max(x => x.Id) : (int?)null;
            }
        }
    }
}
