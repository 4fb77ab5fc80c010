/*
 * Defines the enums and constant holders shared by the inventory service client: kinds, states,
 * sort keys, result codes, string keys and [Flags] property sets. Most plain enums start at 1, so
 * default(T) is 0 and matches no member. A few give 0 a name instead: ProductAttributeKind,
 * ProductAttributeOptionKind, ProductAttributeAvailabilityDimensionKind, TimeSpanKind and
 * WorkflowSchedulingKind. The [Flags] sets combine by bitwise OR, and their composite members are
 * fixed ORs of other members. A new bit therefore needs a fresh power of two and must be added to
 * any composite meant to hold it.
 */
using System;

namespace Qualara.Inventory.Web.ServiceClients;

/// <summary>
/// Three modes where a bool would give two, with Inherit as the third. No member has the value 0,
/// so an uninitialised value holds 0, which is none of the three modes.
/// </summary>
public enum ProductAllowCustomDisplayNameMode
{
    Yes = 1,
    No = 2,
    Inherit = 3,
};

/// <summary>
/// Undefined is 0, so a default or unset value reads as Undefined rather than as Row or Column.
/// </summary>
public enum ProductAttributeAvailabilityDimensionKind
{
    Undefined = 0,
    Row = 1,
    Column = 2,
};

/// <summary>
/// Unknown is 0 and is the default. The numbering differs from ProductAttributeOptionKind: Int is 3
/// here but 1 there, so conversion between the two must go by member name. For example, casting
/// ProductAttributeKind.Int (3) to ProductAttributeOptionKind yields String.
/// </summary>
public enum ProductAttributeKind
{
    Unknown = 0,
    String = 1,
    StringOptions = 2,
    Int = 3,
    IntOptions = 4,
    Decimal = 5,
    DecimalOptions = 6,
    Memo = 7,
    Url = 8,
    Actor = 9,
    Date = 10,
    Catalog = 11,
    Boolean = 12,
};

/// <summary>
/// Int is 1, Decimal 2 and String 3. These names line up with the IntOptions, DecimalOptions and
/// StringOptions members of ProductAttributeKind, but their numbers do not.
/// </summary>
public enum ProductAttributeOptionKind
{
    Unknown = 0,
    Int = 1,
    Decimal = 2,
    String = 3,
};

public enum ProductAttributeUsageKind
{
    ProductTemplate = 1,
    AttributeValues = 2,
};

/// <summary>
/// Each constant is nameof itself, so its value is exactly its identifier; for example,
/// ProductImage is the text "ProductImage". Renaming a constant therefore also changes the string
/// it stands for.
/// </summary>
public static class ProductAuditableTypes
{
    public const string ComposedProductItem = nameof(ComposedProductItem);

    public const string ManufacturerActor = nameof(ManufacturerActor);

    public const string ProductAttributeValue = nameof(ProductAttributeValue);

    public const string ProductBarCode = nameof(ProductBarCode);

    public const string ProductCategory = nameof(ProductCategory);

    public const string ProductCostPriceOverride = nameof(ProductCostPriceOverride);

    public const string ProductDefaultCostPriceOverride = nameof(ProductDefaultCostPriceOverride);

    public const string ProductImage = nameof(ProductImage);

    public const string ProductIsEnabledOverride = nameof(ProductIsEnabledOverride);

    public const string ProductPurchaseQuantitySettings = nameof(ProductPurchaseQuantitySettings);

    public const string ProductSupplier = nameof(ProductSupplier);

    public const string ProductTemplate = nameof(ProductTemplate);

    public const string ProductToProductLocation = nameof(ProductToProductLocation);

    public const string ProductVariant = nameof(ProductVariant);

    public const string RelatedProduct = nameof(RelatedProduct);

    public const string SalesPrice = nameof(SalesPrice);

    public const string SearchTag = nameof(SearchTag);
}

public enum ProductBarCodeKind
{
    ProductIdentifier = 1,
    UserDefined = 2,
    GlobalTradeItemNumber = 3,
    VariantIdentifier = 4,
    InstanceIdentifier = 5,
    InternalId = 6,
    VariantGlobalTradeItemNumber = 7,
};

/// <summary>
/// Uses the same nameof pattern as ProductAuditableTypes, so ProductCategoryPropsRecord is the text
/// "ProductCategoryPropsRecord".
/// </summary>
public static class ProductCategoryAuditableTypes
{
    public const string ProductCategoryProps = nameof(ProductCategoryProps);

    public const string ProductCategoryPropsRecord = nameof(ProductCategoryPropsRecord);
}

/// <summary>
/// Flags enum: members combine with bitwise OR, so each standalone option must keep a distinct
/// power of two. Basic is 0 and adds nothing to a combination, so checking for it with HasFlag is
/// always true.
/// </summary>
[Flags]
public enum ProductCategoryProperties
{
    Basic = 0,
    ParentCategory = 1,
    OverridableProperties = 2,
    Template = 4,
    VariantTemplate = 8,
    InstanceTemplate = 16,
    SaleDescription = 32,
    /// <summary>
    /// Default covers bits 1 through 32, so its value is 63. SupplementSets and RelatedProducts are
    /// left out and only ForEdit asks for them.
    /// </summary>
    Default = Basic | ParentCategory | OverridableProperties | Template | VariantTemplate | InstanceTemplate | SaleDescription,
    SupplementSets = 64,
    RelatedProducts = 128,
    /// <summary>
    /// ForEdit equals Default plus 64 plus 128, which is 255: every property defined here.
    /// </summary>
    ForEdit = Default | SupplementSets | RelatedProducts,
};

