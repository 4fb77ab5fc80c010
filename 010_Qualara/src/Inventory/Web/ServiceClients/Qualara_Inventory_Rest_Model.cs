/*
 * Holds the data shapes the inventory web client exchanges with the REST service: products and
 * their categories, attributes, barcodes, stock availability, accounting account numbers and a few
 * small request and result wrappers. The classes hold state only and have no behaviour beyond
 * constructors that start list properties out empty, plus one computed localized name on
 * ProductAttribute. They link by object reference and by integer id, often both side by side, and
 * nothing here keeps such pairs in step. Some references can form cycles, such as a product's
 * aggregated print properties pointing back at a product. No call order is required; fill the
 * properties and pass the object on.
 */
using Qualara.Inventory.Common.Entities;

namespace Qualara.Inventory.Web.ServiceClients {
    /// <summary>
    /// Pairs one organizational unit descriptor with the integer account numbers reported for it;
    /// only the list is created up front, so OrganizationalUnit stays null until something assigns
    /// it.
    /// </summary>
    public class OrganizationalUnitToInvalidAccounts {
        
        
        /// <summary>
        /// Declared as IList but filled with a List&lt;int&gt; by the constructor, so callers can
        /// add at once; the public setter still lets a caller or deserializer replace it, including
        /// with null.
        /// </summary>
        public System.Collections.Generic.IList<int> InvalidAccountNumbers { get; set; }
        
        
        public Qualara.Core.Contract.Api.EntityDescriptor OrganizationalUnit { get; set; }
        
        public OrganizationalUnitToInvalidAccounts() {
            this.InvalidAccountNumbers = new System.Collections.Generic.List<int>();
        }
    }
    
    /// <summary>
    /// Couples a stock transfer entry with a policy value; the empty constructor leaves
    /// TransferEntry null and TransferPolicy at its enum's zero value until set.
    /// </summary>
    public class OutOfStockTransferEntry {
        
        
        public StockTransferEntry TransferEntry { get; set; }
        
        
        public OutOfStockInstanceTransferPolicyKind TransferPolicy { get; set; }
        
        public OutOfStockTransferEntry() {
        }
    }
    
    /// <summary>
    /// Wraps a single count so it can travel as an object; an unset count reads as 0, the same as a
    /// real zero.
    /// </summary>
    public class PlaceInstanceCostOnStockPendingRequisitionsCount {
        
        
        public int PendingRequisitionsCount { get; set; }
        
        public PlaceInstanceCostOnStockPendingRequisitionsCount() {
        }
    }
    
    /// <summary>
    /// Carries one string system name; it is null until assigned, and nothing here checks it
    /// against a list of known tags.
    /// </summary>
    public class PrintGiftCards {
        
        
        public string GiftCardReportTagSystemName { get; set; }
        
        public PrintGiftCards() {
        }
    }
    
