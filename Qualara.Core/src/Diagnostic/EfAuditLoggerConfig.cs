/*
 * On/off switch for audit logging whose flag is read and written under a ReaderWriterLockSlim.
 * Reads can run concurrently, while a write is exclusive.
 */
using System.Threading;

namespace Qualara.Core.Diagnostic
{
    public class EfAuditLoggerConfig
    {
        public bool IsLoggingOn 
        {
            get
            {
                try
                {
                    _lock.EnterReadLock();
                    return _isLoggingOn;
                }
                finally
                {
                    _lock.ExitReadLock();
                }
            }

            set
            {
                try
                {
                    _lock.EnterWriteLock();
                    _isLoggingOn = value;
                }
                finally
                {
                    _lock.ExitWriteLock();
                }
            }
        }

        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        #region private

        /// <summary>
        /// Read and written only while holding _lock.
        /// </summary>
        private bool _isLoggingOn;

        #endregion
    }
}
