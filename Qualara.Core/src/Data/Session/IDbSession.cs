/*
 * Disposable database session that hands out read, write and custom repositories and starts
 * transactions.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Data.Scope;

namespace Qualara.Core.Data.Session
{
	public interface IDbSession : IDisposable
	{
		/// <summary>
		/// IsWritable and Scope are settable, so the code holding the session can change them after
		/// it is created.
		/// </summary>
		bool IsWritable { get; set; }

		IReadDbSessionScope Scope { get; set; }

		IReadRepository<T> GetReadRepository<T>() where T : IDomainEntity;

		IWriteRepository<T> GetWriteRepository<T>() where T : IDomainEntity;

		TRepository GetCustomRepository<TRepository>();

		TRepository GetCustomRepository<TRepository, T>()
			where TRepository : IReadRepository<T>
			where T : IDomainEntity;

		IDbTransaction BeginTransaction();
	}
}
