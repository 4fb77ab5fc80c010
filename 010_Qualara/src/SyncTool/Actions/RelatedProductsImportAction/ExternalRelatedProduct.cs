/*
 * Holds one source row and, once grouped, one owning product with its related items.
 */
namespace Qualara.SyncTool.Actions.RelatedProductsImportAction;

public class ExternalRelatedProduct
{
    public int ProductId;
    public string ProductIdentifier;
    /// <summary>
    /// Stays null on raw rows; only the grouped per-product objects get a list.
    /// </summary>
    public List<ExternalRelatedProductItem> RelatedProductItems = null;

    public bool AddAutomatically;
    public decimal? Price;
    public decimal? PricePercent;
    public int Quantity;
    public string RelatedProductIdentifier;
    public bool ShouldBePrinted;
    public string RelationType;
}
