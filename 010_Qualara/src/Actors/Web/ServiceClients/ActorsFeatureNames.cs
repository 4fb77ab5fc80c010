/*
 * Holds one shared, read-only FeatureName built from two strings.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Actors.Web.ServiceClients
{
    public static class ActorsFeatureNames
    {
        public static readonly FeatureName Actors_BasicActors = new FeatureName("Actors", "Actors.BasicActors");
    }
}
