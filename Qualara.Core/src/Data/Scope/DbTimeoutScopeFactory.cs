/*
 * Builds timeout scopes through an injected delegate and applies the given timeout in seconds to
 * the given session before handing the scope back.
 */
using System;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Data.Scope
{
    public class DbTimeoutScopeFactory
    {
        private readonly Func<IDbTimeoutScope> _factory;

        public DbTimeoutScopeFactory(Func<IDbTimeoutScope> factory) => _factory = factory;

        public IDbTimeoutScope CreateScope(IDbSession session, int timeoutInSeconds)
        {
            IDbTimeoutScope result = _factory();
            result.SetTimeout(session, timeoutInSeconds);
            return result;
        }
    }
}
