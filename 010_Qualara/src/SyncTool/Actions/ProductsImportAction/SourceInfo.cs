/*
 * Holds boolean flags, one per kind of product data (variants, locations, attributes, suppliers,
 * bar codes, images, search tags, stock counts, categories, web properties, sales prices and
 * purchase quantity settings), recording which of them an import source provides, plus a
 * UseBarCodeAsIdentifier switch.
 */
namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    /// <summary>
    /// Plain settable flags with no logic. All of them default to false, so a new instance
    /// describes a source that supplies none of these kinds of data.
    /// </summary>
    public class SourceInfo
    {
        public bool SourceIncludeVariants
        {
            get;
            set;
        }

        public bool SourceIncludesLocation
        {
            get;
            set;
        }

        public bool SourceIncludesAttributes
        {
            get;
            set;
        }

        public bool SourceIncludesSupplier
        {
            get;
            set;
        }

        public bool SourceIncludesBarCodes
        {
            get;
            set;
        }

        public bool SourceIncludesImages
        {
            get;
            set;
        }

        public bool SourceIncludesSearchTags
        {
            get;
            set;
        }

        public bool SourceIncludesStockCount
        {
            get;
            set;
        }

        public bool SourceIncludeCategories
        {
            get;
            set;
        }

        public bool SourceIncludeWebProperties
        {
            get;
            set;
        }

        public bool SourceIncludesSalesPrices
        {
            get;
            set;
        }

        public bool SourceIncludesPurchaseQuantitySettings
        {
            get;
            set;
        }

        public bool UseBarCodeAsIdentifier
        {
            get;
            set;
        }
    }
}
