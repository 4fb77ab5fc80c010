// Generated
#nullable disable


namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Removes one discount from an actor, named by DiscountId.
/// </summary>
public class RemoveActorDiscountUpdate : IActorDiscountUpdate
{
    public int DiscountId { get; set; }
}
