/*
 * Declares fifteen synchronous Shopify sync calls: a gift card export, six requisition page reads,
 * an order-import payload read, order import and reimport, four re-enqueues of failed
 * requisitions, and a sync start. Queries take a Request type and actions take a Command type, and
 * every call returns a Response wrapping its result. Each is marked MustUseReturnValue.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
  public interface IShopifySyncApiServiceClient
  {
    [MustUseReturnValue]
    Response<ExportShopifyGiftCardsResult> ExportShopifyGiftCards(ExportShopifyGiftCardsCommand command);

    /// <summary>
    /// Each page read takes a request type specific to its requisition kind and returns a matching
    /// page result.
    /// </summary>
    [MustUseReturnValue]
    Response<GiftCardShopifySyncRequisitionPageResult> GetGiftCardShopifySyncRequisitionPage(GetGiftCardShopifySyncRequisitionPageRequest request);

    [MustUseReturnValue]
    Response<ProductShopifyExportRequisitionPageResult> GetProductShopifyExportRequisitionPage(GetProductShopifyExportRequisitionPageRequest request);

    [MustUseReturnValue]
    Response<SalesOrderShopifyExportRequisitionPageResult> GetSalesOrderShopifyExportRequisitionPage(GetSalesOrderShopifyExportRequisitionPageRequest request);

    [MustUseReturnValue]
    Response<SearchTagShopifyExportRequisitionPageResult> GetSearchTagShopifyExportRequisitionPage(GetSearchTagShopifyExportRequisitionPageRequest request);

    [MustUseReturnValue]
    Response<ShopifyOrderImportRequisitionPageResult> GetShopifyOrderImportRequisitionPage(GetShopifyOrderImportRequisitionPageRequest request);

    /// <summary>
    /// This is the only call returning a plain string rather than a named result type or Unit.
    /// </summary>
    [MustUseReturnValue]
    Response<string> GetShopifyOrderImportRequisitionPayload(GetShopifyOrderImportRequisitionPayloadRequest request);

    [MustUseReturnValue]
    Response<ShopifySyncRequisitionPageResult> GetShopifySyncRequisitionPage(GetShopifySyncRequisitionPageRequest request);

    [MustUseReturnValue]
    Response<ImportShopifyOrdersResult> ImportShopifyOrders(ImportShopifyOrdersCommand command);

    /// <summary>
    /// Re-enqueue calls return Response&lt;Unit&gt;, so they report no count of requisitions put
    /// back, only the Response.
    /// </summary>
    [MustUseReturnValue]
    Response<Unit> ReenqueueFailedGiftCardShopifySyncRequisitions(ReenqueueFailedGiftCardShopifySyncRequisitionsCommand command);

    [MustUseReturnValue]
    Response<Unit> ReenqueueFailedProductShopifyExportRequisitions(ReenqueueFailedProductShopifyExportRequisitionsCommand command);

    [MustUseReturnValue]
    Response<Unit> ReenqueueFailedSalesOrderShopifyExportRequisitions(ReenqueueFailedSalesOrderShopifyExportRequisitionsCommand command);

    [MustUseReturnValue]
    Response<Unit> ReenqueueFailedSearchTagShopifyExportRequisitions(ReenqueueFailedSearchTagShopifyExportRequisitionsCommand command);

    /// <summary>
    /// ReimportShopifyOrders uses a command and result of its own, distinct from those of
    /// ImportShopifyOrders.
    /// </summary>
    [MustUseReturnValue]
    Response<ReimportShopifyOrdersResult> ReimportShopifyOrders(ReimportShopifyOrdersCommand command);

    [MustUseReturnValue]
    Response<StartShopifySyncResult> StartShopifySync(StartShopifySyncCommand command);
  }
}
