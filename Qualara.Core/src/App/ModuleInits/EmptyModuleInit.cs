/*
 * Base module init whose lifecycle hooks all do nothing, so subclasses override only the steps
 * they need. Only Stage has to be supplied.
 */
using Qualara.Core.Container;

namespace Qualara.Core.App.ModuleInits
{
    public abstract class EmptyModuleInit : IModuleInit
    {
        public abstract ModuleInitStage Stage { get; }

        public virtual void RegisterComponents(IAppContainerRegistry container)
        {
        }

        public virtual void Init(IAppContext context)
        {
        }

        public virtual void Shutdown(IAppContext context)
        {
        }

        public virtual void AfterInit(IAppContext context)
        {
        }
    }
}
