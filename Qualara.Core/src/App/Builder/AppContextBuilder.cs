/*
 * Collects container registrations and service setup, then produces an app context. The registries
 * builder is handed the same container, so everything it records ends up in the container the
 * context wraps.
 */
using Qualara.Core.App.Builder.ServiceRegistration;
using System;
using Qualara.Core.Container;

namespace Qualara.Core.App.Builder
{
    public class AppContextBuilder : IAppContextBuilder
    {
        private readonly RegistriesBuilder _registries;

        public AppContextBuilder(IAppContainerRegistry container)
        {
            Container = container;
            _registries = new RegistriesBuilder(Container);
        }

        public IRegistriesBuilder Registries => _registries;

        public IAppContainerRegistry Container { get; }

        public IAppContext Build()
        {
            // Runs first so the collected operations registry is in the container before the
            // context is created around it.
            _registries.Build();
            return new AppContext(Container);
        }
    }
}
