/*
 * Records when and by whom something was modified, as a value whose equality depends on the
 * timestamp and user id together.
 */
using System;
using Qualara.Core.Contract.Api.Attributes;

#nullable enable
namespace Qualara.Core.Contract.Api.Audit;

[PublicModel]
public class ModificationInfo
{
    public ModificationInfo()
    {
    }

    protected ModificationInfo(DateTimeOffset modifiedAt, int modifiedBy)
    {
        ModifiedAt = modifiedAt;
        ModifiedBy = modifiedBy;
    }

    public DateTimeOffset ModifiedAt { get; protected set; }

    public int ModifiedBy { get; protected set; }

    /// <summary>
    /// Create is the public way to build a filled instance; the parameterless constructor leaves
    /// both values at their defaults.
    /// </summary>
    public static ModificationInfo Create(DateTimeOffset modifiedAt, int modifiedBy)
        => new ModificationInfo(modifiedAt, modifiedBy);

    /// <summary>
    /// Equality and hashing both use the (ModifiedAt, ModifiedBy) tuple, so equal values hash
    /// alike; DateTimeOffset compares instants, so 10:00+02:00 and 08:00+00:00 count as the same
    /// time.
    /// </summary>
    public override bool Equals(object? obj) => obj is ModificationInfo c && Equals(c);

    public bool Equals(ModificationInfo other) =>
        (ModifiedAt, ModifiedBy).Equals((other.ModifiedAt, other.ModifiedBy));

    public override int GetHashCode() => (ModifiedAt, ModifiedBy).GetHashCode();
}
