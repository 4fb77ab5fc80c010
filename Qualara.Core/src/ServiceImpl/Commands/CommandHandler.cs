/*
 * Runs create and update commands for one model type inside a write database scope and
 * transaction. Every public entry point funnels into DoUpdate, which obtains the model, lets the
 * command change it, validates it, commits it through an on-commit handler and marks the
 * transaction successful. The entry points differ only in how the model is obtained, which
 * validator runs and which commit kind is passed. Creates also raise an EntityCreated event after
 * DoUpdate returns. TryCreate turns recognised concurrency failures into an error code.
 */
using System;
using Qualara.Core.App;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Commands.ModelUpdates;
using Qualara.Core.Contract.Logging;
using Qualara.Core.ModelUpdates.Session;
using Qualara.Core.Data.Scope;
using Qualara.Core.EventBus;
using Qualara.Core.Exceptions;
using Qualara.Core.Validation;

namespace Qualara.Core.ServiceImpl.Commands
{
    public class CommandHandler<TModel> : ICommandHandler<TModel> where TModel: class
    {
        private readonly IEventBus _eventBus;
        private readonly IDbScopeContext _dbScopeContext;
        private readonly IOnCommitHandler<TModel> _onCommitHandler;
        private readonly IUpdateModelValidator<TModel> _updateModelValidator;
        private readonly ILog<CommandHandler<TModel>> _log;
        private readonly IDbExceptionHandler _dbExceptionHandler;
        private readonly ICreateModelValidator<TModel> _createModelValidator;

        public CommandHandler(
            IDbScopeContext dbScopeContext,
            IEventBus eventBus,
            IOnCommitHandler<TModel> onCommitHandler,
            ICreateModelValidator<TModel> createModelValidator,
            IUpdateModelValidator<TModel> updateModelValidator,
            ILog<CommandHandler<TModel>> log,
            IDbExceptionHandler dbExceptionHandler) {
            _eventBus = eventBus;
            _onCommitHandler = onCommitHandler;
            _createModelValidator = createModelValidator;
            _updateModelValidator = updateModelValidator;
            _log = log;
            _dbExceptionHandler = dbExceptionHandler;
            _dbScopeContext = dbScopeContext;
        }
        
        /// <summary>
        /// Uses the command's own CreateModel as the factory, so the command both builds the new
        /// model and then fills it.
        /// </summary>
        public TModel Create<TCommand>(TCommand command) where TCommand : IModelCreateCommand<TModel>
        {
            return Create(command, command.CreateModel);
        }

        public TModel Create<TCommand>(TCommand command, Func<TModel> modelGetter) where TCommand : IModelCreateCommand<TModel> 
        {
            // The getter ignores the session argument that DoUpdate passes. The creation validator
            // checks the result, and the event is raised only if DoUpdate did not throw.
            var updatedModel = DoUpdate(command, _ => modelGetter.Invoke(), _onCommitHandler, _createModelValidator, CommitEventKind.Create);
            _eventBus.RaiseEvent(new EntityCreated<TModel>(updatedModel));
            return updatedModel;
        }

        public (TModel, ErrorCode?) TryCreate<TCommand>(TCommand command) where TCommand : IModelCreateCommand<TModel> 
        {
            try {
                var updatedModel = DoUpdate(command, _ => command.CreateModel(), _onCommitHandler, _createModelValidator, CommitEventKind.Create);
                _eventBus.RaiseEvent(new EntityCreated<TModel>(updatedModel));
                return (updatedModel, null);
            }
            catch (Exception e) when (_dbExceptionHandler.IsConcurrencyException(e)) {
                return (null, ErrorCode.ConcurrencyConflict);
            }
        }
        
        public Unit Update<TCommand>(TCommand command) where TCommand: IModelUpdateCommand<TModel>, IEntityReferenceCommand {
            // Loads the existing entity by EntityId through the injected on-commit handler and
            // discards the result, returning Unit for callers that need no model.
            Update(command, s => s.GetModel(command.EntityId), _onCommitHandler);
            return Unit.Value;
        }
        
        public TModel Update<TCommand>(TCommand command, Func<IOnCommitHandler<TModel>, TModel> modelGetter, IOnCommitHandler<TModel> updateSession) where TCommand : IModelUpdateCommand<TModel> {
            // A null updateSession falls back to the injected handler. The same session is used
            // both to load the model and to commit it.
            return DoUpdate(command, modelGetter, updateSession ?? _onCommitHandler, _updateModelValidator, CommitEventKind.Update);
        }
        
        public TModel UpdateModel<TCommand>(TCommand command) where TCommand : IModelUpdateCommand<TModel>, IEntityReferenceCommand
        {
            return Update(command, s => s.GetModel(command.EntityId), _onCommitHandler);
        }

        private TModel DoUpdate(IModelUpdateCommand<TModel> command, Func<IOnCommitHandler<TModel>, TModel> modelGetter, IOnCommitHandler<TModel> updateSession, IModelValidator<TModel> validator, CommitEventKind commitEvent) {
            // Success is called only after the commit, so an exception from the getter, the
            // command, validation or the commit skips it before the transaction and scope are
            // disposed.
            using var scope = _dbScopeContext.CreateWriteDbScope();
            using var transaction = scope.BeginTransaction();
            
            var resultModel = modelGetter(updateSession);
            // Failing here keeps UpdateModel, Validate and CommitChanges from ever receiving a
            // null model.
            if (resultModel == null) {
                throw new InvalidOperationException("Model to update has not been supplied.");
            }

            // Update entity using command
            command.UpdateModel(resultModel);

            // Validation
            validator.Validate(resultModel);

            // Commit changes
            var updatedModel = updateSession.CommitChanges(resultModel, commitEvent);
            
            // Commit transaction
            transaction.Success();
        
            return updatedModel;
        }
    }
}
