/*
 * Shortcuts that fetch the entity's write repository from a write scope and forward a single save
 * or delete call to it. The IfNotEmpty variants skip the call for empty sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract;

namespace Qualara.Core.Data.Scope.Extensions
{
    public static class WriteDbSessionScopeExtensions
    {
        public static void SaveMany<TEntity>(this IWriteDbSessionScope writeScope, IEnumerable<TEntity> entities)
            where TEntity : class, IDomainEntity
            => writeScope.GetRepository<TEntity>()
                         .SaveMany(entities);

        public static void SaveManyIfNotEmpty<TEntity>(this IWriteDbSessionScope writeScope,
                                                       IEnumerable<TEntity> entities)
            where TEntity : class, IDomainEntity
        {
            // Any reads only the first element, but SaveMany then enumerates a lazy sequence
            // again, so its source runs twice. An empty sequence never reaches the repository.
            if (entities.Any())
                writeScope.SaveMany(entities);
        }

        public static void Save<TEntity>(this IWriteDbSessionScope writeScope, TEntity entity)
            where TEntity : class, IDomainEntity
            => writeScope.GetRepository<TEntity>()
                         .Save(entity);

        /// <summary>
        /// The callback goes to the repository unchanged; the repository decides when and how often
        /// it runs on a concurrency conflict.
        /// </summary>
        public static void SaveWithOptimisticConcurrency<TEntity>(this IWriteDbSessionScope writeScope,
                                                                  TEntity entity,
                                                                  Action<TEntity> updateActionOnConcurrencyException)
        where TEntity : class, IDomainEntity
                    => writeScope.GetRepository<TEntity>()
                         .SaveWithOptimisticConcurrency(entity, updateActionOnConcurrencyException);

        public static void DeleteMany<TEntity>(this IWriteDbSessionScope writeScope, IEnumerable<TEntity> entities)
            where TEntity : class, IDomainEntity
            => writeScope.GetRepository<TEntity>()
                         .DeleteMany(entities);

        public static void DeleteManyIfNotEmpty<TEntity>(this IWriteDbSessionScope writeScope,
                                                         IEnumerable<TEntity> entities)
            where TEntity : class, IDomainEntity
        {
            // Same empty check as SaveManyIfNotEmpty: an empty sequence skips both the repository
            // lookup and DeleteMany.
            if (entities.Any())
                writeScope.DeleteMany(entities);
        }

        public static void Delete<TEntity>(this IWriteDbSessionScope writeScope, TEntity entity)
            where TEntity : class, IDomainEntity
            => writeScope.GetRepository<TEntity>()
                         .Delete(entity);

        /// <summary>
        /// Overload for callers holding only the id; it forwards that id to the repository's
        /// Delete(int) overload.
        /// </summary>
        public static void Delete<TEntity>(this IWriteDbSessionScope writeScope, int entityId)
            where TEntity : class, IDomainEntity
            => writeScope.GetRepository<TEntity>()
                         .Delete(entityId);
    }
}
