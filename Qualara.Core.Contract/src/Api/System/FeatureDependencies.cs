/*
 * Holds a feature's system name together with the FeatureName entries it depends on; the
 * constructor sets both, and it keeps the list reference it is given.
 */
using System.Collections.Generic;

namespace Qualara.Core.Contract.Api.System;

public class FeatureDependencies
{
    public FeatureDependencies(string featureSystemName, IReadOnlyList<FeatureName> dependencies)
    {
        FeatureSystemName = featureSystemName;
        Dependencies = dependencies;
    }

    public string FeatureSystemName { get; private set; }

    public IReadOnlyList<FeatureName> Dependencies { get; private set; }
}
