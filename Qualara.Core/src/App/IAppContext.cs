/*
 * Built application context exposing the container and the event bus.
 */
using Qualara.Core.Container;
using Qualara.Core.EventBus;

namespace Qualara.Core.App
{
    public interface IAppContext
    {
        IAppContainer Container { get; }

        IEventBus EventBus { get; }
    }
}
