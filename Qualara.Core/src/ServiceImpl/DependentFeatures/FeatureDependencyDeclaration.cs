/*
 * Keeps one dependency builder per feature system name, so repeated Feature calls for the same
 * name add to the same list. GetDependencies then turns every builder into a FeatureDependencies
 * record.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.System;

namespace Qualara.Core.ServiceImpl.DependentFeatures
{
    public class FeatureDependencyDeclaration
    {
        private readonly Dictionary<string, DependenciesListBuilder> _featuresDependencyBuilder = new Dictionary<string, DependenciesListBuilder>();

        public IDependenciesListBuilder Feature(string featureSystemName)
        {
            // Returning the cached builder lets the declarations for one feature be split across
            // several calls.
            if (_featuresDependencyBuilder.TryGetValue(featureSystemName, out var dependenciesListBuilder))
            {
                return dependenciesListBuilder;
            }

            dependenciesListBuilder = new DependenciesListBuilder();
            _featuresDependencyBuilder[featureSystemName] = dependenciesListBuilder;
            return dependenciesListBuilder;
        }
        
        public List<FeatureDependencies> GetDependencies() {
            var featureDependencies = new List<FeatureDependencies>();
            
            foreach(var feature in _featuresDependencyBuilder) {
                // Each call builds fresh records from the builders' current state, so declarations
                // added later appear in later calls.
                var featureDependency = new FeatureDependencies(feature.Key, feature.Value.GetDependencies());
                featureDependencies.Add(featureDependency);
            }
            
            return featureDependencies;
        }
    }
}
