/*
 * Base for on-commit handlers; resolving a model from a command reduces to resolving it by the
 * command's EntityId.
 */
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Commands.ModelUpdates;
using Qualara.Core.ServiceImpl.Commands;

namespace Qualara.Core.ModelUpdates.Session
{
    public abstract class BaseOnCommitHandler<TModel> : IOnCommitHandler<TModel>
    {
        public abstract TModel GetModel(int entityId);

        /// <summary>
        /// Lets subclasses override only the id-based GetModel; command-based lookups reach the
        /// same code unless this is overridden too.
        /// </summary>
        public virtual TModel GetModel<TCommand>(TCommand command) where TCommand : IEntityReferenceCommand, IModelUpdateCommand<TModel> => GetModel(command.EntityId);

        public abstract TModel CommitChanges(TModel editModel, CommitEventKind commitEvent);
    }
}
