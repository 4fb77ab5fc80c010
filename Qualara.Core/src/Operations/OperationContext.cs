/*
 * Holds the ambient operation context for the current async flow: tenant, correlation id, template
 * setup data and an init flag. Scopes replace the current context and restore the one they found
 * when disposed. They also open database scopes, and BeginScope opens a token scope as well.
 * Scopes must therefore be disposed in reverse order of creation. Code outside any scope reads an
 * empty context with the default tenant and an empty correlation id.
 */
using System;
using Qualara.Core.Authentication;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Threading;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Data;
using Qualara.Core.Data.Settings;
using Qualara.Core.ServiceImpl;

namespace Qualara.Core.Operations
{
    public class OperationContext : IOperationContext
    {
        /// <summary>
        /// Static storage behind CurrentContext, which every scope reads and replaces.
        /// </summary>
        private static readonly IAsyncLocalStorage<OperationContext> _operationContextStorage = new AsyncLocalStorage<OperationContext>();
        /// <summary>
        /// Returned by Current when no scope is active; it is never stored in the storage.
        /// </summary>
        private static readonly IOperationContext _empty = new OperationContext(TenantDescriptor.Default, string.Empty);
        private class OperationContextScope : IDisposable
        {
            private readonly OperationContext _prev;
            private readonly IDisposable _databaseScope;
            private readonly IDisposable _tokenScope;

            /// <summary>
            /// Tenant override: keeps the previous context's correlation id (null when there was
            /// none) and opens no token scope. IsInitInProgress and template setup data fall back
            /// to their defaults.
            /// </summary>
            public OperationContextScope(TenantDescriptor tenant, DatabaseSettings databaseSettings)
            {
                // Reads the raw storage, not Current, so with no active scope _prev is null and
                // disposal restores null.
                _prev = CurrentContext;
                _databaseScope = DatabaseContext.BeginScope(databaseSettings);
                CurrentContext = new OperationContext(tenant, _prev?.CorrelationId);
            }

            public OperationContextScope(string token, DatabaseSettings databaseSettings, TenantDescriptor tenant, string correlationId, TemplateSetupOperationContext templateSetupOperationContext, bool isInitInProgress)
            {
                _prev = CurrentContext;

                _databaseScope = DatabaseContext.BeginScope(databaseSettings);
                _tokenScope = TokenContext.BeginScope(token);
                CurrentContext = new OperationContext(tenant, correlationId)
                {
                    IsInitInProgress = isInitInProgress,
                    TemplateSetupOperationContext = templateSetupOperationContext != null ? templateSetupOperationContext.ToOptional() : default,
                };
            }

            /// <summary>
            /// Disposes the database scope first, then the token scope, which is null for tenant
            /// overrides, then puts the saved context back.
            /// </summary>
            public void Dispose()
            {
                _databaseScope.Dispose();
                _tokenScope?.Dispose();
                CurrentContext = _prev;
            }
        }

        private static OperationContext CurrentContext
        {
            get => _operationContextStorage.Get();
            set => _operationContextStorage.Set(value);
        }

        public OperationContext(TenantDescriptor tenantDescriptor, string correlationId)
        {
            CorrelationId = correlationId;
            TenantDescriptor = tenantDescriptor;
        }

        /// <summary>
        /// Never null for callers: falls back to the empty context.
        /// </summary>
        public static IOperationContext Current => CurrentContext ?? _empty;

        /// <summary>
        /// Opens a database scope and a token scope and installs a fresh context. A null
        /// correlationId gives a context without one.
        /// </summary>
        public static IDisposable BeginScope(TenantDescriptor tenant, DatabaseSettings databaseSettings, string token, string correlationId = null, TemplateSetupOperationContext templateSetupOperationContext = null, bool isInitInProgress = false)
        {
            return new OperationContextScope(token, databaseSettings, tenant, correlationId, templateSetupOperationContext, isInitInProgress);
        }

        public static IDisposable OverrideTenantScope(TenantDescriptor tenant, DatabaseSettings databaseSettings)
        {
            return new OperationContextScope(tenant, databaseSettings);
        }

        public TenantDescriptor TenantDescriptor { get; }

        public string CorrelationId { get; }

        public Optional<TemplateSetupOperationContext> TemplateSetupOperationContext { get; private set; }

        public bool IsInitInProgress { get; private set; }

        public OperationContextToken CaptureToken()
        {
            // Captures this context's own tenant, so the empty context outside a scope gives the
            // default tenant.
            return new OperationContextToken(TenantDescriptor, DatabaseContext.Current.GetCurrentDatabaseSettings());
        }

        // ReSharper disable once UnusedMember.Global
        public static TenantDescriptor GetCurrentTenantOrDefault() => Current?.TenantDescriptor ?? TenantDescriptor.Default;

        /// <summary>
        /// A null or empty correlation id (the empty context's) counts as not client-originated.
        /// </summary>
        public bool IsOriginClient => !string.IsNullOrEmpty(CorrelationId) && ServiceImpl.CorrelationId.Parse(CorrelationId).IsOriginClient();

        /// <summary>
        /// Blank or whitespace id: starts a new correlation id for serviceName. Otherwise parses
        /// the existing id and records serviceName as its latest origin.
        /// </summary>
        public string GetOrCreateCorrelationId(string serviceName)
        {
            return string.IsNullOrWhiteSpace(CorrelationId)
                ? ServiceImpl.CorrelationId.Create(serviceName).ToString()
                : ServiceImpl.CorrelationId.Parse(CorrelationId).UpdateLastOrigin(serviceName).ToString();
        }
    }
}
