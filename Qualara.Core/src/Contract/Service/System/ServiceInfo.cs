/*
 * Describes a service: its name and URI, path maps, features, feature dependencies, metadata
 * packages and model initializers. It is built by Create from a ServiceDescriptor and read back
 * from JSON through a private constructor.
 */
using Qualara.Core.ServiceImpl;
using Newtonsoft.Json;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.System;
using Qualara.Core.Contract.Api.Metadata;

namespace Qualara.Core.Contract.Service.System
    ;

public class ServiceInfo
{
    /// <summary>
    /// Newtonsoft.Json uses this private constructor and fills the private setters when reading
    /// JSON.
    /// </summary>
    [JsonConstructor]
    private ServiceInfo() { }

    public string Name { get;  private set; }
    public string Uri { get; private set; }
    public IReadOnlyList<PathMap> PathMaps { get; private set; }
    public IReadOnlyList<FeatureDescriptor> FeatureDescriptors { get; private set; }
    public IReadOnlyList<MetadataPackageDescriptor> AvailablePackages { get; private set; }
    public IReadOnlyList<MetadataPackageDescriptor> AppliedPackages { get; private set; }
    public IReadOnlyList<FeatureDependencies> FeaturesDependencies { get; private set; }
    public IReadOnlyList<ModelInitName> ModelInitializers { get; private set; }

    /// <summary>
    /// Name, Uri, PathMaps and FeaturesDependencies come from the descriptor, and the remaining
    /// properties come from the arguments. The lists are stored by reference, so later changes the
    /// caller makes to them show through this object.
    /// </summary>
    public static ServiceInfo Create(
        ServiceDescriptor serviceDescriptor,
        IReadOnlyList<ModelInitName> modelInitializers,
        List<FeatureDescriptor> features,
        List<MetadataPackageDescriptor> appliedPackages,
        List<MetadataPackageDescriptor> packagesForOthers)
        => new ServiceInfo
        {
            Name = serviceDescriptor.Name,
            Uri = serviceDescriptor.Uri,
            PathMaps = serviceDescriptor.Paths,
            FeaturesDependencies = serviceDescriptor.FeaturesDependencies,
            FeatureDescriptors = features,
            AppliedPackages = appliedPackages,
            AvailablePackages = packagesForOthers,
            ModelInitializers = modelInitializers
        };
}
