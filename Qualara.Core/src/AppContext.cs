/*
 * Registers itself as IAppContext before building the container, so built components can resolve
 * it, then takes the event bus from the built container.
 */
namespace Qualara.Core
{
    using App;
    using Container;
    using EventBus;

    public class AppContext : IAppContext
    {
        public AppContext(IAppContainerRegistry container)
        {
            container.RegisterInstance<IAppContext>(this);
            Container = container.Build();
            EventBus = Container.Resolve<IEventBus>();
        }

        public IAppContainer Container { get; }

        public IEventBus EventBus { get; }
    }
}
