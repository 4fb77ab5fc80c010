/*
 * Disposable timer with a settable config, a Tick event, and Start and Stop control.
 */
using System;

namespace Qualara.Core.Tasks
{
    public interface ITimerService : IDisposable
    {
        TimerConfig Config { get; set; }

        event EventHandler<TimerEventArgs> Tick;

        void Start();

        void Stop();
    }
}
