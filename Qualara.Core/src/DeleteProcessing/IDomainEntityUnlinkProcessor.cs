/*
 * Unlinks entities related to a given entity id, working inside a write session scope that the
 * caller supplies.
 */
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;

namespace Qualara.Core.DeleteProcessing
{
    public interface IDomainEntityUnlinkProcessor<TEntity>
    {
        void UnlinkRelatedEntities(IWriteDbSessionScope scope, int entityId);
    }
}
