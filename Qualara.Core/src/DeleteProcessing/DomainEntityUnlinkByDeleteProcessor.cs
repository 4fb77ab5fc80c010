/*
 * Handles each related entity by deleting it through the related type's own delete processor,
 * which applies that processor's checks and raises its event, rather than by changing it through
 * the passed scope.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;

namespace Qualara.Core.DeleteProcessing
{
    public abstract class DomainEntityUnlinkByDeleteProcessor<TEntity, TRelatedEntity>
        : DomainEntityUnlinkProcessorBase<TEntity, TRelatedEntity>
        where TRelatedEntity : class, IDomainEntity
    {
        private readonly IDomainEntityDeleteProcessor<TRelatedEntity> _relateEntityDeleteProcessor;

        protected DomainEntityUnlinkByDeleteProcessor(
            IDomainEntityDeleteProcessor<TRelatedEntity> relateEntityDeleteProcessor)
        {
            _relateEntityDeleteProcessor = relateEntityDeleteProcessor;
        }

        protected override void Unlink(IWriteDbSessionScope scope, int entityToDeleteId, TRelatedEntity relatedEntity)
        {
            // The scope and the deleted entity's id are unused. The returned result code, such as
            // EntityNotExists, is ignored.
            _relateEntityDeleteProcessor.Delete(relatedEntity.Id);
        }
    }
}
