/*
 * Raises Tick periodically without overlap by using a one-shot Threading.Timer that is rearmed
 * only after the Tick handlers return, so each period runs from the end of one tick to the start
 * of the next. Start, Stop, Dispose and the timer callback share _started, _ticking and
 * _rearmAtOnce under _lock. Dispose clears _started together with _timer, so the callback's
 * finally never rearms a disposed timer. Handler exceptions are logged and do not stop later
 * ticks.
 */
using System;
using System.Threading;
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.Tasks
{
    internal class NonOverlappingTickTimer : INonOverlappingTickTimer
    {
        private readonly ILog<NonOverlappingTickTimer> _log;
        private Timer _timer;

        private int _periodInMilliseconds;

        private bool _started;
        private bool _ticking;
        private bool _rearmAtOnce;
        private readonly object _lock = new object();

        public NonOverlappingTickTimer(ILog<NonOverlappingTickTimer> log)
        {
            _log = log;
            // Created disarmed, with infinite due time and period; Start arms it as a one-shot.
            _timer = new Timer(TimerRoutine, null, Timeout.Infinite, Timeout.Infinite);
        }

        public event EventHandler<TimerEventArgs> Tick;

        public bool Start(int periodInMilliseconds)
        {
            lock (_lock)
            {
                // A second Start while running returns false and keeps the earlier period.
                if (_started)
                {
                    return false;
                }

                if (_timer == null)
                {
                    throw new ObjectDisposedException("Timer has been disposed");
                }

                _periodInMilliseconds = periodInMilliseconds;
                _started = true;

                if (_ticking)
                {
                    // The running tick rearms the timer from its finally block.
                    _rearmAtOnce = true;
                }
                else
                {
                    // Fires the first tick at once; no period is given because TimerRoutine rearms
                    // the timer after every tick.
                    _timer.Change(0, Timeout.Infinite);
                }
            }

            return true;
        }

        public void Stop()
        {
            lock (_lock)
            {
                if (_timer == null)
                {
                    throw new ObjectDisposedException("Timer has been disposed");
                }

                // A tick already in progress still finishes, but its finally block sees _started
                // false and does not rearm.
                _started = false;
                _timer?.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _started = false;
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void TimerRoutine(object state)
        {
            // Note, this method can be re-entrant if the Tick event handler takes longer to run than the timer period.
            // So we restart the timer in a finally block, and only after we execute the Tick event.
            var started = false;
            try
            {
                lock (_lock)
                {
                    // Snapshot taken under the lock; a callback already queued when Stop ran sees
                    // false and skips Tick.
                    started = _started;
                    _ticking = true;
                }

                if (started)
                {
                    // Raised outside the lock, so a long handler does not block Start or Stop on
                    // other threads.
                    Tick?.Invoke(this, TimerEventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                _log.Error("Exception during timer tick: " + ex.ToExceptionTranslatorString());
            }
            finally
            {
                lock (_lock)
                {
                    _ticking = false;
                    if (_started)
                    {
                        // Example: with a 500 ms period and a 200 ms tick, the next tick comes 500
                        // ms after this one ends. After a Stop and then a Start during the tick,
                        // it fires at once.
                        _timer.Change(_rearmAtOnce ? 0 : _periodInMilliseconds, Timeout.Infinite);
                    }
                    _rearmAtOnce = false;
                }
            }
        }
    }
}
