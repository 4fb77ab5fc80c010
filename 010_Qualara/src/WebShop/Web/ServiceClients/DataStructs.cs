/*
 * Declares the data types the web shop client exchanges: webshop and category records with their
 * Shopify and WooCommerce settings, connection-test and sync results, and background requisition
 * records for order imports, exports and syncs. Each requisition type has a page result
 * implementing IPageResult<T>, which holds a list of entries and an optional OverallEntryCount. It
 * also has a sort info that pairs a sort-property enum with a SortDirection. Connection settings
 * carry secrets inbound as Optional<string> values, while the stored settings report them back
 * only as booleans. Most list members start as empty lists.
 */
using System.Diagnostics;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.WorkQueues;
using Qualara.Core.Contract.Seo;


namespace Qualara.WebShop.Web.ServiceClients
{
/// <summary>
/// ResultKind gives the overall outcome, and FailedTopics, empty by default, lists the webhook
/// topics reported as failed.
/// </summary>
public class RegisterWebhooksResult
{
        public System.Collections.Generic.List<string> FailedTopics { get; set; } = new System.Collections.Generic.List<string>();
        public RegisterWebhooksResultKind ResultKind { get; set; }
}


public class ReimportShopifyOrdersResult
{
        public required int ReimportedOrdersCount { get; set; }
}


/// <summary>
/// Two separate enums: ResultKind describes the retry itself, CompletedResult the sales order
/// processing outcome; both keep the enum's zero value when unset.
/// </summary>
public class RetryFailedSalesOrderFlowResult
{
        public WooSalesOrderProcessingResultKind CompletedResult { get; set; }
        public RetrySalesOrderFlowResultKind ResultKind { get; set; }
}


/// <summary>
/// DebuggerDisplay makes the debugger show the record as its type name and Id. Kind, OrderName,
/// OrderShopifyId, SalesOrderId and WebshopId are required at construction, while Id, the
/// timestamps, State and Error keep their defaults until set.
/// </summary>
[DebuggerDisplay ("SalesOrderShopifyExportRequisition Id={Id}")]
public class SalesOrderShopifyExportRequisition
{
        public System.DateTimeOffset CreatedAt { get; set; }
        public System.String? Error { get; set; }
        public int Id { get; set; }
        public required SalesOrderShopifyExportKind Kind { get; set; }
        public required System.String OrderName { get; set; }
        public required System.String OrderShopifyId { get; set; }
        public required int SalesOrderId { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
        public required int WebshopId { get; set; }
}


/// <summary>
/// Entries starts as an empty list, so an empty page has zero entries rather than null;
/// OverallEntryCount is nullable and can stay null when no total is supplied.
/// </summary>
public class SalesOrderShopifyExportRequisitionPageResult : IPageResult<SalesOrderShopifyExportRequisition>
{
    public System.Collections.Generic.IList<SalesOrderShopifyExportRequisition> Entries { get; set; } = new System.Collections.Generic.List<SalesOrderShopifyExportRequisition>();
    public System.Nullable<System.Int32> OverallEntryCount { get; set; }
}


/// <summary>
/// Pairs one sortable property with a direction; both are required, so a sort info cannot be built
/// without either.
/// </summary>
public class SalesOrderShopifyExportRequisitionSortInfo
{
        public required SalesOrderShopifyExportRequisitionSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
}


/// <summary>
/// Unlike the Shopify export record, this one carries no WebshopId; SalesOrderState comes from the
/// financial service clients namespace and must be set at construction, while SalesOrderIdentifier
/// may be null.
/// </summary>
[DebuggerDisplay ("SalesOrderWooExportRequisition Id={Id}")]
public class SalesOrderWooExportRequisition
{
        public System.DateTimeOffset CreatedAt { get; set; }
        public System.String? Error { get; set; }
        public int Id { get; set; }
        public required int SalesOrderId { get; set; }
        public System.String? SalesOrderIdentifier { get; set; }
        public required Qualara.Financial.Web.ServiceClients.SalesOrderState SalesOrderState { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
}


public class SalesOrderWooExportRequisitionPageResult : IPageResult<SalesOrderWooExportRequisition>
{
    public System.Collections.Generic.IList<SalesOrderWooExportRequisition> Entries { get; set; } = new System.Collections.Generic.List<SalesOrderWooExportRequisition>();
    public System.Nullable<System.Int32> OverallEntryCount { get; set; }
}


public class SalesOrderWooExportRequisitionSortInfo
{
        public required SalesOrderWooExportRequisitionSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
}


/// <summary>
/// SearchTagDisplayName is nullable, so a requisition can exist with only the required SearchTagId.
/// </summary>
[DebuggerDisplay ("SearchTagShopifyExportRequisition Id={Id}")]
public class SearchTagShopifyExportRequisition
{
        public System.DateTimeOffset CreatedAt { get; set; }
        public System.String? Error { get; set; }
        public int Id { get; set; }
        public System.String? SearchTagDisplayName { get; set; }
        public required int SearchTagId { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
}


public class SearchTagShopifyExportRequisitionPageResult : IPageResult<SearchTagShopifyExportRequisition>
{
    public System.Collections.Generic.IList<SearchTagShopifyExportRequisition> Entries { get; set; } = new System.Collections.Generic.List<SearchTagShopifyExportRequisition>();
    public System.Nullable<System.Int32> OverallEntryCount { get; set; }
}


public class SearchTagShopifyExportRequisitionSortInfo
{
        public required SearchTagShopifyExportRequisitionSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
}


/// <summary>
/// Holds only ids: the link's own Id and the SearchTagId it refers to, both zero when unset.
/// </summary>
public class SearchTagLink
{
        public int Id { get; set; }
        public int SearchTagId { get; set; }
}


/// <summary>
/// Compared with the Shopify search tag requisition, this one adds a required SearchTagTypeId.
/// </summary>
[DebuggerDisplay ("SearchTagWooExportRequisition Id={Id}")]
public class SearchTagWooExportRequisition
{
        public System.DateTimeOffset CreatedAt { get; set; }
        public System.String? Error { get; set; }
        public int Id { get; set; }
        public System.String? SearchTagDisplayName { get; set; }
        public required int SearchTagId { get; set; }
        public required int SearchTagTypeId { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
}


public class SearchTagWooExportRequisitionPageResult : IPageResult<SearchTagWooExportRequisition>
{
    public System.Collections.Generic.IList<SearchTagWooExportRequisition> Entries { get; set; } = new System.Collections.Generic.List<SearchTagWooExportRequisition>();
    public System.Nullable<System.Int32> OverallEntryCount { get; set; }
}


public class SearchTagWooExportRequisitionSortInfo
{
        public required SearchTagWooExportRequisitionSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
}


/// <summary>
/// Versions starts empty, so a result with a non-null Error still has an empty list rather than
/// null.
/// </summary>
public class ShopifyApiVersionsResult
{
        public System.String? Error { get; set; }
        public System.Collections.Generic.IList<System.String> Versions { get; set; } = new System.Collections.Generic.List<System.String>();
}


/// <summary>
/// Every member except ConnectionMode is Optional&lt;T&gt;, so a caller sends only the values it
/// has. Secrets such as AdminApiAccessToken and ClientSecret travel here as strings, while
/// ShopifySettings reports them back only as Is...Configured flags.
/// </summary>
public class ShopifyConnectionSettings
{
        public Optional<string> AdminApiAccessToken { get; set; }
        public Optional<string> ApiVersion { get; set; }
        public Optional<string> ClientId { get; set; }
        public Optional<string> ClientSecret { get; set; }
        public required ShopifyConnectionMode ConnectionMode { get; set; }
        public Optional<string> Url { get; set; }
        public Optional<int> WebshopId { get; set; }
}


/// <summary>
/// Locations and Publications start empty, and Error is nullable; each location also reports
/// IsActive.
/// </summary>
public class ShopifyInfoResult
{
        public System.String? Error { get; set; }
        public System.Collections.Generic.IList<ShopifyLocationInfo> Locations { get; set; } = new System.Collections.Generic.List<ShopifyLocationInfo>();
        public System.Collections.Generic.IList<ShopifyPublicationInfo> Publications { get; set; } = new System.Collections.Generic.List<ShopifyPublicationInfo>();
}


public class ShopifyLocationInfo
{
        public bool IsActive { get; set; }
        public required System.String Name { get; set; }
        public required System.String ShopifyId { get; set; }
}


/// <summary>
/// One mapping entry for SaveShopifyLocationMappingsCommand: a Shopify location id string and the
/// organizational unit it maps to.
/// </summary>
public class ShopifyLocationMappingItem
{
        public required System.String LocationShopifyId { get; set; }
        public required int OrganizationalUnitId { get; set; }
}


/// <summary>
/// SalesOrderId is nullable here, unlike in the export requisitions, so an import record can have
/// no sales order; ImportState is a separate enum from the background worker State.
/// </summary>
[DebuggerDisplay ("ShopifyOrderImportRequisition Id={Id}")]
public class ShopifyOrderImportRequisition
{
        public System.DateTimeOffset CreatedAt { get; set; }
        public System.String? Error { get; set; }
        public int Id { get; set; }
        public required ShopifyOrderImportStateKind ImportState { get; set; }
        public required System.DateTimeOffset OrderCreatedAt { get; set; }
        public required System.String OrderName { get; set; }
        public required System.String OrderShopifyId { get; set; }
        public System.Nullable<int> SalesOrderId { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
        public required int WebshopId { get; set; }
}


public class ShopifyOrderImportRequisitionPageResult : IPageResult<ShopifyOrderImportRequisition>
{
    public System.Collections.Generic.IList<ShopifyOrderImportRequisition> Entries { get; set; } = new System.Collections.Generic.List<ShopifyOrderImportRequisition>();
    public System.Nullable<System.Int32> OverallEntryCount { get; set; }
}


public class ShopifyOrderImportRequisitionSortInfo
{
        public required ShopifyOrderImportRequisitionSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
}


public class ShopifyPublicationInfo
{
        public required System.String Name { get; set; }
        public required System.String ShopifyId { get; set; }
}


/// <summary>
/// Stored Shopify settings as read back contain no secret strings, only the
/// IsAdminApiAccessTokenConfigured, IsApiSecretConfigured and IsClientSecretConfigured flags plus
/// ClientId. ApiVersion and Url are required, while LastSyncedAt and OrdersImportedUntil stay null
/// until set.
/// </summary>
[DebuggerDisplay ("ShopifySettings Id={Id}")]
public class ShopifySettings
{
        public bool AllowUpdateProductDescriptions { get; set; }
        public bool AllowUpdateProductImages { get; set; }
        public bool AllowUpdateProductOtherProperties { get; set; }
        public ShopifyBrandStrategy BrandStrategy { get; set; }
        public required System.String ApiVersion { get; set; }
        public System.String? ClientId { get; set; }
        public required ShopifyConnectionMode ConnectionMode { get; set; }
        public bool ContinueSellingWhenOutOfStock { get; set; }
        public bool CreateProductsInDraftState { get; set; }
        public int Id { get; set; }
        public bool IsAdminApiAccessTokenConfigured { get; set; }
        public bool IsApiSecretConfigured { get; set; }
        public bool IsClientSecretConfigured { get; set; }
        public System.Nullable<System.DateTimeOffset> LastSyncedAt { get; set; }
        public ShopifyLocationMappingStrategy LocationMappingStrategy { get; set; }
        public System.String? LocationShopifyId { get; set; }
        public System.Nullable<System.DateTimeOffset> OrdersImportedUntil { get; set; }
        public System.String? PublicationShopifyId { get; set; }
        public bool SyncCategoriesAsCollections { get; set; }
        public bool SyncGiftCards { get; set; }
        public required System.String Url { get; set; }
}


/// <summary>
/// StartedAt and CompletedAt are nullable and stay null until set, separately from CreatedAt and
/// UpdatedAt; SyncedProductsCount defaults to zero.
/// </summary>
[DebuggerDisplay ("ShopifySyncRequisition Id={Id}")]
public class ShopifySyncRequisition
{
        public System.DateTimeOffset CreatedAt { get; set; }
        public System.Nullable<System.DateTimeOffset> CompletedAt { get; set; }
        public System.String? Error { get; set; }
        public int Id { get; set; }
        public required ShopifySyncRequisitionKind Kind { get; set; }
        public System.Nullable<System.DateTimeOffset> StartedAt { get; set; }
        public BackgroundWorkerRequisitionState State { get; set; }
        public System.String? Summary { get; set; }
        public int SyncedProductsCount { get; set; }
        public System.DateTimeOffset UpdatedAt { get; set; }
        public required int WebshopId { get; set; }
}


public class ShopifySyncRequisitionPageResult : IPageResult<ShopifySyncRequisition>
{
    public System.Collections.Generic.IList<ShopifySyncRequisition> Entries { get; set; } = new System.Collections.Generic.List<ShopifySyncRequisition>();
    public System.Nullable<System.Int32> OverallEntryCount { get; set; }
}


public class ShopifySyncRequisitionSortInfo
{
        public required ShopifySyncRequisitionSortProperty Property { get; set; }
        public required SortDirection SortDirection { get; set; }
}


public class StartShopifySyncResult
{
        public required StartShopifySyncResultKind ResultKind { get; set; }
}


/// <summary>
/// Unlike StartShopifySyncResult, ResultKind is not required here, so it keeps the enum's zero
/// value when unset, and SyncRequestId defaults to 0.
/// </summary>
public class StartWooSyncResult
{
        public StartWooSyncResultKind ResultKind { get; set; }
        public System.Int32 SyncRequestId { get; set; }
}


/// <summary>
/// IsConnected is the only plain bool. The other checks are nullable, so a check can stay null,
/// which is distinct from false. LocationFound and PublicationFound match the optional ids in
/// TestShopifyConfigurationCommand, and MissingAccessScopes starts empty.
/// </summary>
public class TestShopifyConfigurationResult
{
        public System.String? AccessScopesError { get; set; }
        public System.String? ApiVersionError { get; set; }
        public System.String? CurrencyCode { get; set; }
        public System.String? Error { get; set; }
        public System.Nullable<System.Boolean> GiftCardsAvailable { get; set; }
        public System.Nullable<System.Boolean> IsApiVersionSupported { get; set; }
        public System.Boolean IsConnected { get; set; }
        public System.Nullable<System.Boolean> LocationFound { get; set; }
        public System.Collections.Generic.List<string> MissingAccessScopes { get; set; } = new System.Collections.Generic.List<string>();
        public System.Nullable<System.Boolean> PublicationFound { get; set; }
        public System.String? ShopName { get; set; }
        public System.String? Timezone { get; set; }
}


/// <summary>
/// WooApiSucceeded and WordPressApiSucceeded are plain bools, while GiftCardApiSucceeded is
/// nullable and can stay null, distinct from false; each API has its own error string, and the gift
/// card one also has a description.
/// </summary>
public class TestWooConnectionResult
{
        public System.String? GiftCardApiError { get; set; }
        public System.String? GiftCardApiErrorDescription { get; set; }
        public System.Nullable<System.Boolean> GiftCardApiSucceeded { get; set; }
        public System.String? WooApiError { get; set; }
        public System.Boolean WooApiSucceeded { get; set; }
        public System.String? WordPressApiError { get; set; }
        public System.Boolean WordPressApiSucceeded { get; set; }
}


/// <summary>
/// Holds both integration settings: ShopifySettings is nullable while WooCommerceSettings is
/// required. Categories starts empty, but StockOrganizationalUnitIds is an array with no
/// initializer, so it is null unless set.
/// </summary>
[DebuggerDisplay ("Webshop Id={Id}")]
public class Webshop
{
        public System.Collections.Generic.IList<WebshopCategory> Categories { get; set; } = new System.Collections.Generic.List<WebshopCategory>();
        public ModificationInfo CreatedInfo { get; set; }
        public int Id { get; set; }
        public WebshopIntegrationKind IntegrationKind { get; set; }
        public System.Boolean IsAutoSync { get; set; }
        public required System.String Name { get; set; }
        public int OrganizationalUnitId { get; set; }
        public int OwnerUserId { get; set; }
        public PaymentOption PaymentOption { get; set; }
        public System.Nullable<int> ShippingCategoryId { get; set; }
        public ShopifySettings? ShopifySettings { get; set; }
        public System.Int32[] StockOrganizationalUnitIds { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
        public required WooCommerceSettings WooCommerceSettings { get; set; }
}


/// <summary>
/// Parent refers to another WebshopCategory, so categories link upward and a null Parent marks a
/// category without one; InventoryMappings starts empty, and ImageId and SeoProperties may be null.
/// </summary>
[DebuggerDisplay ("WebshopCategory Id={Id}")]
public class WebshopCategory
{
        public ModificationInfo CreatedInfo { get; set; }
        public int DisplayOrder { get; set; }
        public int Id { get; set; }
        public System.Nullable<int> ImageId { get; set; }
        public System.Collections.Generic.List<InventoryMappingItem> InventoryMappings { get; set; } = new System.Collections.Generic.List<InventoryMappingItem>();
        public required System.String Name { get; set; }
        public WebshopCategory? Parent { get; set; }
        public SeoProperties? SeoProperties { get; set; }
        public ModificationInfo UpdatedInfo { get; set; }
}


/// <summary>
/// Links one category of one webshop with the InventoryMappingKind recorded in MappedBy.
/// </summary>
public class WebshopCategoryMappingInfo
{
        public InventoryMappingKind MappedBy { get; set; }
        public int WebshopCategoryId { get; set; }
        public int WebshopId { get; set; }
}


/// <summary>
/// Holds booleans only, one per WooCommerceConnectionSettings secret, so
/// WooCommerceSettings.Configured exposes no secret values.
/// </summary>
public class WooCommerceConfiguredSecrets
{
        public required System.Boolean ApiKey { get; set; }
        public required System.Boolean ApiSecret { get; set; }
        public required System.Boolean WordPressPassword { get; set; }
}


/// <summary>
/// As with ShopifyConnectionSettings, members are Optional&lt;T&gt;, and here none is required;
/// ApiKey, ApiSecret and WordPressPassword come back only as flags in WooCommerceConfiguredSecrets.
/// </summary>
public class WooCommerceConnectionSettings
{
        public Optional<string> ApiKey { get; set; }
        public Optional<string> ApiSecret { get; set; }
        public Optional<bool> SyncGiftCards { get; set; }
        public Optional<string> Url { get; set; }
        public Optional<int> WebshopId { get; set; }
        public Optional<string> WordPressPassword { get; set; }
        public Optional<string> WordPressUser { get; set; }
}


/// <summary>
/// Url, WordPressUser, BrandTopLevelGroupName and Configured have no initializer, so they are null
/// unless set; BrandSearchTagTypeId and LastGiftCardSyncedAt are nullable.
/// </summary>
public class WooCommerceSettings
{
        public System.Boolean AllowUpdateCategoryDescription { get; set; }
        public System.Boolean AllowUpdateProductDescriptions { get; set; }
        public System.Boolean AllowUpdateProductImages { get; set; }
        public System.Boolean AllowUpdateProductOtherProperties { get; set; }
        public WooBackorderHandling BackorderHandling { get; set; }
        public System.Nullable<int> BrandSearchTagTypeId { get; set; }
        public System.String BrandTopLevelGroupName { get; set; }
        public WooCommerceConfiguredSecrets Configured { get; set; }
        public System.Boolean CreateProductsInDraftState { get; set; }
        public WooDocumentSyncKind DocumentSyncKind { get; set; }
        public EpayCaptureSideKind EpayCaptureSide { get; set; }
        public System.Nullable<System.DateTimeOffset> LastGiftCardSyncedAt { get; set; }
        public WooStockHandling StockHandling { get; set; }
        public System.Boolean SyncGiftCards { get; set; }
        public System.String Url { get; set; }
        public System.String WordPressUser { get; set; }
}


/// <summary>
/// ResultKind gives the outcome, ProductFetchFailureCode a GetResultCode for the product fetch, and
/// Error an optional message.
/// </summary>
public class WooProductSyncResult
{
        public System.String? Error { get; set; }
        public GetResultCode ProductFetchFailureCode { get; set; }
        public WooProductSyncResultKind ResultKind { get; set; }
}
}
