/*
 * Abstract base for events. EventBus excludes this type when collecting base event types.
 */
namespace Qualara.Core.EventBus
{
    public abstract class Event : IEvent
    {
    }
}
