/*
 * Holds the settings for a product import, extending BaseOleDbImportOptions with image, bar code,
 * pricing, stock and template options, most of them given defaults by their initializers.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Newtonsoft.Json;
using SyncTool.Common;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public class ProductImportOptions : BaseOleDbImportOptions
    {
        /// <summary>
        /// The constant 8, used in this class only as the default of PersistParallelism.
        /// </summary>
        public const int MaxPersistParallelism = 8;
        public bool DeleteExistingImages { get; set; }
        public string ImageFolder { get; set; }
        public string OnlyProcessForSupplierIdentifier { get; set; }
        public string ImageNoSeparator { get; set; }
        public string PriceTypes { get; set; }
        public bool RoundSalesPriceUpToNearestInteger { get; set; }
        public string WebShopName { get; set; }
        /// <summary>
        /// Starts as an empty set rather than null, so callers can call Contains or Add without a
        /// check.
        /// </summary>
        public HashSet<int> ProductsToProcess { get; set; } = new HashSet<int>();
        public string SearchTagTypeSystemName { get; set; }
        /// <summary>
        /// The three bar code switches and AllowChangeVariant default to true, so each must be set
        /// to false explicitly to turn it off.
        /// </summary>
        public bool AllowAddBarCodes { get; set; } = true;
        public bool AllowUpdateBarCodes { get; set; } = true;
        public bool AllowRemoveBarCodes { get; set; } = true;
        public bool AllowChangeVariant { get; set; } = true;
        public bool AllowCreateCatalogValues { get; set; } = false;
        /// <summary>
        /// This flag and the nullable ones below it default to null, a third state apart from true
        /// and false.
        /// </summary>
        public bool? AllowToMergeProducts { get; set; } = null;
        public bool PreferMatchOnSupplierProduct { get; set; } = false;
        public bool? MakeIntervalPricesApplicable { get; set; } = null;
        public bool? KeepExistingSearchTags { get; set; } = null;
        public int SkipNumberOfRows { get; set; } = 0;
        public bool IsDeactivate { get; set; } = false;
        public string CategoryMapping { get; set; }
        public string DefaultCategory { get; set; }
        public bool RemoveOtherSuppliers { get; set; } = false;
        public string Template { get; set; }
        public string VariantTemplate { get; set; }
        public string InstanceTemplate { get; set; }
        public int PersistParallelism { get; set; } = MaxPersistParallelism;
        public bool TreatProductCreationErrorAsWarning { get; set; } = false;
        public string StockDraft { get; set; }
        public bool ClearDraftBeforeProcessing { get; set; } = false;
        /// <summary>
        /// Typed as string, not DateTime, with null as its default.
        /// </summary>
        public string SkipProductsUpdatedAfterDateTime { get; set; } = null;
        public int? ResetStockCountForNotCountedSinceXDays { get; set; } = null;
        public bool AutoUpdateInstanceSalesPriceToNewProductSalesPrice { get; set; } = false;
        public bool AutoUpdateInstanceSalesPriceOnlyIfInstancePriceMatchPreviousBasePrice { get; set; } = true;
        /// <summary>
        /// A public field, unlike the members above, starting as an empty dictionary keyed by
        /// ProductAttribute.
        /// </summary>
        public Dictionary<ProductAttribute, bool> ProductAttributeAllowUpdate = new Dictionary<ProductAttribute, bool>();
    }
}
