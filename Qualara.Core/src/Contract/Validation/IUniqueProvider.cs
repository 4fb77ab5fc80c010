/*
 * Checks uniqueness against a query shaped by uniqueFilter. entityIdsToExclude defaults to null.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Qualara.Core.Contract.Validation
{
	public interface IUniqueProvider<T> where T : class, IDomainEntity
	{
		bool IsUnique(Func<IQueryable<T>, IQueryable<T>> uniqueFilter, IList<int> entityIdsToExclude = null);
	}
}