public enum ProductCategoryPurpose
{
    StockAndService = 1,
    StockOnly = 2,
    ServiceOnly = 3,
};

public enum ProductCategoryUsageKind
{
    HasProduct = 1,
    HasChildrenCategory = 2,
    IsSystem = 3,
};

public enum ProductCategoryValidationResultKind
{
    Valid = 1,
    InvalidAccounts = 2,
};

/// <summary>
/// Seven states with sequential values and no [Flags] attribute, so a value holds one state at a
/// time. ORing two states lands on another member: Available | NotAvailable is 3, which is Foreign.
/// </summary>
public enum ProductInstanceAvailabilityState
{
    Available = 1,
    NotAvailable = 2,
    Foreign = 3,
    Reserved = 4,
    InStock = 5,
    NotInStock = 6,
    NegativeStockCount = 7,
};

public enum ProductInstanceHistoricRecordKind
{
    Sold = 1,
    PurchasedBack = 2,
    StockEntry = 3,
    SaleCancelled = 4,
    PurchasedBackCancelled = 5,
    Initial = 6,
    CostPriceChange = 7,
    Update = 8,
    OverpriceRegulation = 9,
};

/// <summary>
/// MinPeriodsCount is 1, so a count of zero periods falls below this bound.
/// </summary>
public static class ProductInstanceInstalmentPlanConstants
{
    public const int MinPeriodsCount = 1;
}

public enum ProductInstanceInstalmentPlanSortProperty
{
    SystemName = 1,
    DisplayName = 2,
    CreatedAt = 3,
    UpdatedAt = 4,
};

public enum ProductInstanceInstalmentSummaryResultCode
{
    Success = 1,
    NoDefaultInstalmentPlan = 2,
};

/// <summary>
/// Sold and NotSold stand in for a bool. Because 0 is unnamed, a default value is neither, and an
/// unset value can be told apart from NotSold. ProductInstanceIsUsedState follows the same pattern.
/// </summary>
public enum ProductInstanceIsSoldState
{
    Sold = 1,
    NotSold = 2,
};

public enum ProductInstanceIsUsedState
{
    Used = 1,
    NotUsed = 2,
};

/// <summary>
/// The ten single-bit members let one request name several lookup fields at once; for example,
/// SerialNumber | Barcode is 2 + 16 = 18. Because None is 0, HasFlag(None) is true for every value.
/// </summary>
[Flags]
public enum ProductInstanceLookupProperties
{
    None = 0,
    Identifier = 1,
    SerialNumber = 2,
    RegistrationNumber = 4,
    DisplayName = 8,
    Barcode = 16,
    ProductVariantDisplayName = 32,
    ProductIdentifier = 64,
    ProductGlobalTradeNumber = 128,
    ProductDisplayName = 256,
    ExternalNumber = 512,
    /// <summary>
    /// All is the OR of every lookup bit, 1 through 512, so its value is 1023. A new lookup
    /// property has to be added here too, or All will not include it.
    /// </summary>
    All = Identifier | SerialNumber | RegistrationNumber | DisplayName | Barcode | ProductVariantDisplayName | ProductIdentifier | ProductGlobalTradeNumber | ProductDisplayName | ExternalNumber,
};

/// <summary>
/// Five independent bits from 1 to 16 and no composite member. Asking for all of them means ORing
/// each one, which gives 31.
/// </summary>
[Flags]
public enum ProductInstancePageEntryProperties
{
    None = 0,
    InventoryEntriesDataSnapshot = 1,
    ActualSalesAccountNumber = 2,
    GeneralEntityCurrentSalesPrice = 4,
    MainSupplier = 8,
    OriginalStockDate = 16,
};

[Flags]
public enum ProductInstancePageProperties
{
    None = 0,
    Product = 1,
    ProductImages = 2,
    ProductCategory = 4,
    ProductManufacturer = 8,
    Variant = 16,
    AttributeValues = 32,
    Barcode = 64,
    BarcodeProduct = 128,
    BarcodeVariant = 256,
    CurrentOwner = 512,
    Address = 1024,
    /// <summary>
    /// Costs is the top bit at 2048. A new page property would take 4096 and stays out of Default
    /// unless it is added there.
    /// </summary>
    Costs = 2048,
    /// <summary>
    /// Default ORs every page property from 1 to 2048 and equals 4095. None is the only value that
    /// loads nothing extra.
    /// </summary>
    Default = Product | ProductImages | ProductCategory | ProductManufacturer | Variant | AttributeValues | Barcode | BarcodeProduct | BarcodeVariant | CurrentOwner | Address | Costs
};

/// <summary>
/// AttributeValues | Costs is 1 + 4 = 5. RentalCases is only included if its bit, 2, is set as
/// well.
/// </summary>
[Flags]
public enum ProductInstanceProperties
{
    None = 0,
    AttributeValues = 1,
    RentalCases = 2,
    Costs = 4,
};

public enum ProductInstancePurchasedNotificationResultCode
{
    Success = 1,
    NotExists = 2,
};

