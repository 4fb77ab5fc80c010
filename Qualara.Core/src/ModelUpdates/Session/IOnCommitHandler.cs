/*
 * Gets the edit model from a command or an id, and commits an edited model under a CommitEventKind
 * of Create or Update, returning a model.
 */
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Commands.ModelUpdates;
using Qualara.Core.ServiceImpl.Commands;

namespace Qualara.Core.ModelUpdates.Session
{
    public interface IOnCommitHandler<TModel>
    {
        TModel GetModel<TCommand>(TCommand command)
            where TCommand : IModelUpdateCommand<TModel>, IEntityReferenceCommand;

        TModel GetModel(int entityId);

        TModel CommitChanges(TModel editModel, CommitEventKind commitEvent);
    }
}
