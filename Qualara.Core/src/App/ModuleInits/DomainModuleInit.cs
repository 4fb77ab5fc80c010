/*
 * Base class for module inits at the Domain stage. Service registration and every lifecycle hook
 * default to doing nothing.
 */
using Qualara.Core.App.Builder.ServiceRegistration;

namespace Qualara.Core.App.ModuleInits
{
    public abstract class DomainModuleInit : EmptyModuleInit, IServerModuleInit
    {
        public override ModuleInitStage Stage => ModuleInitStage.Domain;

        public virtual void RegisterServices(IServiceRegistryRegistrator serviceRegistry)
        {
        }
    }
}
