/*
 * Identifies a model initializer by the service that owns it, the initializer's name and the flags
 * of the services that depend on it. Equality compares all three parts ordinally and
 * case-sensitively and ignores Id. GetHashCode folds the same three parts together, so equal
 * instances hash equally. The debugger display and ToString show the same three parts.
 */
using System;
using System.Diagnostics;
using Qualara.Core.Contract.Api.System;

namespace Qualara.Core.Contract.Api.System;

[DebuggerDisplay("{" + nameof(ServiceName) + "}: {" + nameof(InitializerName) + "}. Dependent: {" + nameof(DependentServices) + "}")]
public class ModelInitName : IDomainEntity, IEquatable<ModelInitName>
{
    private ModelInitName()
    {
    }

    public ModelInitName(string serviceName, string initializerName, ServiceFlags dependentServices)
    {
        ServiceName = serviceName;
        InitializerName = initializerName;
        DependentServices = dependentServices;
    }

    public string ServiceName { get; private set; }

    public string InitializerName { get; private set; }

    public ServiceFlags DependentServices { get; private set; }

    public int Id { get; set; }

    public override string ToString() =>
        $"{nameof(ServiceName)}: {ServiceName}, {nameof(InitializerName)}: {InitializerName}, {nameof(DependentServices)}: {DependentServices}";

    public bool Equals(ModelInitName other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // string.Equals without a comparer is ordinal and case-sensitive, so names that differ
        // only by case are different initializers, unlike FeatureName; DependentServices must
        // match exactly, every flag included.
        return string.Equals(ServiceName, other.ServiceName) &&
               string.Equals(InitializerName, other.InitializerName) &&
               DependentServices == other.DependentServices;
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

        // Requires the exact runtime type, so an instance of a derived type never equals a base
        // instance through this overload.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((ModelInitName)obj);
    }

    public override int GetHashCode()
    {
        // Each step multiplies the running hash by 397 before it XORs in the next part; the flags
        // enter as their integer value.
        return ((ServiceName != null ? ServiceName.GetHashCode() : 0) * 397 ^
                (InitializerName != null ? InitializerName.GetHashCode() : 0)) * 397 ^
               (int)DependentServices;
    }
}
