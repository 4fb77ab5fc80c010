/*
 * Outcome codes for marking a sale in delivery; zero, the enum default, names no member.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum MarkSaleInDeliveryResultCode
{
    Success = 1,
    SaleInIncorrectState = 2,
}
