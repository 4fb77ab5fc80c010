/*
 * Registers an API service interface with the container and records one ServiceOperation for each
 * method that ReflectionUtil returns for the interface. A single naming policy is created per
 * registrar and reused for every operation name.
 */
using Qualara.Core.Container;
using Qualara.Core.Reflection;
using Qualara.Core.Services;
using Qualara.Core.Contract.Api.Attributes;

namespace Qualara.Core.App.Builder.ServiceRegistration
{
    internal class ServiceRegistryRegistrator : IServiceRegistryRegistrator
    {
        private readonly IAppContainerRegistry _containerRegistrator;
        private readonly IServiceOperationsRegistrator _serviceOperationsRegistrator;
        private readonly ApiNamingPolicy _apiNamingPolicy;

        public ServiceRegistryRegistrator(IAppContainerRegistry registrator, IServiceOperationsRegistrator serviceOperationsRegistrator)
        {
            _containerRegistrator = registrator;
            _serviceOperationsRegistrator = serviceOperationsRegistrator;
            _apiNamingPolicy = new ApiNamingPolicy();
        }

        public void RegisterService<TService, TImpl>() where TImpl : class, TService, IApiServiceProxy
        {
            var serviceType = typeof(TService);
            // Rejects an interface without ApiServiceAttribute before anything is registered.
            // ServiceOperation reads that attribute without checking for its presence, so this
            // guard must stay first.
            if (!serviceType.HasAttribute<ApiServiceAttribute>())
            {
                throw new InvalidServiceDeclarationException($"Service { serviceType.Name } isn't marked with {nameof(ApiServiceAttribute)} ");
            }

            // The container registration happens before the methods are validated. If a later
            // method throws, the service stays registered, and operations added for earlier
            // methods remain recorded.
            _containerRegistrator.Register<TService, TImpl>();
            foreach (var method in ReflectionUtil.GetMethods(serviceType, true))
            {
                var serviceOperation = ServiceOperation.FromMethodInfo(_apiNamingPolicy, serviceType, method);
                // Operations are added one at a time inside the loop, so their order follows the
                // order in which the methods were returned.
                _serviceOperationsRegistrator.AddServiceOperation(serviceOperation);
            }
        }
    }
}
