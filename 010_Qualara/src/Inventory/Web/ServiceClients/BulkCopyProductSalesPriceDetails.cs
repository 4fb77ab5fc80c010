/*
 * Names a source and a destination, each given as a sales price type id plus a stock unit id.
 */
namespace Qualara.Inventory.Web.ServiceClients;

public class BulkCopyProductSalesPriceDetails
{
    public int DestinationSalesPriceTypeId { get; set; }
    public int DestinationStockOuId { get; set; }
    public int SourceSalesPriceTypeId { get; set; }
    public int SourceStockOuId { get; set; }
}
