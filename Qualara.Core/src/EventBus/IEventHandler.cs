/*
 * Handles one event type; contravariance lets a handler of a base event serve derived events.
 */
namespace Qualara.Core.EventBus
{
    public interface IEventHandler<in TEvent> where TEvent : IEvent
    {
        void Handle(TEvent eventInfo);
    }
}
