/*
 * Registers a service contract with an implementation that must also be an API service proxy.
 */
namespace Qualara.Core.App.Builder.ServiceRegistration
{
    public interface IServiceRegistryRegistrator
    {
        void RegisterService<TService, TImpl>() where TImpl : class, TService, IApiServiceProxy;
    }
}
