using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Exceptions;

namespace Qualara.Core.EventBus
{
    /// <summary>
    /// Listeners for one event type, keyed by subscription key. Adding with an existing key
    /// replaces the earlier listener.
    /// </summary>
    internal class Subscribers<T> : ISubscribersContainer where T : IEvent
    {
        private readonly ILog<EventBus> _log;

        public Subscribers(ILog<EventBus> log)
        {
            _log = log;
        }

        private readonly ConcurrentDictionary<object, IEventListener<T>> _subscribers =
            new ConcurrentDictionary<object, IEventListener<T>>();

        /// <summary>
        /// Raise all the listener subscribed to the event
        /// </summary>
        /// <param name="eventInfo">Event object.</param>
        public void RaiseAll(IEvent eventInfo)
        {
            if (eventInfo == null) throw new ArgumentNullException(nameof(eventInfo));

            // The bus passes only events whose runtime type is T or derives from it, so this cast
            // holds.
            var eventObject = (T)eventInfo;
            var eventExceptions = new List<Exception>();

            // Works on a snapshot, so listeners added or removed during dispatch do not affect
            // this round.
            foreach (var eventSubscriber in _subscribers.Values.ToList())
            {
                // Every listener runs even if an earlier one throws. All failures are rethrown
                // together afterwards.
                try
                {
                    eventSubscriber.OnEvent(eventObject);
                }
                catch (Exception e)
                {
                    _log.Error(e.ToExceptionTranslatorString());
                    eventExceptions.Add(e);
                }
            }

            if (eventExceptions.Any())
                throw new EventSubscribersException(eventExceptions);
        }

        /// <summary>
        /// Remove a specific listener from the subscribers
        /// </summary>
        /// <param name="subscriptionKey">The listener to be removed</param>
        public void Remove(object subscriptionKey)
        {
            _subscribers.TryRemove(subscriptionKey, out var _);
        }

        /// <summary>
        /// Add new listener
        /// </summary>
        /// <param name="eventListener">The new listener to be added</param>
        public void Add(IEventListener<T> eventListener, object subscriptionKey = null)
        {
            // With a null key, the listener instance itself becomes the key.
            var key = subscriptionKey ?? eventListener;
            _subscribers[key] = eventListener;
        }
    }
}
