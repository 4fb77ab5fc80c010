using Qualara.Core.EventBus;

namespace Qualara.Core.Events
{
    /// <summary>
    ///     Event raised from a tenant service to the registry service when tenant service started successfully. This
    ///     means the service is ready to processing calls since the
    ///     http service stack is awake and running.
    /// </summary>
    public class ServiceStartedEvent : Event
    { }
}
