/*
 * A module init that can also register API services through the service registrar.
 */
using Qualara.Core.App.Builder.ServiceRegistration;

namespace Qualara.Core.App.ModuleInits
{
    public interface IServerModuleInit : IModuleInit
    {
        void RegisterServices(IServiceRegistryRegistrator serviceRegistry);
    }
}
