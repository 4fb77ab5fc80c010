/*
 * Deletes entities one at a time or in bulk. The first interface is generic per call, while the
 * second fixes the entity type on the interface itself.
 */
using Qualara.Core.Contract;
using System.Collections.Generic;

namespace Qualara.Core.ModelUpdates.Providers
{
    public interface IEntityDeletionHandler
    {
        void Delete<T>(T entity) where T : class, IDomainEntity;

        void DeleteMany<T>(IEnumerable<T> entities) where T : class, IDomainEntity;
    }

    public interface IEntityDeletionHandler<T> where T : class, IDomainEntity
    {
        void Delete(T entity);

        void DeleteMany(IEnumerable<T> entities);
    }
}
