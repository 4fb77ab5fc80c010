/*
 * Returns the largest id for a domain entity type as an int?, so an implementation can answer null
 * instead of a number.
 */
using Qualara.Core.Contract;

namespace Qualara.Core.Common
{
	public interface IMaximumIdProvider
	{
		int? GetMaximumId<T>() where T : class, IDomainEntity;
	}
}
