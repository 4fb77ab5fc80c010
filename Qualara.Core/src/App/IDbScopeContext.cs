/*
 * Creates separate read and write database session scopes.
 */
using Qualara.Core.Data.Scope;

namespace Qualara.Core.App
{
    public interface IDbScopeContext
    {
        IReadDbSessionScope CreateReadDbScope();

        IWriteDbSessionScope CreateWriteDbScope();
    }
}
