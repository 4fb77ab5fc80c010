using Qualara.Core.EventBus;

namespace Qualara.Core.Events
{
    /// <summary>
    ///     Event raised from a tenant service to the registry service when tenant service registered successfully. This
    ///     results in additional feature awareness of services that came online after other services are already available
    /// </summary>
    public class ServiceRegisteredEvent : Event
    { }
}
