/*
 * Hands out read and write database session scopes by resolving ReadSessionScope or
 * WriteSessionScope from the application container on each call.
 */
using Qualara.Core.Container;
using Qualara.Core.Data.Scope;

namespace Qualara.Core.App
{
    class DbScopeContext : IDbScopeContext
    {
        public DbScopeContext(IAppContainer container)
        {
            Container = container;
        }

        public IAppContainer Container { get; }

        public IReadDbSessionScope CreateReadDbScope()
        {
            return Container.Resolve<ReadSessionScope>();
        }

        public IWriteDbSessionScope CreateWriteDbScope()
        {
            return Container.Resolve<WriteSessionScope>();
        }
    }
}
