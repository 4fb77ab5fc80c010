/*
 * Records registrations of singletons, multiple implementations and factories, and Build then
 * produces the IAppContainer. Each factory receives that container, so it can resolve its own
 * dependencies.
 */
using System;
using Qualara.Core.Contract.App;

namespace Qualara.Core.Container
{
	public interface IAppContainerRegistry : IQualaraAppContainerRegistry
	{
		IAppContainer Build();
		void RegisterSingleton<T>();
		void RegisterSingleton(Type typeFrom, Type typeTo);
		void RegisterMultiple(Type typeFrom, Type typeTo);
		void RegisterFactory<TFrom>(Func<IAppContainer, TFrom> factoryFunc);
	}
}
