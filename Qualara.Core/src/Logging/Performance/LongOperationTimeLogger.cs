/*
 * Measures an operation in a disposable scope and logs a warning only when it ran longer than one
 * second. The constructor starts the stopwatch and Dispose stops it and decides.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Logging;

namespace Qualara.Core.Logging.Performance
{
    public class LongOperationTimeLogger : IDisposable
    {
        private readonly string _operationName;
        private readonly ILog _log;
        private const int ThresholdInMs = 1000;
        private readonly Stopwatch _stopwatch = new Stopwatch();

        public LongOperationTimeLogger(string operationName, ILog log)
        {
            _operationName = operationName;
            _log = log;
            _stopwatch.Start();
        }

        public void Dispose()
        {
            _stopwatch.Stop();
            // The comparison is strict, so 1000 ms logs nothing and 1001 ms logs "op took [1001
            // ms]".
            if (_stopwatch.ElapsedMilliseconds > ThresholdInMs)
            {
                _log.Warn($"{_operationName} took [{_stopwatch.ElapsedMilliseconds} ms]");
            }
        }
    }

    public static class LongOperationTimeLoggerExtensions
    {
        public static LongOperationTimeLogger LogTimeIfLongOperation(this ILog log, string operationName)
        {
            return new LongOperationTimeLogger(operationName, log);
        }
    }
}
