/*
 * Identifies a loyalty points source by entity id and kind.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class LoyaltyPointSourceModel
{
    public int EntityId { get; set; }
    public LoyaltyPointsSourceKind EntityKind { get; set; }
}
