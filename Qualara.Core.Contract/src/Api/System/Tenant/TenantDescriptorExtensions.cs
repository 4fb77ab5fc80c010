/*
 * Classifies tenant descriptors by kind and domain name. IsDbo gives the same answer as
 * TenantDescriptor.IsDefault, since both need kind Tenant and the global domain name.
 */
namespace Qualara.Core.Contract.Api.System.Tenant;

public static class TenantDescriptorExtensions
{
    /// <summary>
    /// Case-sensitive prefix test on DomainName, so DomainName must not be null.
    /// </summary>
    public static bool ShouldContainDemoData(this TenantDescriptor tenantDescriptor) =>
        tenantDescriptor.DomainName.StartsWith("test_");

    public static bool IsDbo(this TenantDescriptor tenantDescriptor) =>
        tenantDescriptor.IsTenant() && tenantDescriptor.DomainName == TenantConstants.GlobalContextKey;

    public static bool IsTenant(this TenantDescriptor tenantDescriptor) =>
        tenantDescriptor.TenantKind == TenantKind.Tenant;

    public static bool IsTemplate(this TenantDescriptor tenantDescriptor) =>
        tenantDescriptor.TenantKind == TenantKind.Template;

    /// <summary>
    /// True for every template, whatever its name, and for the global tenant.
    /// </summary>
    public static bool IsDboOrTemplate(this TenantDescriptor tenantDescriptor) =>
        tenantDescriptor.IsDbo() || tenantDescriptor.IsTemplate();
}
