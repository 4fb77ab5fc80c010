/*
 * Success is 1. Codes 2 to 4 concern the sales unit, 5 the sale state, and 6 an external error.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum StartSaleVippsEPaymentResultCode
{
    Success = 1,

    SalesUnitNotDefined = 2,

    SalesUnitNotExists = 3,

    SalesUnitBelongsToOtherOrganizationalUnit = 4,

    IncorrectSaleState = 5,

    VippsError = 6,
}
