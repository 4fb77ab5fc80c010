/*
 * Deletes one domain entity by id inside a write database scope and transaction, then raises an
 * EntityDeleted event. Callers choose a plain delete, a delete guarded by an in-use check, or the
 * command form, which turns a missing entity into an exception. DoDelete runs DeleteImpl and
 * raises the event only on Success, after the scope has been disposed. Subclasses can hook
 * BeforeDelete to change related data in the same transaction, or override DeleteImpl entirely.
 */
using System;
using System.Linq;
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response.Exceptions;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;
using Qualara.Core.EventBus;
using Qualara.Core.ModelUpdates.Session;

namespace Qualara.Core.DeleteProcessing
{
    public class DomainEntityDeleteProcessor<TModel> : IDomainEntityDeleteProcessor<TModel>
        where TModel : class, IDomainEntity
    {
        private readonly IEventBus _eventBus;
        protected readonly IDbScopeContext _dbScopeContext;

        public DomainEntityDeleteProcessor(IEventBus eventBus, IDbScopeContext dbScopeContext)
        {
            _eventBus = eventBus;
            _dbScopeContext = dbScopeContext;
        }

        public void Delete<TCommand>(TCommand command) where TCommand : IEntityReferenceCommand
        {
            // Only EntityNotExists throws. EntityInUse cannot arise here because no usage check is
            // passed.
            if (Delete(command.EntityId) == DeleteResultCode.EntityNotExists)
                throw new EntityNotExistsException(command.EntityId, typeof(TModel));
        }

        public DeleteResultCode Delete(int entityId)
        {
            return DoDelete(entityId, null);
        }


        public DeleteResultCode DeleteWithEntityInUseCheck(int entityId, Func<TModel, bool> usageCheck)
        {
            return DoDelete(entityId, usageCheck);
        }

        private DeleteResultCode DoDelete(int entityId, Func<TModel, bool> usageCheck)
        {
            var resultCode = DeleteImpl(entityId, usageCheck, out var deletedEntity);
            if (resultCode == DeleteResultCode.Success)
                _eventBus.RaiseEvent(new EntityDeleted<TModel>(deletedEntity));
            return resultCode;
        }

        protected virtual DeleteResultCode DeleteImpl(int entityId, Func<TModel, bool> isEntityInUseCheck, out TModel entityToDelete)
        {
            entityToDelete = null;

            using (var scope = _dbScopeContext.CreateWriteDbScope())
            {
                var repo = scope.GetRepository<TModel>();

                // The entity is loaded before any transaction opens, so the missing and in-use
                // cases return without starting one.
                entityToDelete = repo.Query()
                    .FirstOrDefault(t => t.Id == entityId);

                if (entityToDelete == null)
                    return DeleteResultCode.EntityNotExists;

                // A null check means no usage check is made. The check receives the loaded entity.
                if (isEntityInUseCheck != null && isEntityInUseCheck(entityToDelete))
                    return DeleteResultCode.EntityInUse;

                using (var transaction = scope.BeginTransaction())
                {
                    // Runs inside the transaction before the delete, so any related-entity changes
                    // made by subclasses share the delete's outcome.
                    BeforeDelete(scope, entityToDelete);

                    repo.Delete(entityToDelete);

                    // If BeforeDelete or Delete throws, this call is skipped and the transaction
                    // is disposed without being marked successful.
                    transaction.Success();
                }

                return DeleteResultCode.Success;
            }
        }

        /// <summary>
        /// Empty hook for subclasses. It receives the same scope that performs the delete.
        /// </summary>
        protected virtual void BeforeDelete(IWriteDbSessionScope scope, TModel entityToDelete)
        {
        }
    }
}
