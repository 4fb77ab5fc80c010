/*
 * Extends the delete processor so that, before an entity is removed, each registered unlink
 * processor detaches or deletes the entities that refer to it. This work uses the same write scope
 * and transaction as the delete itself.
 */
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;
using Qualara.Core.EventBus;

namespace Qualara.Core.DeleteProcessing
{
    public class DomainEntityDeleteWithUnlinkProcessor<TModel> : DomainEntityDeleteProcessor<TModel>
        where TModel : class, IDomainEntity
    {
        private readonly IDomainEntityUnlinkProcessor<TModel>[] _unlinkProcessors;

        public DomainEntityDeleteWithUnlinkProcessor(
            IEventBus eventBus,
            IDbScopeContext dbScopeContext,
            IDomainEntityUnlinkProcessor<TModel>[] unlinkProcessors)
            : base(eventBus, dbScopeContext)
        {
            // A null array is treated as empty, in which case BeforeDelete does nothing.
            _unlinkProcessors = unlinkProcessors ?? new IDomainEntityUnlinkProcessor<TModel>[0];
        }

        protected override void BeforeDelete(IWriteDbSessionScope scope, TModel entityToDelete)
        {
            // Processors run in array order. Each one receives only the id of the entity being
            // deleted.
            foreach (var unlinkProcessor in _unlinkProcessors)
                unlinkProcessor.UnlinkRelatedEntities(scope, entityToDelete.Id);
        }
    }
}
