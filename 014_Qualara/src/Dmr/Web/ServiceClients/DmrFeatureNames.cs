/*
 * Declares the Dmr_Vehicles feature name from "Dmr" and "Dmr.Vehicles".
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Dmr.Web.ServiceClients;

public static class DmrFeatureNames
{
    public static readonly FeatureName Dmr_Vehicles = new("Dmr", "Dmr.Vehicles");
}
