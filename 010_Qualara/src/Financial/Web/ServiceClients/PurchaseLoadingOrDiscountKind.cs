/*
 * Names three loading-or-discount slots, valued 1 to 3.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseLoadingOrDiscountKind
{
    LoadingOrDiscount1 = 1,
    LoadingOrDiscount2 = 2,
    LoadingOrDiscount3 = 3,
}
