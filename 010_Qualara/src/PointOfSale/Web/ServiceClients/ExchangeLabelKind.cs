/*
 * Whether exchange labels are made per sale item or per instance.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum ExchangeLabelKind
{
    ExchangeLabelPerSaleItem = 1,
    ExchangeLabelPerInstance = 2,
}
