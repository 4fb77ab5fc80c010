/*
 * Checks whether a system name is unique among entities of type T. It leaves out the listed entity
 * ids and can apply an optional expression filter.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Qualara.Core.Contract.Validation
{
	public interface ISystemNameUniqueProvider
	{
		bool IsSystemNameUnique<T>(string systemName, IList<int> entityIdsToExclude,
			Expression<Func<T, bool>> additionalFilter = null) where T : class, IDomainEntity, IHaveSystemName;
	}
}
