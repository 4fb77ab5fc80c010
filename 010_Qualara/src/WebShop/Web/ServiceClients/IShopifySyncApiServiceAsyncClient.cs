/*
 * Adds fifteen Task-returning counterparts to the synchronous Shopify sync client, one for each of
 * its fifteen calls. Each takes the same request or command and returns the same Response type.
 * Because the interface inherits IShopifySyncApiServiceClient, an implementation supplies both
 * forms of every call. Every method is marked MustUseReturnValue.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
  public interface IShopifySyncApiServiceAsyncClient : IShopifySyncApiServiceClient
  {
    [MustUseReturnValue]
    Task<Response<ExportShopifyGiftCardsResult>> ExportShopifyGiftCardsAsync(ExportShopifyGiftCardsCommand command);

    /// <summary>
    /// Six page reads are declared here, one per requisition kind. Each takes its own Request type
    /// and returns its own page result type.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<GiftCardShopifySyncRequisitionPageResult>> GetGiftCardShopifySyncRequisitionPageAsync(GetGiftCardShopifySyncRequisitionPageRequest request);

    [MustUseReturnValue]
    Task<Response<ProductShopifyExportRequisitionPageResult>> GetProductShopifyExportRequisitionPageAsync(GetProductShopifyExportRequisitionPageRequest request);

    [MustUseReturnValue]
    Task<Response<SalesOrderShopifyExportRequisitionPageResult>> GetSalesOrderShopifyExportRequisitionPageAsync(GetSalesOrderShopifyExportRequisitionPageRequest request);

    [MustUseReturnValue]
    Task<Response<SearchTagShopifyExportRequisitionPageResult>> GetSearchTagShopifyExportRequisitionPageAsync(GetSearchTagShopifyExportRequisitionPageRequest request);

    [MustUseReturnValue]
    Task<Response<ShopifyOrderImportRequisitionPageResult>> GetShopifyOrderImportRequisitionPageAsync(GetShopifyOrderImportRequisitionPageRequest request);

    /// <summary>
    /// The payload comes back as a plain string inside the Response, not as a typed result.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<string>> GetShopifyOrderImportRequisitionPayloadAsync(GetShopifyOrderImportRequisitionPayloadRequest request);

    [MustUseReturnValue]
    Task<Response<ShopifySyncRequisitionPageResult>> GetShopifySyncRequisitionPageAsync(GetShopifySyncRequisitionPageRequest request);

    [MustUseReturnValue]
    Task<Response<ImportShopifyOrdersResult>> ImportShopifyOrdersAsync(ImportShopifyOrdersCommand command);

    /// <summary>
    /// The four re-enqueue calls cover gift card, product, sales order and search tag requisitions.
    /// Each returns Response&lt;Unit&gt;, so nothing but the Response itself comes back.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<Unit>> ReenqueueFailedGiftCardShopifySyncRequisitionsAsync(ReenqueueFailedGiftCardShopifySyncRequisitionsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ReenqueueFailedProductShopifyExportRequisitionsAsync(ReenqueueFailedProductShopifyExportRequisitionsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ReenqueueFailedSalesOrderShopifyExportRequisitionsAsync(ReenqueueFailedSalesOrderShopifyExportRequisitionsCommand command);

    [MustUseReturnValue]
    Task<Response<Unit>> ReenqueueFailedSearchTagShopifyExportRequisitionsAsync(ReenqueueFailedSearchTagShopifyExportRequisitionsCommand command);

    /// <summary>
    /// Reimport has its own command and result types, separate from ImportShopifyOrdersAsync.
    /// </summary>
    [MustUseReturnValue]
    Task<Response<ReimportShopifyOrdersResult>> ReimportShopifyOrdersAsync(ReimportShopifyOrdersCommand command);

    [MustUseReturnValue]
    Task<Response<StartShopifySyncResult>> StartShopifySyncAsync(StartShopifySyncCommand command);
  }
}
