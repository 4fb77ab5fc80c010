/*
 * Kinds of tenant; Tenant is 0, so it is the default.
 */
namespace Qualara.Core.Contract.Api.System.Tenant;

public enum TenantKind
{
    Tenant,
    Template,
    Main
}
