/*
 * Its single member starts an IQuery<T> over the entity type.
 */
using Qualara.Core.Contract;

namespace Qualara.Core.Data.Session
{
	public interface IReadRepository<T> where T : IDomainEntity
	{
		IQuery<T> Query();
	}
}
