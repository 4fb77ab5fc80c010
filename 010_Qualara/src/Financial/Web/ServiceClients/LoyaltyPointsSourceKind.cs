/*
 * Names where loyalty points come from: a sale or a web shop sale order.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum LoyaltyPointsSourceKind
{
    Sale = 1,
    WebShopSaleOrder = 2,
}
