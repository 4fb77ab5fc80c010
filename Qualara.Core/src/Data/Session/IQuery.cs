/*
 * Entity query built on IBaseQuery that adds includes, paging, ordering and fetching by id. Its
 * Where hides the base version so that it keeps returning IQuery<T>.
 */
using Qualara.Core.Data.Scope;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Exceptions;

namespace Qualara.Core.Data.Session
{
	public interface IQuery<T> : IBaseQuery<T> where T : IDomainEntity
	{
		/// <summary>
		/// Starts a query for another entity type from this query.
		/// </summary>
		IQuery<TEntity> Query<TEntity>() where TEntity : class, IDomainEntity;

		IQuery<T> Include<TProperty>(Expression<Func<T, TProperty>> expr);

		IQuery<T> IncludeAll();

		new IQuery<T> Where(Expression<Func<T, bool>> constraint);

		/// <summary>
		/// Take and Skip receive Expression&lt;Func&lt;int&gt;&gt; rather than an int, so the count
		/// arrives as an expression tree.
		/// </summary>
		IQuery<T> Take(Expression<Func<int>> countAccessor);

		IQuery<T> Skip(Expression<Func<int>> countAccessor);

		IOrderedQuery<T> OrderBy<TKey>(Expression<Func<T, TKey>> keySelector);

		IOrderedQuery<T> OrderByDescending<TKey>(Expression<Func<T, TKey>> keySelector);

		[MustUseReturnValue]
		T FirstOrThrowNotExists(int id);

		[MustUseReturnValue]
		Task<T> FirstOrThrowNotExistsAsync(int id);

		/// <summary>
		/// Receives a limit and returns a GetListResult wrapper instead of a bare list.
		/// </summary>
		[MustUseReturnValue]
		Task<GetListResult<T>> ToListWithLimitAsync(int limit);
	}
}
