/*
 * Writes monitoring events to the NLog logger named "MonitoringLogger" at Trace level without
 * blocking callers. Log serializes on the calling thread and enqueues the JSON. A long-running
 * loop started in the constructor waits on the AutoResetEvent and drains the queue. Several Set
 * calls before the loop wakes merge into one signal, but the drain loop empties the whole queue,
 * so no queued event is left behind.
 */
using System.Collections.Concurrent;
using System.Threading;
using Qualara.Core.Tasks;
using Newtonsoft.Json;
using NLog;

namespace Qualara.Core.Monitoring
{
    public class MonitoringLog : IMonitoringLog
    {
        private readonly MonitoringLogPreprocessor _preprocessor;
        private readonly ILogger _monitoringLogger;

        private readonly ConcurrentQueue<string> _serializedEvents = new ConcurrentQueue<string>();
        private readonly AutoResetEvent _autoResetEvent = new AutoResetEvent(false);

        public MonitoringLog(MonitoringLogPreprocessor preprocessor, ITaskQueue taskQueue)
        {
            _preprocessor = preprocessor;
            _monitoringLogger = LogManager.GetLogger("MonitoringLogger");

            taskQueue.RunLongRunningAsync(LogQueuedMessages);
        }

        public void Log(MonitoringEvent monitoringEvent)
        {
            // Serializes here, so the caller's operation context supplies the correlation id and
            // the timestamp is taken at Log time.
            var serializedEvent = _preprocessor.PreprocessMonitoringEvent(monitoringEvent);
            _serializedEvents.Enqueue(serializedEvent);
            _autoResetEvent.Set();
        }

        /// <summary>
        /// Loops forever on the task queue's long-running task. Events are written in the order
        /// they were enqueued.
        /// </summary>
        private void LogQueuedMessages()
        {
            while (true)
            {
                _autoResetEvent.WaitOne();

                while (_serializedEvents.TryDequeue(out string preprocessedEvent))
                {
                    _monitoringLogger.Trace(preprocessedEvent);
                }
            }
        }
    }
}
