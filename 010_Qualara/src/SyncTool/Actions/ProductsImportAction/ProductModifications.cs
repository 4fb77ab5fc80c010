/*
 * Accumulates pending product changes as mutable sets and lists of items to add or remove,
 * alongside flags, text values and nullable ids that other code fills in.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.WebShop.Web.ServiceClients;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

public class ProductModifications : BaseModificationInfo
{
    /// <summary>
    /// Being a set, a barcode added twice is kept once; additions are keyed by barcode text, while
    /// removals below use integer ids.
    /// </summary>
    public HashSet<string> BarCodesToBeAdded { get; } = [];

    public HashSet<ProductAttributeValue> ModifiedAttributes = [];
    public HashSet<ProductVariantAttributeValue> ModifiedVariantAttributes = [];
    
    public HashSet<string> VariantBarCodesToBeAdded { get; } = [];
    public bool AvgCostPriceNull;
    public bool AvgVariantCostPriceNull;
    public int? ChangedInstanceTemplateId;
    public int? ChangedTemplateId;
    public int? ChangedVariantTemplateId;
    public string Color;
    /// <summary>
    /// Starts null, unlike the collections around it, so it must be assigned before anything is
    /// added.
    /// </summary>
    public List<int> ProductSuppliersToBeRemoved { get; set; }
    public HashSet<int> ProductVariantImagesToBeRemoved { get; }
    public HashSet<int> UpdateSalesPriceOnInstances = [];
    
    public HashSet<int> BarCodesToBeRemoved { get; } = [];
    
    public decimal DestinationStockCount { get; set; }
    public int? ProductSupplierId;
    public bool SupplierCreatedWithProduct;
    public string Sex;
    public string Size;

    
    public HashSet<int> ImagesToBeRemoved { get; } = [];
    public HashSet<int> ProductImagesToBeRemoved { get; } = [];

    /// <summary>
    /// The internal setter lets code in the same assembly replace the whole set; other code can
    /// only change its contents.
    /// </summary>
    public HashSet<WebshopCategory> WebShopCategoriesToBeAdded { get; internal set; } = [];
    public List<int> SearchTagsToBeAdded { get; internal set; } = [];
    public List<SearchTag> SearchTagsToBeRemoved { get; set; } = [];
    
    public int? SupplierActorId;
}
