/*
 * Handler run when services come online, listing the names of the services it requires.
 */
using Qualara.Core.EventBus;
using System.Collections.Generic;

namespace Qualara.Core.ServiceImpl.Events
{
    public interface IServiceIsOnlineEventHandler
    {
        void OnEvent();

        IReadOnlyList<string> RequiredServiceNames { get; }
    }
}
