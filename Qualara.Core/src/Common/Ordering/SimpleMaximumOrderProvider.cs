/*
 * Reads the highest Order value among all entities of type T in a read scope, or returns null when
 * there are none.
 */
using System.Linq;
using System.Linq.Expressions;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Common.Ordering
{
    public class SimpleMaximumOrderProvider : IMaximumOrderProvider
    {
        private readonly IDbScopeContext _dbScopeContext;

        public SimpleMaximumOrderProvider(IDbScopeContext dbScopeContext)
        {
            _dbScopeContext = dbScopeContext;
        }

        public int? GetMaximumOrderNumeber<T>() where T : class, IDomainEntity, IOrderable
        {
            using (IReadDbSessionScope scope = _dbScopeContext.CreateReadDbScope())
            {
                IQuery<T> query = scope.GetRepository<T>().Query();

                // Any is checked first because Max over an empty non-nullable sequence can throw
                // instead of returning a value. This issues two queries.
                return query.Any() ? query.Max(x => x.Order) : (int?)null;
            }
        }
    }
}
