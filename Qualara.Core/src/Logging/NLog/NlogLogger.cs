/*
 * Implements ILog over NLog. Messages go to a main logger or to fixed-name loggers for
 * performance, diagnostic, frequent-call and SQL output. Each logger is looked up lazily on first
 * use. Every event gets tenant and user properties when the thread's current identity is not
 * Empty.
 */
using System;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Identity;
using NLog;
using LogLevel = NLog.LogLevel;
using SystemLogger = NLog.Logger;

namespace Qualara.Core.Logging.NLog
{
    public class NlogLogger : ILog
    {
        private readonly Lazy<SystemLogger> _logger;
        private readonly Lazy<SystemLogger> _performanceLogger;
        private readonly Lazy<SystemLogger> _diagnosticLogger;
        private readonly Lazy<SystemLogger> _frequentCallLogger;
        private readonly Lazy<SystemLogger> _sqlLogger;

        public NlogLogger()
            : this(() => LogManager.GetLogger("Generic logger"))
        {
        }

        /// <summary>
        /// The factory is wrapped in Lazy, so no NLog lookup happens until a message is written
        /// through that logger.
        /// </summary>
        protected NlogLogger(Func<SystemLogger> logger)
        {
            _logger = new Lazy<SystemLogger>(logger);
            _performanceLogger = new Lazy<SystemLogger>(() => LogManager.GetLogger("PerformanceLogger"));
            _diagnosticLogger = new Lazy<SystemLogger>(() => LogManager.GetLogger("DiagnosticLogger"));
            _frequentCallLogger = new Lazy<SystemLogger>(() => LogManager.GetLogger("FrequentCallLogger"));
            _sqlLogger = new Lazy<SystemLogger>(() => LogManager.GetLogger("SqlLogger"));
        }

        public void Info(string message, LoggingBehaviour loggingBehaviour = LoggingBehaviour.Normal)
        {
            // Reduced messages go to FrequentCallLogger at Trace level instead of the main logger
            // at Info.
            if (loggingBehaviour == LoggingBehaviour.Reduced)
            {
                Log(_frequentCallLogger.Value, LogLevel.Trace, message);
                return;
            }

            Log(_logger.Value, LogLevel.Info, message);
        }

        public void Warn(string message) => Log(_logger.Value, LogLevel.Warn, message);

        public void Error(string message) => Log(_logger.Value, LogLevel.Error, message);

        /// <summary>
        /// Passes the main logger's name with the event, so performance entries identify which
        /// logger produced them.
        /// </summary>
        public void Performance(string message) => Log(_performanceLogger.Value, LogLevel.Trace, message, _logger.Value.Name);

        public void Diagnostic(string message) => Log(_diagnosticLogger.Value, LogLevel.Trace, message);

        public void Debug(string message) => Log(_logger.Value, LogLevel.Debug, message);

        public void Sql(string message) => Log(_sqlLogger.Value, LogLevel.Trace, message);

        private static void Log(SystemLogger logger, LogLevel logLevel, string message, string customLoggerName = null)
        {
            var loggerEvent = new LogEventInfo(logLevel, customLoggerName, message);
            // Goes through UserIdentity.Current, which reparses only when the thread's principal
            // identity object has changed. When the identity is Empty, the event gets no tenant or
            // user property.
            var userIdentity = UserIdentity.Current;
            if (!userIdentity.IsEmpty)
            {
                loggerEvent.Properties["tenant"] = userIdentity.TenantDescriptor.DomainName;
                loggerEvent.Properties["user"] = userIdentity.User.Name;
            }

            logger.Log(loggerEvent);
        }
    }
}
