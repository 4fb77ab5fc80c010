/*
 * Runs model commands for one model type. Updates take a command that references an entity and
 * return either Unit or the updated model. A third Update form takes a getter that pulls the model
 * from an on-commit handler, with an optional session passed in. Create returns the new model,
 * optionally through a getter. TryCreate returns the model paired with a nullable validation error
 * code.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Commands.ModelUpdates;
using Qualara.Core.ModelUpdates.Session;
using System;

namespace Qualara.Core.ServiceImpl.Commands
{
    public interface ICommandHandler<TModel> where TModel : class
    {
        Unit Update<TCommand>(TCommand command)
            where TCommand : IModelUpdateCommand<TModel>, IEntityReferenceCommand;

        TModel UpdateModel<TCommand>(TCommand command)
            where TCommand : IModelUpdateCommand<TModel>, IEntityReferenceCommand;

        TModel Update<TCommand>(
            TCommand command,
            Func<IOnCommitHandler<TModel>, TModel> modelGetter,
            IOnCommitHandler<TModel> updateSession = null)
            where TCommand : IModelUpdateCommand<TModel>;

        TModel Create<TCommand>(TCommand command)
            where TCommand : IModelCreateCommand<TModel>;

        TModel Create<TCommand>(
            TCommand command,
            Func<TModel> modelGetter)
            where TCommand : IModelCreateCommand<TModel>;

        (TModel Model, ErrorCode? ValidationErrorCode) TryCreate<TCommand>(TCommand command)
            where TCommand : IModelCreateCommand<TModel>;
    }
}
