/*
 * Raises Tick from a periodic Threading.Timer whose due time and period come from a TimerConfig.
 * Unlike NonOverlappingTickTimer, this timer fires on its period whether or not earlier handlers
 * have finished, so ticks can overlap. Setting Config rearms the timer at once, whether or not
 * Start was called, and leaves _started unchanged.
 */
using System;
using System.Threading;

namespace Qualara.Core.Tasks
{
    internal class TimerService : ITimerService
    {
        private readonly Timer _timer;
        private TimerConfig _config;
        private bool _started;

        public TimerService()
        {
            _config = TimerConfig.Default;
            // With the default due time of -1, which is infinite, the timer stays idle until Start
            // is called.
            _timer = new Timer(TimerRoutine, null, _config.DueTimeInMilliseconds, _config.PeriodInMilliseconds);
        }

        public TimerConfig Config
        {
            get => _config;
            set
            {
                _config = value;
                ApplyConfig();
            }
        }

        public void Start()
        {
            if (_started)
            {
                return;
            }

            // Fires at once, then every PeriodInMilliseconds of the current config.
            _timer.Change(0, _config.PeriodInMilliseconds);

            _started = true;
        }

        public void Stop()
        {
            // Disarms by applying an infinite due time with the current config's period.
            _timer.Change(Timeout.Infinite, _config.PeriodInMilliseconds);

            _started = false;
        }

        public void Dispose()
        {
            _timer.Dispose();
        }

        public event EventHandler<TimerEventArgs> Tick;

        private void ApplyConfig()
        {
            _timer.Change(_config.DueTimeInMilliseconds, _config.PeriodInMilliseconds);
        }

        private void TimerRoutine(object state)
        {
            Tick?.Invoke(this, TimerEventArgs.Empty);
        }
    }
}
