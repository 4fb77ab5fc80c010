namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the spend outcome as a Kind together with the customer's points balance.
/// </summary>
public class SpendLoyaltyPointsResult
{
    public int CustomerPointsBalance { get; set; }
    public SpendLoyaltyPointsResultKind Kind { get; set; }
}
