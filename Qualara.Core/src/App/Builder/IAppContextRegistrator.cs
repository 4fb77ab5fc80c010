/*
 * Exposes the registries builder and the container registry used while configuring an application.
 */
using Qualara.Core.Container;

namespace Qualara.Core.App.Builder
{
    public interface IAppContextRegistrator
    {
        IRegistriesBuilder Registries { get; }

        IAppContainerRegistry Container { get; }
    }
}
