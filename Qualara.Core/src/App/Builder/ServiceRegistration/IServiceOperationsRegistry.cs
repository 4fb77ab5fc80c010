/*
 * Read side of the operations registry: it returns the collected service operations.
 */
using System.Collections.Generic;

namespace Qualara.Core.App.Builder.ServiceRegistration
{
    public interface IServiceOperationsRegistry
    {
        IReadOnlyList<ServiceOperation> GetServiceOperations();
    }
}
