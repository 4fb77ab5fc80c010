/*
 * Describes one label entry for direct printing: the product, variant and instance, barcode and
 * quantity, several price results, a price type and the entry's own optional price.
 */
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class LabelDraftEntryDirectPrintModel
{
    public string BarCode { get; set; }

    public GetCurrentProductSalesPriceResult CurrentSalesPriceResult { get; set; }

    public decimal? LabelDraftEntrySalesPrice { get; set; }

    public SalesPriceType PriceType { get; set; }

    public Product Product { get; set; }

    public ProductInstance ProductInstance { get; set; }

    public ProductVariant ProductVariant { get; set; }

    public int Quantity { get; set; }

    public IList<GetProductSalesPriceResult> SalesPrices { get; set; }

    public ProductVariantCurrentSalesPriceResult VariantCurrentSalesPriceResult { get; set; }

    public LabelDraftEntryDirectPrintModel()
    {
        // Starts empty rather than null, so code that adds or enumerates prices needs no null
        // check; the other reference properties stay null until set.
        SalesPrices = new List<GetProductSalesPriceResult>();
    }
}
