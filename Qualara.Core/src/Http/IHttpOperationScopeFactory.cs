/*
 * Opens a disposable scope for an HTTP request in four forms: a plain scope, a default database
 * scope, a database scope taken from the request identity, and one with database access blocked.
 * Callers dispose the returned object when the request work is done.
 */
using System;
using System.Net.Http;

namespace Qualara.Core.Http
{
    public interface IHttpOperationScopeFactory
    {
        IDisposable CreateScope(HttpRequestMessage requestMessage);

        IDisposable CreateDefaultDatabaseScope(HttpRequestMessage requestMessage);

        IDisposable CreateDatabaseScopeFromIdentity(HttpRequestMessage request);

        IDisposable CreateBlockedAccessDatabaseScope(HttpRequestMessage requestMessage);
    }
}
