/*
 * Bundles a tenant descriptor with its database settings in one immutable record.
 */
using Qualara.Core.Contract.Api.System.Tenant;
using Qualara.Core.Data.Settings;

namespace Qualara.Core.Operations
{
    public record OperationContextToken(TenantDescriptor Tenant, DatabaseSettings DbSettings);
}
