namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// Scheduling address type system names.
/// </summary>
public static class SchedulingAddressTypeSystemNames
{
    /// <summary>
    /// Google Maps address type system name.
    /// </summary>
    public const string GoogleMaps = "SchedulingGoogleMapsAddress";
}
