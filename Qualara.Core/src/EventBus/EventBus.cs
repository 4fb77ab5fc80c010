/*
 * In-process publish/subscribe hub keyed by event type. SubscribeToEvent stores listeners in one
 * Subscribers<T> container per exact event type. RaiseEvent delivers an event to the container for
 * its static type and to each non-abstract base class above it. RaiseEventInBackground queues the
 * same delivery on the task queue and carries the caller's token context into the queued work.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Tasks;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.EventBus
{
    public class EventBus : IEventBus
    {
        private readonly ITaskQueue _taskQueue;
        private readonly ILog<EventBus> _log;
        /// <summary>
        /// Cached for the stop condition of the base-type walk.
        /// </summary>
        private static readonly Type _objectType = typeof(object);


        public EventBus(ITaskQueue taskQueue, ILog<EventBus> log)
        {
            _taskQueue = taskQueue;
            _log = log;
        }

        /// <summary>
        /// Each value is a Subscribers&lt;T&gt; whose T equals its key; the cast in
        /// SubscribeToEvent relies on this.
        /// </summary>
        private readonly ConcurrentDictionary<Type, ISubscribersContainer> _subscribers =
            new ConcurrentDictionary<Type, ISubscribersContainer>();

        [Obsolete]
        public void RaiseEvent<T>(T eventInfo)
            where T : IEvent
        {
            // Uses the static type T, not the runtime type of eventInfo, so an event passed as a
            // base type reaches only that type and its bases.
            var typesToRaise = DetermineEventTypesToRaise<T>();

            foreach (var typeToRaise in typesToRaise)
                if (_subscribers.TryGetValue(typeToRaise, out var container))
                    container.RaiseAll(eventInfo);
        }

        /// <summary>
        ///     Raises an event in the background.
        /// </summary>
        /// <typeparam name="T">Type of the event</typeparam>
        /// <param name="eventInfo">Event object</param>
        public void RaiseEventInBackground<T>(T eventInfo) where T : IEvent
        {
            // Captured on the calling thread because the queued work runs elsewhere. BeginScope
            // restores it for the duration of the raise.
            var tokenContext = TokenContext.Current;
            _taskQueue.QueueAsync(() =>
            {
                using (TokenContext.BeginScope(tokenContext))
                {
                    try
                    {
                        RaiseEvent(eventInfo);
                    }
                    catch (EventSubscribersException)
                    {
                        /* handled on Subscribers<T>.RaiseAll */
                    }
                }
            });
        }

        private static List<Type> DetermineEventTypesToRaise<T>()
            where T : IEvent
        {
            //Since events should not support multi inheritance, we may prohibit it and simplify this code a lot
            var types = new List<Type> { typeof(T) };

            var baseType = typeof(T).BaseType;

            // The walk ends at the first abstract base or at object. For example, for C : B : A :
            // Event with A abstract, the types raised are C and B.
            while (baseType != null && !baseType.IsAbstract && baseType != _objectType)
            {
                if (DerivesFromEvent(baseType))
                    types.Add(baseType);

                baseType = baseType.BaseType;
            }

            return types;
        }

        private static bool DerivesFromEvent(Type type)
        {
            // Excludes the Event base itself, even though it implements IEvent.
            return typeof(IEvent).IsAssignableFrom(type) && type != typeof(Event);
        }

        public void SubscribeToEvent<T>(IEventListener<T> eventListener)
            where T : IEvent
        {
            // The listener serves as its own subscription key, so subscribing the same instance
            // twice keeps a single entry.
            SubscribeToEvent(eventListener, eventListener);
        }

        public void SubscribeToEvent<T>(IEventListener<T> eventListener, object subscriptionKey)
            where T : IEvent
        {
            // Adding a listener under an existing key replaces the earlier listener for this event
            // type.
            var eventType = typeof(T);

            ((Subscribers<T>) _subscribers.GetOrAdd(eventType, a => new Subscribers<T>(_log))).Add(eventListener, subscriptionKey);
        }
    }
}
