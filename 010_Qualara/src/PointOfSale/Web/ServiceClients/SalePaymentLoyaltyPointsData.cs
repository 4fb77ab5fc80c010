/*
 * Records the loyalty points used for a payment and the points-to-money rate, both as whole-number
 * ints.
 */
using System.Diagnostics;

namespace Qualara.PointOfSale.Web.ServiceClients;

[DebuggerDisplay("SalePaymentLoyaltyPointsData Id={Id}")]
public class SalePaymentLoyaltyPointsData {
    public int Id { get; set; }
    public int LoyaltyPointsUsed { get; set; }
    public int LoyaltyToMoneyRate { get; set; }

    public SalePaymentLoyaltyPointsData() { }

}
