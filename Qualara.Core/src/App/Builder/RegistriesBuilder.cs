/*
 * Joins one operations registry to a service registrar that shares the container, so each service
 * registration also records that service's operations. Build then puts that same registry instance
 * into the container as IServiceOperationsRegistry, where it can be read later.
 */
using Qualara.Core.App.Builder.ServiceRegistration;

namespace Qualara.Core.App.Builder
{
    public class RegistriesBuilder : IRegistriesBuilder
    {
        private readonly ServiceOperationsRegistry _serviceOperationsRegistry;
        private readonly Container.IAppContainerRegistry _containerRegistry;

        public RegistriesBuilder(Container.IAppContainerRegistry containerRegistry)
        {
            _containerRegistry = containerRegistry;
            _serviceOperationsRegistry = new ServiceOperationsRegistry();
            // Passing this registry is what makes operations from RegisterService reach the
            // instance that Build publishes.
            _serviceRegistry = new ServiceRegistryRegistrator(containerRegistry, _serviceOperationsRegistry);
        }

        private readonly IServiceRegistryRegistrator _serviceRegistry;

        public IServiceRegistryRegistrator ServiceRegistry => _serviceRegistry;

        public IServiceOperationsRegistrator ServiceOperationsRegistry => _serviceOperationsRegistry;

        public void Build()
        {
            // Registers the existing object as an instance rather than a type, so readers get the
            // list that was filled during registration.
            _containerRegistry.RegisterInstance<IServiceOperationsRegistry>(_serviceOperationsRegistry);
        }
    }
}
