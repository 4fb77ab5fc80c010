/*
 * Name differs from both keys. Neither key carries a category prefix, unlike the underscore-joined
 * terminal categories.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class VippsEPaymentSettingsCategory
{
    public const string Name = "PosVippsEPaymentSettings";
    
    public const string VippsMerchantCallbackQrGlobalId = "VippsMerchantCallbackQrGlobalId";
    
    public const string VippsSalesUnitId = "VippsSalesUnitId";
}
