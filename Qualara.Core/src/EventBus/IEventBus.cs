/*
 * Raises events directly or in the background and registers listeners per event type, with an
 * optional subscription key.
 */
using System;

namespace Qualara.Core.EventBus
{
	public interface IEventBus
	{
		/// <summary>
		/// The Obsolete mark makes every call site get a compiler warning.
		/// </summary>
		[Obsolete]
		void RaiseEvent<T>(T eventInfo) where T : IEvent;

		void RaiseEventInBackground<T>(T eventInfo) where T : IEvent;

		void SubscribeToEvent<T>(IEventListener<T> eventListener) where T : IEvent;

		void SubscribeToEvent<T>(IEventListener<T> eventListener, object subscriptionKey) where T : IEvent;
	}
}
