/*
 * Base class for module inits at the Web stage. Service registration and every lifecycle hook
 * default to doing nothing.
 */
using Qualara.Core.App.Builder.ServiceRegistration;

namespace Qualara.Core.App.ModuleInits
{
    public abstract class WebModuleInit : EmptyModuleInit, IServerModuleInit
    {
        public override ModuleInitStage Stage => ModuleInitStage.Web;

        public virtual void RegisterServices(IServiceRegistryRegistrator serviceRegistry)
        {
        }
    }
}
