/*
 * Gets a product import ready by loading reference data from the service APIs into in-memory
 * lookups, and lists the products that already exist at the destination. The constructor builds
 * helpers from the app container and the import options. Init then fills the fields for
 * attributes, image files, price types, templates, the stock draft, locations and categories.
 * Those fields stay null until Init has run. GetDestinationIdentifiers pages through the
 * destination's products to build an identifier-to-id map. It also seeds
 * ProductIdentifierToProductPageEntryMapping with a null placeholder for each identifier.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Paging.Util;
using Qualara.Core.DateAndTime;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Actions.SearchTagsImportAction;
using Qualara.SyncTool.Actions.WebShopCategoriesImportAction;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Common.DiscountCodes;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Qualara.SyncTool.Actions.ProductsImportAction {
    public partial class ProductsImport : BaseEntityImportV2<ExternalProduct, DestinationProductExtendend, ProductModifications, ProductImportOptions> {
        private int _appendixNumber;
        private IList<SalesPriceType> _availablePriceTypes;
        private readonly CatalogHelper _catalogHelper;
        private IList<ProductAttribute> _possibleAttributes;
        private Dictionary<string, ProductAttribute> _productAttributes;
        private Dictionary<string, ProductCategory> _productCategories;
        private ConcurrentDictionary<string, int> _productLocations;
        private ProductTemplate _standardInstanceTemplate;
        private ProductTemplate _standardTemplate;
        private ProductTemplate _standardVariantTemplate;
        private int _stockCreatedCount;
        private readonly SearchTagHelper _searchTagHelper;
        private WebShopCategoriesHelper _webShopCategoriesHelper;
        private Dictionary<string, Product> _mergeToIdentifierProducts;
        private Dictionary<int, List<Qualara.Media.Web.ServiceClients.MediaItem>> _productMediaItems;
        private Dictionary<int, List<Qualara.Media.Web.ServiceClients.MediaItem>> _variantMediaItems;
        private readonly ApiClientResolver _apiResolver;
        private readonly SourceProductRetriever _sourceProductRetriever;
        private readonly ProductSupplierByIdentifierResolver _supplierProductIdentifierResolver;
        private DiscountCodePricing _discountCodePricing;
        private bool? _hasOnlyUpdateIfMainSupplierMappings;
        private readonly ITimeService _timeService;
        private const int AttributeStringValueMaxLength = 255;
        private const int AttributeUrlValueMaxLength = 2083;
        private const int AttributeMemoValueMaxLength = 2500;
        private Dictionary<(decimal? CostPrice, decimal? DefaultCostPrice), List<(int ProductId, OperationResult OperationResult)>> _pendingNewCostPrices;
        private AdaptiveParallel _createParallel;
        private StockDraft StockDraft { get; set; }
        private IList<ProductTemplate> Templates { get; set; }
        private ProductLocation DefaultProductLocation { get; set; }
        private List<string> _allFiles = new List<string>();
        /// <summary>
        /// Two supplier caches cover both directions, one from identifier to id and one from id to
        /// identifier; being concurrent dictionaries, they can be read and written from several
        /// threads at once.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _supplierCache = new ConcurrentDictionary<string, int>();
        private readonly ConcurrentDictionary<int, string> _supplierCacheIdToIdentifier = new ConcurrentDictionary<int, string>();
        /// <summary>
        /// GetDestinationIdentifiers fills this with a null value per identifier using Add, which
        /// throws on a key already present, so that method can run only once per instance.
        /// </summary>
        private Dictionary<string, ProductPageEntry> ProductIdentifierToProductPageEntryMapping { get; } = new Dictionary<string, ProductPageEntry>();


        #region Init
        /// <summary>
        /// The base constructor runs before this body, so AppContainer, Error, _oleDbDataRetriever
        /// and _importOptions are already available to the helpers built here.
        /// </summary>
        public ProductsImport(ModelController modelController, ProductImportOptions importOptions) : base(modelController, importOptions) {
            _apiResolver = new ApiClientResolver(AppContainer);
            _timeService = AppContainer.Resolve<ITimeService>();
            _supplierProductIdentifierResolver = new ProductSupplierByIdentifierResolver(_apiResolver, Error);
            _catalogHelper = new CatalogHelper(AppContainer, importOptions.AllowCreateCatalogValues);
            _searchTagHelper = new SearchTagHelper(AppContainer, importOptions.SearchTagTypeSystemName);
            _sourceProductRetriever = new SourceProductRetriever(_oleDbDataRetriever, _importOptions);
        }

        protected override void Init() {
            base.Init();
            // Keeps the full attribute list as returned by the service; _productAttributes further
            // down holds the same data keyed by SystemName.
            _possibleAttributes = _apiResolver.ProductAttributeApiServiceClient.GetProductAttributes(new GetProductAttributesRequest()).UnwrapValue();

            if (!string.IsNullOrWhiteSpace(_importOptions.ImageFolder)) {
                // Collects full paths of every file in the image folder and all its subfolders,
                // whatever the extension; with no folder configured the list stays empty.
                _allFiles = Directory.GetFiles(_importOptions.ImageFolder, "*.*", SearchOption.AllDirectories).ToList();
            }

            _webShopCategoriesHelper = new WebShopCategoriesHelper(AppContainer, _importOptions.WebShopName, OrganizationalUnitId);
            _discountCodePricing = new DiscountCodePricing(
                AppContainer,
                OrganizationalUnitId,
                DiscountCodeStore.ForTenant(Model.ActiveSessionInfo?.TargetPlatform, Model.ActiveSessionInfo?.Tenant),
                DiscountCodePricing.CostPriceTargetsOf(Model.Settings.ActiveStepSettings),
                _importOptions.OnlyProcessForSupplierIdentifier);

            // Web shop categories are loaded only when a web shop name is set, while search tags
            // are always loaded.
            if (!string.IsNullOrEmpty(_importOptions.WebShopName)) {
                _webShopCategoriesHelper.LoadWebShopCategories();
            }
            _searchTagHelper.LoadSearchTags();

            ISalesPriceTypeApiServiceClient priceTypeApiServiceClient = _apiResolver.SalesPriceTypeApiServiceClient;
            _availablePriceTypes = priceTypeApiServiceClient.GetSalesPriceTypes(new GetSalesPriceTypesRequest()).UnwrapValue();
            Templates = _apiResolver.ProductTemplateApiServiceClient.GetProductTemplates(new GetProductTemplatesRequest())
                .UnwrapValue();

            // SingleOrDefault yields null when no template has the configured system name and
            // throws when two templates share it.
            _standardTemplate = Templates.SingleOrDefault(t => t.SystemName == _importOptions.Template);
            _standardVariantTemplate = Templates.SingleOrDefault(t => t.SystemName == _importOptions.VariantTemplate);
            _standardInstanceTemplate = Templates.SingleOrDefault(t => t.SystemName == _importOptions.InstanceTemplate);

            IReadOnlyList<StockDraftInfo> stockDraftsInfo = _apiResolver.StockDraftClient
              .GetAllStockDraftsInfo(new GetAllStockDraftsInfoRequest())
              .UnwrapValue();

            // A named stock draft must exist, otherwise the import stops with an exception;
            // without a name, the first Settlement draft is used, and StockDraft is null if there
            // is none.
            if (!string.IsNullOrWhiteSpace(_importOptions.StockDraft)) {
                StockDraftInfo draft = stockDraftsInfo.SingleOrDefault(draft => draft.StockDraft.DisplayName == _importOptions.StockDraft);
                if (draft == null) {
                    throw new Exception("Stock draft not found " + _importOptions.StockDraft);
                }
                StockDraft = draft.StockDraft;
            } else {
                StockDraft = stockDraftsInfo.FirstOrDefault(d => d.StockDraft.Kind == StockDraftKind.Settlement)?.StockDraft;
            }

            // The response is unwrapped twice, first for the call result and then for the value
            // that result carries.
            DefaultProductLocation = _apiResolver.ProductLocationApiClient
                .GetDefaultProductLocationOfOu(new GetDefaultProductLocationOfOuRequest() { OrganizationalUnitId = OrganizationalUnitId })
                .UnwrapValue()
                .UnwrapValue();

            IList<int> ouIds = new List<int> { OrganizationalUnitId };
            // Reads every location of this organizational unit page by page and drops those whose
            // display name is "n/a".
            List<ProductLocation> locations = EntityByPageRetriever
                .GetByPages(pageArgs => new GetProductLocationPageRequest {
                    OrganizationalUnitIds = ouIds.ToOptional(),
                    Offset = pageArgs.Offset,
                    Count = pageArgs.Count
                }, it => _apiResolver.ProductLocationApiClient.GetProductLocationPage(it).UnwrapValue())
                .Where(d => d.DisplayName != "n/a").ToList();

            _productLocations = new ConcurrentDictionary<string, int>();
            // Locations are grouped by display name so each name maps to one id: the one flagged
            // IsDefault, else the first in the group. For example, "Shelf A" with ids 5 and 9,
            // where only 9 is default, maps to 9.
            foreach (var kvp in locations
                         .GroupBy(pl => pl.DisplayName)
                         .ToDictionary(grp => grp.Key, grp => grp.ToList())) {
                var selectedValue = kvp.Value.FirstOrDefault(pl => pl.IsDefault) ?? kvp.Value.FirstOrDefault();
                if (selectedValue != null) {
                    _productLocations.TryAdd(kvp.Key, selectedValue.Id);
                }
            }

            // Keys are upper-cased identifiers, so lookups must upper-case too; two identifiers
            // differing only by case would make ToDictionary throw.
            _productCategories = _apiResolver.ProductCategoryServiceClient.GetProductCategories(new GetProductCategoriesRequest())
                .UnwrapValue().ToDictionary(pc => pc.Identifier.ToUpper(), pc => pc);
            _productAttributes = _apiResolver.ProductAttributeApiServiceClient.GetProductAttributes(new GetProductAttributesRequest())
                .UnwrapValue().ToDictionary(pa => pa.SystemName, pa => pa);
        }
        #endregion

        #region Abstract Members Implementation

        /// <summary>
        /// Builds a map from product identifier to product id for everything already at the
        /// destination, fetching lightweight product info 100 entries at a time.
        /// </summary>
        protected override Dictionary<string, int> GetDestinationIdentifiers() {
            var result = new Dictionary<string, int> { };
            int overallEntryCounter = 0;
            int offset = 0;
            do {
                // Only the first request asks for the overall entry count, which becomes the loop
                // bound.
                var apiResult = _apiResolver.ProductApiServiceClient.GetProductInfoLitePage(new GetProductInfoLitePageRequest {
                    Offset = offset,
                    IncludeOverallEntryCount = offset == 0,
                    Count = 100,
                });
                // A failed page is logged and turned into an exception, so no partial map is
                // returned.
                if (apiResult.IsFailed) {
                    Logger.Error(apiResult.Error.Message);
                    throw new Exception(apiResult.Error.Message);
                }
                var productInfoLitePageResult = apiResult.UnwrapValue();
                var productsLite = productInfoLitePageResult.Entries;

                foreach (var productLite in productsLite) {
                    // When an identifier repeats, the first id seen is kept and the later one is
                    // only logged as a warning.
                    if (!result.ContainsKey(productLite.Identifier)) {
                        ProductIdentifierToProductPageEntryMapping.Add(productLite.Identifier, null);
                        result.Add(productLite.Identifier, productLite.Id);
                    } else {
                        Logger.Warn("Duplicate found " + productLite.Identifier);
                    }
                }
                if (offset == 0) {
                    overallEntryCounter = productInfoLitePageResult.OverallEntryCount.GetValueOrDefault();
                }

                // The offset moves by the number of entries actually returned. With 250 products,
                // requests start at 0, 100 and 200, and the loop ends when the offset reaches 250;
                // with 0 products it ends after the first request.
                offset += productsLite.Count();
                Model.Information = string.Format(Resource.StatusFetchingIdentifiers, result.Count, overallEntryCounter);
                // Progress is reported and cancellation is checked after every page, so a cancel
                // takes effect between requests.
                Model.CancellationToken.ThrowIfCancellationRequested();
            } while (offset < overallEntryCounter);
            return result;
        }

        #endregion
    }
}
