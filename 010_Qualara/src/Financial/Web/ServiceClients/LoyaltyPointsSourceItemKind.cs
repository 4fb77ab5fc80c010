/*
 * Has one member, SaleItem = 1, so the default 0 stays unnamed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum LoyaltyPointsSourceItemKind
{
    SaleItem = 1,
}
