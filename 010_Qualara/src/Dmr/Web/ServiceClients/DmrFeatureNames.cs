/*
 * Holds the shared FeatureName constant for the Dmr vehicles feature.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Dmr.Web.ServiceClients
{
    public static class DmrFeatureNames
    {
        public static readonly FeatureName Dmr_Vehicles = new("Dmr", "Dmr.Vehicles");
    }
}
