/*
 * Disposable timer that raises Tick at a period given in milliseconds; Start returns a bool.
 */
using System;

namespace Qualara.Core.Tasks
{
    public interface INonOverlappingTickTimer : IDisposable
    {
        event EventHandler<TimerEventArgs> Tick;

        bool Start(int periodInMilliseconds);

        void Stop();
    }
}
