/*
 * Holds the domain name of the global tenant, which TenantDescriptor.Default and IsDbo both use.
 */
namespace Qualara.Core.Contract.Api.System.Tenant;

public class TenantConstants
{
    public const string GlobalContextKey = "dbo";
}
