/*
 * Loads an entity into an edit model and commits an edited model back to storage. Subclasses
 * supply the two mappings, and can change the query includes, add work inside the save
 * transaction, or change the event raised. GetModel reads through a read scope and rejects missing
 * or deleted entities. CommitChanges saves inside a write scope and transaction, then raises
 * EntityUpdated in the background after the scope is closed. The non-generic-entity variant uses
 * the entity itself as the model.
 */
using Qualara.Core.App;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Data;
using Qualara.Core.Data.Scope;
using Qualara.Core.Data.Session;
using Qualara.Core.EventBus;
using Qualara.Core.MarkAsDeleted;
using Qualara.Core.ServiceImpl.Commands;

namespace Qualara.Core.ModelUpdates.Session
{
    public abstract class SimpleOnCommitHandler<TEntity, TModel> : BaseOnCommitHandler<TModel>
        where TEntity : class, IDomainEntity
    {
        protected readonly IDbScopeContext _dbScopeContext;
        protected readonly IEventBus _eventBus;

        protected abstract TModel CreateModelFromEntity(TEntity entity);

        protected abstract TEntity GetEntityFromModel(TModel model);

        public SimpleOnCommitHandler(IDbScopeContext dbScopeContext, IEventBus eventBus)
        {
            _dbScopeContext = dbScopeContext;
            _eventBus = eventBus;
        }

        public override TModel GetModel(int id)
        {
            using var readScope = _dbScopeContext.CreateReadDbScope();
            // FirstOrThrowNotExists(id) throws when no row matches. CustomInclude is applied
            // first, so overrides decide which related data is loaded.
            var entity = CustomInclude(readScope
                .GetRepository<TEntity>()
                .Query())
                .FirstOrThrowNotExists(id);
            entity.CheckIsNotDeleted();

            return CreateModelFromEntity(entity);
        }

        /// <summary>
        /// Defaults to IncludeAll; override it to load less.
        /// </summary>
        protected virtual IQuery<TEntity> CustomInclude(IQuery<TEntity> source) => source.IncludeAll();

        public override TModel CommitChanges(TModel editModel, CommitEventKind commitEvent)
        {
            using (var writeScope = _dbScopeContext.CreateWriteDbScope())
            using (var transaction = writeScope.BeginTransaction())
            {
                var entity = GetEntityFromModel(editModel);
                writeScope.GetRepository<TEntity>().Save(entity);
                // Runs in the same write scope and transaction as the save, so extra writes here
                // commit or fail together with the entity.
                OnModelSaved(writeScope, editModel);
                // Nothing after Save is reached if the mapping, the save or OnModelSaved throws,
                // so the transaction is never marked successful and no event is raised.
                transaction.Success();
            }

            // Runs only after both using blocks have disposed, so listeners see the event after
            // the transaction scope has closed.
            FireEvent(editModel);
            return editModel;
        }

        protected virtual void OnModelSaved(IWriteDbSessionScope scope, TModel editModel)
        {
        }

        protected virtual void FireEvent(TModel model)
        {
            _eventBus.RaiseEventInBackground(new EntityUpdated<TModel>(model));
        }
    }

    /// <summary>
    /// For entities edited directly: both mappings return their argument, so the saved entity is
    /// the edit model instance.
    /// </summary>
    public class SimpleOnCommitHandler<TModel> : SimpleOnCommitHandler<TModel, TModel>
        where TModel: class, IDomainEntity
    {
        public SimpleOnCommitHandler(IDbScopeContext dbScopeContext, IEventBus eventBus) 
            : base(dbScopeContext, eventBus)
        {
        }

        protected override TModel CreateModelFromEntity(TModel entity)
        {
            return entity;
        }

        protected override TModel GetEntityFromModel(TModel model)
        {
            return model;
        }
    }
}