/// <summary>
/// Success is the only member, so any other value read back is an unnamed number such as 0.
/// </summary>
public enum ProductInstanceRentalResultKind
{
    Success = 1,
};

public enum ProductInstanceRentalSortProperty
{
    From = 1,
    To = 2,
    CreatedAt = 3,
};

/// <summary>
/// Shares Success 1 and NotExists 2 with ProductInstancePurchasedNotificationResultCode.
/// AlreadySold, value 3, exists only here.
/// </summary>
public enum ProductInstanceSoldNotificationResultCode
{
    Success = 1,
    NotExists = 2,
    AlreadySold = 3,
};

/// <summary>
/// Values run 1 to 36 with no gap, so the next new key would take 37.
/// </summary>
public enum ProductInstanceSortProperty
{
    ProductIdentifier = 1,
    VariantName = 2,
    BarCode = 3,
    SerialNumber = 4,
    IsUsed = 5,
    SoldAt = 6,
    CurrentOwnerName = 7,
    Identifier = 8,
    RegistrationNumber = 9,
    DisplayName = 10,
    ProductCategory = 11,
    ProductName = 12,
    StockCount = 13,
    CostPrice = 14,
    PurchasePrice = 15,
    SalesPrice = 16,
    ServiceInitiationDate = 17,
    CommunicationWorkflowType = 18,
    ProductDisplayName = 19,
    UpdatedAt = 20,
    CreatedAt = 21,
    LastAdditionDate = 22,
    LastRemovalDate = 23,
    StockCountTotal = 24,
    AvailableCount = 25,
    AvailableCountTotal = 26,
    ReservedCount = 27,
    ReservedCountTotal = 28,
    AddressLine1 = 29,
    PostalCode = 30,
    PostalDistrict = 31,
    Country = 32,
    IsSecondHand = 33,
    ExternalNumber = 34,
    ConstructionDate = 35,
    LastServicedAt = 36,
};

public enum ProductInstanceUsageKind
{
    StockEntry = 1,
    NonStockEntry = 2,
    LabelDraftEntry = 3,
    InventoryClaim = 4
};

public enum ProductInstancesByProductLookupProperty
{
    SerialNumber = 1,
    Identifier = 2,
};

/// <summary>
/// Four kinds numbered from 1. Because 0 names none of them, a default ProductKind is not Stock.
/// </summary>
public enum ProductKind
{
    Stock = 1,
    Grouped = 2,
    Bundle = 3,
    Service = 4,
};

public static class ProductLocationConstants
{
    /// <summary>
    /// Display name paired with DefaultLocationId. A negative id can never collide with a positive
    /// stored key.
    /// </summary>
    public const string DefaultLocationDisplayName = "Standard";

    public const int DefaultLocationId = -1;  
}

/// <summary>
/// Has only one real bit, Availability = 1, so the two meaningful values are None (0) and
/// Availability (1).
/// </summary>
[Flags]
public enum ProductLocationDataPropertiesToLoad
{
    None = 0,

    Availability = 1,
};

/// <summary>
/// Numbers rise as priority falls, from Highest 1 to Lowest 5. Sorting ascending by numeric value
/// therefore puts Highest first.
/// </summary>
public enum ProductLocationPriorityKind
{
    Highest = 1,
    High = 2,
    Normal = 3,
    Low = 4,
    Lowest = 5,
};

public static class ProductLocationReportConstants
{
    /// <summary>
    /// System name of barcode report for product location
    /// </summary>
    public const string ProductLocationBarcodeReportSystemName = "Inventory.ProductLocationBarcodeReport";

    public const string ProductLocationTagSystemName = "Inventory.ProductLocationReports.ProductLocation";
}

/// <summary>
/// Numbering starts at 2. Neither 0 nor 1 is a member, so casting either gives no named sort key.
/// </summary>
public enum ProductLocationSortProperty
{
    DisplayName = 2,
    OrganizationalUnit = 3,
    Note = 4,
    PriorityKind = 5,
};

public enum ProductLocationUsageKind
{
    StockDraft = 1,
    StockDraftEntry = 2,
    StockEntry = 3,
    StockTransferEntry = 4,
    Product = 5
};

public enum ProductMergeOperationSortProperty
{
    CreatedAt = 1,
    UpdatedAt = 2
};

public enum ProductOrganizationalUnitPropertiesResultCode
{
    Success = 1,
    AccessDenied = 2
};

/// <summary>
/// Five bits from 1 to 16. CurrentSalesPrice and CurrentSalesPriceWithoutVat are separate bits (1
/// and 2), so asking for both takes the value 3.
/// </summary>
[Flags]
public enum ProductOrganizationalUnitPropertiesToLoad
{
    None = 0,

    CurrentSalesPrice = 1,

    CurrentSalesPriceWithoutVat = 2,

    SalesPrices = 4,

    Availability = 8,

    OverridableProperties = 16
};

/// <summary>
/// Nineteen single bits from 1 to 262144 and no composite member. ORing all of them gives 524287,
/// and a new member would take 524288.
/// </summary>
[Flags]
public enum ProductPageEntryProperties
{
    None = 0,

    CurrentSalesPrice = 1,

    SalesPrices = 2,

    ModificationInfo = 4,

    PurchaseQuantitySettings = 8,

    CurrentSalesPriceWithoutVat = 16,

    OverridableProperties = 32,

    VariantOverridableProperties = 64,

