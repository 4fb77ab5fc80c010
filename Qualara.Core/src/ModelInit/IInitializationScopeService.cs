/*
 * Begins an initialization scope that the caller ends by disposing the returned object.
 */
using System;

namespace Qualara.Core.ModelInit
{
    public interface IInitializationScopeService
    {
        IDisposable BeginScope();
    }
}
