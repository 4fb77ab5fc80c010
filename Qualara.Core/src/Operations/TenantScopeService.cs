/*
 * Opens everything needed to act as the system user of a given tenant. It resolves that tenant's
 * database settings and starts a system-user impersonation context. It then begins an operation
 * context scope that reuses the current token and has no correlation id. The single returned
 * handle closes both.
 */
using System;
using Qualara.Core.Authentication;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Contract.Tokens;
using Qualara.Core.Data;
using Qualara.Core.Data.Settings;
namespace Qualara.Core.Operations
{
    public class TenantScopeService
    {
        private readonly IDatabaseSettingsProvider _databaseSettingsProvider;
        private readonly IImpersonationService _impersonationService;

        public TenantScopeService(IDatabaseSettingsProvider databaseSettingsProvider, IImpersonationService impersonationService)
        {
            _databaseSettingsProvider = databaseSettingsProvider;
            _impersonationService = impersonationService;
        }

        public IDisposable BeginTenantScope(TenantDescriptor tenant)
        {
            var dbSettings = _databaseSettingsProvider.GetDatabaseSettings(tenant);
            var impCtx = _impersonationService.BeginSystemUserContext(tenant);
            // Started after impersonation, so TenantScope disposes it first, unwinding in reverse
            // order.
            var opCtx = OperationContext.BeginScope(tenant, dbSettings, TokenContext.Current.GetCurrentToken());
            return new TenantScope(impCtx, opCtx);
        }

        /// <summary>
        /// Disposes the operation context before the impersonation context, the reverse of the
        /// order they were opened.
        /// </summary>
        private sealed class TenantScope : IDisposable
        {
            private IDisposable context;
            private IDisposable operationContext;

            public TenantScope(IDisposable context, IDisposable operationContext)
            {
                this.context = context;
                this.operationContext = operationContext;
            }

            public void Dispose()
            {
                operationContext.Dispose();
                context.Dispose();
            }
        }
    }
}
