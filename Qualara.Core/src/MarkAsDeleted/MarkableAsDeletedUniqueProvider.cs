/*
 * Extends the base unique provider's query filters with WhereIsNotDeleted, so soft-deleted rows
 * are left out of whatever the base provider queries.
 */
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Validation;

namespace Qualara.Core.MarkAsDeleted
{
    public class MarkableAsDeletedUniqueProvider<TEntity> : UniqueProvider<TEntity>
        where TEntity : class, IDomainEntity, IMarkableAsDeleted
    {
        public MarkableAsDeletedUniqueProvider(IDbScopeContext dbScopeContext) : base(dbScopeContext)
        {
        }

        protected override IQueryable<TEntity> ApplyAdditionalFilters(IQueryable<TEntity> query)
        {
            return base.ApplyAdditionalFilters(query).WhereIsNotDeleted();
        }
    }
}
