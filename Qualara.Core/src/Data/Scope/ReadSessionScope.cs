/*
 * Read-only session scope. If it becomes the owner, the session it creates is non-writable and
 * bound to this scope. Otherwise every repository call runs on the owning scope's session, even a
 * writable one.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Data.Session;
using Qualara.Core.Exceptions;

namespace Qualara.Core.Data.Scope
{
    public class ReadSessionScope : BaseSessionScope,
                                    IReadDbSessionScope
    {
        private readonly DbSessionFactory _dbSessionFactory;
        private readonly Lazy<IDbExceptionHandler> _exceptionHandler;

        public ReadSessionScope(DbSessionFactory dbSessionFactory,
                                Lazy<ILog<BaseSessionScope>> log,
                                Lazy<IDbExceptionHandler> exceptionHandler)
            : base(log)
        {
            _dbSessionFactory = dbSessionFactory;
            _exceptionHandler = exceptionHandler;
        }

        /// <summary>
        /// Called by the base Session getter only while this scope owns the slot, and at most once
        /// per owner until disposal.
        /// </summary>
        protected override IDbSession CreateSession() => _dbSessionFactory.Create(this, false);

        #region IReadDbSessionScope

        public IReadRepository<T> GetRepository<T>() where T : IDomainEntity => Session.GetReadRepository<T>();

        public TRepository GetCustomRepository<TRepository>() => Session.GetCustomRepository<TRepository>();

        public TRepository GetCustomRepository<TRepository, T>()
            where TRepository : IReadRepository<T>
            where T : IDomainEntity
            => Session.GetCustomRepository<TRepository, T>();

        #endregion

        public override IDbTransaction BeginTransaction() => Session.BeginTransaction();

        /// <summary>
        /// Resolved on first access, so scopes that never handle errors never build the handler.
        /// </summary>
        public IDbExceptionHandler ExceptionHandler => _exceptionHandler.Value;
    }
}
