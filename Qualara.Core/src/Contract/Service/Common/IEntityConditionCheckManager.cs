/*
 * Checks by entity id whether an entity exists or meets a condition. Conditions are passed as
 * functions that shape an IQueryable<TEntity>, and each optional additionalFilter defaults to
 * null.
 */
using System;
using System.Linq;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Requests;

namespace Qualara.Core.Contract.Service.Common
{
	public interface IEntityConditionCheckManager<TEntity> where TEntity : class, IDomainEntity
	{
		Response<bool> CheckCondition(int id,
			Func<IQueryable<TEntity>, IQueryable<TEntity>> conditionFilter,
			Func<IQueryable<TEntity>, IQueryable<TEntity>> additionalFilter = null);

		/// <summary>
		/// This overload returns a bare bool, while the other two members wrap their bool in a
		/// Response.
		/// </summary>
		bool IsEntityExists(int id,
			Func<IQueryable<TEntity>, IQueryable<TEntity>> additionalFilter = null);

		Response<bool> IsEntityExists(SingularEntityRequestBase request,
			Func<IQueryable<TEntity>, IQueryable<TEntity>> additionalFilter = null);
	}
}
