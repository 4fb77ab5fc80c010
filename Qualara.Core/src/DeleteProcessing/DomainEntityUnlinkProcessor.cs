/*
 * Unlinks a related entity by letting the subclass modify it in memory, then saving it through the
 * repository of the current write scope.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;

namespace Qualara.Core.DeleteProcessing
{
    public abstract class DomainEntityUnlinkProcessor<TEntity, TRelatedEntity>
        : DomainEntityUnlinkProcessorBase<TEntity, TRelatedEntity>
        where TRelatedEntity : class, IDomainEntity
    {
        protected abstract void Unlink(TRelatedEntity entity);

        protected override void Unlink(IWriteDbSessionScope scope, int entityToDeleteId, TRelatedEntity relatedEntity)
        {
            Unlink(entityToDeleteId, relatedEntity);

            // Saving through the passed scope places the change in the delete's transaction.
            scope.GetRepository<TRelatedEntity>().Save(relatedEntity);
        }

        /// <summary>
        /// Override this when the unlink needs the deleted entity's id. Otherwise implement only
        /// the single-argument Unlink.
        /// </summary>
        protected virtual void Unlink(int entityToDeleteId, TRelatedEntity relatedEntity)
        {
            Unlink(relatedEntity);
        }
    }
}
