/*
 * Query that has already been ordered, adding ThenBy and ThenByDescending for secondary keys in
 * the way LINQ ordering does.
 */
using System;
using System.Linq.Expressions;
using Qualara.Core.Contract;

namespace Qualara.Core.Data.Session
{
	public interface IOrderedQuery<T> : IQuery<T> where T : IDomainEntity
	{
		IOrderedQuery<T> ThenBy<TKey>(Expression<Func<T, TKey>> keySelector);

		IOrderedQuery<T> ThenByDescending<TKey>(Expression<Func<T, TKey>> keySelector);
	}
}
