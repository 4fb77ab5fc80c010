/*
 * Flat shape of one related-product row, with nullable prices and a quantity starting at zero.
 */
namespace Qualara.SyncTool.Actions.RelatedProductsImportAction;

public class ExternalRelatedProductReader
{
    public bool AddAutomatically;
    public decimal? Price = null;
    public decimal? PricePercent = null;
    public string ProductIdentifier;
    public int Quantity = 0;
    public string RelatedProductIdentifier;
    public bool ShouldBePrinted;
}
