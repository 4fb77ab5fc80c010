/*
 * Identifies a tenant or a template by its domain name and kind, with a factory for each kind and
 * a shared Default for the global context. Equality and hashing use the case-sensitive DomainName
 * plus TenantKind, so a tenant and a template with the same name differ. IsDefault checks a
 * descriptor against Default using that equality.
 */
using System;
using Newtonsoft.Json;

namespace Qualara.Core.Contract.Api.System.Tenant;

public class TenantDescriptor : IEquatable<TenantDescriptor>
{
    /// <summary>
    /// The global tenant, built from TenantConstants.GlobalContextKey with kind Tenant; any
    /// descriptor with that name and kind counts as default, not only this instance.
    /// </summary>
    public static readonly TenantDescriptor Default = new(TenantConstants.GlobalContextKey, TenantKind.Tenant);

    public TenantDescriptor()
    {
    }

    public TenantDescriptor(string domainName, TenantKind tenantKind)
    {
        DomainName = domainName;
        TenantKind = tenantKind;
    }

    public string DomainName { get; init; }

    public TenantKind TenantKind { get; init; }

    public static TenantDescriptor Tenant(string tenantDomainName) =>
        new(tenantDomainName, TenantKind.Tenant);

    public static TenantDescriptor Template(string templateName) =>
        new(templateName, TenantKind.Template);

    public override string ToString() => $"{TenantKind} '{DomainName}'";

    public bool Equals(TenantDescriptor other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // The comparison is ordinal and case-sensitive, so domain names that differ only by case
        // are different tenants.
        return string.Equals(DomainName, other.DomainName) && TenantKind == other.TenantKind;
    }

    public override bool Equals(object obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((TenantDescriptor)obj);
    }

    public override int GetHashCode() => ((DomainName != null ? DomainName.GetHashCode() : 0) * 397) ^ (int)TenantKind;

    /// <summary>
    /// Derived from the other properties, so JsonIgnore keeps it out of the serialized form.
    /// </summary>
    [JsonIgnore]
    public bool IsDefault => Default.Equals(this);
}
