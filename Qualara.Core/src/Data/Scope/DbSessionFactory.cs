/*
 * Builds sessions through an injected delegate, then marks each one as writable or read-only and
 * ties it to the requesting scope before returning it.
 */
using System;
using Qualara.Core.Data.Session;

namespace Qualara.Core.Data.Scope
{
    public class DbSessionFactory
    {
        private Func<IDbSession> _factory;

        public DbSessionFactory(Func<IDbSession> factory)
        {
            _factory = factory;
        }

        public IDbSession Create(IReadDbSessionScope scope, bool isWritable)
        {
            IDbSession result = _factory();
            result.IsWritable = isWritable;
            result.Scope = scope;
            return result;
        }
    }
}
