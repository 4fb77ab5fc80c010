/*
 * Has the same three slots and values as PurchaseLoadingOrDiscountKind, but as a separate type.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseSettingLoadingOrDiscountKind
{
    LoadingOrDiscount1 = 1,
    LoadingOrDiscount2 = 2,
    LoadingOrDiscount3 = 3,
}
