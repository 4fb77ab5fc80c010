/*
 * Adds writes to the read repository for domain entities: single and bulk saves, a save that takes
 * a concurrency callback, and deletes by id, item or sequence.
 */
using Qualara.Core.Contract;
using System.Collections.Generic;

namespace Qualara.Core.Data.Session
{
	public interface IWriteRepository<T> : IReadRepository<T> where T : IDomainEntity
	{
		void Save(T item);

		void SaveWithOptimisticConcurrency(
			T entity,
			System.Action<T> updateActionOnConcurrencyException);

		void SaveMany(IEnumerable<T> items);

		void Delete(int id);

		void Delete(T item);

		void DeleteMany(IEnumerable<T> items);
	}
}
