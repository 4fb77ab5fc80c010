/*
 * Describes a feature: its system name, description, the service it is declared in, its group, its
 * path entries and the names of the features it depends on.
 */
#nullable enable
using System.Collections.Generic;
using System.Diagnostics;
using Qualara.Core.Contract.Api.System;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// A feature with Id 7 and SystemName "Reports" shows in the debugger as "Feature Id=7
    /// SystemName=Reports".
    /// </summary>
    [DebuggerDisplay("Feature Id={Id} SystemName={SystemName}")]
    public class Feature
    {
        public string? DeclaredInService { get; set; }

        public IList<FeatureName> DependenciesFeatureNames { get; set; }

        public string? Description { get; set; }

        /// <summary>
        /// FeatureGroup.Features links the two in the other direction; setting this property does
        /// not add the feature to that list.
        /// </summary>
        public FeatureGroup? FeatureGroup { get; set; }

        public IList<FeaturePath>? FeaturePaths { get; set; }

        public int Id { get; set; }

        public bool IsRequiredInParentGroup { get; set; }

        public string? SystemName { get; set; }

        public Feature()
        {
            // Both lists start empty, so a fresh Feature has no null list, although FeaturePaths
            // is declared nullable and may be set to null later.
            DependenciesFeatureNames = new List<FeatureName>();
            FeaturePaths = new List<FeaturePath>();
        }
    }
}