    LastStockDate = 128,

    VariantCurrentSalesPrice = 256,

    InventoryEntriesDataSnapshot = 512,

    SoldCounts = 1024,

    SearchTags = 2048,

    StockCount = 4096,

    SalesPriceVatRate = 8192,

    ImageExistenceData = 16384,

    Suppliers = 32768,

    StockLocations = 65536,

    StockMovementInfo = 131072,

    OriginalStockDate = 262144,
};

public enum ProductPageOrganizationalUnitAvailabilityResultCode
{
    Success = 1,
    NotExists = 2
};

[Flags]
public enum ProductProperties
{
    /// <summary>
    /// Basic is 0, so ORing it into Product or ForEdit leaves their values unchanged.
    /// HasFlag(Basic) is true for every value.
    /// </summary>
    Basic = 0,
    Barcodes = 1,
    AttributeValues = 2,

    ComposedProductItems = 4,
    
    /// <summary>
    /// Still ORed into ProductMinimal, Product, ForEdit and ForList, so those composites carry bit
    /// 8 until they are changed as well.
    /// </summary>
    [Obsolete("SearchTags are going to be removed from Product. SearchTags can be read from ProductPageEntry, ProductInfo, by GetProductsSearchTags()")]
    SearchTags = 8,
    
    Template = 16,
    VariantTemplate = 32,
    
    /// <summary>
    /// ProductInfoForBarcode and Category share the value 64. The two cannot be told apart in a
    /// flag value, and each sets and matches the other.
    /// </summary>
    ProductInfoForBarcode = 64,
    
    Category = 64,

    ProductImages = 128,
    
    /// <summary>
    /// 8 | 16 | 32 | 64 | 128 = 248. Because Category is 64, this value also includes
    /// ProductInfoForBarcode.
    /// </summary>
    ProductMinimal = SearchTags | Template | VariantTemplate | Category | ProductImages,
    
    /// <summary>
    /// Manufacturer (256) is part of Product and ForEdit but not of ProductMinimal or ProductInfo.
    /// </summary>
    Manufacturer = 256,
    
    [Obsolete("ProductSuppliers is better to be removed from Product. ProductSuppliers can be read from ProductPageEntry, ProductInfo or by GetProductSuppliers()")]
    Suppliers = 512,

    Location = 1024,
    
    InstanceTemplate = 2048,
    
    /// <summary>
    /// Variants (4096) is in none of the composites (ProductMinimal, Product, ProductInfo, ForList
    /// or ForEdit), so a caller has to OR it in explicitly.
    /// </summary>
    Variants = 4096,
    RelatedProducts = 8192,

    /// <summary>
    /// Leaves out Suppliers, InstanceTemplate, Variants and VariantAttributeValues. A caller that
    /// needs those must OR them in itself.
    /// </summary>
    Product = Basic | Barcodes | AttributeValues | ComposedProductItems | SearchTags | Template | VariantTemplate | Category | ProductImages | Manufacturer | Location | RelatedProducts,
    
    /// <summary>
    /// Declared after Product but not included in it. Member order has no effect on values; only
    /// the explicit numbers matter.
    /// </summary>
    VariantAttributeValues = 16384,

    PurchaseQuantitySettings = 32768,

    /// <summary>
    /// ProductMinimal 248 plus PurchaseQuantitySettings 32768, which is 33016.
    /// </summary>
    ProductInfo = ProductMinimal | PurchaseQuantitySettings,

    /// <summary>
    /// ForList is Product (9727) plus Suppliers (512) plus PurchaseQuantitySettings (32768), which
    /// is 43007. It is the only composite that holds Suppliers.
    /// </summary>
    [Obsolete("Obsolete")]
    ForList = Product | Suppliers | PurchaseQuantitySettings,
    
    LocalizationResources = 65536,
    SeoProperties = 131072,
    WebProperties = 262144,
    WorkflowForInstancesSoldTogether = 524288,
    AggregatedPrintProperties = 1048576,
    /// <summary>
    /// SupplementSets is the top bit at 2097152. The ForEdit set below ORs twenty members to
    /// 4173311, with Basic adding nothing.
    /// </summary>
    SupplementSets = 2097152,

    /// <summary>
    /// Unlike Product, this set adds InstanceTemplate and the web, SEO, localization and print
    /// bits. It leaves out Suppliers, Variants and VariantAttributeValues.
    /// </summary>
    ForEdit = Basic | Barcodes | AttributeValues | ComposedProductItems | ProductImages | Category | Template | VariantTemplate | InstanceTemplate | Location | SearchTags | WorkflowForInstancesSoldTogether | Manufacturer | RelatedProducts | LocalizationResources | SeoProperties | WebProperties | PurchaseQuantitySettings | AggregatedPrintProperties | SupplementSets,
};

public enum ProductReferenceInfoSortProperty
{
    ReferencedProductIdentifier = 1,
    ReferencedProductDisplayName = 2,
    Kind = 3
}

/// <summary>
/// BundlePart and GroupedProductPart match ProductKind's Bundle and Grouped by name only. The
/// numbers differ: 1 and 2 here, 3 and 2 there.
/// </summary>
public enum ProductReferenceKind
{
    BundlePart = 1,
    GroupedProductPart = 2,
    RelatedProduct = 3
};

