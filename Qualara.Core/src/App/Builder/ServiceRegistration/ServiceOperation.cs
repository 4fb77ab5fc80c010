/*
 * Describes one API operation, built by reflection from a method of a service interface.
 * FromMethodInfo runs a set of detectors over the method and its service type, merges
 * service-level and method-level attributes, and stores the results as read-only properties
 * together with the public name from the naming policy. Declaration rules are enforced here too. A
 * method with the wrong parameter shape throws InvalidServiceDeclarationException, which stops the
 * registration that called it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Html;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Batching;
using Qualara.Core.Contract.Commands;
using Qualara.Core.Contract.Extensions.Polyfills;
using Qualara.Core.Contract.Service.System;
using Qualara.Core.Features;
using Qualara.Core.Reflection;
using Qualara.Core.Services;
using Qualara.Core.Tenant;

namespace Qualara.Core.App.Builder.ServiceRegistration
{
    public class ServiceOperation : IOperationProps
    {
        /// <summary>
        /// Holds the set built by GatherFeatureInfo; it is exposed read-only through
        /// FeatureSystemNames.
        /// </summary>
        private readonly HashSet<string> _featureSystemNames;

        public ServiceOperation(Type serviceType, string operationName, bool isCommand, bool requiresAuthorization,
            bool operationReturnsStream, bool operationReturnsHtmlPage, bool allowsIncompleteTenant, HashSet<string> featureSystemNames)
        {
            _featureSystemNames = featureSystemNames;
            ServiceType = serviceType;
            OperationName = operationName;
            IsCommand = isCommand;
            RequiresAuthorization = requiresAuthorization;
            OperationReturnsStream = operationReturnsStream;
            OperationReturnsHtmlPage = operationReturnsHtmlPage;
            AllowsIncompleteTenant = allowsIncompleteTenant;
        }

        public Type ServiceType { get; }
        public string OperationName { get; }
        public bool IsCommand { get; }
        public IReadOnlyCollection<string> FeatureSystemNames => _featureSystemNames;
        public bool RequiresAuthorization { get; }
        public bool OperationReturnsStream { get; }
        public bool OperationReturnsHtmlPage { get; }
        public bool AllowsIncompleteTenant { get; }

        /// <summary>
        /// The parameter check runs first, so a malformed method throws before any attribute is
        /// read. The stored name is the naming policy's public form of method.Name, not the raw
        /// method name.
        /// </summary>
        public static ServiceOperation FromMethodInfo(IApiNamingPolicy apiNamingPolicy, Type serviceType, MethodInfo method)
        {
            var isCommand = IsMethodCommand(serviceType, method);
            var requiresAuthorization = DetectRequiresAuthorization(serviceType, method);
            var operationReturnsStream = DetectOperationReturnsStream(method);
            var operationReturnsHtmlPage = DetectOperationReturnsHtmlPage(method);
            var featureSystemNames = GatherFeatureInfo(serviceType, method);
            var allowsIncompleteTenant = DetectAllowsIncompleteTenant(serviceType, method);
            return new ServiceOperation(serviceType, apiNamingPolicy.GetPublicMethodName(method.Name), isCommand, requiresAuthorization, operationReturnsStream, operationReturnsHtmlPage, allowsIncompleteTenant, featureSystemNames);
        }

        /// <summary>
        /// True if either the service type or the method has the attribute. A method can opt in on
        /// its own, but it cannot opt out of a marker set on the service.
        /// </summary>
        private static bool DetectAllowsIncompleteTenant(Type serviceType, MethodInfo method)
        {
            return serviceType.GetCustomAttribute<AllowsIncompleteTenantAttribute>() != null
                   || method.GetCustomAttribute<AllowsIncompleteTenantAttribute>() != null;
        }

        /// <summary>
        /// Uses exact type equality, so only Response&lt;IStreamWithMetadata&gt; matches. A
        /// Task&lt;Response&lt;IStreamWithMetadata&gt;&gt; return type gives false.
        /// </summary>
        private static bool DetectOperationReturnsStream(MethodInfo method)
        {
            return method.ReturnType == typeof(Response<IStreamWithMetadata>);
        }

        /// <summary>
        /// Also exact equality: only a return type of exactly Response&lt;HtmlPage&gt; counts.
        /// </summary>
        private static bool DetectOperationReturnsHtmlPage(MethodInfo method)
        {
            return method.ReturnType == typeof(Response<HtmlPage>);
        }

        /// <summary>
        /// Union of the feature names on the service and on the method, with duplicates merged. For
        /// example, service [Feature A] plus method [Feature A] and [Feature B] gives {A, B}. With
        /// no attributes the set is empty.
        /// </summary>
        private static HashSet<string> GatherFeatureInfo(Type serviceType, MethodInfo method)
        {
            var serviceFeatures = serviceType.GetCustomAttributes<FeatureAttribute>().Select(attr => attr.FeatureSystemName).ToList();
            var methodFeatures = method.GetCustomAttributes<FeatureAttribute>().Select(attr => attr.FeatureSystemName);
            return serviceFeatures.Concat(methodFeatures).ToHashSet();
        }

        /// <summary>
        /// The service attribute supplies the default, and the method attribute overrides it only
        /// when IsAuthorizationDefined is set. Only BooleanOption.True gives true: service True
        /// with a defined method value of False gives false. This method expects
        /// ApiServiceAttribute on the service type, which RegisterService checks before calling in.
        /// </summary>
        private static bool DetectRequiresAuthorization(Type serviceType, MethodInfo method)
        {
            var serviceRequiresAuth = serviceType.GetCustomAttribute<ApiServiceAttribute>().RequiresAuthorization;
            var methodAttribute = method.GetCustomAttribute<ApiMethodAttribute>();
            if (methodAttribute != null && methodAttribute.IsAuthorizationDefined)
            {
                serviceRequiresAuth = methodAttribute.RequiresAuthorization;
            }

            return serviceRequiresAuth == BooleanOption.True;
        }

        /// <summary>
        /// The method must have exactly one parameter assignable to IRequest. It is a command if
        /// that type derives from Command&lt;,&gt;. A type that implements IServerCommand without
        /// that base class is rejected. Anything else is a plain request.
        /// </summary>
        private static bool IsMethodCommand(Type serviceType, MethodInfo method)
        {
            var isCommand = false;
            var parameters = method.GetParameters();
            if (parameters.Length != 1 || !typeof(IRequest).IsAssignableFrom(parameters[0].ParameterType))
            {
                ThrowInvalidMethodDeclaration(serviceType, method);
            }

            var parameterType = parameters[0].ParameterType;
            if (IsDerivedFromGenericCommand(parameterType))
            {
                isCommand = true;
            }
            else
            {
                if (typeof(IServerCommand).IsAssignableFrom(parameterType))
                {
                    ThrowInvalidMethodDeclaration(serviceType, method);
                }
            }

            return isCommand;
        }

        private static void ThrowInvalidMethodDeclaration(Type serviceType, MethodInfo method)
        {
            throw new InvalidServiceDeclarationException($"{serviceType}.{method.Name} method should have single parameter derived from {typeof(Request).Name} or {typeof(Command<,>).Name}");
        }

        /// <summary>
        /// Walks the base-class chain from the parameter type up to object and compares each
        /// generic type's open definition with Command&lt;,&gt;. For example, class X :
        /// Command&lt;A, B&gt; matches one step up. Interfaces are never inspected.
        /// </summary>
        private static bool IsDerivedFromGenericCommand(Type parameterType)
        {
            for (var t = parameterType; t != null && t != typeof(object); t = t.BaseType)
            {
                var typeDef = t.IsGenericType ? t.GetGenericTypeDefinition() : t;
                if (typeDef == typeof(Command<,>))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
