/*
 * Collects service registrations into a LightInject container set up with Microsoft-style options
 * and variance turned off, then wraps that container in an AppContainer on Build. Plain and
 * singleton registrations go to the container at once. They are checked so that one implementation
 * type does not get both lifetimes. Multiple registrations are buffered per service type and are
 * added, in order, only when Build runs. Concrete types in Qualara namespaces need no
 * registration, since the fallback registers them on first request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.Contract.App;
using LightInject;
using LightInject.Microsoft.DependencyInjection;

namespace Qualara.Core.Container
{
	public class AppContainerBuilder : IAppContainerRegistry
	{
		private readonly ServiceContainer _containerBuilder;
		/// <summary>
		/// Maps each service type to its implementations in call order; RegisterMultiple fills it
		/// and only Build reads it.
		/// </summary>
		private readonly Dictionary<Type, List<Type>> _multipleRegistrations = new Dictionary<Type, List<Type>>();

		public AppContainerBuilder()
		{
			var options = ContainerOptionsExtensions.WithMicrosoftSettings(ContainerOptions.Default);
			options.EnableVariance = false;

			_containerBuilder = new ServiceContainer(options);
			_containerBuilder.ConstructorSelector = new ConstructorSelector();
			// Concrete types in "Qualara." namespaces are registered on demand when first
			// requested. Returning false means this fallback never supplies the instance itself,
			// and the newly added registration is used instead.
			_containerBuilder.RegisterFallback((type, s) =>
			{
				if ((type.Namespace??"").StartsWith("Qualara.") && type != null && !type.IsAbstract && !type.IsInterface)
				{
					_containerBuilder.Register(type);
				}

				return false;
			}, null);
		}

		public IAppContainer Build()
		{
			foreach (var pair in _multipleRegistrations)
			{
				// Implementations are added in the order they were registered; the lifetime
				// factory returns null, so no lifetime object is attached.
				_containerBuilder.RegisterOrdered(pair.Key, pair.Value.ToArray(), c => null);
			}
			
			return new AppContainer(_containerBuilder);
		}

		Contract.App.IQualaraAppContainer IQualaraAppContainerRegistry.Build()
		{
			return Build();
		}

		public void RegisterInstance<T>(T item) where T : class
		{
			_containerBuilder.RegisterInstance(item);
		}

		public void Register<TFrom, TTo>() where TTo : TFrom
		{
			var from = typeof(TFrom);
			var to = typeof(TTo);
			Register(from, to);
		}

		private void CheckTypeIsNotRegisteredAsSingleton(Type type)
		{
			if (IsRegisteredAsSingleton(type))
			{
				throw new InvalidOperationException($"{type.Name} is already registered as singleton");
			}
		}
		
		private bool IsRegisteredAsSingleton(Type type)
		{
			var service = _containerBuilder.AvailableServices.FirstOrDefault(it => it.ServiceType == type);
			return service != null && service.Lifetime is PerContainerLifetime;
		}

		public void Register(Type typeFrom, Type typeTo)
		{
			if (typeFrom == typeTo)
			{
				throw new InvalidOperationException($"In registration {typeFrom.Name}:{typeTo.Name} TFrom and TTo types must differ");
			}
			
			// Only the implementation type is checked, so mapping to a type that is already
			// registered as a singleton service throws.
			CheckTypeIsNotRegisteredAsSingleton(typeTo);
			
			_containerBuilder.Register(
				typeFrom,
				typeTo);
		}

		public void RegisterMultiple<TFrom, TTo>() where TTo : TFrom
		{
			RegisterMultiple(typeof(TFrom), typeof(TTo));
		}
		
		public void RegisterMultiple(Type typeFrom, Type typeTo)
		{
			if (!_multipleRegistrations.TryGetValue(typeFrom, out var multiItems))
			{
				_multipleRegistrations[typeFrom] = multiItems = new List<Type>();
			}

			multiItems.Add(typeTo);
		}

		public void RegisterSingleton(Type typeFrom, Type typeTo)
		{
			CheckTypeIsNotRegisteredAsNonSingleton(typeTo);
			
			_containerBuilder.RegisterSingleton(typeFrom, typeTo);
		}

		/// <summary>
		/// TFrom gets a factory that resolves TTo, so every TFrom request returns the one shared
		/// TTo singleton rather than a separate instance.
		/// </summary>
		public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom
		{
			CheckTypeIsNotRegisteredAsNonSingleton<TTo>();
			
			// actual implementation
			RegisterSingleton<TTo>();
			// map service type to implementation
			RegisterFactory<TFrom>(c => c.Resolve<TTo>());
		}
		
		private void CheckTypeIsNotRegisteredAsNonSingleton<TTo>()
		{
			CheckTypeIsNotRegisteredAsNonSingleton(typeof(TTo));
		}
		
		private void CheckTypeIsNotRegisteredAsNonSingleton(Type typeTo)
		{
			// Matches a registration by either service type or implementing type; the lifetime of
			// the first match decides.
			var service = _containerBuilder.AvailableServices.FirstOrDefault(it => it.ServiceType == typeTo || it.ImplementingType == typeTo);
			if (service != null)
			{
				if (!(service.Lifetime is PerContainerLifetime) )
				{
					throw new InvalidOperationException($"{typeTo.Name} is already registered as non singleton");
				}
			}
		}
		
		public void RegisterSingleton<T>()
		{
			var type = typeof(T);
			// A repeated singleton registration of the same type is skipped, so the first
			// registration is kept.
			if (!IsRegisteredAsSingleton(type))
			{
				_containerBuilder.RegisterSingleton<T>();
			}
		}

		public void RegisterFactory<TFrom>(Func<IAppContainer, TFrom> factoryFunc)
		{
			// The factory receives the IAppContainer instance that AppContainer's constructor
			// registers in this same container.
			_containerBuilder.Register(c => factoryFunc.Invoke(c.GetInstance<IAppContainer>()));
		}
	}
}
