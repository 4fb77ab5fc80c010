/*
 * Gives access to the registrar through which API services are registered.
 */
using Qualara.Core.App.Builder.ServiceRegistration;

namespace Qualara.Core.App.Builder
{
    public interface IRegistriesBuilder
    {
        IServiceRegistryRegistrator ServiceRegistry { get; }
    }
}
