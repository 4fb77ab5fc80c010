
/*
 * Holds shared constants and enums for webshop, Woo and Shopify service calls. Every enum sets
 * explicit integers, so reordering members does not change their values. Most enums start at 1,
 * which leaves the default value 0 unnamed. Only WooSalesOrderCallbackSortProperty,
 * WooSalesOrderProcessingResultKind, WooSyncResultCode and WebshopProperties define a 0 member.
 * Members with the same name can hold different numbers in different enums, so convert between
 * enums by name, not by casting.
 */
namespace Qualara.WebShop.Web.ServiceClients
{
    /// <summary>
    /// Both values are const, so the strings are copied into every compiled caller; a change takes
    /// effect only once those callers are rebuilt.
    /// </summary>
    public static class WebshopSecurityConstants
    {
        public const string ApplicationsEntityDisplayName = "Applications";

        public const string WebshopEntityDisplayName = "WebShop";
    }

    public enum WebshopIntegrationKind
    {
        /// <summary>
        /// Values are 2 and 3 and no member is 0, so an uninitialized WebshopIntegrationKind
        /// matches neither.
        /// </summary>
        WooCommerce = 2,
        Shopify = 3,
    }

    public enum ProductWooExportRequisitionKind
    {
        WholeProduct = 1,
        Stock = 2,
    }

    public enum InventoryMappingKind
    {
        Category = 1,
        CategoryProducts = 2,
        SearchTag = 3,
        Manufacturer = 4,
    }

    public enum MoveDirection
    {
        Up = 1,
        Down = 2,
    }

    /// <summary>
    /// The sort-property enums share CreatedAt=1, UpdatedAt=2 and State=3 here. Kind, however, is 4
    /// in this enum and 5 in SalesOrderShopifyExportRequisitionSortProperty, so a raw number names
    /// different fields in different enums.
    /// </summary>
    public enum ProductExportWooExportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        Kind = 4,
    }

    public enum ProductShopifyExportKind
    {
        Product = 1,
        Stock = 2,
    }

    public enum ProductShopifyExportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        Kind = 4,
    }

    public enum RegisterWebhooksResultKind
    {
        Success = 1,
        NotWooCommerceWebshop = 2,
        TopicsFailedToRegister = 3,
    }

    public enum RetrySalesOrderFlowResultKind
    {
        CompletedWithResult = 1,
        ProcessingStateNotFound = 2,
        NotInFailedState = 3,
        SalesOrderNotDiscarded = 4,
    }

    public enum SalesOrderShopifyExportKind
    {
        Fulfill = 1,
    }

    public enum SalesOrderShopifyExportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        OrderName = 4,
        Kind = 5,
    }

    public enum SalesOrderWooExportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        SalesOrderState = 4,
        SalesOrderIdentifier = 5,
    }

    public enum SearchTagShopifyExportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        SearchTagDisplayName = 4,
    }

    public enum SearchTagWooExportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        SearchTagDisplayName = 4,
    }

    public enum ShopifyBrandStrategy
    {
        VendorField = 1,
        Collection = 2,
        None = 3,
    }

    public enum ShopifyConnectionMode
    {
        LegacyCustomApp = 1,
        DevDashboardApp = 2,
    }

    public enum ShopifyLocationMappingStrategy
    {
        SingleLocationSum = 1,
        PerOrganizationalUnit = 2,
    }

    public enum ShopifyOrderImportRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        OrderName = 4,
        OrderCreatedAt = 5,
    }

    public enum ShopifyOrderImportStateKind
    {
        Current = 1,
        Replaced = 2,
        Discarded = 3,
        Fulfilled = 4,
    }

    public enum ShopifySyncRequisitionKind
    {
        Delta = 1,
        Full = 2,
    }

    public enum ShopifySyncRequisitionSortProperty
    {
        CreatedAt = 1,
        UpdatedAt = 2,
        State = 3,
        Kind = 4,
        StartedAt = 5,
        CompletedAt = 6,
    }

    public enum StartShopifySyncResultKind
    {
        Started = 1,
        AlreadyPending = 2,
    }

    public enum StartWooSyncResultKind
    {
        Success = 1,
        UnprocessedRequestsLimitReached = 2,
        WebshopNotFound = 3,
    }

    /// <summary>
    /// Completed is 3 here but 1 in WooSyncResultCode, so map between the two by name.
    /// </summary>
    public enum SyncOperationState
    {
        Queued = 1,
        InProgress = 2,
        Completed = 3,
    }

    public enum WooBackorderHandling
    {
        Allow = 1,
        NotAllow = 2,
        Notify = 3,
    }

    public enum WooDocumentSyncKind
    {
        DoNotSync = 1,
        SaperaFormat = 2,
        WooProductAttachmentPlugin = 3,
    }

    public enum WooProductSyncResultKind
    {
        ProductSyncStarted = 1,
        WebshopNotFound = 2,
        WebshopIsNotWooWebshop = 3,
        ProductDoesNotMatchSyncCriteria = 4,
        ProductCouldNotBeFetched = 5,
        WebshopNeverSynced = 6,
        Failure = 7,
    }

    /// <summary>
    /// CreatedAt is 0, so it is the default when no sort property is set. The sibling sort enums
    /// start CreatedAt at 1.
    /// </summary>
    public enum WooSalesOrderCallbackSortProperty
    {
        CreatedAt = 0,
        TransactionId = 1,
        WooSalesOrderId = 2,
    }

    /// <summary>
    /// Unprocessed is 0, the default value; the other nine members run from 1 to 9.
    /// </summary>
    public enum WooSalesOrderProcessingResultKind
    {
        Unprocessed = 0,
        FailedToAllocateStock = 1,
        DuplicateSalesOrder = 2,
        Failure = 3,
        Cancelled = 4,
        SalesOrderCreated = 5,
        InvoiceCreated = 6,
        InvoiceBooked = 7,
        PaymentRegistered = 8,
        PaymentRegistrationNotNeeded = 9,
    }

    /// <summary>
    /// DiscardedByAnotherSync is 3 here and 4 in WooSyncResultCode, so casting 3 into
    /// WooSyncResultCode yields WebshopNotFound instead.
    /// </summary>
    public enum WooSyncOperationProgressResultKind
    {
        Success = 1,
        OperationNotFound = 2,
        DiscardedByAnotherSync = 3,
    }

    public enum WooSyncOperationSortProperty
    {
        CreatedAt = 1,
        StartedAt = 2,
        CompletedAt = 3,
        ResultCode = 4,
    }

    public enum WooSyncResultCode
    {
        Unprocessed = 0,
        Completed = 1,
        InProgress = 2,
        WebshopNotFound = 3,
        DiscardedByAnotherSync = 4,
        Failed = 5,
    }

    /// <summary>
    /// Stages are numbered 1 to 5 in declared order, from AwaitingStart to Finish.
    /// </summary>
    public enum WooSyncStage
    {
        AwaitingStart = 1,
        InitCurrentState = 2,
        GeneratingDiff = 3,
        ProcessingDiff = 4,
        Finish = 5,
    }

    /// <summary>
    /// Flags enum with one bit per property, so values combine. For example, Categories |
    /// IntegrationSettings is 1 | 2 = 3, and HasFlag(Categories) on 3 is true. None is 0 and sets
    /// no bit.
    /// </summary>
    [System.Flags]
    public enum WebshopProperties
    {
        None = 0,
        Categories = 1 << 0,
        IntegrationSettings = 1 << 1,
    }

    public enum WooStockHandling
    {
        ManageStock = 1,
        DoNotManageStock = 2,
    }
}
