namespace Qualara.Scheduling.Web.ServiceClients;

/// <summary>
/// The scheduling field system names.
/// </summary>
public static class SchedulingFieldSystemNames
{
    /// <summary>
    /// The address field.
    /// </summary>
    public const string AddressField = "Address";
}
