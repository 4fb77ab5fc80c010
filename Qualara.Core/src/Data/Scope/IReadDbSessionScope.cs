/*
 * Disposable read scope that hands out entity repositories, custom repositories and transactions,
 * and exposes a database exception handler. Of the two custom-repository overloads, only the
 * second requires TRepository to be an IReadRepository<T>.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;
using Qualara.Core.Exceptions;

namespace Qualara.Core.Data.Scope
{
	public interface IReadDbSessionScope : IDisposable
	{
		IReadRepository<T> GetRepository<T>() where T : IDomainEntity;

		TRepository GetCustomRepository<TRepository>();

		TRepository GetCustomRepository<TRepository, T>()
			where TRepository : IReadRepository<T>
			where T : IDomainEntity;

		IDbTransaction BeginTransaction();

		IDbExceptionHandler ExceptionHandler { get; }
	}
}
