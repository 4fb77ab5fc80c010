/*
 * Holds the feature system name Dmr.Vehicles as a compile-time string constant.
 */
namespace Qualara.Dmr.Web.ServiceClients
{
    public static class DmrFeatureSystemNames
    {
        public const string DmrVehicles = "Dmr.Vehicles";
    }
}
