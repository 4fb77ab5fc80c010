/*
 * Holds a mutable list of entity model updates, empty when first created.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.SyncTool.Actions.EntityLogs
{
    public class EntityLogPipelineResult<TEntity>
    {
        public IList<IModelUpdateContract<TEntity>> ModelUpdates = new List<IModelUpdateContract<TEntity>>();
    }
}
