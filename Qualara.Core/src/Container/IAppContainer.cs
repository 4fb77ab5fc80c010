/*
 * Resolves registered types at run time. It adds a check for whether a type is registered, a list
 * of the types registered for T, and resolution of several implementations for one type. It is
 * IDisposable, so its owner must dispose it.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.App;

namespace Qualara.Core.Container
{
	public interface IAppContainer : IQualaraAppContainer, IDisposable
	{
		bool ContainsFromType(Type type);
		IEnumerable<Type> GetRegisteredTypes<T>();
		IEnumerable<TFrom> ResolveMultiple<TFrom>();
		IEnumerable<object> ResolveMultiple(Type typeFrom);
	}
}
