/*
 * Defines shared FeatureName values for point-of-sale features, both built with the first argument
 * "Pos", so code can refer to fields instead of strings.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.PointOfSale.Web.ServiceClients;

public static class PointOfSaleFeatureNames
{
    public static readonly FeatureName PointOfSale_BasicPointOfSale = new FeatureName( "Pos",  "PointOfSale.BasicPointOfSale" );
    public static readonly FeatureName PointOfSale_Agent = new FeatureName( "Pos",  "PointOfSale.Agent" );
}
