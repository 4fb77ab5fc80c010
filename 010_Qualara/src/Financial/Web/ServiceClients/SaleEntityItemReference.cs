/*
 * Points at a sale entity item by entity type string, nullable entity id, identifier and nullable
 * item id.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SaleEntityItemReference
{
    public int? EntityId { get; set; }
    public string EntityIdentifier { get; set; }
    public string EntityType { get; set; }
    public int? ItemId { get; set; }
}
