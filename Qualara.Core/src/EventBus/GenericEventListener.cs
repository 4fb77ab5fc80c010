/*
 * Adapts a delegate into an IEventListener<T> and keeps a subscription key with it. The debugger
 * display shows the delegate's declaring type and method.
 */
using System;
using System.Diagnostics;

namespace Qualara.Core.EventBus
{
    [DebuggerDisplay("Method: {_onEvent.Method.DeclaringType}.{_onEvent.Method.Name}")]
    public class GenericEventListener<T> : IEventListener<T>
        where T : IEvent
    {
        private readonly Action<T> _onEvent;

        public GenericEventListener(Action<T> onEvent, object subscriptionKey)
        {
            _onEvent = onEvent;
            SubscriptionKey = subscriptionKey;
        }

        public object SubscriptionKey { get; }

        public void OnEvent(T eventInfo)
        {
            _onEvent(eventInfo);
        }
    }
}
