/*
 * Three gift card withdrawal kinds, fixed at 1 to 3; the default value 0 is unnamed.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GiftCardWithdrawKind
{
    PosSale = 1,
    Manual = 2,
    WebSale = 3
}
