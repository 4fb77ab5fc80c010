/*
 * Pairs a feature name with the names of the dependent features added for it.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.System;

namespace Qualara.Core.Features
{
    public class AddedFeatureDependencies
    {
        /// <summary>
        /// With this private parameterless constructor and private setters, instances can only be
        /// created and filled from inside the class or through reflection.
        /// </summary>
        private AddedFeatureDependencies() { }

        public AddedFeatureDependencies(FeatureName featureName, IReadOnlyList<FeatureName> addedDependentFeatureNames)
        {
            FeatureName = featureName;
            AddedDependentFeatureNames = addedDependentFeatureNames;
        }

        public FeatureName FeatureName { get; private set; }
        public IReadOnlyList<FeatureName> AddedDependentFeatureNames { get; private set; }
    }
}
