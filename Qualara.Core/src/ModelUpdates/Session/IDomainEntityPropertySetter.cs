/*
 * Loads an entity by id and runs a caller-supplied setter on it. Overloads accept int,
 * Optional<int>, int? and Optional<int?> ids, so the caller can pass an id that may be absent.
 * Only the plain int form takes a query hook.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Data.Session;
using System;

namespace Qualara.Core.ModelUpdates.Session
{
    public interface IDomainEntityPropertySetter<T> where T : class, IDomainEntity
    {
        void SetProperty(
            int entityId,
            Action<T> setEntityRoutine,
            Func<IQuery<T>, IQuery<T>> customInclude = null);

        void SetProperty(
            Optional<int> entityId,
            Action<T> setEntityRoutine);

        void SetProperty(
            int? entityId,
            Action<T> setEntityRoutine);

        void SetProperty(
            Optional<int?> entityId,
            Action<T> setEntityRoutine);
    }
}
