/*
 * Identifies a metadata package by source service, destination service and hash, with value
 * equality over all three using ordinal string comparison.
 */
using System;

namespace Qualara.Core.Contract.Api.Metadata;

public class MetadataPackageDescriptor : IMetadataPackageDescriptor, IEquatable<MetadataPackageDescriptor>
{
    public required string SourceServiceName { get; init; }

    public required string DestinationServiceName { get; init; }

    public required string Hash { get; init; }

    #region Compare - raw value equality

    public bool Equals(MetadataPackageDescriptor other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        // Compares ordinally and treats two null names as equal.
        return string.Equals(SourceServiceName, other.SourceServiceName) && string.Equals(DestinationServiceName, other.DestinationServiceName) && string.Equals(Hash, other.Hash);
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

        // Requires an exact type match, so a subclass instance never equals a base instance even
        // with the same values.
        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return Equals((MetadataPackageDescriptor)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Null parts count as 0. Multiplying by the prime 397 before each XOR keeps field
            // order significant, so swapping source and destination usually changes the hash.
            var hashCode = (SourceServiceName != null ? SourceServiceName.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (DestinationServiceName != null ? DestinationServiceName.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (Hash != null ? Hash.GetHashCode() : 0);
            return hashCode;
        }
    }

    public override string ToString()
    {
        return $"SourceServiceName: {SourceServiceName}, DestinationServiceName: {DestinationServiceName}, Hash: {Hash}";
    }

    #endregion
}
