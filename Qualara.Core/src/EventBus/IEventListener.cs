namespace Qualara.Core.EventBus
{
    /// <summary>
    /// Contravariant in T, so a listener for a base event type can stand where a listener for a
    /// derived type is expected.
    /// </summary>
    public interface IEventListener<in T>
    {
        /// <summary>
        ///     Handles the event.
        /// </summary>
        /// <param name="eventInfo">
        ///     Event object.
        /// </param>
        void OnEvent(T eventInfo);
    }

    public abstract class BaseEventListener<T> : IEventListener<T>
    {
        public abstract void OnEvent(T eventInfo);
    }
}
