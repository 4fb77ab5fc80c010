/*
 * Lifecycle contract for a module: component registration, init, after-init and shutdown hooks,
 * plus the stage it belongs to.
 */
using Qualara.Core.Container;

namespace Qualara.Core.App.ModuleInits
{
    public interface IModuleInit
    {
        void RegisterComponents(IAppContainerRegistry container);

        void Init(IAppContext context);

        void AfterInit(IAppContext context);

        void Shutdown(IAppContext context);

        ModuleInitStage Stage { get; }
    }
}
