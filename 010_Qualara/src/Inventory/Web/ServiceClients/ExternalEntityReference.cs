/*
 * Reference to an external entity by numeric id, string identifier and type, each nullable.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class ExternalEntityReference
{
    public int? EntityId { get; set; }
    public string? EntityIdentifier { get; set; }
    public string? EntityType { get; set; }
}
