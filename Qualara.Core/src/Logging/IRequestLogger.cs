/*
 * Disposable per-request logger that records an exception together with the API error it was
 * mapped to.
 */
using System;
using Qualara.Core.Contract.Api.Response;

namespace Qualara.Core.Logging
{
    public interface IRequestLogger : IDisposable
    {
        void HandleError(Exception exception, Error error);
    }
}
