/*
 * Queryable wrapper whose composing methods return IBaseQuery rather than IQueryable. As a result,
 * filters, projections, distinct, union and join stay chainable in this type, and async terminal
 * methods produce the results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.Data.Session
{
	public interface IBaseQuery<T> : IQueryable<T>
	{
		/// <summary>
		/// As an instance method, it takes precedence over the LINQ Where extension, so the result
		/// stays typed as IBaseQuery&lt;T&gt;.
		/// </summary>
		IBaseQuery<T> Where(Expression<Func<T, bool>> constraint);

		/// <summary>
		/// SelectQuery and DistinctQuery have their own names, so the standard Select and Distinct
		/// extensions remain available and still return a plain IQueryable.
		/// </summary>
		IBaseQuery<TResult> SelectQuery<TResult>(Expression<Func<T, TResult>> selector);

		IBaseQuery<T> DistinctQuery();

		IBaseQuery<T> Union(IBaseQuery<T> source2);

		IBaseQuery<TResult> Join<T2, TKey, TResult>(IBaseQuery<T2> source2,
			Expression<Func<T, TKey>> source1KeySelector,
			Expression<Func<T2, TKey>> source2KeySelector,
			Expression<Func<T, T2, TResult>> resultSelector);

		[MustUseReturnValue]
		Task<List<T>> ToListAsync();

		[MustUseReturnValue]
		Task<IReadOnlyList<T>> ToReadOnlyListAsync();

		[MustUseReturnValue]
		Task<int> CountAsync();

		[MustUseReturnValue]
		Task<int> CountAsync(Expression<Func<T, bool>> predicate);

		[MustUseReturnValue]
		Task<T> FirstOrDefaultAsync();

		[MustUseReturnValue]
		Task<T> FirstOrDefaultAsync(Expression<Func<T, bool>> predicate);

		[MustUseReturnValue]
		Task<T> FirstAsync(Expression<Func<T, bool>> predicate);

		/// <summary>
		/// Because constraint defaults to null, a single overload serves both the filtered check
		/// and the unfiltered check.
		/// </summary>
		[MustUseReturnValue]
		Task<bool> AnyAsync(Expression<Func<T, bool>> constraint = null);

		/// <summary>
		/// keyGetter is a compiled delegate, not an expression tree like the predicates above.
		/// </summary>
		[MustUseReturnValue]
		Task<Dictionary<TKey, T>> ToDictionaryAsync<TKey>(Func<T, TKey> keyGetter);
	}
}
