/*
 * Event payloads that each carry one entity, for raising through the event bus.
 * SimpleOnCommitHandler raises EntityUpdated with the committed model. Each type only exposes the
 * entity it was built with.
 */
using Qualara.Core.EventBus;

namespace Qualara.Core.ModelUpdates.Session
{
    public class EntityCreated<T> : IEvent
    {
        private readonly T _entity;

        public EntityCreated(T entity)
        {
            _entity = entity;
        }

        public T Entity => _entity;
    }

    public class EntityDeleted<T> : IEvent
    {
        private readonly T _entity;

        public EntityDeleted(T entity)
        {
            _entity = entity;
        }

        public T Entity => _entity;
    }

    /// <summary>
    /// Holds the entity in a get-only auto-property; the other three types use a readonly field
    /// with the same effect.
    /// </summary>
    public class EntityScrambledEvent<T> : IEvent
    {
        public EntityScrambledEvent(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; }
    }

    public class EntityUpdated<T> : IEvent
    {
        private readonly T _entity;

        public EntityUpdated(T entity)
        {
            _entity = entity;
        }

        public T Entity => _entity;
    }
}