    /// <summary>
    /// The debugger display attribute affects only debugger views: a product whose Id is 42 shows
    /// as "Product Id=42", and an unsaved one shows Id=0.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("Product Id={Id}")]
    public class Product {
        
        
        /// <summary>
        /// These three nullable ids sit beside TemplateId, InstanceTemplateId and VariantTemplateId
        /// further down; the class stores both sets independently and derives neither from the
        /// other, so null here means only that no value was supplied.
        /// </summary>
        public System.Nullable<int> ActualInstanceTemplateId { get; set; }
        
        
        public System.Nullable<int> ActualProductTemplateId { get; set; }
        
        
        public System.Nullable<int> ActualVariantTemplateId { get; set; }
        
        
        public bool AddAsIndividualItemToBasket { get; set; }
        
        
        /// <summary>
        /// The referenced print-properties object has its own Product property, so when both links
        /// are set the object graph loops; any code that walks references recursively has to stop
        /// at an already visited object.
        /// </summary>
        public ProductAggregatedPrintProperties AggregatedPrintProperties { get; set; }
        
        
        public ProductAllowCustomDisplayNameMode AllowCustomDisplayNameMode { get; set; }
        
        
        /// <summary>
        /// Starts as an empty list from the constructor, so enumerating it on a new product yields
        /// nothing rather than throwing.
        /// </summary>
        public System.Collections.Generic.List<ProductAttributeValue> AttributeValues { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode AutoUpdateCostPriceMode { get; set; }
        
        
        public System.Collections.Generic.List<ProductBarCode> BarCodes { get; set; }
        
        
        /// <summary>
        /// CategoryId is a non-nullable int, so an unset product reports category 0 while Category
        /// stays null; code that reads one must not assume the other matches it.
        /// </summary>
        public ProductCategory Category { get; set; }
        
        
        public int CategoryId { get; set; }
        
        
        public Qualara.Core.Contract.Api.Color.Color Color { get; set; }
        
        
        public System.Collections.Generic.List<ComposedProductItem> ComposedProductItems { get; set; }
        
        
        /// <summary>
        /// Creation is tracked with ModificationInfo, while deletion uses the nullable trace type,
        /// and IsDeleted is a separate flag; the class does not set one from another.
        /// </summary>
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        
        
        public Qualara.Core.Contract.Api.NullableTraceInfo DeleteInfo { get; set; }
        
        
        public string Description { get; set; }
        
        
        public System.Collections.Generic.List<ProductDescriptionResource> DescriptionResources { get; set; }
        
        
        public string DisplayName { get; set; }
        
        
        public System.Collections.Generic.List<ProductDisplayNameResource> DisplayNameResources { get; set; }
        
        
        public bool ForceAccountSelection { get; set; }
        
        
        public bool ForcePrintCompositionSheetOnSaleComplete { get; set; }
        
        
        public string GlobalTradeItemNumber { get; set; }
        
        
        /// <summary>
        /// Height, Length and Width share the core Length unit type, and Weight uses its own unit
        /// type, so sizes carry their units with them instead of bare numbers.
        /// </summary>
        public Qualara.Core.Contract.Api.Units.Length Height { get; set; }
        
        
        /// <summary>
        /// Non-nullable, so a product not yet stored reads as 0; the debugger display above shows
        /// this value.
        /// </summary>
        public int Id { get; set; }
        
        
        public string Identifier { get; set; }
        
        
        public bool IncludedInRevenue { get; set; }
        
        
        public bool IncludedInSearch { get; set; }
        
        
        /// <summary>
        /// Each template appears twice, as a nullable id and as an object reference; either can be
        /// set without the other.
        /// </summary>
        public ProductTemplate InstanceTemplate { get; set; }
        
        
        public System.Nullable<int> InstanceTemplateId { get; set; }
        
        
        public bool IsAddProductInstanceAsBaseProductToStockAllowed { get; set; }
        
        
        public bool IsAggregatedPrintSupported { get; set; }
        
        
        public bool IsDeleted { get; set; }
        
        
        public bool IsFinancialAccountChangeAllowed { get; set; }
        
        
        public bool IsFractionalQuantityAllowed { get; set; }
        
        
        public bool IsPriceChangeAllowed { get; set; }
        
        
        public bool IsProductInstancesSupported { get; set; }
        
        
        public bool IsProductVariantsSupported { get; set; }
        
        
        public bool IsPurchasedWithoutVatByDefault { get; set; }
        
        
        public bool IsShadow { get; set; }
        
        
        public bool IsSoldWithoutVatByDefault { get; set; }
        
        
        public bool IsUserDefinedPriceAllowed { get; set; }
        
        
        public bool IsVisibleInCashRegister { get; set; }
        
        
        public bool IsWorkHours { get; set; }
        
        
        /// <summary>
        /// An enum; if never assigned it holds the enum's zero value.
        /// </summary>
        public ProductKind Kind { get; set; }
        
        
        public Qualara.Core.Contract.Api.Units.Length Length { get; set; }
        
        
        public System.Collections.Generic.List<ProductToProductLocation> Locations { get; set; }
        
        
        public ManufacturerActor Manufacturer { get; set; }
        
        
        public System.Nullable<int> ManufacturerId { get; set; }
        
        
        /// <summary>
        /// Ten OverrideMode properties, from here to OverrideSupportProductVariantsMode, sit beside
        /// boolean flags with matching names, such as OverrideIsPriceChangeAllowedMode and
        /// IsPriceChangeAllowed; nothing in this class computes a flag from its mode or the other
        /// way round.
        /// </summary>
        public Qualara.Core.Contract.Api.OverrideMode OverrideAllowChangeOfFinancialAccount { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideForcePrintCompositionSheetOnSaleCompleteMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideIsAddProductInstanceAsBaseProductToStockAllowedMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideIsAutoBookStockAllowedMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideIsPriceChangeAllowedMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideIsPurchasedWithoutVatByDefaultMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideIsSoldWithoutVatByDefaultMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideShowSelectProductInstanceUiOnSaleMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideSupportProductInstancesMode { get; set; }
        
        
        public Qualara.Core.Contract.Api.OverrideMode OverrideSupportProductVariantsMode { get; set; }
        
        
        /// <summary>
        /// PhasedOut is a plain bool, while the time and the replacement product id are nullable,
        /// so a product can be flagged with no time or replacement recorded.
        /// </summary>
        public bool PhasedOut { get; set; }
        
        
        public System.Nullable<System.DateTimeOffset> PhasedOutAt { get; set; }
        
        
        public System.Nullable<int> PhasedOutReplaceProductId { get; set; }
        
        
        public ProductPredefinedProfit PredefinedProfit { get; set; }
        
        
        public System.Collections.Generic.List<ProductImage> ProductImages { get; set; }
        
        
        public System.Collections.Generic.List<ProductPurchaseQuantitySettings> PurchaseQuantitySettings { get; set; }
        
        
        public System.Collections.Generic.List<RelatedProduct> RelatedProducts { get; set; }
        
        
        /// <summary>
        /// Marked obsolete, so each reference to it from other code draws a compiler warning; the
        /// constructor still initializes it to an empty list so readers that still use it get no
        /// null.
        /// </summary>
        [System.ObsoleteAttribute("SearchTags are going to be removed from Product. SearchTags can be read fro" +
            "m ProductPageEntry, ProductInfo, by GetProductsSearchTags()")]
        public System.Collections.Generic.IList<SearchTag> SearchTags { get; set; }
        
        
        public System.Nullable<int> SellingAmountToPoint { get; set; }
        
        
        public ProductSeoProperties SeoProperties { get; set; }
        
        
        public bool ShouldBeBookedStandalone { get; set; }
        
        
        public bool ShouldBeExcludedFromDbDg { get; set; }
        
        
        /// <summary>
        /// Nullable here but a plain bool on ProductCategory, so a product can carry "not set" as
        /// distinct from false.
        /// </summary>
        public System.Nullable<bool> ShowProductPageOnAddToBasket { get; set; }
        
        
        public bool ShowSelectProductInstanceUiOnSale { get; set; }
        
        
        /// <summary>
        /// Nullable, so an unsorted product is null rather than 0 and code that orders by it must
        /// decide where nulls go.
        /// </summary>
        public System.Nullable<int> SortOrder { get; set; }
        
        
        /// <summary>
        /// SupplementSets, Suppliers and Variants are declared as IList but built as List
        /// instances, so callers see only the interface while the stored object is a List.
        /// </summary>
        public System.Collections.Generic.IList<ProductSupplementSetReference> SupplementSets { get; set; }
        
        
        public System.Collections.Generic.IList<ProductSupplier> Suppliers { get; set; }
        
        
        public ProductTemplate Template { get; set; }
        
        
        public System.Nullable<int> TemplateId { get; set; }
        
        
        public System.Nullable<int> UnitTypeId { get; set; }
        
        
        /// <summary>
        /// Non-nullable, so a product never populated from the service reports
        /// DateTimeOffset.MinValue rather than null.
        /// </summary>
        public System.DateTimeOffset UpdatedAt { get; set; }
        
        
        public bool UpdateSupportedSalesPricesByComposedItems { get; set; }
        
        
        public bool UsePurchaseQuantitySettings { get; set; }
        
        
        public ProductUseSupplementsMode UseSupplementsMode { get; set; }
        
        
        public System.Collections.Generic.IList<ProductVariant> Variants { get; set; }
        
        
        public ProductTemplate VariantTemplate { get; set; }
        
        
        public System.Nullable<int> VariantTemplateId { get; set; }
        
        
        public ProductWebProperties WebProperties { get; set; }
        
        
        public Qualara.Core.Contract.Api.Units.Weight Weight { get; set; }
        
        
        public Qualara.Core.Contract.Api.Units.Length Width { get; set; }
        
        
        /// <summary>
        /// As with templates, the workflow is held both as an object and as a nullable id that are
        /// set independently.
        /// </summary>
        public CommunicationWorkflowType WorkflowForInstancesSoldTogether { get; set; }
        
        
        public System.Nullable<int> WorkflowForInstancesSoldTogetherId { get; set; }
        
        /// <summary>
        /// Creates all thirteen collection properties as empty lists so a fresh product can be
        /// filled by Add calls; reference properties such as Category, Manufacturer and the
        /// templates are left null.
        /// </summary>
        public Product() {
            this.AttributeValues = new System.Collections.Generic.List<ProductAttributeValue>();
            this.BarCodes = new System.Collections.Generic.List<ProductBarCode>();
            this.ComposedProductItems = new System.Collections.Generic.List<ComposedProductItem>();
            this.DescriptionResources = new System.Collections.Generic.List<ProductDescriptionResource>();
            this.DisplayNameResources = new System.Collections.Generic.List<ProductDisplayNameResource>();
            this.Locations = new System.Collections.Generic.List<ProductToProductLocation>();
            this.ProductImages = new System.Collections.Generic.List<ProductImage>();
            this.PurchaseQuantitySettings = new System.Collections.Generic.List<ProductPurchaseQuantitySettings>();
            this.RelatedProducts = new System.Collections.Generic.List<RelatedProduct>();
            this.SearchTags = new System.Collections.Generic.List<SearchTag>();
            this.SupplementSets = new System.Collections.Generic.List<ProductSupplementSetReference>();
            this.Suppliers = new System.Collections.Generic.List<ProductSupplier>();
            this.Variants = new System.Collections.Generic.List<ProductVariant>();
        }
    }
    
    /// <summary>
    /// Holds a product's account numbers for booking: the int ones read 0 when unset, and the
    /// nullable ones read null, which keeps "no account" apart from account 0.
    /// </summary>
    public class ProductAccountingInfo {
        
        
        public int AdditionStockAccountNumber { get; set; }
        
        
        public int CostOfSalesAccountNumber { get; set; }
        
        
        public System.Nullable<int> DeprecationAccountNumber { get; set; }
        
        
        public int DiscountAccountNumber { get; set; }
        
        
        public System.Nullable<int> DiscountAccountWithoutVatNumber { get; set; }
        
        
        /// <summary>
        /// Identifies which product these account numbers belong to; it is null until assigned.
        /// </summary>
        public ProductDescriptor ProductDescriptor { get; set; }
        
        
        public System.Nullable<int> RentAccountNumber { get; set; }
        
        
        public int SalesAccountNumber { get; set; }
        
        
        public int SalesAccountWithoutVatNumber { get; set; }
        
        
        public System.Nullable<int> ServiceSalesAccountNumber { get; set; }
        
        
        public System.Nullable<int> ServiceSalesAccountWithoutVatNumber { get; set; }
        
        
        public System.Nullable<int> SubscriptionAccountNumber { get; set; }
        
        
        public int SubtractionStockAccountNumber { get; set; }
        
        
        public System.Nullable<int> UsedAdditionStockAccountNumber { get; set; }
        
        
        public System.Nullable<int> UsedCostOfSalesAccountNumber { get; set; }
        
        
        public int UsedSalesAccountNumber { get; set; }
        
        
        public System.Nullable<int> UsedSubtractionStockAccountNumber { get; set; }
        
        public ProductAccountingInfo() {
        }
    }
    
    /// <summary>
    /// Shows "ProductAggregatedPrintProperties Id=7" in the debugger for Id 7.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAggregatedPrintProperties Id={Id}")]
    public class ProductAggregatedPrintProperties {
        
        
        public string AggregatedDisplayName { get; set; }
        
        
        public string AggregatedIdentifier { get; set; }
        
        
        public int Id { get; set; }
        
        
        public bool NeedPrintQuantity { get; set; }
        
        
        /// <summary>
        /// Back-reference to the owning product, closing the loop with
        /// Product.AggregatedPrintProperties.
        /// </summary>
        public Product Product { get; set; }
        
        public ProductAggregatedPrintProperties() {
        }
    }
    
    /// <summary>
    /// Carries aggregation print names keyed by a plain ProductId instead of a Product reference,
    /// so no object cycle arises when it is serialized.
    /// </summary>
    public class ProductAggregationPrintingSettings {
        
        
        public string AggregationDisplayName { get; set; }
        
        
        public string AggregationIdentifier { get; set; }
        
        
        public int ProductId { get; set; }
        
        public ProductAggregationPrintingSettings() {
        }
    }
    
    /// <summary>
    /// Describes one product attribute; the debugger shows both Id and SystemName, for example
    /// "ProductAttribute Id=3 SystemName=color". It inherits localization from LocalizableBase with
    /// ProductAttributeResource as the resource type, and DisplayName is read from that resource.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttribute Id={Id} SystemName={SystemName}")]
    public class ProductAttribute: Qualara.Core.Contract.Api.Localization.LocalizableBase<ProductAttributeResource> {
        
        
        public ProductAttributeAvailabilityDimensionKind AvailabilityDimension { get; set; }
        
        
        /// <summary>
        /// Five preference objects, for boolean, catalog, decimal, int and string settings, are
        /// held side by side; the class does not tie which of them is filled to Kind.
        /// </summary>
        public ProductAttributeBooleanPreferences BooleanPreferences { get; set; }
        
        
        public ProductAttributeCatalogPreferences CatalogPreferences { get; set; }
        
        
        public ProductAttributeDecimalPreferences DecimalPreferences { get; set; }
        
        
        /// <summary>
        /// Read-only and computed on each access: it asks the base class for the localized
        /// resource, or its default, and returns that resource's DisplayName.
        /// </summary>
        public string DisplayName {
            get {
                // The null-conditional operator makes a missing resource give null instead of a
                // NullReferenceException; with a resource whose DisplayName is "Colour", the
                // result is "Colour".
                return base.GetLocalizedOrDefault()?.DisplayName;
            }
        }
        
        
        /// <summary>
        /// The property has the same name as its nullable enum type; null means no kind was
        /// assigned.
        /// </summary>
        public System.Nullable<DmrFieldKind> DmrFieldKind { get; set; }
        
        
        public int Id { get; set; }
        
        
        public ProductAttributeIntPreferences IntPreferences { get; set; }
        
        
        public bool IsAvailableInInlineMode { get; set; }
        
        
        public bool IsEnabled { get; set; }
        
        
        public bool IsPrintOnSaleAndInvoiceNeeded { get; set; }
        
        
        public bool IsPrintOnSalesOrderNeeded { get; set; }
        
        
        public bool IsRequired { get; set; }
        
        
        public ProductAttributeKind Kind { get; set; }
        
        
        /// <summary>
        /// Starts empty so options can be added straight away; options to remove travel separately
        /// in ProductAttributeUpdateModel.OptionsToDelete.
        /// </summary>
        public System.Collections.Generic.List<ProductAttributeOption> Options { get; set; }
        
        
        public bool ShouldBeShownAsNotification { get; set; }
        
        
        public ProductAttributeStringPreferences StringPreferences { get; set; }
        
        
        public string SystemName { get; set; }
        
        
        public ValidationOnSale ValidationOnSale { get; set; }
        
        public ProductAttribute() {
            this.Options = new System.Collections.Generic.List<ProductAttributeOption>();
        }
    }
    
    /// <summary>
    /// Holds just one flag; a new instance reads false.
    /// </summary>
    public class ProductAttributeBooleanPreferences {
        
        
        public bool UseColorIndicationInGrid { get; set; }
        
        public ProductAttributeBooleanPreferences() {
        }
    }
    
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeCatalogPreferences Id={Id}")]
    public class ProductAttributeCatalogPreferences {
        
        
        public string CatalogSystemName { get; set; }
        
        
        public int Id { get; set; }
        
        public ProductAttributeCatalogPreferences() {
        }
    }
    
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeDecimalPreferences Id={Id}")]
    public class ProductAttributeDecimalPreferences {
        
        
        /// <summary>
        /// Default, MaxValue and MinValue are nullable decimals, where null means not set; the
        /// class does not check that MinValue ≤ DefaultValue ≤ MaxValue.
        /// </summary>
        public System.Nullable<decimal> DefaultValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public System.Nullable<decimal> MaxValue { get; set; }
        
        
        public System.Nullable<decimal> MinValue { get; set; }
        
        public ProductAttributeDecimalPreferences() {
        }
    }
    
    /// <summary>
    /// Describes one availability dimension by kind, display name and id.
    /// </summary>
    public class ProductAttributeDimensionInfo {
        
        
        public ProductAttributeAvailabilityDimensionKind DimensionKind { get; set; }
        
        
        public string DisplayName { get; set; }
        
        
        public int Id { get; set; }
        
        public ProductAttributeDimensionInfo() {
        }
    }
    
    /// <summary>
    /// A flattened view of one attribute on a product: the attribute's id, names and kind are
    /// copied beside its value and a preformatted DisplayValue string. IsDefined and AttributeValue
    /// are separate properties, and nothing here sets one from the other.
    /// </summary>
    public class ProductAttributeInfo {
        
        
        public string AttributeDisplayName { get; set; }
        
        
        public int AttributeId { get; set; }
        
        
        public ProductAttributeKind AttributeKind { get; set; }
        
        
        public string AttributeSystemName { get; set; }
        
        
        /// <summary>
        /// Typed as ProductAttributeValueBase, which does not inherit from ProductAttributeValue or
        /// the other way round, so a ProductAttributeValue cannot be assigned here without copying
        /// its fields.
        /// </summary>
        public ProductAttributeValueBase AttributeValue { get; set; }
        
        
        public string DisplayValue { get; set; }
        
        
        public bool IsDefined { get; set; }
        
        
        public bool IsPrintOnSaleAndInvoiceNeeded { get; set; }
        
        
        public bool IsPrintOnSalesOrderNeeded { get; set; }
        
        
        /// <summary>
        /// A plain int, so an unset order reads as 0 and sorts together with real zeros.
        /// </summary>
        public int OrderNumber { get; set; }
        
        public ProductAttributeInfo() {
        }
    }
    
    /// <summary>
    /// Same layout as the decimal preferences but with nullable ints; the class itself checks
    /// neither the range nor the default against each other.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeIntPreferences Id={Id}")]
    public class ProductAttributeIntPreferences {
        
        
        public System.Nullable<int> DefaultValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public System.Nullable<int> MaxValue { get; set; }
        
        
        public System.Nullable<int> MinValue { get; set; }
        
        public ProductAttributeIntPreferences() {
        }
    }
    
    /// <summary>
    /// An option stores its value in one of three nullable or string slots next to a Kind and an
    /// Order; the class does not enforce that only the slot matching Kind is filled.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeOption Id={Id}")]
    public class ProductAttributeOption {
        
        
        public System.Nullable<decimal> DecimalValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public System.Nullable<int> IntValue { get; set; }
        
        
        public bool IsEnabled { get; set; }
        
        
        public ProductAttributeOptionKind Kind { get; set; }
        
        
        public int Order { get; set; }
        
        
        public string StringValue { get; set; }
        
        public ProductAttributeOption() {
        }
    }
    
    /// <summary>
    /// The resource type that ProductAttribute localizes over; its DisplayName is what
    /// ProductAttribute.DisplayName returns once the base lookup picks a resource.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeResource Id={Id}")]
    public class ProductAttributeResource: Qualara.Core.Contract.Api.Localization.ResourceBase<ProductAttributeResource> {
        
        
        public string DisplayName { get; set; }
        
        public ProductAttributeResource() {
        }
    }
    
    /// <summary>
    /// Length limits are nullable ints and the regular expression is a plain string; the class
    /// holds them and applies none of them.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeStringPreferences Id={Id}")]
    public class ProductAttributeStringPreferences {
        
        
        public string DefaultValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public bool IsSearchable { get; set; }
        
        
        public System.Nullable<int> MaxLength { get; set; }
        
        
        public System.Nullable<int> MinLength { get; set; }
        
        
        public string RegExValidationRule { get; set; }
        
        public ProductAttributeStringPreferences() {
        }
    }
    
    /// <summary>
    /// Sends an updated attribute together with the options to delete; the delete list starts
    /// empty, so sending only an attribute removes no options.
    /// </summary>
    public class ProductAttributeUpdateModel {
        
        
        public System.Collections.Generic.List<ProductAttributeOption> OptionsToDelete { get; set; }
        
        
        public ProductAttribute ProductAttribute { get; set; }
        
        public ProductAttributeUpdateModel() {
            this.OptionsToDelete = new System.Collections.Generic.List<ProductAttributeOption>();
        }
    }
    
    /// <summary>
    /// Has the same members as ProductAttributeValueBase and implements the same
    /// IProductAttributeValue interface, yet neither class derives from the other; code that must
    /// accept both has to go through that interface.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeValue Id={Id}")]
    public class ProductAttributeValue: IProductAttributeValue {
        
        
        /// <summary>
        /// One nullable slot per value type, covering bool, date, decimal, entity id, int, memo,
        /// string and URL; several could be set at once since the class does not restrict it.
        /// </summary>
        public System.Nullable<bool> BoolValue { get; set; }
        
        
        public System.Nullable<System.DateTimeOffset> DateValue { get; set; }
        
        
        public System.Nullable<decimal> DecimalValue { get; set; }
        
        
        public System.Nullable<int> EntityIdValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public System.Nullable<int> IntValue { get; set; }
        
        
        public string MemoValue { get; set; }
        
        
        /// <summary>
        /// The attribute is held both by reference and by a non-nullable id, which reads 0 when
        /// unset even if ProductAttribute is filled.
        /// </summary>
        public ProductAttribute ProductAttribute { get; set; }
        
        
        public int ProductAttributeId { get; set; }
        
        
        public string StringValue { get; set; }
        
        
        public string UrlValue { get; set; }
        
        public ProductAttributeValue() {
        }
    }
    
    /// <summary>
    /// Same members as ProductAttributeValue; this is the type used by
    /// ProductAttributeInfo.AttributeValue.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductAttributeValueBase Id={Id}")]
    public class ProductAttributeValueBase: IProductAttributeValue {
        
        
        public System.Nullable<bool> BoolValue { get; set; }
        
        
        public System.Nullable<System.DateTimeOffset> DateValue { get; set; }
        
        
        public System.Nullable<decimal> DecimalValue { get; set; }
        
        
        public System.Nullable<int> EntityIdValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public System.Nullable<int> IntValue { get; set; }
        
        
        public string MemoValue { get; set; }
        
        
        public ProductAttribute ProductAttribute { get; set; }
        
        
        public int ProductAttributeId { get; set; }
        
        
        public string StringValue { get; set; }
        
        
        public string UrlValue { get; set; }
        
        public ProductAttributeValueBase() {
        }
    }
    
    /// <summary>
    /// Filters availability within a single location; each range wraps nullable decimal bounds
    /// inside an Optional, both types coming from the core contract, and the location id is a
    /// required int.
    /// </summary>
    public class ProductAvailabilityInLocationFilterModel {
        
        
        /// <summary>
        /// The counts are decimals rather than ints, matching the decimal counts in
        /// ProductAvailabilityInLocationModel.
        /// </summary>
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<System.Nullable<decimal>>> AvailableCountRange { get; set; }
        
        
        public int ProductLocationId { get; set; }
        
        
        public Qualara.Core.Contract.Api.Optional<Qualara.Core.Contract.Api.Range<System.Nullable<decimal>>> StockCountRange { get; set; }
        
        public ProductAvailabilityInLocationFilterModel() {
        }
    }
    
    public class ProductAvailabilityInLocationModel {
        
        
        /// <summary>
        /// Decimal counts allow fractional quantities such as 2.5, which fits products with
        /// IsFractionalQuantityAllowed set.
        /// </summary>
        public decimal AvailableCount { get; set; }
        
        
        public int ProductId { get; set; }
        
        
        public int ProductLocationId { get; set; }
        
        
        public decimal StockCount { get; set; }
        
        public ProductAvailabilityInLocationModel() {
        }
    }
    
    /// <summary>
    /// Bundles availability rows, dimension descriptions and variant attributes in three lists, all
    /// created empty by the constructor, so an overview with no data enumerates to nothing rather
    /// than null.
    /// </summary>
    public class ProductAvailabilityOverview {
        
        
        public System.Collections.Generic.IList<ProductAvailabilityOverviewItem> AvailabilityOverviewItems { get; set; }
        
        
        public System.Collections.Generic.IList<ProductAttributeDimensionInfo> Dimensions { get; set; }
        
        
        public System.Collections.Generic.IList<ProductVariantAttributes> ProductVariantAttributes { get; set; }
        
        public ProductAvailabilityOverview() {
            this.AvailabilityOverviewItems = new System.Collections.Generic.List<ProductAvailabilityOverviewItem>();
            this.Dimensions = new System.Collections.Generic.List<ProductAttributeDimensionInfo>();
            this.ProductVariantAttributes = new System.Collections.Generic.List<ProductVariantAttributes>();
        }
    }
    
    /// <summary>
    /// A single availability row: VariantId is nullable, so a row can describe a product with no
    /// variant, while the location, unit and product ids are required ints.
    /// </summary>
    public class ProductAvailabilityOverviewItem {
        
        
        public decimal Available { get; set; }
        
        
        public int LocationId { get; set; }
        
        
        public int OrganizationalUnitId { get; set; }
        
        
        public int ProductId { get; set; }
        
        
        public System.Nullable<int> VariantId { get; set; }
        
        public ProductAvailabilityOverviewItem() {
        }
    }
    
    /// <summary>
    /// Every barcode belongs to a product through a required ProductId, while instance, variant and
    /// supplier links are nullable, so one product can carry several codes at different levels.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductBarCode Id={Id}")]
    public class ProductBarCode {
        
        
        public string Code { get; set; }
        
        
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        
        
        public int Id { get; set; }
        
        
        public ProductBarCodeKind Kind { get; set; }
        
        
        public int ProductId { get; set; }
        
        
        public System.Nullable<int> ProductInstanceId { get; set; }
        
        
        public System.Nullable<int> ProductVariantId { get; set; }
        
        
        public System.Nullable<int> SupplierId { get; set; }
        
        
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
        
        public ProductBarCode() {
        }
    }
    
    /// <summary>
    /// The same code data as ProductBarCode without the owning ProductId or audit info, for use
    /// where the product is already known from context.
    /// </summary>
    public class ProductBarCodeInfo {
        
        
        public string Code { get; set; }
        
        
        public int Id { get; set; }
        
        
        public ProductBarCodeKind Kind { get; set; }
        
        
        public System.Nullable<int> ProductInstanceId { get; set; }
        
        
        public System.Nullable<int> ProductVariantId { get; set; }
        
        
        public System.Nullable<int> SupplierId { get; set; }
        
        public ProductBarCodeInfo() {
        }
    }
    
    /// <summary>
    /// Categories form a tree through ParentCategory and a nullable ParentCategoryId; a category
    /// with a null parent id has no parent. Templates appear as object and id pairs, as on Product.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductCategory Id={Id}")]
    public class ProductCategory {
        
        
        public bool AllowChangeOfFinancialAccount { get; set; }
        
        
        public bool AllowCustomDisplayNameForProduct { get; set; }
        
        
        public bool CannotBeBooked { get; set; }
        
        
        public Qualara.Core.Contract.Api.Color.Color Color { get; set; }
        
        
        public Qualara.Core.Contract.Api.Audit.ModificationInfo CreatedInfo { get; set; }
        
        
        public System.Nullable<int> DefaultSupplierId { get; set; }
        
        
        public CommunicationWorkflowType DefaultWorkflowType { get; set; }
        
        
        public System.Nullable<int> DefaultWorkflowTypeId { get; set; }
        
        
        public string DisplayName { get; set; }
        
        
        public bool ForcePrintCompositionSheetOnSaleComplete { get; set; }
        
        
        public int Id { get; set; }
        
        
        public string Identifier { get; set; }
        
        
        public InstanceRequirementOnPurchaseKind InstanceRequirementOnPurchase { get; set; }
        
        
        public ProductTemplate InstanceTemplate { get; set; }
        
        
        public System.Nullable<int> InstanceTemplateId { get; set; }
        
        
        public bool IsAbstract { get; set; }
        
        
        public bool IsAddProductInstanceAsBaseProductToStockAllowed { get; set; }
        
        
        public bool IsComposedProductsSupported { get; set; }
        
        
        public bool IsCustomerNeeded { get; set; }
        
        
        public bool IsDeleted { get; set; }
        
        
        public bool IsEnabled { get; set; }
        
        
        public bool IsPriceChangeAllowed { get; set; }
        
        
        public bool IsProductInstancesSupported { get; set; }
        
        
        public bool IsPurchasedWithoutVatByDefault { get; set; }
        
        
        public bool IsSoldWithoutVatByDefault { get; set; }
        
        
        public bool IsSystem { get; set; }
        
        
        public bool IsVariantsSupported { get; set; }
        
        
        /// <summary>
        /// Starts empty from the constructor; it is a List, unlike SupplementSets, which is exposed
        /// as IList.
        /// </summary>
        public System.Collections.Generic.List<ProductCategoryPropsRecord> OverridableProperties { get; set; }
        
        
        public ProductCategory ParentCategory { get; set; }
        
        
        public System.Nullable<int> ParentCategoryId { get; set; }
        
        
        public System.Nullable<decimal> PredefinedProfitPercent { get; set; }
        
        
        public ProductCategoryPurpose Purpose { get; set; }
        
        
        public System.Collections.Generic.List<CategoryRelatedProduct> RelatedProducts { get; set; }
        
        
        public ProductCategorySaleInformation SaleInformation { get; set; }
        
        
        public System.Nullable<int> SellingAmountToPoint { get; set; }
        
        
        public Qualara.Core.Contract.Seo.SeoProperties SeoProperties { get; set; }
        
        
        /// <summary>
        /// A plain bool, so a category always gives true or false, whereas Product holds the
        /// nullable form of the same-named property.
        /// </summary>
        public bool ShowProductPageOnAddToBasket { get; set; }
        
        
        public bool ShowSelectProductInstanceUiOnSale { get; set; }
        
        
        public System.Collections.Generic.IList<ProductCategorySupplementSetReference> SupplementSets { get; set; }
        
        
        public ProductTemplate Template { get; set; }
        
        
        public System.Nullable<int> TemplateId { get; set; }
        
        
        public System.Nullable<int> UnitTypeId { get; set; }
        
        
        public Qualara.Core.Contract.Api.Audit.ModificationInfo UpdatedInfo { get; set; }
        
        
        public bool UseSupplements { get; set; }
        
        
        public ProductTemplate VariantTemplate { get; set; }
        
        
        public System.Nullable<int> VariantTemplateId { get; set; }
        
        /// <summary>
        /// Creates only the three collection properties; ParentCategory, the templates and
        /// SeoProperties stay null until assigned.
        /// </summary>
        public ProductCategory() {
            this.OverridableProperties = new System.Collections.Generic.List<ProductCategoryPropsRecord>();
            this.RelatedProducts = new System.Collections.Generic.List<CategoryRelatedProduct>();
            this.SupplementSets = new System.Collections.Generic.List<ProductCategorySupplementSetReference>();
        }
    }
    
    /// <summary>
    /// A small descriptor, with id, identifier and display value, for pointing to a category
    /// without the full object; the debugger shows it by Id.
    /// </summary>
    [System.Diagnostics.DebuggerDisplayAttribute("ProductCategoryEntityDescriptor Id={Id}")]
    public class ProductCategoryEntityDescriptor {
        
        
        public string DisplayValue { get; set; }
        
        
        public int Id { get; set; }
        
        
        public string Identifier { get; set; }
        
        public ProductCategoryEntityDescriptor() {
        }
    }
    
    /// <summary>
    /// Combines category flags with the category's account numbers and an OrganizationalUnitId;
    /// required accounts are ints that read 0 when unset and optional ones are nullable.
    /// </summary>
    public class ProductCategoryInfo {
        
        
        public int AdditionStockAccountNumber { get; set; }
        
        
        public bool AllowChangeOfFinancialAccount { get; set; }
        
        
        public bool AllowCustomDisplayNameForProduct { get; set; }
        
        
        public bool AutoUpdateCostPrice { get; set; }
        
        
        public Qualara.Core.Contract.Api.Color.Color Color { get; set; }
        
        
        public int CostOfSalesAccountNumber { get; set; }
        
        
        public System.Nullable<int> DeprecationAccountNumber { get; set; }
        
        
        public int DiscountAccountNumber { get; set; }
        
        
        public System.Nullable<int> DiscountAccountWithoutVatNumber { get; set; }
        
        
        public string DisplayName { get; set; }
        
        
        public int Id { get; set; }
        
        
        public string Identifier { get; set; }
        
        
        public ProductTemplate InstanceTemplate { get; set; }
        
        
        public System.Nullable<int> InstanceTemplateId { get; set; }
        
        
        public bool IsAbstract { get; set; }
        
        
        public bool IsAutoBookStockAllowed { get; set; }
        
        
        public bool IsComposedProductsSupported { get; set; }
        
        
        public bool IsCustomerNeeded { get; set; }
        
        
        public bool IsEnabled { get; set; }
        
        
        public bool IsProductInstancesSupported { get; set; }
        
        
        public bool IsSystem { get; set; }
        
        
        public bool IsVariantsSupported { get; set; }
        
        
        public int OrganizationalUnitId { get; set; }
        
        
        public System.Nullable<int> OverpriceRegulationAccountNumber { get; set; }
        
        
        public bool OverrideStockSalesPrice { get; set; }
        
        
        /// <summary>
        /// Holds the parent as a full ProductCategory, not as a ProductCategoryInfo, so moving up
        /// the tree from here yields the other type.
        /// </summary>
        public ProductCategory ParentCategory { get; set; }
        
        
        public ProductCategoryPurpose Purpose { get; set; }
        
        
        public System.Nullable<int> RentAccountNumber { get; set; }
        
        
        public int SalesAccountNumber { get; set; }
        
        
        public int SalesAccountWithoutVatNumber { get; set; }
        
        
        public System.Nullable<int> ServiceAdditionAccountNumber { get; set; }
        
        
        public System.Nullable<int> ServiceSalesAccountNumber { get; set; }
        
        
        public System.Nullable<int> ServiceSalesAccountWithoutVatNumber { get; set; }
        
        
        public bool ShowProductPageOnAddToBasket { get; set; }
        
        
        public System.Nullable<int> SubscriptionAccountNumber { get; set; }
        
        
        public int SubstractionStockAccountNumber { get; set; }
        
        
        public ProductTemplate Template { get; set; }
        
        
        public System.Nullable<int> TemplateId { get; set; }
        
        
        public System.Nullable<int> UnitTypeId { get; set; }
        
        
        public System.Nullable<int> UsedAdditionStockAccountNumber { get; set; }
        
        
        public System.Nullable<int> UsedCostOfSalesAccountNumber { get; set; }
        
        
        public int UsedSalesAccountNumber { get; set; }
        
        
        public System.Nullable<int> UsedSubstractionStockAccountNumber { get; set; }
        
        
        public ProductTemplate VariantTemplate { get; set; }
        
        
        public System.Nullable<int> VariantTemplateId { get; set; }
        
        /// <summary>
        /// Sets nothing; reference properties stay null and numbers stay 0 until filled.
        /// </summary>
        public ProductCategoryInfo() {
        }
    }
}
