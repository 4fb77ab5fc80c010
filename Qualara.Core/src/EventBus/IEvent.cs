namespace Qualara.Core.EventBus
{
    /// <summary>
    /// Marks a type as an event that the bus can raise.
    /// </summary>
    public interface IEvent
    {
    }
}
