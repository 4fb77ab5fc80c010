/*
 * Starts an elapsed-time log for an operation only when the shared EfAuditLoggerConfig has logging
 * switched on.
 */
using System;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Logging.Performance;

namespace Qualara.Core.Diagnostic
{
    public class EfAuditLogger<T>
    {
        public EfAuditLogger(EfAuditLoggerConfig config, ILog<T> log)
        {
            _config = config;
            _log = log;
        }

        public ElapsedTimeLogger LogElapsedIfConfigured(string message, Guid? sessionId = null)
        {
            // Returns null when logging is off. Callers must allow for this; a using block accepts
            // null.
            if (!_config.IsLoggingOn)
                return null;

            return new ElapsedTimeLogger(message, _log, sessionId);
        }

        #region private

        private EfAuditLoggerConfig _config;
        private ILog<T> _log;

        #endregion
    }
}