public enum ProductRelationTypeSortProperty
{
    SystemName = 1,
    DisplayName = 2,
    CreatedAt = 3,
    UpdatedAt = 4,
};

public static class ProductSearchConstants
{
    /// <summary>
    /// Relevance weights for identifier hits. An exact match must score above a prefix match, 100
    /// against 50, so exact hits rank first.
    /// </summary>
    public const int IdentifierExactMatchWeight = 100;

    public const int IdentifierStartWithWeight = 50;
};

/// <summary>
/// Runs 1 to 38 but skips 6, so (ProductSortProperty)6 is not a named member. The sold-count keys
/// 32 to 38 each cover a different period.
/// </summary>
public enum ProductSortProperty
{
    DisplayName = 1,
    CategoryDisplayName = 2,
    IsEnabled = 3,
    Kind = 4,
    Identifier = 5,
    SalesPrice = 7,
    CostPrice = 8,
    StockCount = 9,
    LastChangeDate = 10,
    CurrentSalesPriceType = 11,
    CurrentOrdinalSalesPriceType = 12,
    LastSettlementDate = 13,
    DefaultCostPrice = 14,
    GlobalTradeItemNumber = 15,
    ForegroundBarcode = 16,
    LastStockDate = 17,
    CurrentSalesPriceUpdatedAt = 18,
    MainSupplierIdentifier = 19,
    MinPurchaseQuantity = 20,
    MaxPurchaseQuantity = 21,
    CreatedAt = 22,
    LastSaleDate = 23,
    LastPurchaseDate = 24,
    LastAdditionDate = 25,
    LastRemovalDate = 26,
    StockCountTotal = 27,
    AvailableCount = 28,
    AvailableCountTotal = 29,
    ReservedCount = 30,
    ReservedCountTotal = 31,
    CurrentYearSoldCount = 32,
    PreviousYearSoldCount = 33,
    YearBeforePreviousSoldCount = 34,
    Last3MonthsSoldCount = 35,
    Last6MonthsSoldCount = 36,
    Last30DaysSoldCount = 37,
    LifetimeSoldCount = 38,
};

/// <summary>
/// A flags enum with one bit and no None member: 0 selects nothing, and 1 selects SoldCounts.
/// </summary>
[Flags]
public enum ProductStockSummaryProperties
{
    SoldCounts = 1
}

public static class ProductSupplementConstants
{
    /// <summary>
    /// Supplement quantity must stay within 0 to 100, both ends inclusive by the names.
    /// </summary>
    public const int MaxQuantity = 100;

    /// <summary>
    /// Because MinQuantity is 0, a quantity of zero is inside the allowed range.
    /// </summary>
    public const int MinQuantity = 0;
};

/// <summary>
/// Basic is 1 here, not 0 as in ProductProperties, so it is a bit that can be left out. Basic |
/// Supplements is 3.
/// </summary>
[Flags]
public enum ProductSupplementSetProperties
{
    Basic = 1,
    Supplements = 2
};

public enum ProductSupplementSetSortProperty
{
    SystemName = 1,
    DisplayName = 2,
    CreatedAt = 3,
    UpdatedAt = 4
};

public enum ProductSupplementSetUsageKind
{
    Product = 1,
    ProductCategory = 2,
    ProductVariant = 3
};

public enum ProductTemplateUsageKind
{
    Products = 1,
    ProductCategories = 2,
};

/// <summary>
/// Sequential values from 1 to 10. ProductInstanceUsageKind, ProductVariantUsageKind and this enum
/// each number InventoryClaim differently (4, 6 and 10). A numeric cast between them lands on
/// another member: ProductInstanceUsageKind.InventoryClaim (4) becomes ComposedProductItems here.
/// </summary>
public enum ProductUsageKind
{
    StockEntries = 1,
    ProductInstances = 2,
    LabelDraftEntries = 3,
    ComposedProductItems = 4,
    RelatedProducts = 5,
    StockAvailable = 6,
    NotBookedStockDraftEntries = 7,
    NonStockEntries = 8,
    ProductSupplements = 9,
    InventoryClaim = 10
}

public enum ProductUseSupplementsMode
{
    UseFromParentLevelsIfDefined = 1,
    UseFromCurrentLevel = 2,
    NotUsed = 3
}


/// <summary>
/// SalesPricesModel is 3, which is PurchaseQuantitySettings | OverridableProperties and not a bit
/// of its own. Setting it sets both of those, and a test for it also matches when both are set.
/// </summary>
[Flags]
public enum ProductVariantPageEntryProperties
{
    None = 0,
    PurchaseQuantitySettings = 1,
    OverridableProperties = 2,
    SalesPricesModel = 3,
};

[Flags]
public enum ProductVariantProperties
{
    /// <summary>
    /// Basic is 1 here, not 0, so it is a real bit and must be included on purpose.
    /// </summary>
    Basic = 1,
    Barcodes = 2,
    AttributeValues = 4,
    ProductImages = 8,
    /// <summary>
    /// ORing every member gives 1 + 2 + 4 + 8 + 16 = 31. There is no composite member and no zero
    /// member.
    /// </summary>
    SupplementSets = 16,
};

public enum ProductVariantSelectionModeKind
{
    Tiles = 1,
    Grid = 2,
};

