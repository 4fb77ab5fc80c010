/*
 * Receives events of type T; being contravariant, a listener of a base type accepts derived
 * events.
 */
namespace Qualara.Core.EventBus
{
    public interface IEventListener<in T>
    {
        void OnEvent(T eventInfo);
    }
}
