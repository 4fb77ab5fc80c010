/*
 * Exchange label sort fields; no member has value 2, so the numbering jumps from 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum ExchangeLabelSortProperty
{
    Identifier = 1,
    CreatedAt = 3,
    SaleIdentifier = 4,
    ReturnSaleIdentifier = 5,
    IsUsed = 6,
    IsReturned = 7,
}
