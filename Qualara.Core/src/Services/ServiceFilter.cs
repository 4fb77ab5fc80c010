/*
 * Serializable choice of which services an operation covers: either no filtering at all, or only
 * the services in a named list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Qualara.Core.Services
{
    public class ServiceFilter
    {
        /// <summary>
        /// Newtonsoft calls this private constructor when deserializing and matches its parameters
        /// to the properties by name.
        /// </summary>
        [JsonConstructor]
        private ServiceFilter(ServiceFilterKind filterKind, IReadOnlyList<string> serviceNames)
        {
            FilterKind = filterKind;
            ServiceNames = serviceNames;
        }

        public ServiceFilterKind FilterKind { get; private set; }

        public IReadOnlyList<string> ServiceNames { get; private set; }

        public static ServiceFilter OnlySelected(IReadOnlyList<string> selectedServices)
            => new ServiceFilter(ServiceFilterKind.SelectedServices, selectedServices);

        /// <summary>
        /// None holds an empty list rather than null, so callers can enumerate ServiceNames without
        /// a null check.
        /// </summary>
        public static ServiceFilter None = new ServiceFilter(ServiceFilterKind.NoFilter, new string[] { });
    }
}
