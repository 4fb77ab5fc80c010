/*
 * Base class for module inits at the Core stage. Service registration and every lifecycle hook
 * default to doing nothing.
 */
using Qualara.Core.App.Builder.ServiceRegistration;

namespace Qualara.Core.App.ModuleInits
{
    public abstract class CoreModuleInit : EmptyModuleInit, IServerModuleInit
    {
        public override ModuleInitStage Stage => ModuleInitStage.Core;

        public virtual void RegisterServices(IServiceRegistryRegistrator serviceRegistry)
        {
        }
    }
}
