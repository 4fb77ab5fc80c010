/*
 * Writable session scope that adds change-tracking suppression on top of BaseSessionScope's
 * shared-session scheme. As owner it creates a writable session. Nested inside another write scope
 * it reuses that scope's session; nesting it inside a read scope is refused in the constructor.
 * Calls through IWriteDbSessionScope return write repositories, and calls through
 * IReadDbSessionScope return read repositories from the same session.
 */
using System;
using Qualara.Core.Audit;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Data.Session;
using Qualara.Core.Exceptions;

namespace Qualara.Core.Data.Scope
{
    public class WriteSessionScope : BaseSessionScope,
                                     IWriteDbSessionScope
    {
        private readonly Func<ISuppressAutoDetectChangesGuard> _suppressAutoDetectChangesGuardFactory;
        private readonly Func<ISuppressUpdatesTrackingScope> _suppressUpdatesTrackingScopeFactory;

        private readonly DbSessionFactory _dbSessionFactory;
        private readonly Lazy<IDbExceptionHandler> _exceptionHandler;

        public WriteSessionScope(Func<ISuppressAutoDetectChangesGuard> suppressAutoDetectChangesGuardFactory,
                                 Func<ISuppressUpdatesTrackingScope> suppressUpdatesTrackingScopeFactory,
                                 DbSessionFactory dbSessionFactory,
                                 Lazy<ILog<BaseSessionScope>> log,
                                 Lazy<IDbExceptionHandler> exceptionHandler)
            : base(log)
        {
            _suppressAutoDetectChangesGuardFactory = suppressAutoDetectChangesGuardFactory;
            _suppressUpdatesTrackingScopeFactory = suppressUpdatesTrackingScopeFactory;
            _dbSessionFactory = dbSessionFactory;
            _exceptionHandler = exceptionHandler;

            // This runs after the base constructor. An empty slot now holds this scope, and an
            // outer write scope also passes. So the throw happens only when another scope type,
            // such as a ReadSessionScope, owns the slot.
            if (!(_sessionScopeStorage.Get() is WriteSessionScope))
                throw new InvalidSessionScopeException();
        }

        public override IDbTransaction BeginTransaction() => Session.BeginTransaction();

        public IDbExceptionHandler ExceptionHandler => _exceptionHandler.Value;

        /// <summary>
        /// The guard is applied to the current session, creating it if needed, before the caller
        /// receives it.
        /// </summary>
        public ISuppressAutoDetectChangesGuard SuppressAutoDetectChanges()
        {
            var result = _suppressAutoDetectChangesGuardFactory();
            result.SuppressOn(Session);
            return result;
        }

        /// <summary>
        /// Unlike SuppressAutoDetectChanges, this scope is not given the session; it is only
        /// created and returned.
        /// </summary>
        public IDisposable SuppressUpdatesTracking() => _suppressUpdatesTrackingScopeFactory();

        protected override IDbSession CreateSession() => _dbSessionFactory.Create(this, true);

        #region IWriteDbSessionScope

        public new IWriteRepository<T> GetRepository<T>() where T : IDomainEntity
            => Session.GetWriteRepository<T>();

        public new TRepository GetCustomRepository<TRepository>() => Session.GetCustomRepository<TRepository>();

        public new TRepository GetCustomRepository<TRepository, T>() 
            where TRepository : IWriteRepository<T> 
            where T : IDomainEntity 
            => Session.GetCustomRepository<TRepository, T>();

        #endregion

        #region IReadDbSessionScope

        /// <summary>
        /// Explicit implementations let a write scope used as IReadDbSessionScope hand out read
        /// repositories instead of write ones.
        /// </summary>
        IReadRepository<T> IReadDbSessionScope.GetRepository<T>() => Session.GetReadRepository<T>();

        TRepository IReadDbSessionScope.GetCustomRepository<TRepository, T>()
            => Session.GetCustomRepository<TRepository, T>();

        #endregion
    }
}
