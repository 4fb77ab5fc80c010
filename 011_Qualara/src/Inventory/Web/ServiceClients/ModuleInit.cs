/*
 * Registers the web service clients with the application container so other code can obtain them
 * by interface. ModuleInit implements IModuleRegistrar, receives an IQualaraAppContainerRegistry
 * in RegisterComponents, and makes one Register call for each service type, pairing it with a
 * concrete client class. It keeps no state and returns nothing. Each of the 74 client classes is
 * registered under exactly four keys: IWebClient of its async interface, the async interface,
 * IWebClient of its sync interface, and the sync interface. One class therefore backs both the
 * synchronous and asynchronous contracts and their IWebClient wrappers.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    using Qualara.Core.Contract.App;
    using Qualara.Core.Contract.WebClient;

    /// <summary>
    /// The class has no fields and no constructor logic, so it can be created and invoked as often
    /// as needed. What happens when RegisterComponents runs twice against one registry depends on
    /// the registry, not on anything in this class. Being internal, it is visible only inside its
    /// own assembly.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        #region Public methods
        #region ContainerRegistrations
        /// <summary>
        /// The method is straight-line code with no branching, configuration lookup or checks, so
        /// every call makes every registration listed below. No call passes a lifetime or options
        /// argument. The only thing that separates one registration from another is the pair of
        /// type arguments.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // The IWebClient wrapper is keyed on the interface, not on
            // InventoryFinancialAccountApiServiceClient itself. No call in this method registers a
            // concrete class as its own key.
            registry.Register<IWebClient<IInventoryFinancialAccountApiServiceAsyncClient>, InventoryFinancialAccountApiServiceClient>();
            registry.Register<IInventoryFinancialAccountApiServiceAsyncClient, InventoryFinancialAccountApiServiceClient>();
            registry.Register<IWebClient<IInventoryFinancialAccountApiServiceClient>, InventoryFinancialAccountApiServiceClient>();
            registry.Register<IInventoryFinancialAccountApiServiceClient, InventoryFinancialAccountApiServiceClient>();
            // A consumer that takes IInventoryActorApiServiceClient and another that takes
            // IWebClient<IInventoryActorApiServiceAsyncClient> both map to
            // InventoryActorApiServiceClient through these four lines.
            registry.Register<IWebClient<IInventoryActorApiServiceAsyncClient>, InventoryActorApiServiceClient>();
            registry.Register<IInventoryActorApiServiceAsyncClient, InventoryActorApiServiceClient>();
            registry.Register<IWebClient<IInventoryActorApiServiceClient>, InventoryActorApiServiceClient>();
            registry.Register<IInventoryActorApiServiceClient, InventoryActorApiServiceClient>();
            // Adding a client means writing all four lines of its group. If one is left out, only
            // that key loses its mapping from this module, and the other three still point at the
            // class.
            registry.Register<IWebClient<IStockAdjustmentRequisitionApiServiceAsyncClient>, StockAdjustmentRequisitionApiServiceClient>();
            registry.Register<IStockAdjustmentRequisitionApiServiceAsyncClient, StockAdjustmentRequisitionApiServiceClient>();
            registry.Register<IWebClient<IStockAdjustmentRequisitionApiServiceClient>, StockAdjustmentRequisitionApiServiceClient>();
            registry.Register<IStockAdjustmentRequisitionApiServiceClient, StockAdjustmentRequisitionApiServiceClient>();
            // InventoryAttachmentApiServiceClient follows the fixed order used by every group:
            // async wrapper, async interface, sync wrapper, sync interface. Keeping that order
            // makes a missing line easy to spot.
            registry.Register<IWebClient<IInventoryAttachmentApiServiceAsyncClient>, InventoryAttachmentApiServiceClient>();
            registry.Register<IInventoryAttachmentApiServiceAsyncClient, InventoryAttachmentApiServiceClient>();
            registry.Register<IWebClient<IInventoryAttachmentApiServiceClient>, InventoryAttachmentApiServiceClient>();
            registry.Register<IInventoryAttachmentApiServiceClient, InventoryAttachmentApiServiceClient>();
            // InventoryBarCode and BarcodeImage, registered next, are separate interfaces mapped
            // to separate classes. Neither group shares a key or an implementation with the other.
            registry.Register<IWebClient<IInventoryBarCodeApiServiceAsyncClient>, InventoryBarCodeApiServiceClient>();
            registry.Register<IInventoryBarCodeApiServiceAsyncClient, InventoryBarCodeApiServiceClient>();
            registry.Register<IWebClient<IInventoryBarCodeApiServiceClient>, InventoryBarCodeApiServiceClient>();
            registry.Register<IInventoryBarCodeApiServiceClient, InventoryBarCodeApiServiceClient>();
            // Each line names BarcodeImageApiServiceClient on its own. Renaming the class
            // therefore means changing the second type argument on all four lines.
            registry.Register<IWebClient<IBarcodeImageApiServiceAsyncClient>, BarcodeImageApiServiceClient>();
            registry.Register<IBarcodeImageApiServiceAsyncClient, BarcodeImageApiServiceClient>();
            registry.Register<IWebClient<IBarcodeImageApiServiceClient>, BarcodeImageApiServiceClient>();
            registry.Register<IBarcodeImageApiServiceClient, BarcodeImageApiServiceClient>();
            // Sync and async keys for InventoryBatch map to the same class. That class must
            // therefore satisfy both the synchronous and the asynchronous interface.
            registry.Register<IWebClient<IInventoryBatchApiServiceAsyncClient>, InventoryBatchApiServiceClient>();
            registry.Register<IInventoryBatchApiServiceAsyncClient, InventoryBatchApiServiceClient>();
            registry.Register<IWebClient<IInventoryBatchApiServiceClient>, InventoryBatchApiServiceClient>();
            registry.Register<IInventoryBatchApiServiceClient, InventoryBatchApiServiceClient>();
            // BlockedCostPriceAdjustment is registered independently of CostPriceRecalculation
            // further down. The two groups have no keys in common.
            registry.Register<IWebClient<IBlockedCostPriceAdjustmentApiServiceAsyncClient>, BlockedCostPriceAdjustmentApiServiceClient>();
            registry.Register<IBlockedCostPriceAdjustmentApiServiceAsyncClient, BlockedCostPriceAdjustmentApiServiceClient>();
            registry.Register<IWebClient<IBlockedCostPriceAdjustmentApiServiceClient>, BlockedCostPriceAdjustmentApiServiceClient>();
            registry.Register<IBlockedCostPriceAdjustmentApiServiceClient, BlockedCostPriceAdjustmentApiServiceClient>();
            // Any of these four keys maps to InventoryClaimApiServiceClient as far as this module
            // is concerned. Which interface a consumer asks for decides only the contract it sees,
            // not the class behind it.
            registry.Register<IWebClient<IInventoryClaimApiServiceAsyncClient>, InventoryClaimApiServiceClient>();
            registry.Register<IInventoryClaimApiServiceAsyncClient, InventoryClaimApiServiceClient>();
            registry.Register<IWebClient<IInventoryClaimApiServiceClient>, InventoryClaimApiServiceClient>();
            registry.Register<IInventoryClaimApiServiceClient, InventoryClaimApiServiceClient>();
            // InventoryCommonNumberSeries and StockNumberSeries further down are distinct
            // interfaces with distinct classes, each with its own four-line group.
            registry.Register<IWebClient<IInventoryCommonNumberSeriesApiServiceAsyncClient>, InventoryCommonNumberSeriesApiServiceClient>();
            registry.Register<IInventoryCommonNumberSeriesApiServiceAsyncClient, InventoryCommonNumberSeriesApiServiceClient>();
            registry.Register<IWebClient<IInventoryCommonNumberSeriesApiServiceClient>, InventoryCommonNumberSeriesApiServiceClient>();
            registry.Register<IInventoryCommonNumberSeriesApiServiceClient, InventoryCommonNumberSeriesApiServiceClient>();
            // The three CommunicationWorkflow groups that start here share a name prefix but map
            // to three separate classes, one per group.
            registry.Register<IWebClient<ICommunicationWorkflowApiServiceAsyncClient>, CommunicationWorkflowApiServiceClient>();
            registry.Register<ICommunicationWorkflowApiServiceAsyncClient, CommunicationWorkflowApiServiceClient>();
            registry.Register<IWebClient<ICommunicationWorkflowApiServiceClient>, CommunicationWorkflowApiServiceClient>();
            registry.Register<ICommunicationWorkflowApiServiceClient, CommunicationWorkflowApiServiceClient>();
            // CommunicationWorkflowMessage gets its own four keys. Nothing here routes the
            // CommunicationWorkflow interfaces above to this class.
            registry.Register<IWebClient<ICommunicationWorkflowMessageApiServiceAsyncClient>, CommunicationWorkflowMessageApiServiceClient>();
            registry.Register<ICommunicationWorkflowMessageApiServiceAsyncClient, CommunicationWorkflowMessageApiServiceClient>();
            registry.Register<IWebClient<ICommunicationWorkflowMessageApiServiceClient>, CommunicationWorkflowMessageApiServiceClient>();
            registry.Register<ICommunicationWorkflowMessageApiServiceClient, CommunicationWorkflowMessageApiServiceClient>();
            // CommunicationWorkflowType completes the run of three workflow groups. As before, its
            // sync and async contracts share one class.
            registry.Register<IWebClient<ICommunicationWorkflowTypeApiServiceAsyncClient>, CommunicationWorkflowTypeApiServiceClient>();
            registry.Register<ICommunicationWorkflowTypeApiServiceAsyncClient, CommunicationWorkflowTypeApiServiceClient>();
            registry.Register<IWebClient<ICommunicationWorkflowTypeApiServiceClient>, CommunicationWorkflowTypeApiServiceClient>();
            registry.Register<ICommunicationWorkflowTypeApiServiceClient, CommunicationWorkflowTypeApiServiceClient>();
            // CostPriceRecalculationApiServiceClient is registered under both wrapper forms. Code
            // written against IWebClient<T> and code written against T therefore reach the same
            // class.
            registry.Register<IWebClient<ICostPriceRecalculationApiServiceAsyncClient>, CostPriceRecalculationApiServiceClient>();
            registry.Register<ICostPriceRecalculationApiServiceAsyncClient, CostPriceRecalculationApiServiceClient>();
            registry.Register<IWebClient<ICostPriceRecalculationApiServiceClient>, CostPriceRecalculationApiServiceClient>();
            registry.Register<ICostPriceRecalculationApiServiceClient, CostPriceRecalculationApiServiceClient>();
            // Like every group, this one passes no runtime arguments to Register.
            // InventoryDataExistence is distinguished from its neighbours only by its type
            // arguments.
            registry.Register<IWebClient<IInventoryDataExistenceApiServiceAsyncClient>, InventoryDataExistenceApiServiceClient>();
            registry.Register<IInventoryDataExistenceApiServiceAsyncClient, InventoryDataExistenceApiServiceClient>();
            registry.Register<IWebClient<IInventoryDataExistenceApiServiceClient>, InventoryDataExistenceApiServiceClient>();
            registry.Register<IInventoryDataExistenceApiServiceClient, InventoryDataExistenceApiServiceClient>();
            // For example, a request for IWebClient<IInventoryDocumentTypeApiServiceClient> maps
            // to InventoryDocumentTypeApiServiceClient, and so does a request for
            // IInventoryDocumentTypeApiServiceAsyncClient.
            registry.Register<IWebClient<IInventoryDocumentTypeApiServiceAsyncClient>, InventoryDocumentTypeApiServiceClient>();
            registry.Register<IInventoryDocumentTypeApiServiceAsyncClient, InventoryDocumentTypeApiServiceClient>();
            registry.Register<IWebClient<IInventoryDocumentTypeApiServiceClient>, InventoryDocumentTypeApiServiceClient>();
            registry.Register<IInventoryDocumentTypeApiServiceClient, InventoryDocumentTypeApiServiceClient>();
            // The name EBikeConnectConnection is used here exactly as the interfaces and class
            // declare it. All four lines must spell it the same way or they no longer pair with
            // the class.
            registry.Register<IWebClient<IEBikeConnectConnectionApiServiceAsyncClient>, EBikeConnectConnectionApiServiceClient>();
            registry.Register<IEBikeConnectConnectionApiServiceAsyncClient, EBikeConnectConnectionApiServiceClient>();
            registry.Register<IWebClient<IEBikeConnectConnectionApiServiceClient>, EBikeConnectConnectionApiServiceClient>();
            registry.Register<IEBikeConnectConnectionApiServiceClient, EBikeConnectConnectionApiServiceClient>();
            // GlobalTradeItemNumberApiServiceClient is mapped under four keys. The two IWebClient
            // keys are closed generic types, each built from one of its interfaces.
            registry.Register<IWebClient<IGlobalTradeItemNumberApiServiceAsyncClient>, GlobalTradeItemNumberApiServiceClient>();
            registry.Register<IGlobalTradeItemNumberApiServiceAsyncClient, GlobalTradeItemNumberApiServiceClient>();
            registry.Register<IWebClient<IGlobalTradeItemNumberApiServiceClient>, GlobalTradeItemNumberApiServiceClient>();
            registry.Register<IGlobalTradeItemNumberApiServiceClient, GlobalTradeItemNumberApiServiceClient>();
            // GroupedProduct is a separate group from Product and ProductVariant further down,
            // each with its own client class.
            registry.Register<IWebClient<IGroupedProductApiServiceAsyncClient>, GroupedProductApiServiceClient>();
            registry.Register<IGroupedProductApiServiceAsyncClient, GroupedProductApiServiceClient>();
            registry.Register<IWebClient<IGroupedProductApiServiceClient>, GroupedProductApiServiceClient>();
            registry.Register<IGroupedProductApiServiceClient, GroupedProductApiServiceClient>();
            // InventoryEntry and the NonStockEntry, StockEntry and draft-entry groups further down
            // are all separate interfaces with separate classes.
            registry.Register<IWebClient<IInventoryEntryApiServiceAsyncClient>, InventoryEntryApiServiceClient>();
            registry.Register<IInventoryEntryApiServiceAsyncClient, InventoryEntryApiServiceClient>();
            registry.Register<IWebClient<IInventoryEntryApiServiceClient>, InventoryEntryApiServiceClient>();
            registry.Register<IInventoryEntryApiServiceClient, InventoryEntryApiServiceClient>();
            // InventoryIdentifier follows the standard four-key pattern. Its async interface is
            // registered before its sync one, as in every group.
            registry.Register<IWebClient<IInventoryIdentifierApiServiceAsyncClient>, InventoryIdentifierApiServiceClient>();
            registry.Register<IInventoryIdentifierApiServiceAsyncClient, InventoryIdentifierApiServiceClient>();
            registry.Register<IWebClient<IInventoryIdentifierApiServiceClient>, InventoryIdentifierApiServiceClient>();
            registry.Register<IInventoryIdentifierApiServiceClient, InventoryIdentifierApiServiceClient>();
            // A request for IInventoryItemApiServiceClient maps to InventoryItemApiServiceClient.
            // The IWebClient form of the same interface is a different key that maps to the same
            // class.
            registry.Register<IWebClient<IInventoryItemApiServiceAsyncClient>, InventoryItemApiServiceClient>();
            registry.Register<IInventoryItemApiServiceAsyncClient, InventoryItemApiServiceClient>();
            registry.Register<IWebClient<IInventoryItemApiServiceClient>, InventoryItemApiServiceClient>();
            registry.Register<IInventoryItemApiServiceClient, InventoryItemApiServiceClient>();
            // LabelDraftEntry is registered before LabelDraft, but the two groups share no keys,
            // so their relative order here has no effect within this method.
            registry.Register<IWebClient<ILabelDraftEntryApiServiceAsyncClient>, LabelDraftEntryApiServiceClient>();
            registry.Register<ILabelDraftEntryApiServiceAsyncClient, LabelDraftEntryApiServiceClient>();
            registry.Register<IWebClient<ILabelDraftEntryApiServiceClient>, LabelDraftEntryApiServiceClient>();
            registry.Register<ILabelDraftEntryApiServiceClient, LabelDraftEntryApiServiceClient>();
            // LabelDraftApiServiceClient backs the sync and async LabelDraft contracts along with
            // both IWebClient wrappers.
            registry.Register<IWebClient<ILabelDraftApiServiceAsyncClient>, LabelDraftApiServiceClient>();
            registry.Register<ILabelDraftApiServiceAsyncClient, LabelDraftApiServiceClient>();
            registry.Register<IWebClient<ILabelDraftApiServiceClient>, LabelDraftApiServiceClient>();
            registry.Register<ILabelDraftApiServiceClient, LabelDraftApiServiceClient>();
            // InventoryMediaItem is mapped under four keys. Dropping the IWebClient lines would
            // leave consumers of the wrapper form without a mapping from this module.
            registry.Register<IWebClient<IInventoryMediaItemApiServiceAsyncClient>, InventoryMediaItemApiServiceClient>();
            registry.Register<IInventoryMediaItemApiServiceAsyncClient, InventoryMediaItemApiServiceClient>();
            registry.Register<IWebClient<IInventoryMediaItemApiServiceClient>, InventoryMediaItemApiServiceClient>();
            registry.Register<IInventoryMediaItemApiServiceClient, InventoryMediaItemApiServiceClient>();
            // NonStockAppendix and StockAppendicies further down are distinct groups with distinct
            // implementation classes.
            registry.Register<IWebClient<INonStockAppendixApiServiceAsyncClient>, NonStockAppendixApiServiceClient>();
            registry.Register<INonStockAppendixApiServiceAsyncClient, NonStockAppendixApiServiceClient>();
            registry.Register<IWebClient<INonStockAppendixApiServiceClient>, NonStockAppendixApiServiceClient>();
            registry.Register<INonStockAppendixApiServiceClient, NonStockAppendixApiServiceClient>();
            // NonStockEntryApiServiceClient is registered under its sync and async interfaces and
            // under both IWebClient wrappers.
            registry.Register<IWebClient<INonStockEntryApiServiceAsyncClient>, NonStockEntryApiServiceClient>();
            registry.Register<INonStockEntryApiServiceAsyncClient, NonStockEntryApiServiceClient>();
            registry.Register<IWebClient<INonStockEntryApiServiceClient>, NonStockEntryApiServiceClient>();
            registry.Register<INonStockEntryApiServiceClient, NonStockEntryApiServiceClient>();
            // PointOfSaleInventory follows the same four-line pattern. Nothing here treats it
            // differently from the Inventory-prefixed clients.
            registry.Register<IWebClient<IPointOfSaleInventoryApiServiceAsyncClient>, PointOfSaleInventoryApiServiceClient>();
            registry.Register<IPointOfSaleInventoryApiServiceAsyncClient, PointOfSaleInventoryApiServiceClient>();
            registry.Register<IWebClient<IPointOfSaleInventoryApiServiceClient>, PointOfSaleInventoryApiServiceClient>();
            registry.Register<IPointOfSaleInventoryApiServiceClient, PointOfSaleInventoryApiServiceClient>();
            // ProductAttributeApiServiceClient must satisfy all four service types listed, because
            // the method pairs each of them with this one class.
            registry.Register<IWebClient<IProductAttributeApiServiceAsyncClient>, ProductAttributeApiServiceClient>();
            registry.Register<IProductAttributeApiServiceAsyncClient, ProductAttributeApiServiceClient>();
            registry.Register<IWebClient<IProductAttributeApiServiceClient>, ProductAttributeApiServiceClient>();
            registry.Register<IProductAttributeApiServiceClient, ProductAttributeApiServiceClient>();
            // ProductCategory has its own group. No other client class is mapped to any of these
            // four keys.
            registry.Register<IWebClient<IProductCategoryApiServiceAsyncClient>, ProductCategoryApiServiceClient>();
            registry.Register<IProductCategoryApiServiceAsyncClient, ProductCategoryApiServiceClient>();
            registry.Register<IWebClient<IProductCategoryApiServiceClient>, ProductCategoryApiServiceClient>();
            registry.Register<IProductCategoryApiServiceClient, ProductCategoryApiServiceClient>();
            // The four ProductInstance-prefixed groups that start here (InstalmentPlan, the base
            // one, Rental and Communication) each map to their own class.
            registry.Register<IWebClient<IProductInstanceInstalmentPlanApiServiceAsyncClient>, ProductInstanceInstalmentPlanApiServiceClient>();
            registry.Register<IProductInstanceInstalmentPlanApiServiceAsyncClient, ProductInstanceInstalmentPlanApiServiceClient>();
            registry.Register<IWebClient<IProductInstanceInstalmentPlanApiServiceClient>, ProductInstanceInstalmentPlanApiServiceClient>();
            registry.Register<IProductInstanceInstalmentPlanApiServiceClient, ProductInstanceInstalmentPlanApiServiceClient>();
            // ProductInstanceApiServiceClient is the base ProductInstance client. Its keys are
            // separate from the InstalmentPlan keys above and the Rental keys below.
            registry.Register<IWebClient<IProductInstanceApiServiceAsyncClient>, ProductInstanceApiServiceClient>();
            registry.Register<IProductInstanceApiServiceAsyncClient, ProductInstanceApiServiceClient>();
            registry.Register<IWebClient<IProductInstanceApiServiceClient>, ProductInstanceApiServiceClient>();
            registry.Register<IProductInstanceApiServiceClient, ProductInstanceApiServiceClient>();
            // ProductInstanceRental follows the standard pattern, so a consumer of either its sync
            // or its async interface maps to ProductInstanceRentalApiServiceClient.
            registry.Register<IWebClient<IProductInstanceRentalApiServiceAsyncClient>, ProductInstanceRentalApiServiceClient>();
            registry.Register<IProductInstanceRentalApiServiceAsyncClient, ProductInstanceRentalApiServiceClient>();
            registry.Register<IWebClient<IProductInstanceRentalApiServiceClient>, ProductInstanceRentalApiServiceClient>();
            registry.Register<IProductInstanceRentalApiServiceClient, ProductInstanceRentalApiServiceClient>();
            // ProductInstanceCommunication is distinct from the CommunicationWorkflow groups
            // above. It has its own interfaces and its own class.
            registry.Register<IWebClient<IProductInstanceCommunicationApiServiceAsyncClient>, ProductInstanceCommunicationApiServiceClient>();
            registry.Register<IProductInstanceCommunicationApiServiceAsyncClient, ProductInstanceCommunicationApiServiceClient>();
            registry.Register<IWebClient<IProductInstanceCommunicationApiServiceClient>, ProductInstanceCommunicationApiServiceClient>();
            registry.Register<IProductInstanceCommunicationApiServiceClient, ProductInstanceCommunicationApiServiceClient>();
            // RelatedSalesOrder sits between the ProductInstance and ProductLocation groups but is
            // independent of both.
            registry.Register<IWebClient<IRelatedSalesOrderApiServiceAsyncClient>, RelatedSalesOrderApiServiceClient>();
            registry.Register<IRelatedSalesOrderApiServiceAsyncClient, RelatedSalesOrderApiServiceClient>();
            registry.Register<IWebClient<IRelatedSalesOrderApiServiceClient>, RelatedSalesOrderApiServiceClient>();
            registry.Register<IRelatedSalesOrderApiServiceClient, RelatedSalesOrderApiServiceClient>();
            // ProductLocation and ProductLocationBulkOperation below are separate clients, each
            // registered under its own four keys.
            registry.Register<IWebClient<IProductLocationApiServiceAsyncClient>, ProductLocationApiServiceClient>();
            registry.Register<IProductLocationApiServiceAsyncClient, ProductLocationApiServiceClient>();
            registry.Register<IWebClient<IProductLocationApiServiceClient>, ProductLocationApiServiceClient>();
            registry.Register<IProductLocationApiServiceClient, ProductLocationApiServiceClient>();
            // ProductLocationBulkOperationApiServiceClient backs both its sync and async
            // contracts. The same split is repeated later for ProductBulkOperation.
            registry.Register<IWebClient<IProductLocationBulkOperationApiServiceAsyncClient>, ProductLocationBulkOperationApiServiceClient>();
            registry.Register<IProductLocationBulkOperationApiServiceAsyncClient, ProductLocationBulkOperationApiServiceClient>();
            registry.Register<IWebClient<IProductLocationBulkOperationApiServiceClient>, ProductLocationBulkOperationApiServiceClient>();
            registry.Register<IProductLocationBulkOperationApiServiceClient, ProductLocationBulkOperationApiServiceClient>();
            // ProductReferenceInfo is mapped under four keys. A new client added nearby must not
            // reuse any of these interface types, or two classes would be registered for one key.
            registry.Register<IWebClient<IProductReferenceInfoApiServiceAsyncClient>, ProductReferenceInfoApiServiceClient>();
            registry.Register<IProductReferenceInfoApiServiceAsyncClient, ProductReferenceInfoApiServiceClient>();
            registry.Register<IWebClient<IProductReferenceInfoApiServiceClient>, ProductReferenceInfoApiServiceClient>();
            registry.Register<IProductReferenceInfoApiServiceClient, ProductReferenceInfoApiServiceClient>();
            // ProductRelationType keeps the fixed order: async wrapper, async interface, sync
            // wrapper, sync interface.
            registry.Register<IWebClient<IProductRelationTypeApiServiceAsyncClient>, ProductRelationTypeApiServiceClient>();
            registry.Register<IProductRelationTypeApiServiceAsyncClient, ProductRelationTypeApiServiceClient>();
            registry.Register<IWebClient<IProductRelationTypeApiServiceClient>, ProductRelationTypeApiServiceClient>();
            registry.Register<IProductRelationTypeApiServiceClient, ProductRelationTypeApiServiceClient>();
            // ProductApiServiceClient is the client for the plain Product interfaces. The many
            // Product-prefixed groups around it are all separate classes.
            registry.Register<IWebClient<IProductApiServiceAsyncClient>, ProductApiServiceClient>();
            registry.Register<IProductApiServiceAsyncClient, ProductApiServiceClient>();
            registry.Register<IWebClient<IProductApiServiceClient>, ProductApiServiceClient>();
            registry.Register<IProductApiServiceClient, ProductApiServiceClient>();
            // ConversionToNonStockProduct is its own client class. It is not mapped under the
            // NonStock or Product keys registered elsewhere in this method.
            registry.Register<IWebClient<IConversionToNonStockProductApiServiceAsyncClient>, ConversionToNonStockProductApiServiceClient>();
            registry.Register<IConversionToNonStockProductApiServiceAsyncClient, ConversionToNonStockProductApiServiceClient>();
            registry.Register<IWebClient<IConversionToNonStockProductApiServiceClient>, ConversionToNonStockProductApiServiceClient>();
            registry.Register<IConversionToNonStockProductApiServiceClient, ConversionToNonStockProductApiServiceClient>();
            // ProductBulkOperationApiServiceClient is distinct from the
            // ProductLocationBulkOperation client above, despite the similar name.
            registry.Register<IWebClient<IProductBulkOperationApiServiceAsyncClient>, ProductBulkOperationApiServiceClient>();
            registry.Register<IProductBulkOperationApiServiceAsyncClient, ProductBulkOperationApiServiceClient>();
            registry.Register<IWebClient<IProductBulkOperationApiServiceClient>, ProductBulkOperationApiServiceClient>();
            registry.Register<IProductBulkOperationApiServiceClient, ProductBulkOperationApiServiceClient>();
            // A request for IWebClient<IProductSearchApiServiceAsyncClient> maps to
            // ProductSearchApiServiceClient, the same class that serves the sync interface.
            registry.Register<IWebClient<IProductSearchApiServiceAsyncClient>, ProductSearchApiServiceClient>();
            registry.Register<IProductSearchApiServiceAsyncClient, ProductSearchApiServiceClient>();
            registry.Register<IWebClient<IProductSearchApiServiceClient>, ProductSearchApiServiceClient>();
            registry.Register<IProductSearchApiServiceClient, ProductSearchApiServiceClient>();
            // ProductSupplementSet follows the standard four-key pattern with no extra or missing
            // lines.
            registry.Register<IWebClient<IProductSupplementSetApiServiceAsyncClient>, ProductSupplementSetApiServiceClient>();
            registry.Register<IProductSupplementSetApiServiceAsyncClient, ProductSupplementSetApiServiceClient>();
            registry.Register<IWebClient<IProductSupplementSetApiServiceClient>, ProductSupplementSetApiServiceClient>();
            registry.Register<IProductSupplementSetApiServiceClient, ProductSupplementSetApiServiceClient>();
            // ProductSupplierApiServiceClient is paired with each of the four service types in its
            // group, one Register call per type.
            registry.Register<IWebClient<IProductSupplierApiServiceAsyncClient>, ProductSupplierApiServiceClient>();
            registry.Register<IProductSupplierApiServiceAsyncClient, ProductSupplierApiServiceClient>();
            registry.Register<IWebClient<IProductSupplierApiServiceClient>, ProductSupplierApiServiceClient>();
            registry.Register<IProductSupplierApiServiceClient, ProductSupplierApiServiceClient>();
            // ProductTemplate has its own group. Changing its interface names would require
            // updating two lines each for the sync and async forms.
            registry.Register<IWebClient<IProductTemplateApiServiceAsyncClient>, ProductTemplateApiServiceClient>();
            registry.Register<IProductTemplateApiServiceAsyncClient, ProductTemplateApiServiceClient>();
            registry.Register<IWebClient<IProductTemplateApiServiceClient>, ProductTemplateApiServiceClient>();
            registry.Register<IProductTemplateApiServiceClient, ProductTemplateApiServiceClient>();
            // ProductVariantApiServiceClient must satisfy both the synchronous and asynchronous
            // ProductVariant interfaces, since both map to it.
            registry.Register<IWebClient<IProductVariantApiServiceAsyncClient>, ProductVariantApiServiceClient>();
            registry.Register<IProductVariantApiServiceAsyncClient, ProductVariantApiServiceClient>();
            registry.Register<IWebClient<IProductVariantApiServiceClient>, ProductVariantApiServiceClient>();
            registry.Register<IProductVariantApiServiceClient, ProductVariantApiServiceClient>();
            // The name RelatedProducts is used here exactly as declared. It is independent of
            // RelatedSalesOrder above.
            registry.Register<IWebClient<IRelatedProductsApiServiceAsyncClient>, RelatedProductsApiServiceClient>();
            registry.Register<IRelatedProductsApiServiceAsyncClient, RelatedProductsApiServiceClient>();
            registry.Register<IWebClient<IRelatedProductsApiServiceClient>, RelatedProductsApiServiceClient>();
            registry.Register<IRelatedProductsApiServiceClient, RelatedProductsApiServiceClient>();
            // RevenueApiServiceClient is registered under four keys, like every other client in
            // this method.
            registry.Register<IWebClient<IRevenueApiServiceAsyncClient>, RevenueApiServiceClient>();
            registry.Register<IRevenueApiServiceAsyncClient, RevenueApiServiceClient>();
            registry.Register<IWebClient<IRevenueApiServiceClient>, RevenueApiServiceClient>();
            registry.Register<IRevenueApiServiceClient, RevenueApiServiceClient>();
            // SalesPrice, SalesPriceType and SyncSalesPrices further down are three separate
            // clients with three separate classes.
            registry.Register<IWebClient<ISalesPriceApiServiceAsyncClient>, SalesPriceApiServiceClient>();
            registry.Register<ISalesPriceApiServiceAsyncClient, SalesPriceApiServiceClient>();
            registry.Register<IWebClient<ISalesPriceApiServiceClient>, SalesPriceApiServiceClient>();
            registry.Register<ISalesPriceApiServiceClient, SalesPriceApiServiceClient>();
            // SalesPriceTypeApiServiceClient backs the SalesPriceType contracts only. The
            // SalesPrice keys above map to a different class.
            registry.Register<IWebClient<ISalesPriceTypeApiServiceAsyncClient>, SalesPriceTypeApiServiceClient>();
            registry.Register<ISalesPriceTypeApiServiceAsyncClient, SalesPriceTypeApiServiceClient>();
            registry.Register<IWebClient<ISalesPriceTypeApiServiceClient>, SalesPriceTypeApiServiceClient>();
            registry.Register<ISalesPriceTypeApiServiceClient, SalesPriceTypeApiServiceClient>();
            // SearchTag and SearchTagType below form a pair of independent groups, each mapping
            // its four keys to its own class.
            registry.Register<IWebClient<ISearchTagApiServiceAsyncClient>, SearchTagApiServiceClient>();
            registry.Register<ISearchTagApiServiceAsyncClient, SearchTagApiServiceClient>();
            registry.Register<IWebClient<ISearchTagApiServiceClient>, SearchTagApiServiceClient>();
            registry.Register<ISearchTagApiServiceClient, SearchTagApiServiceClient>();
            // SearchTagTypeApiServiceClient completes the search-tag pair under the same fixed
            // four-line order.
            registry.Register<IWebClient<ISearchTagTypeApiServiceAsyncClient>, SearchTagTypeApiServiceClient>();
            registry.Register<ISearchTagTypeApiServiceAsyncClient, SearchTagTypeApiServiceClient>();
            registry.Register<IWebClient<ISearchTagTypeApiServiceClient>, SearchTagTypeApiServiceClient>();
            registry.Register<ISearchTagTypeApiServiceClient, SearchTagTypeApiServiceClient>();
            // The name InventoryOrganizationalUnitMirrors is used exactly as declared, plural
            // included. All four lines must match it.
            registry.Register<IWebClient<IInventoryOrganizationalUnitMirrorsApiServiceAsyncClient>, InventoryOrganizationalUnitMirrorsApiServiceClient>();
            registry.Register<IInventoryOrganizationalUnitMirrorsApiServiceAsyncClient, InventoryOrganizationalUnitMirrorsApiServiceClient>();
            registry.Register<IWebClient<IInventoryOrganizationalUnitMirrorsApiServiceClient>, InventoryOrganizationalUnitMirrorsApiServiceClient>();
            registry.Register<IInventoryOrganizationalUnitMirrorsApiServiceClient, InventoryOrganizationalUnitMirrorsApiServiceClient>();
            // ShadowInventory follows the standard pattern, so both its sync and async interfaces,
            // wrapped or not, map to ShadowInventoryApiServiceClient.
            registry.Register<IWebClient<IShadowInventoryApiServiceAsyncClient>, ShadowInventoryApiServiceClient>();
            registry.Register<IShadowInventoryApiServiceAsyncClient, ShadowInventoryApiServiceClient>();
            registry.Register<IWebClient<IShadowInventoryApiServiceClient>, ShadowInventoryApiServiceClient>();
            registry.Register<IShadowInventoryApiServiceClient, ShadowInventoryApiServiceClient>();
            // StockAppendicies is spelled the same way in all four lines here. Correcting it in
            // one place only would break the pairing with the class.
            registry.Register<IWebClient<IStockAppendiciesApiServiceAsyncClient>, StockAppendiciesApiServiceClient>();
            registry.Register<IStockAppendiciesApiServiceAsyncClient, StockAppendiciesApiServiceClient>();
            registry.Register<IWebClient<IStockAppendiciesApiServiceClient>, StockAppendiciesApiServiceClient>();
            registry.Register<IStockAppendiciesApiServiceClient, StockAppendiciesApiServiceClient>();
            // StockBookingOperation starts the run of Stock-prefixed groups. Each of them has its
            // own four keys and its own class.
            registry.Register<IWebClient<IStockBookingOperationApiServiceAsyncClient>, StockBookingOperationApiServiceClient>();
            registry.Register<IStockBookingOperationApiServiceAsyncClient, StockBookingOperationApiServiceClient>();
            registry.Register<IWebClient<IStockBookingOperationApiServiceClient>, StockBookingOperationApiServiceClient>();
            registry.Register<IStockBookingOperationApiServiceClient, StockBookingOperationApiServiceClient>();
            // StockDraftEntry, NotBookedStockDraftEntries and StockDraft below are three separate
            // clients, not one class under several names.
            registry.Register<IWebClient<IStockDraftEntryApiServiceAsyncClient>, StockDraftEntryApiServiceClient>();
            registry.Register<IStockDraftEntryApiServiceAsyncClient, StockDraftEntryApiServiceClient>();
            registry.Register<IWebClient<IStockDraftEntryApiServiceClient>, StockDraftEntryApiServiceClient>();
            registry.Register<IStockDraftEntryApiServiceClient, StockDraftEntryApiServiceClient>();
            // NotBookedStockDraftEntriesApiServiceClient is mapped under its own interfaces only.
            // The StockDraftEntry keys above map elsewhere.
            registry.Register<IWebClient<INotBookedStockDraftEntriesApiServiceAsyncClient>, NotBookedStockDraftEntriesApiServiceClient>();
            registry.Register<INotBookedStockDraftEntriesApiServiceAsyncClient, NotBookedStockDraftEntriesApiServiceClient>();
            registry.Register<IWebClient<INotBookedStockDraftEntriesApiServiceClient>, NotBookedStockDraftEntriesApiServiceClient>();
            registry.Register<INotBookedStockDraftEntriesApiServiceClient, NotBookedStockDraftEntriesApiServiceClient>();
            // RevertSettlement sits among the Stock groups but is registered independently, with
            // the usual four keys.
            registry.Register<IWebClient<IRevertSettlementApiServiceAsyncClient>, RevertSettlementApiServiceClient>();
            registry.Register<IRevertSettlementApiServiceAsyncClient, RevertSettlementApiServiceClient>();
            registry.Register<IWebClient<IRevertSettlementApiServiceClient>, RevertSettlementApiServiceClient>();
            registry.Register<IRevertSettlementApiServiceClient, RevertSettlementApiServiceClient>();
            // StockDraftApiServiceClient backs the StockDraft sync and async contracts and both
            // IWebClient wrappers.
            registry.Register<IWebClient<IStockDraftApiServiceAsyncClient>, StockDraftApiServiceClient>();
            registry.Register<IStockDraftApiServiceAsyncClient, StockDraftApiServiceClient>();
            registry.Register<IWebClient<IStockDraftApiServiceClient>, StockDraftApiServiceClient>();
            registry.Register<IStockDraftApiServiceClient, StockDraftApiServiceClient>();
            // StockAdjustments is a different group from StockAdjustmentRequisition near the top
            // of the method. Each has its own class.
            registry.Register<IWebClient<IStockAdjustmentsApiServiceAsyncClient>, StockAdjustmentsApiServiceClient>();
            registry.Register<IStockAdjustmentsApiServiceAsyncClient, StockAdjustmentsApiServiceClient>();
            registry.Register<IWebClient<IStockAdjustmentsApiServiceClient>, StockAdjustmentsApiServiceClient>();
            registry.Register<IStockAdjustmentsApiServiceClient, StockAdjustmentsApiServiceClient>();
            // StockEntryApiServiceClient is separate from InventoryEntry and NonStockEntry above,
            // each registered under its own interface types.
            registry.Register<IWebClient<IStockEntryApiServiceAsyncClient>, StockEntryApiServiceClient>();
            registry.Register<IStockEntryApiServiceAsyncClient, StockEntryApiServiceClient>();
            registry.Register<IWebClient<IStockEntryApiServiceClient>, StockEntryApiServiceClient>();
            registry.Register<IStockEntryApiServiceClient, StockEntryApiServiceClient>();
            // StockReservation follows the fixed order, so its sync interface comes last in the
            // group, as in every other group.
            registry.Register<IWebClient<IStockReservationApiServiceAsyncClient>, StockReservationApiServiceClient>();
            registry.Register<IStockReservationApiServiceAsyncClient, StockReservationApiServiceClient>();
            registry.Register<IWebClient<IStockReservationApiServiceClient>, StockReservationApiServiceClient>();
            registry.Register<IStockReservationApiServiceClient, StockReservationApiServiceClient>();
            // StockMetadataRecordApiServiceClient is paired with four service types. No other
            // group registers these keys.
            registry.Register<IWebClient<IStockMetadataRecordApiServiceAsyncClient>, StockMetadataRecordApiServiceClient>();
            registry.Register<IStockMetadataRecordApiServiceAsyncClient, StockMetadataRecordApiServiceClient>();
            registry.Register<IWebClient<IStockMetadataRecordApiServiceClient>, StockMetadataRecordApiServiceClient>();
            registry.Register<IStockMetadataRecordApiServiceClient, StockMetadataRecordApiServiceClient>();
            // StockNumberSeries is distinct from InventoryCommonNumberSeries earlier in the
            // method, with its own class and keys.
            registry.Register<IWebClient<IStockNumberSeriesApiServiceAsyncClient>, StockNumberSeriesApiServiceClient>();
            registry.Register<IStockNumberSeriesApiServiceAsyncClient, StockNumberSeriesApiServiceClient>();
            registry.Register<IWebClient<IStockNumberSeriesApiServiceClient>, StockNumberSeriesApiServiceClient>();
            registry.Register<IStockNumberSeriesApiServiceClient, StockNumberSeriesApiServiceClient>();
            // StockProductInstanceDraft is separate from both the ProductInstance groups and the
            // StockDraft group.
            registry.Register<IWebClient<IStockProductInstanceDraftApiServiceAsyncClient>, StockProductInstanceDraftApiServiceClient>();
            registry.Register<IStockProductInstanceDraftApiServiceAsyncClient, StockProductInstanceDraftApiServiceClient>();
            registry.Register<IWebClient<IStockProductInstanceDraftApiServiceClient>, StockProductInstanceDraftApiServiceClient>();
            registry.Register<IStockProductInstanceDraftApiServiceClient, StockProductInstanceDraftApiServiceClient>();
            // StockSetupApiServiceClient backs its sync and async interfaces plus both IWebClient
            // wrappers.
            registry.Register<IWebClient<IStockSetupApiServiceAsyncClient>, StockSetupApiServiceClient>();
            registry.Register<IStockSetupApiServiceAsyncClient, StockSetupApiServiceClient>();
            registry.Register<IWebClient<IStockSetupApiServiceClient>, StockSetupApiServiceClient>();
            registry.Register<IStockSetupApiServiceClient, StockSetupApiServiceClient>();
            // StockSummary follows the standard four-key pattern without variation.
            registry.Register<IWebClient<IStockSummaryApiServiceAsyncClient>, StockSummaryApiServiceClient>();
            registry.Register<IStockSummaryApiServiceAsyncClient, StockSummaryApiServiceClient>();
            registry.Register<IWebClient<IStockSummaryApiServiceClient>, StockSummaryApiServiceClient>();
            registry.Register<IStockSummaryApiServiceClient, StockSummaryApiServiceClient>();
            // StockTransfer and StockTransferDraft below are two clients with two classes, each
            // with its own four keys.
            registry.Register<IWebClient<IStockTransferApiServiceAsyncClient>, StockTransferApiServiceClient>();
            registry.Register<IStockTransferApiServiceAsyncClient, StockTransferApiServiceClient>();
            registry.Register<IWebClient<IStockTransferApiServiceClient>, StockTransferApiServiceClient>();
            registry.Register<IStockTransferApiServiceClient, StockTransferApiServiceClient>();
            // StockTransferDraftApiServiceClient is not mapped under the StockTransfer keys above,
            // only under its own.
            registry.Register<IWebClient<IStockTransferDraftApiServiceAsyncClient>, StockTransferDraftApiServiceClient>();
            registry.Register<IStockTransferDraftApiServiceAsyncClient, StockTransferDraftApiServiceClient>();
            registry.Register<IWebClient<IStockTransferDraftApiServiceClient>, StockTransferDraftApiServiceClient>();
            registry.Register<IStockTransferDraftApiServiceClient, StockTransferDraftApiServiceClient>();
            // SyncSalesPrices has its own class, independent of the SalesPrice and SalesPriceType
            // clients registered earlier.
            registry.Register<IWebClient<ISyncSalesPricesApiServiceAsyncClient>, SyncSalesPricesApiServiceClient>();
            registry.Register<ISyncSalesPricesApiServiceAsyncClient, SyncSalesPricesApiServiceClient>();
            registry.Register<IWebClient<ISyncSalesPricesApiServiceClient>, SyncSalesPricesApiServiceClient>();
            registry.Register<ISyncSalesPricesApiServiceClient, SyncSalesPricesApiServiceClient>();
            // InventoryTestDataApiServiceClient is registered with the same four unconditional
            // calls as every other client. Nothing in this method sets it apart.
            registry.Register<IWebClient<IInventoryTestDataApiServiceAsyncClient>, InventoryTestDataApiServiceClient>();
            registry.Register<IInventoryTestDataApiServiceAsyncClient, InventoryTestDataApiServiceClient>();
            registry.Register<IWebClient<IInventoryTestDataApiServiceClient>, InventoryTestDataApiServiceClient>();
            registry.Register<IInventoryTestDataApiServiceClient, InventoryTestDataApiServiceClient>();
            // InventoryHtmlSanitation is the final group. After these four lines the method
            // returns, having made 296 Register calls for 74 client classes.
            registry.Register<IWebClient<IInventoryHtmlSanitationApiServiceAsyncClient>, InventoryHtmlSanitationApiServiceClient>();
            registry.Register<IInventoryHtmlSanitationApiServiceAsyncClient, InventoryHtmlSanitationApiServiceClient>();
            registry.Register<IWebClient<IInventoryHtmlSanitationApiServiceClient>, InventoryHtmlSanitationApiServiceClient>();
            registry.Register<IInventoryHtmlSanitationApiServiceClient, InventoryHtmlSanitationApiServiceClient>();
        }
        #endregion

        #endregion
    }
}
