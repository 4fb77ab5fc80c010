namespace Qualara.Core.Contract.Api.Metadata;

/// <summary>
/// Describes a version of metadata sent between microservices.
/// </summary>
public interface IMetadataPackageDescriptor
{
    /// <summary>
    /// Identifies sender and receiver of a metadata package.
    /// </summary>
    string SourceServiceName { get; }
    string DestinationServiceName { get; }
    
    /// <summary>
    /// Hash over all MD5 hashes of each asset.
    /// </summary>
    string Hash { get; }
}
