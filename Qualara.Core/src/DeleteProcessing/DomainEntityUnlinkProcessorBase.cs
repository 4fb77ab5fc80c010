/*
 * Base class for unlink processors. It queries the related entity type through the write scope,
 * lets subclasses narrow that query to entities tied to the given id, and then applies Unlink to
 * each match.
 */
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;

namespace Qualara.Core.DeleteProcessing
{
    public abstract class DomainEntityUnlinkProcessorBase<TEntity, TRelatedEntity>
        : IDomainEntityUnlinkProcessor<TEntity>
        where TRelatedEntity : class, IDomainEntity
    {
        public void UnlinkRelatedEntities(IWriteDbSessionScope scope, int entityId)
        {
            var query = ApplyQuery(
                scope,
                scope.GetRepository<TRelatedEntity>().Query(),
                entityId);

            // ToList materializes every match before any Unlink runs, so saves or deletes made by
            // Unlink do not disturb the sequence being iterated.
            query.ToList().ForEach(it => Unlink(scope, entityId, it));
        }

        /// <summary>
        /// Scope-aware overload for filters that need other repositories. By default it ignores the
        /// scope and calls the abstract filter.
        /// </summary>
        protected virtual IQuery<TRelatedEntity> ApplyQuery(
            IReadDbSessionScope scope,
            IQuery<TRelatedEntity> source,
            int entityId)
        {
            return ApplyQuery(source, entityId);
        }

        protected abstract IQuery<TRelatedEntity> ApplyQuery(IQuery<TRelatedEntity> source, int entityId);

        protected abstract void Unlink(IWriteDbSessionScope scope, int entityToDeleteId, TRelatedEntity relatedEntity);
    }
}
