/*
 * Loads a domain entity by id through the injected provider and passes it to a caller-supplied
 * routine, which usually assigns it to a property. The overloads differ in how an absent or null
 * id is handled: some skip the routine, and one calls it with null. Each id that is present goes
 * through DoSetProperty. DoSetProperty fails on a missing entity and checks the entity is not
 * marked deleted before the routine runs.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Data.Session;
using Qualara.Core.MarkAsDeleted;
using Qualara.Core.ModelUpdates.Providers;

namespace Qualara.Core.ModelUpdates.Session
{
    public class DomainEntityPropertySetter<T> : IDomainEntityPropertySetter<T> where T : class, IDomainEntity
    {
        private readonly IEntityByIdProvider<T> _entityByIdProvider;

        public DomainEntityPropertySetter(IEntityByIdProvider<T> entityByIdProvider)
        {
            _entityByIdProvider = entityByIdProvider;
        }

        public void SetProperty(int entityId, Action<T> setEntityRoutine, Func<IQuery<T>, IQuery<T>> customInclude = null)
        {
            DoSetProperty(entityId, setEntityRoutine, customInclude);
        }

        /// <summary>
        /// A null Optional means "not supplied", so the routine is not called and the property
        /// stays as it is.
        /// </summary>
        public void SetProperty(Optional<int> entityId, Action<T> setEntityRoutine)
        {
            if (entityId is null)
            {
                return;
            }

            DoSetProperty(entityId.Value, setEntityRoutine);
        }

        /// <summary>
        /// A null id means "clear": the routine runs with null, so the caller can unset the
        /// reference without any lookup.
        /// </summary>
        public void SetProperty(int? entityId, Action<T> setEntityRoutine)
        {
            if (entityId is null)
            {
                setEntityRoutine(null);
                return;
            }

            DoSetProperty(entityId.Value, setEntityRoutine);
        }

        /// <summary>
        /// A null Optional skips the update. Otherwise the inner int? goes to the overload above,
        /// so a supplied null still clears the property.
        /// </summary>
        public void SetProperty(Optional<int?> entityId, Action<T> setEntityRoutine)
        {
            if (entityId is null)
            {
                return;
            }

            SetProperty(entityId.Value, setEntityRoutine);
        }

        /// <summary>
        /// customInclude is passed through to the provider and shapes the query that loads the
        /// entity. Only the int overload can pass it.
        /// </summary>
        private void DoSetProperty(int entityId, Action<T> setEntityRoutine, Func<IQuery<T>, IQuery<T>> customInclude = null)
        {
            var entityToSet = _entityByIdProvider.Get(entityId, customInclude);

            if (entityToSet is null)
            {
                throw new InvalidOperationException($"There is no {typeof(T).Name} with Id ={entityId}");
            }

            // Runs after the null check, so a deleted entity is rejected before the routine can
            // attach it.
            entityToSet.CheckIsNotDeleted();

            setEntityRoutine(entityToSet);
        }
    }
}
