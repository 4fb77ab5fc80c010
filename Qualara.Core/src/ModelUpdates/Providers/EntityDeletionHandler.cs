/*
 * Deletes domain entities, and each call opens its own write scope. The generic handler forwards
 * to the non-generic one with T as the type argument, so both paths share the same scope handling.
 */
namespace Qualara.Core.ModelUpdates.Providers
{
    using System.Collections.Generic;
    using Qualara.Core.App;
    using Qualara.Core.Contract;

    internal class EntityDeletionHandler<T> : IEntityDeletionHandler<T>
        where T : class, IDomainEntity
    {
        private readonly IEntityDeletionHandler _entityDeletionHandler;

        public EntityDeletionHandler(IEntityDeletionHandler entityDeletionHandler)
        {
            _entityDeletionHandler = entityDeletionHandler;
        }

        public void Delete(T entity) => _entityDeletionHandler.Delete<T>(entity);

        public void DeleteMany(IEnumerable<T> entities) => _entityDeletionHandler.DeleteMany<T>(entities);
    }

    internal class EntityDeletionHandler : IEntityDeletionHandler
    {
        private readonly IDbScopeContext _context;

        public EntityDeletionHandler(IDbScopeContext context)
        {
            _context = context;
        }

        public void Delete<T>(T entity) where T : class, IDomainEntity
        {
            using var scope = _context.CreateWriteDbScope();

            // Only the entity's Id reaches the repository; the rest of the passed instance is not
            // used.
            scope.GetRepository<T>().Delete(entity.Id);
        }

        public void DeleteMany<T>(IEnumerable<T> entities) where T : class, IDomainEntity
        {
            using var scope = _context.CreateWriteDbScope();

            // All entities of one call are handed to the repository within this single write
            // scope.
            scope.GetRepository<T>().DeleteMany(entities);
        }
    }
}
