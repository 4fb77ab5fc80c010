/*
 * Extends the read scope with write access and adds guards for suppressing change detection and
 * update tracking.
 */
using System;
using Qualara.Core.Contract;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Data.Scope
{
	public interface IWriteDbSessionScope : IReadDbSessionScope
	{
		/// <summary>
		/// These new members hide the read versions. A caller that holds the scope as an
		/// IReadDbSessionScope reaches the read versions instead and gets read-only repositories.
		/// </summary>
		new IWriteRepository<T> GetRepository<T>() where T : IDomainEntity;

		new TRepository GetCustomRepository<TRepository, T>()
			where TRepository : IWriteRepository<T>
			where T : IDomainEntity;

		ISuppressAutoDetectChangesGuard SuppressAutoDetectChanges();

		IDisposable SuppressUpdatesTracking();
	}
}
