/*
 * Identifies a feature by service name and feature name. Equality ignores case on both parts and
 * ignores Id. GetHashCode uses the same ordinal case-insensitive comparer, so names that compare
 * equal, such as Orders.Export and orders.EXPORT, also hash equally and can share a dictionary key
 * or set entry.
 */
using System;

namespace Qualara.Core.Contract.Api.System;

public class FeatureName : IDomainEntity, IEquatable<FeatureName>
{
    /// <summary>
    /// Leaves both names null; ToString reports an instance like this as incomplete instead of
    /// printing a half-empty name.
    /// </summary>
    private FeatureName()
    {
    }

    public FeatureName(string serviceName, string feature)
    {
        Feature = feature;
        ServiceName = serviceName;
    }

    public int Id { get; set; }

    public string Feature { get; private set; }

    public string ServiceName { get; private set; }

    public bool Equals(FeatureName other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return
            string.Equals(Feature, other.Feature, StringComparison.OrdinalIgnoreCase) &&
            string.Equals(ServiceName, other.ServiceName, StringComparison.OrdinalIgnoreCase);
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

        // Requires the exact runtime type, so an instance of a derived type never equals a plain
        // FeatureName through this overload.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((FeatureName)obj);
    }

    public override int GetHashCode()
    {
        // The first hash is multiplied by 397 before the XOR, so swapping the parts, as in A.B and
        // B.A, does not by itself give the same hash.
        return
            ((Feature != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(Feature) : 0) * 397) ^
            (ServiceName != null ? StringComparer.OrdinalIgnoreCase.GetHashCode(ServiceName) : 0);
    }

    public override string ToString()
    {
        if (ServiceName is null || Feature is null)
        {
            return "<incomplete FeatureName>";
        }

        return $"{ServiceName}.{Feature}";
    }
}