public enum ProductVariantUsageKind
{
    ProductInstance = 1,
    StockEntry = 2,
    StockDraftEntry = 3,
    RelatedProduct = 4,
    ComposedProductItem = 5,
    InventoryClaim = 6,
    LabelDraftEntry = 7,
    ProductSupplier = 8,
    ProductSupplement = 9
}

public enum ProductsToResetDateKind
{
    Partly = 1,
    Complete = 2
}

public enum ProductsToResetSortProperty
{
    Count = 1,
};

public enum RecalculateProductInstanceMessagesResultKind
{
    Success = 1,
    ProductInstanceNotFound = 2,
    WorkflowNotStarted = 3,
    WorkflowNotFound = 4,
    CancelledNoNewWorkflow = 5
};

public enum RegulateProductInstanceOverpriceResultCode
{
    Success = 1,
    PurchaseBackEntryNotExists = 2,
};

/// <summary>
/// Rejected, value 1, takes the place that Success holds in the other result enums. AlreadyRejected
/// is 5.
/// </summary>
public enum RejectStockTransferEntryForStockDraftEntryResultCode
{
    Rejected = 1,
    CannotLocateTransferOperation = 2,
    CannotLocateInstanceBySerialNumber = 3,
    MoreThenOneMatchedTransferEntry = 4,
    AlreadyRejected = 5
}

public enum RelatedSalesOrderState
{
    Draft = 1,
    InProgress = 2,
    Completed = 3,
    Discarded = 4,
    Converting = 5,
    Converted = 6,
    Aborted = 7,
    WorkDone = 8
};

/// <summary>
/// Report parameter keys written in camel case, unlike the PascalCase nameof constants elsewhere in
/// this file.
/// </summary>
public static class ReportParameters
{
    public const string LabelDraftId = "labelDraftId";

    public const string ProductInstanceId = "productInstanceId";

    public const string WorkflowStepId = "workflowStepId";
}

public enum RescheduleMessageForSendingResultKind
{
    Success = 1,
    MessagesInvalidStateOrNotExist = 2
}

public enum ResetNotCountedResultKind
{
    Success = 1,
    AlreadyRunning = 2,
};

public enum ResetStockCostPriceKind
{
    AverageAvailability = 1,
    Average = 2,
    Default = 3,
    LatestPurchase = 4
}

public enum RunAfterEventKind
{
    WorkflowInitiation = 1,
    AnotherStepRun = 2,
    LastService = 3,
    ConstructionDate = 4
}

public static class SalePriceTypeSystemNames
{
    public const string Default = "Default";
}

public enum SalesPriceDifferenceKind
{
    Equals = 1,
    SourceBigger = 2,
    SourceLess = 3,
    SourceUndefined = 4,
};

public enum SalesPriceOverrideRuleKind
{
    OutOfStockOnOrganizationalUnit = 1
}

/// <summary>
/// A flags enum without a None member. Product | Variant is 3 and covers both scopes, while 0 is
/// unnamed.
/// </summary>
[Flags]
public enum SalesPriceProductBulkOperationScope
{
    Product = 1,
    Variant = 2
};

/// <summary>
/// Two kinds. SetupUpdateBySourcePriceTypeResultCode.SourceSalesPriceTypeIsInterval names the
/// Interval kind as an outcome of that setup.
/// </summary>
public enum SalesPriceTypeKind
{
    Ordinal = 1,
    Interval = 2
};

public enum SalesPriceTypeSetupOperationKind
{
    UpdateBySourcePriceType = 1,
    AfterUpdateActions = 2
};

public enum SalesPriceTypeUsageKind
{
    Product = 1,
    ProductVariant = 2,
    LabelDraftEntry = 3,
    ProductCategory = 4,
    SalesPriceOverrideRule = 5,
    StockDraftEntry = 6,
    SalesPriceType = 7,
};

public enum SearchTagTypeUsageKind
{
    UseInSearchTag = 1
};

public enum SearchTagUsageKind
{
    ChildSearchTags = 1,
    Products = 2
};

public enum SendMessageResultKind
{
    NoMessage = 1,
    Sent = 2,
    Enqueued = 3,
    Failed = 4,
    SendingMediaDisabled = 5,
}

public enum SendProductInstanceMessageKind
{
    Email = 1,
    Sms = 2
};

public enum SendProductInstanceMessageRecipientPreferenceKind
{
    Owner = 1,
    UserOverOwner = 2,
    User = 3
};

public enum SendProductInstanceMessageResultKind
{
    Sent = 1,
    NobodyToSend = 2,
    NoCommunicationInfo = 3,
    NoEmail = 4,
    NoPhone = 5
};

public static class SendProductInstancesMessageConstants
{
    /// <summary>
    /// At most 1000 instances can go into one bulk message request. Going over yields
    /// InstancesLimitReached.
    /// </summary>
    public const int InstancesCountLimit = 1000;
};

public enum SendProductInstancesMessageResultKind
{
    Enqueued = 1,
    InstancesLimitReached = 2,
};

public enum SerialNumberFilterKind
{
    Pattern = 1,
    SerialNumberIsEmpty = 2,
    SerialNumberIsNotEmpty = 3,
};

public enum SetCurrentSalesPriceTypeResultCode
{
    Success = 1,
    SalesPriceNotDefined = 2,
    SalesPriceKindNotExpected = 3,
    AlreadySet = 4
};

public enum SettleReservesResultCode
{
    Success = 1,
    StockEntriesExists = 2,
    ReservationFailed = 3,
};

