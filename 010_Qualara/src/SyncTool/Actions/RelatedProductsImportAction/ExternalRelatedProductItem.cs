/*
 * Wanted settings for one relation under an owning product, compared with and sent to the product
 * API.
 */
namespace Qualara.SyncTool.Actions.RelatedProductsImportAction
{
    public class ExternalRelatedProductItem
    {
        public bool AddAutomatically;
        public string RelatedProductIdentifier;
        public decimal? Price;
        public decimal? PricePercent;
        /// <summary>
        /// Holds the related product's id, not the owning product's.
        /// </summary>
        public int ProductId;
        public int Quantity;
        public bool ShouldBePrinted;
        public string RelationType;
    }
}
