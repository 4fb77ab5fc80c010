/*
 * Base for database scopes that share one session. The first scope constructed while the shared
 * storage slot is empty becomes its owner and lazily creates the session. Only the owner's
 * disposal clears the slot and disposes the session. Scopes created while an owner exists forward
 * Session to that owner.
 */
using System;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Threading;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Data.Scope
{
    public abstract class BaseSessionScope : IDisposable
    {
        private readonly Lazy<ILog<BaseSessionScope>> _log;

        protected static readonly IAsyncLocalStorage<BaseSessionScope> _sessionScopeStorage
            = new AsyncLocalStorage<BaseSessionScope>();

        private IDbSession? _session;

        protected BaseSessionScope(Lazy<ILog<BaseSessionScope>> log)
        {
            _log = log;

            // Only the first scope claims the slot; nested scopes leave the existing owner in
            // place.
            if (_sessionScopeStorage.Get() == null) _sessionScopeStorage.Set(this);
        }

        ~BaseSessionScope() => Dispose(false);

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path only logs and releases nothing, neither the slot nor the session.
            if (!disposing)
            {
                _log.Value.Warn("Shared scope disposed by GC");
                return;
            }

            if (this == _sessionScopeStorage.Get())
            {
                _sessionScopeStorage.Set(null);
                _session?.Dispose();
                _session = null;
            }

            GC.SuppressFinalize(this);
        }

        public abstract IDbTransaction BeginTransaction();

        #endregion

        #region Helpers

        protected virtual IDbSession Session
            => this == _sessionScopeStorage.Get()
                   ? _session ??= CreateSession()
                   : _sessionScopeStorage.Get()!
                                         .Session;

        protected abstract IDbSession CreateSession();

        /// <summary>
        /// Event handler that empties the slot, so code after it builds a new owner scope instead
        /// of joining one already stored.
        /// </summary>
        internal static void OnTaskStarted(object sender, EventArgs e) => _sessionScopeStorage.Set(null);

        #endregion
    }
}