public enum SetupUpdateBySourcePriceTypeResultCode
{
    Success = 1,
    SourceSalesPriceTypeIsInterval = 2,
    SourceSalesPriceTypeUpdatedByOtherPriceType = 3,
    SalesPriceTypeIsDefault = 4,
    NoChanges = 5,
    SalesPriceTypeUsedAsSourcePriceType = 6,
    /// <summary>
    /// UpdateSalesPriceTypeResultCode also has OtherSetupOperationInProgress, but as 2 rather than
    /// 7. Codes from the two enums must therefore be compared by name, not by number.
    /// </summary>
    OtherSetupOperationInProgress = 7
};

public static class SpecificProductCategoryIdentifiers
{
    public const string FinancialGiftCard = "Qualara_Gift_Card";
};

public enum StartResetInventoryEntriesCostPriceResultCode
{
    Success = 1,
    ProductInstanceSupportedByProduct = 2,
    NoEntriesToProcess = 3
}

public enum StockAdjustmentRequisitionState
{
    Pending = 1,
    Processed = 2,
    Failed = 3
};

/// <summary>
/// There is no zero member, so 0 names no option.
/// </summary>
[Flags]
public enum StockAvailabilityFilterOptions
{
    InStock = 1,
    OutOfStock = 2,
    Irrelevant = 4,
    /// <summary>
    /// All = 1 | 2 | 4. A new filter bit has to be added to All as well.
    /// </summary>
    All = 7,
};

public enum StockBookingInAccountingOperationResultCode
{
    Success = 1,
    Failed = 2,
    NoAction = 3
};

public static class StockBookingOperationConstants
{
    /// <summary>
    /// A negative sentinel for the initial booking, kept apart from positive operation ids.
    /// </summary>
    public const int InitialBookingOperation = -1;
}

/// <summary>
/// Uses Ok rather than Success for value 1, and the highest code is InvalidInstancesQuantity at 20.
/// </summary>
public enum StockBookingOperationResultCode
{
    Ok = 1,
    AppendixIsNotBalanced = 2,
    DraftEntriesMustBeNegative = 3,
    DraftEntriesMustBePositive = 4,
    OutOfStock = 5,
    AppendixBelongsToOtherDraft = 6,
    UnexpectedProductInstanceDraft = 7,
    BookingProcessErrors = 8,
    FailedToStartBooking = 9,
    InvalidProductInstanceDraftCount = 10,
    DuplicateProductInstanceDraftSerialNumber = 11,
    DuplicateProductInstanceDraftIdentifier = 12,
    InvalidCurrency = 13,
    NoSerialNumber = 14,
    /// <summary>
    /// The numbering skips 15 and 18. Existing values are kept fixed, so new codes should not reuse
    /// them silently.
    /// </summary>
    InvalidWithAccountingPeriod = 16,
    InstancesOverDelivery = 17,
    VariantIsMissingOnEntry = 19,
    InvalidInstancesQuantity = 20,
};

public enum StockBookingRequisitionStateKind
{
    InProgress = 1,
    Success = 2,
    Failed = 3,
    Obsolete = 4
};

public enum StockDraftEntryPriceUpdateResultKind
{
    Success = 1,
    ChangeNotNeeded = 2,
    NotExists = 3,
    Error = 4,
};

[Flags]
public enum StockDraftEntryProperties
{
    None = 0,
    ProductLocationsOfProduct = 1,
    BookingOperation = 2,
};

public enum StockDraftEntrySortProperty
{
    CostPrice = 1,
    StockDate = 2,
    CreatedAt = 3,
    ProductInstanceSerialNumber = 4,
    ProductInstanceIdentifier = 5,
};

public enum StockDraftEntrySourceKind
{
    PurchaseDelivery = 1,
    GiftCard = 2,
    PurchaseInvoice = 3,
}

public enum StockDraftKind
{
    Settlement = 1,
    Delivery = 2,
    InternalTransfer = 3,
    Fraud = 4,
    StockAdjustment = 5,
    Deprecation = 6,
    Claims = 7,
};

public enum StockDraftUsageKind
{
    NotBookedStockDraftEntries = 1,
    StockSetup = 2,
}

public static class StockEntryConstants
{
    public const string StockEntrySourceType = "StockEntry";
};

public enum StockEntryKind
{
    Generic = 1,
    Settlement = 2,
    SettlementAdjustment = 3,
    Reserve = 4
};

public enum StockEntrySortProperty
{
    StockDate = 1,
    AppendixNo = 2,
    SourceKind = 3,
    SourceIdentifier = 4,
    AlternativeAppendixNumber = 5,
    CreatedAt = 6,
    CostAmount = 7,
    SalesAmount = 8,
    CategoryIdentifier = 9,
    EffectiveFinancialDate = 10,
    SalesAmountBeforeDiscount = 11,
    DiscountAmount = 12,
    FinancialDate = 13,
};

public enum StockReservationKind
{
    Ingoing = 1,
    Outgoing = 2
};

/// <summary>
/// Each value is a full setting key, written in mixed styles. Most are dotted lower case,
/// AdjustStockCostPrices drops the inventory prefix, and three are PascalCase. Several values
/// differ from their identifiers, for example ForceUseDefaultLocation and
/// SuggestAddToLabelDraftAfterBooking, so the value, not the name, is the key.
/// </summary>
public static class StockSettingCategoryConstants
{
    public const string AdjustStockCostPrices = "adjust.stock.cost.prices";

