/*
 * Runs the same checks, keyed by system name instead of id, for entities that implement
 * IHaveSystemName. Both methods return Response<bool>, and neither takes an additional filter.
 */
using System;
using System.Linq;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Contract.Service.Common
{
	public interface IEntityWithSystemNameConditionCheckManager<TEntity> where TEntity : class, IDomainEntity, IHaveSystemName
	{
		Response<bool> CheckCondition(string systemName, Func<IQueryable<TEntity>, IQueryable<TEntity>> conditionFilter);

		Response<bool> IsEntityExists(string systemName);
	}
}
