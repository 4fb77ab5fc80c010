namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// A stock location with its LocationId, DisplayName and an optional organizational unit.
/// </summary>
public class StockLocation
{
    public string DisplayName { get; set; }
    public int LocationId { get; set; }
    public int? OrganizationalUnitId { get; set; }
}