    public const string AllowDefineStockAppendixNumber = "inventory.allow.define.stock.appendix.number";

    public const string AllowNegativeStock = "inventory.allow.negative.stock";

    public const string AllowNegativeStockForInstances = "inventory.allow.negative.stock.for.instances";

    public const string AutoUpdateCostPriceCategoryDefault = "inventory.auto.update.cost.price.category.default";

    public const string EnableProductChangesOnBookingForSettlementDraft = "EnableProductChangesOnBookingForSettlementDraft";

    public const string ForceUseDefaultLocation = "inventory.stock.reset.location.during.booking";

    public const string IsAlternativeAppendixNumberRequiredInDeliveryDraft = "IsAlternativeAppendixNumberRequired";

    public const string Name = "inventory.stock";

    public const string OutOfStockInstanceTransferPolicy = "OutOfStockInstanceTransferPolicy";

    public const string ShowLocationsFromOuInDraft = "inventory.show.locations.from.ou.in.draft";

    public const string SuggestAddToLabelDraftAfterBooking = "inventory.suggest.add.to.label.draft";

    public const string UseStock = "inventory.use.stock";
};

/// <summary>
/// The percentage is carried only in each member's name. The numbers 1 to 8 follow no price order;
/// for example, CostPricePlus10Percents is 8, after all the minus entries.
/// </summary>
public enum StockTransferEntrySalesPriceKind
{
    SalesPriceMinus25Percents = 1,
    SalesPrice = 2,
    DefaultCostPrice = 3,
    CostPrice = 4,
    CostPriceMinus10Percents = 5,
    CostPriceMinus70Percents = 6,
    CostPriceMinus90Percents = 7,
    CostPricePlus10Percents = 8,
};

public enum StockTransferEntrySortProperty
{
    CostPrice = 1,
    StockDate = 2,
    CreatedAt = 3,
    ProcessedAt = 4,
};

public enum StockTransferOperationSortProperty
{
    CreatedAt = 1
};

public enum SuggestedNetPriceBehaviorKind
{
    UsedAsAutomaticDiscountsBase = 1,
    AppliedIfLowerThanNetPriceAfterAutomaticDiscounts = 2
};

public enum SyncSalesPricesReason
{
    Manual = 1,
    Initialization = 2,
    OuStructureChange = 3,
    InventoryOuMappingChange = 4
}

public enum SyncSalesPricesRequisitionSortProperty
{
    CompletedAt = 1,
    CreatedAt = 2,
};

public enum SyncWorkflowMessageCommunicationInfoResultCode
{
    Success = 1,
    IncorrectState = 2,
    NoChanges = 3,
    CannotUpdate = 4,
    CannotRetrieveCommunicationInfo = 5,
    NoCustomerMessage = 6
}

public enum TimeSpanKind
{
    /// <summary>
    /// Days is 0, so default(TimeSpanKind) means Days.
    /// </summary>
    Days = 0,
    Months = 1,
    Years = 2
};

/// <summary>
/// Failed takes value 1, and no member is named Success.
/// </summary>
public enum UnblockCommunicationMessageResultKind
{
    Failed = 1,
    MovedToEnqueued = 2,
    MessageNotFound = 3,
    MessageInInvalidState = 4,
    ComposingCustomerMessageFailed = 5
}

public enum UndoProductInstanceDiscardingResultCode
{
    Success = 1,
    NotDiscarded = 2,
    InstanceNotExists = 3
};

public enum UpdateProductInstanceResultCode
{
    Success = 1,
    CannotChangeProduct = 2
};

public enum UpdateSalesPriceTypeResultCode
{
    Success = 1,
    OtherSetupOperationInProgress = 2
};

public enum UpsertProductInstanceRelatedSalesOrderResultKind
{
    Success = 1,
    NoInstance = 2
}

/// <summary>
/// None here is the value 1, not 0, so unlike the None members of the flag enums it is a real
/// choice. default(ValidationOnSale) is 0, not None.
/// </summary>
public enum ValidationOnSale
{
    None = 1,
    WarnIfEmpty = 2,
    RequiredOnSale = 3
};

public enum WebManageStockPolicy
{
    ManageStock = 1,
    DoNotManageStock = 2,
}

public enum WebProductBackorderHandling
{
    Allow = 1,
    NotAllow = 2,
    Notify = 3,
};

/// <summary>
/// Values 1 to 12 match DateTime.Month, so (WorkflowMonthKind)date.Month gives the month of date;
/// for example, month 3 gives March.
/// </summary>
public enum WorkflowMonthKind
{
    January = 1,
    February = 2,
    March = 3,
    April = 4,
    May = 5,
    June = 6,
    July = 7,
    August = 8,
    September = 9,
    October = 10,
    November = 11,
    December = 12
}

public enum WorkflowSchedulingKind
{
    /// <summary>
    /// Never is 0, so an unset scheduling kind defaults to Never.
    /// </summary>
    Never = 0,
    RunAfterPeriod = 1,
    RunOnSpecificDate = 2,
    RunRepeatedlyEveryNthDayOfMonth = 3,
    RunRepeatedlyEveryYear = 4
};

public enum XssCheckResultKind
{
    Success = 1,
    SubstitutionSuggested = 2,
}
