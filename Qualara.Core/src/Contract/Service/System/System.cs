/*
 * Describes the features a service exposes and the method paths within them. Each path carries
 * flags for authorization, streamed output, HTML page output and incomplete-tenant access.
 * FeatureMethodPath values come from explicit flags, from any IOperationProps source or from a
 * ServiceOperation. For a ServiceOperation, a lowercase route is derived from the service
 * interface name and the operation name.
 */
using Qualara.Core.App.Builder.ServiceRegistration;
using Qualara.Core.Contract.Api.Attributes;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.Core.Contract.Service.System
{
    [PublicModel(ApiClient = ApiClient.System)]
    public class FeatureDescriptor
    {
        public FeatureDescriptor(string featureSystemName, string declaredInService, 
            IReadOnlyList<FeatureMethodPath> paths)
        {
            FeatureSystemName = featureSystemName;
            DeclaredInService = declaredInService;
            // Dependencies start empty and are filled in later through the public setter or the
            // list itself.
            Dependencies = new List<Api.System.FeatureName>();
            Paths = paths;
        }

        public string FeatureSystemName { get; private set; }
        public string DeclaredInService { get; private set; }
        public IReadOnlyList<FeatureMethodPath> Paths { get; private set; }
        public IList<Api.System.FeatureName> Dependencies { get; set; }
    }

    [DebuggerDisplay("FeatureMethodPath Path={Path}")]
    public class FeatureMethodPath : IOperationProps
    {
        public string Path { get; private set; }

        public bool RequiresAuthorization { get; protected set; }

        public bool OperationReturnsStream { get; protected set; }

        public bool OperationReturnsHtmlPage { get; protected set; }

        public bool AllowsIncompleteTenant { get; protected set; }


        /// <summary>
        /// Protected parameterless constructor leaves Path null and every flag false, for use by
        /// derived types.
        /// </summary>
        protected FeatureMethodPath() { }

        /// <summary>
        /// Copies the path and all four flags of another instance, which works because
        /// FeatureMethodPath itself implements IOperationProps.
        /// </summary>
        public static FeatureMethodPath Create(FeatureMethodPath other)
        {
            return new FeatureMethodPath(other.Path, other);
        }

        public FeatureMethodPath(string path, IOperationProps operationProps)
        {
            Path = path;
            RequiresAuthorization = operationProps.RequiresAuthorization;
            OperationReturnsStream = operationProps.OperationReturnsStream;
            OperationReturnsHtmlPage = operationProps.OperationReturnsHtmlPage;
            AllowsIncompleteTenant = operationProps.AllowsIncompleteTenant;
        }

        public FeatureMethodPath(string path,
            bool requiresAuthorization,
            bool operationReturnsStream,
            bool operationReturnsHtmlPage,
            bool allowsIncompleteTenant)
        {
            Path = path;
            RequiresAuthorization = requiresAuthorization;
            OperationReturnsStream = operationReturnsStream;
            OperationReturnsHtmlPage = operationReturnsHtmlPage;
            AllowsIncompleteTenant = allowsIncompleteTenant;
        }

        /// <summary>
        /// Operations without a service type use their operation name unchanged as the path.
        /// </summary>
        public static FeatureMethodPath FromServiceOperation(ServiceOperation operation)
        {
            if (operation.ServiceType == null)
            {
                return new FeatureMethodPath(operation.OperationName, operation.RequiresAuthorization,
                                             operation.OperationReturnsStream, operation.OperationReturnsHtmlPage,
                                             operation.AllowsIncompleteTenant);
            }

            var interfaceName = operation.ServiceType.Name;
            if (!interfaceName.StartsWith("I") || !interfaceName.EndsWith("Service"))
                throw new ArgumentException($"Service type {interfaceName} doesn't follow services naming convention");

            var interfaceNameWithoutIService = interfaceName.Length - "iapiservice".Length;
            var serviceName = interfaceName.Substring(1, interfaceNameWithoutIService);

            // Example: Orders and GetById join to orders/getbyid; lowercasing applies to both
            // segments.
            var operationPath = string.Join("/", serviceName, operation.OperationName).ToLower();

            return new FeatureMethodPath(operationPath, operation);
        }
    }
}
