/*
 * Soft-deletion helpers in which an entity counts as deleted exactly when DeleteInfo.At holds a
 * value. The helpers cover an instance check, filters for IQueryable and IQuery in both
 * directions, and a guard that throws for deleted entities.
 */
using System.Linq;
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;

namespace Qualara.Core.MarkAsDeleted
{
    public static class DeleteInfoExtensions
    {
        public static bool IsDeleted<TEntity>(this TEntity entity) where TEntity : IMarkableAsDeleted =>
            entity.DeleteInfo.At.HasValue;

        /// <summary>
        /// The condition is written as a lambda over DeleteInfo.At so the query provider can
        /// translate it rather than evaluate it in memory.
        /// </summary>
        public static IQueryable<TEntity> WhereIsNotDeleted<TEntity>(this IQueryable<TEntity> query) where TEntity : class, IMarkableAsDeleted =>
            query.Where(e => !e.DeleteInfo.At.HasValue);

        public static IQueryable<TEntity> WhereIsDeleted<TEntity>(this IQueryable<TEntity> query) where TEntity : class, IMarkableAsDeleted =>
            query.Where(e => e.DeleteInfo.At.HasValue);

        public static IQuery<TEntity> WhereIsNotDeleted<TEntity>(this IQuery<TEntity> query) where TEntity : class, IMarkableAsDeleted, IDomainEntity =>
            query.Where(e => !e.DeleteInfo.At.HasValue);

        /// <summary>
        /// Entities that do not implement IMarkableAsDeleted pass silently; only marked ones with a
        /// timestamp throw InvalidOperationException.
        /// </summary>
        public static void CheckIsNotDeleted<TEntity>(this TEntity entity) where TEntity : IDomainEntity
        {
            if (entity is IMarkableAsDeleted markAsDeletedEntity)
            {
                if (markAsDeletedEntity.DeleteInfo.At.HasValue)
                {
                    throw new System.InvalidOperationException($"Entity of type {nameof(TEntity)} with Id = {entity.Id} is deleted");
                }
            }
        }
    }
}
