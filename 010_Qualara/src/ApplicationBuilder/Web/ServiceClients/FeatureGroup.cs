/*
 * Groups features under a name and description; the Features list starts empty and is not tied to
 * each Feature's FeatureGroup property, so the two sides have to be set separately.
 */
#nullable enable
using System.Collections.Generic;
using System.Diagnostics;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    [DebuggerDisplay("FeatureGroup Id={Id}")]
    public class FeatureGroup
    {
        public string? Description { get; set; }

        public IList<Feature> Features { get; set; }

        public int Id { get; set; }

        public string? Name { get; set; }

        public FeatureGroup()
        {
            Features = new List<Feature>();
        }
    }
}
