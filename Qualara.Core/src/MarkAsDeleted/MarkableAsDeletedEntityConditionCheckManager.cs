/*
 * Narrows the base condition-check manager for soft-deletable entities by appending a not-deleted
 * filter after the base filters, so deleted rows are left out of its checks.
 */
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Service.Common;

namespace Qualara.Core.MarkAsDeleted
{
    public class MarkableAsDeletedEntityConditionCheckManager<TEntity> :
        EntityConditionCheckManager<TEntity> where TEntity : class, IDomainEntity, IMarkableAsDeleted
    {
        public MarkableAsDeletedEntityConditionCheckManager(IDbScopeContext dbScopeContext) : base(dbScopeContext)
        {
        }

        protected override IQueryable<TEntity> ApplyAdditionalFilters(IQueryable<TEntity> query)
        {
            return base.ApplyAdditionalFilters(query).WhereIsNotDeleted();
        }
    }
}
