/*
 * Renumbers the Order of every entity of type T that matches an optional filter, inside one write
 * transaction. It loads the matching entities, lets the order strategy assign orders from the
 * given id list, saves them all, and then marks the transaction successful.
 */
using System;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Scope.Extensions;
using Qualara.Core.Data.Session;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Qualara.Core.Common.Ordering
{
    public class DomainEntityOrderProcessor
    {
        private readonly IDbScopeContext _dbScopeContext;
        private readonly IOrderStrategy _orderStrategy;

        public DomainEntityOrderProcessor(IDbScopeContext dbScopeContext, IOrderStrategy orderStrategy)
        {
            _dbScopeContext = dbScopeContext;
            _orderStrategy = orderStrategy;
        }

        public void OrderItems<T>(IReadOnlyList<int> orderedIds, Expression<Func<T, bool>> filter = null) where T : class, IDomainEntity, IOrderable
        {
            using (var scope = _dbScopeContext.CreateWriteDbScope())
            using (var transaction = scope.BeginTransaction())
            {
                IQuery<T> query = scope.Query<T>();
                if (filter != null)
                    query = query.Where(filter);

                // With a null filter, every entity of T is loaded and renumbered.
                var items = query.ToList();

                _orderStrategy.Order(items, orderedIds);

                scope.SaveMany(items);

                // Reached only if ordering and saving complete. An exception from the strategy,
                // such as one for an unknown id, leaves the transaction unmarked.
                transaction.Success();
            }
        }
    }
}
