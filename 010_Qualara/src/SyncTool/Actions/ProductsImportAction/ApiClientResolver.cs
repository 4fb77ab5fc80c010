/*
 * Resolves sixteen service clients for inventory, actor, webshop and media services from the
 * application container, all at construction, and exposes them as properties. Import code can then
 * take every client it needs from one object. The constructor stores the container first and then
 * calls ResolveApiClients, which assigns every property. The setters are private, so only this
 * class can replace a client.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.App;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.Media.Web.ServiceClients;
using Qualara.WebShop.Web.ServiceClients;

namespace Qualara.SyncTool.Actions.ProductsImportAction;

public class ApiClientResolver
{
    /// <summary>
    /// Kept so ResolveApiClients can reach it; no other shown member reads it after construction.
    /// </summary>
    private IAppContainer AppContainer { get; set; }
    public IStockDraftApiServiceClient StockDraftClient { get; private set; }
    public IStockAppendiciesApiServiceClient AppendixApi { get; private set; }
    public IProductLocationApiServiceClient ProductLocationApiClient { get; private set; }
    public IActorApiServiceClient ActorApiServiceClient { get; private set; }
    public IProductSupplierApiServiceClient ProductSupplierApiServiceClient { get; private set; }
    public IProductTemplateApiServiceClient ProductTemplateApiServiceClient { get; private set; }
    public ISalesPriceTypeApiServiceClient SalesPriceTypeApiServiceClient { get; private set; }
    public IWebshopCategoryApiServiceClient WebShopCategoryApiService { get; private set; }
    public IStockDraftEntryApiServiceClient StockDraftEntryClient { get; private set; }
    public IProductApiServiceClient ProductApiServiceClient { get; private set; }
    public IInventoryBarCodeApiServiceClient InventoryBarCodeApiServiceClient { get; private set; }
    public IProductVariantApiServiceClient ProductVariantApiServiceClient { get; private set; }
    public IProductInstanceApiServiceClient ProductInstanceApiServiceClient { get; private set; }
    public IMediaItemApiServiceAsyncClient MediaItemApiServiceClient { get; private set; }
    public IProductCategoryApiServiceClient ProductCategoryServiceClient { get; private set; }
    public IProductAttributeApiServiceClient ProductAttributeApiServiceClient { get; private set; }

    public ApiClientResolver(IAppContainer appContainer)
    {
        AppContainer = appContainer;
        // Must run after AppContainer is assigned, because ResolveApiClients reads it. When the
        // constructor returns, all sixteen properties have been resolved.
        ResolveApiClients();
    }

    /// <summary>
    /// Asks the container once for each client interface, in a fixed order. Code using this class
    /// then reads the stored instances rather than going back to the container.
    /// </summary>
    private void ResolveApiClients()
    {
        StockDraftClient = AppContainer.Resolve<IStockDraftApiServiceClient>();
        AppendixApi = AppContainer.Resolve<IStockAppendiciesApiServiceClient>();
        ProductLocationApiClient = AppContainer.Resolve<IProductLocationApiServiceClient>();
        ActorApiServiceClient = AppContainer.Resolve<IActorApiServiceClient>();
        ProductSupplierApiServiceClient = AppContainer.Resolve<IProductSupplierApiServiceClient>();
        ProductTemplateApiServiceClient = AppContainer.Resolve<IProductTemplateApiServiceClient>();
        SalesPriceTypeApiServiceClient = AppContainer.Resolve<ISalesPriceTypeApiServiceClient>();
        WebShopCategoryApiService = AppContainer.Resolve<IWebshopCategoryApiServiceClient>();
        StockDraftEntryClient = AppContainer.Resolve<IStockDraftEntryApiServiceClient>();
        ProductApiServiceClient = AppContainer.Resolve<IProductApiServiceClient>();
        InventoryBarCodeApiServiceClient = AppContainer.Resolve<IInventoryBarCodeApiServiceClient>();
        ProductVariantApiServiceClient = AppContainer.Resolve<IProductVariantApiServiceClient>();
        ProductInstanceApiServiceClient = AppContainer.Resolve<IProductInstanceApiServiceClient>();
        // This property holds the asynchronous media-item client interface, not a synchronous one
        // like the others.
        MediaItemApiServiceClient = AppContainer.Resolve<IMediaItemApiServiceAsyncClient>();
        ProductCategoryServiceClient = AppContainer.Resolve<IProductCategoryApiServiceClient>();
        ProductAttributeApiServiceClient = AppContainer.Resolve<IProductAttributeApiServiceClient>();
    }
}
