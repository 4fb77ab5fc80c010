/*
 * An in-memory list that is both the write side and the read side of the operations registry.
 * GetServiceOperations returns the live list rather than a copy, so operations added later show up
 * in it. Insertion order is kept and duplicates are not filtered.
 */
using System.Collections.Generic;

namespace Qualara.Core.App.Builder.ServiceRegistration
{
    public class ServiceOperationsRegistry : IServiceOperationsRegistry, IServiceOperationsRegistrator
    {
        public void AddServiceOperation(ServiceOperation serviceOperation)
        {
            _serviceOperations.Add(serviceOperation);
        }

        public IReadOnlyList<ServiceOperation> GetServiceOperations()
        {
            return _serviceOperations;
        }

        private readonly List<ServiceOperation> _serviceOperations = new List<ServiceOperation>();
    }
}
