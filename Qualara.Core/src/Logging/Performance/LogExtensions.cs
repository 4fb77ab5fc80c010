/*
 * Times one operation in a disposable scope and writes performance log lines tagged with a short
 * prefix built from an id. The constructor optionally logs a start line and then starts the
 * stopwatch. Dispose stops it and logs the elapsed milliseconds plus any appended info. The ILog
 * extensions create an instance, normally inside a using block, so one instance covers one timed
 * run.
 */
using System;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Extensions;

namespace Qualara.Core.Logging.Performance
{
    public class ElapsedTimeLogger : IDisposable
    {
        private readonly string _operationName;
        private readonly ILog _log;
        private string _additionalInfo;
        private readonly string _prefix;
        private readonly bool _skipStartMessage;

        public ElapsedTimeLogger(string operationName, ILog log, Guid? loggerId = null)
            : this(operationName, log, loggerId, false)
        {
        }

        internal ElapsedTimeLogger(string operationName, ILog log, Guid? loggerId, bool skipStartMessage)
        {
            _operationName = operationName;
            _log = log;
            _skipStartMessage = skipStartMessage;
            // With no id supplied, a new Guid is generated, so each instance gets its own prefix
            // and its start and finish lines can be matched.
            var guid = loggerId.GetValueOrDefault();
            if (loggerId.HasValue == false)
            {
                guid = Guid.NewGuid();
                loggerId = guid;
            }

            // The prefix is the id shortened by TakeSubstring(4) in angle brackets, and it is
            // shared by both log lines.
            _prefix = $"<{guid.ToString().TakeSubstring(4)}> ";
            if (!skipStartMessage)
            {
                _log.Performance($"{_prefix}{_operationName} started");
            }

            _stopwatch.Start();
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the stopwatch exists when
        /// Start is called.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _stopwatch = new System.Diagnostics.Stopwatch();

        public void AppendInfo(string value)
        {
            // This overwrites rather than accumulates, so only the last value reaches the finish
            // line.
            _additionalInfo = value;
        }

        public void Dispose()
        {
            _stopwatch.Stop();

            // Without a start line the word "finished" is dropped, for example "<prefix> Load [120
            // ms] " instead of "<prefix> Load finished [120 ms] ".
            var finishMessage = $"{(_skipStartMessage ? "" : "finished ")}";

            _log.Performance($"{_prefix}{ _operationName} {finishMessage}[{_stopwatch.ElapsedMilliseconds} ms] {_additionalInfo ?? string.Empty}");
        }
    }

    public static class LogExtensions
    {
        public static ElapsedTimeLogger LogElapsedTime(this ILog log, string operationName, Guid? sessionId = null)
        {
            return new ElapsedTimeLogger(operationName, log, sessionId);
        }

        public static ElapsedTimeLogger LogElapsedTimeWithoutStart(this ILog log, string operationName,  Guid? sessionId = null)
        {
            // Uses the internal constructor to suppress the start message, so only the single
            // timing line is written.
            return new ElapsedTimeLogger(operationName, log, sessionId, true);
        }
    }
}
