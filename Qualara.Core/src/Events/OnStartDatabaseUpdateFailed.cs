/*
 * Marker event with no data, signalling that the startup database update failed.
 */
using Qualara.Core.EventBus;

namespace Qualara.Core.Events
{
    public class OnStartDatabaseUpdateFailed : Event
    { }
}
