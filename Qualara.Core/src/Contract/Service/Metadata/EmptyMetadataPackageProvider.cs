/*
 * An IMetadataPackageProvider that offers no packages: it returns an empty body and an empty
 * package list.
 */
using Qualara.Core.Contract.Api.Metadata;
using System.Collections.Generic;

namespace Qualara.Core.Contract.Service.Metadata
    ;

public class EmptyMetadataPackageProvider : IMetadataPackageProvider
{
    /// <summary>
    /// The name and hash are ignored, so every lookup gives an empty string.
    /// </summary>
    public string GetMetadataPackageBody(string name, string hash) => string.Empty;

    /// <summary>
    /// Each call returns a new list, so a caller that changes it does not affect later calls.
    /// </summary>
    public List<MetadataPackageDescriptor> GetPackages() => new List<MetadataPackageDescriptor>();
}
