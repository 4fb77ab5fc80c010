/*
 * Pairs a supplier product identifier with an optional variant identifier and renders them as one
 * text key.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public record SupplierProductMatch(string ProductIdentifier, string VariantIdentifier)
    {
        public override string ToString()
        {
            // For example, product A with variant B prints as A@B, while a null variant prints
            // just A.
            if (VariantIdentifier != null)
                return ProductIdentifier + "@" + VariantIdentifier;

            return ProductIdentifier;
        }
    }
}
