/*
 * Wraps a LightInject ServiceContainer behind IAppContainer. It resolves single instances and all
 * instances of a service, and it lists registrations by inspecting AvailableServices. The
 * constructor registers the wrapper itself under both container interfaces, so resolved services
 * can ask for the container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LightInject;
using LightInject.Microsoft.DependencyInjection;
using Qualara.Core.Container;

namespace Qualara.Core.Container
{
	internal sealed class AppContainer : IAppContainer
	{
		private readonly ServiceContainer _container;

		public AppContainer(ServiceContainer containerBuilder)
		{
			containerBuilder.RegisterInstance<Contract.App.IQualaraAppContainer>(this);
			containerBuilder.RegisterInstance<IAppContainer>(this);
			_container = containerBuilder;
		}

		public T Resolve<T>()
		{
			return _container.GetInstance<T>();
		}

		public object Resolve(Type type)
		{
			return _container.GetInstance(type);
		}

		public bool ContainsFromType(Type type)
		{
			return _container.AvailableServices.Any(it => it.ServiceType == type);
		}

		public IEnumerable<Type> GetRegisteredTypes<T>()
		{
			return _container.AvailableServices
				.Where(it => it.ServiceType == typeof(T))
				.Select(it => it.ImplementingType)
				.Distinct()
				.ToList();
		}

		public IEnumerable<TFrom> ResolveMultiple<TFrom>()
		{
			return _container.GetAllInstances<TFrom>();
		}
		
		public IEnumerable<object> ResolveMultiple(Type typeFrom)
		{
			return _container.GetAllInstances(typeFrom);
		}

		/// <summary>
		/// Guards against reentry: if disposing the inner container calls back into Dispose, the
		/// nested call returns at once. The flag is reset afterwards, so a later call disposes
		/// again.
		/// </summary>
		bool _inDispose;
		
		public void Dispose()
		{
			if (_inDispose)
			{
				return;
			}

			_inDispose = true;
			try
			{
				_container.Dispose();
			}
			finally
			{
				_inDispose = false;
			}
		}
	}
}
