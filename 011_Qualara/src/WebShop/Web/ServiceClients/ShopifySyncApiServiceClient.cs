/*
 * Exposes remote Shopify sync operations as pairs of synchronous and asynchronous methods built on
 * an injected HTTP sender. These operations export gift cards, import and reimport orders, start a
 * sync, fetch pages of requisitions of several kinds and re-enqueue failed ones. Each method
 * forwards its request or command unchanged to the sender under "webShop", "shopifySync" and an
 * operation name, and returns the typed Response it yields. Synchronous methods log any exception
 * as a warning and rethrow it, while asynchronous ones return the sender's task directly.
 * Operations are ordered alphabetically, with each async method placed before its sync twin.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Net;

namespace Qualara.WebShop.Web.ServiceClients;

/// <summary>
/// A single instance serves both the async and the sync interface. The base is typed by the async
/// interface, which Service returns.
/// </summary>
internal class ShopifySyncApiServiceClient : WebClient<IShopifySyncApiServiceAsyncClient>, IShopifySyncApiServiceAsyncClient, IShopifySyncApiServiceClient
{
    /// <summary>
    /// Only hands its dependencies to the base. The log is typed to this class, and the base
    /// supplies the _log and _httpSender fields used below.
    /// </summary>
    public ShopifySyncApiServiceClient(WebClientConfiguration config, ILog<ShopifySyncApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Yields this instance, so calls the base makes through Service land on the async methods in
    /// this class.
    /// </summary>
    public override IShopifySyncApiServiceAsyncClient Service => this;

    /// <summary>
    /// The task is returned without awaiting or wrapping, so a fault is not logged here. It
    /// surfaces where the caller awaits, or immediately if PostAsync throws synchronously.
    /// </summary>
    public Task<Response<ExportShopifyGiftCardsResult>> ExportShopifyGiftCardsAsync(ExportShopifyGiftCardsCommand command)
    {
        var result = _httpSender.PostAsync<Response<ExportShopifyGiftCardsResult>>(command, "webShop", "shopifySync", "exportShopifyGiftCards");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Blocking twin of the method above. Keep the segments identical to the async version, because
    /// besides the payload types they are the only per-operation input.
    /// </summary>
    public Response<ExportShopifyGiftCardsResult> ExportShopifyGiftCards(ExportShopifyGiftCardsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<ExportShopifyGiftCardsResult>>(command, "webShop", "shopifySync", "exportShopifyGiftCards");
        }
        catch (Exception ex)
        {
            // Logs the full exception text as a warning. Then throw; rethrows the same object with
            // its stack intact, so the caller still sees the original failure.
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Adds no paging logic of its own. Whatever selects the page travels inside the request
    /// object, and the page comes back inside the result type.
    /// </summary>
    public Task<Response<GiftCardShopifySyncRequisitionPageResult>> GetGiftCardShopifySyncRequisitionPageAsync(GetGiftCardShopifySyncRequisitionPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<GiftCardShopifySyncRequisitionPageResult>>(request, "webShop", "shopifySync", "getGiftCardShopifySyncRequisitionPage");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Like every synchronous method here, it catches only to log: nothing is swallowed or
    /// translated into a different exception.
    /// </summary>
    public Response<GiftCardShopifySyncRequisitionPageResult> GetGiftCardShopifySyncRequisitionPage(GetGiftCardShopifySyncRequisitionPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GiftCardShopifySyncRequisitionPageResult>>(request, "webShop", "shopifySync", "getGiftCardShopifySyncRequisitionPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Same pattern as the gift card page call, using request and result types specific to product
    /// export requisitions.
    /// </summary>
    public Task<Response<ProductShopifyExportRequisitionPageResult>> GetProductShopifyExportRequisitionPageAsync(GetProductShopifyExportRequisitionPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<ProductShopifyExportRequisitionPageResult>>(request, "webShop", "shopifySync", "getProductShopifyExportRequisitionPage");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// The operation name here must match the one used by the async variant so that both reach the
    /// same operation.
    /// </summary>
    public Response<ProductShopifyExportRequisitionPageResult> GetProductShopifyExportRequisitionPage(GetProductShopifyExportRequisitionPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ProductShopifyExportRequisitionPageResult>>(request, "webShop", "shopifySync", "getProductShopifyExportRequisitionPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Sales order export pages follow the same pattern with their own request and result types.
    /// </summary>
    public Task<Response<SalesOrderShopifyExportRequisitionPageResult>> GetSalesOrderShopifyExportRequisitionPageAsync(GetSalesOrderShopifyExportRequisitionPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<SalesOrderShopifyExportRequisitionPageResult>>(request, "webShop", "shopifySync", "getSalesOrderShopifyExportRequisitionPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SalesOrderShopifyExportRequisitionPageResult> GetSalesOrderShopifyExportRequisitionPage(GetSalesOrderShopifyExportRequisitionPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<SalesOrderShopifyExportRequisitionPageResult>>(request, "webShop", "shopifySync", "getSalesOrderShopifyExportRequisitionPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Search tag export pages follow the same pattern with their own request and result types.
    /// </summary>
    public Task<Response<SearchTagShopifyExportRequisitionPageResult>> GetSearchTagShopifyExportRequisitionPageAsync(GetSearchTagShopifyExportRequisitionPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<SearchTagShopifyExportRequisitionPageResult>>(request, "webShop", "shopifySync", "getSearchTagShopifyExportRequisitionPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<SearchTagShopifyExportRequisitionPageResult> GetSearchTagShopifyExportRequisitionPage(GetSearchTagShopifyExportRequisitionPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<SearchTagShopifyExportRequisitionPageResult>>(request, "webShop", "shopifySync", "getSearchTagShopifyExportRequisitionPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns a page of order import requisitions. The stored payload of a single requisition is
    /// fetched separately by the payload call below.
    /// </summary>
    public Task<Response<ShopifyOrderImportRequisitionPageResult>> GetShopifyOrderImportRequisitionPageAsync(GetShopifyOrderImportRequisitionPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<ShopifyOrderImportRequisitionPageResult>>(request, "webShop", "shopifySync", "getShopifyOrderImportRequisitionPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<ShopifyOrderImportRequisitionPageResult> GetShopifyOrderImportRequisitionPage(GetShopifyOrderImportRequisitionPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ShopifyOrderImportRequisitionPageResult>>(request, "webShop", "shopifySync", "getShopifyOrderImportRequisitionPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Response&lt;string&gt; carries the payload as plain text. This client does no parsing, so
    /// interpreting the string is up to the caller.
    /// </summary>
    public Task<Response<string>> GetShopifyOrderImportRequisitionPayloadAsync(GetShopifyOrderImportRequisitionPayloadRequest request)
    {
        var result = _httpSender.PostAsync<Response<string>>(request, "webShop", "shopifySync", "getShopifyOrderImportRequisitionPayload");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Failures are logged and rethrown here exactly as for the typed results; a string result
    /// changes nothing in the error path.
    /// </summary>
    public Response<string> GetShopifyOrderImportRequisitionPayload(GetShopifyOrderImportRequisitionPayloadRequest request)
    {
        try
        {
            return _httpSender.Post<Response<string>>(request, "webShop", "shopifySync", "getShopifyOrderImportRequisitionPayload");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Uses a general sync requisition page type, separate from the kind-specific page calls above.
    /// </summary>
    public Task<Response<ShopifySyncRequisitionPageResult>> GetShopifySyncRequisitionPageAsync(GetShopifySyncRequisitionPageRequest request)
    {
        var result = _httpSender.PostAsync<Response<ShopifySyncRequisitionPageResult>>(request, "webShop", "shopifySync", "getShopifySyncRequisitionPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<ShopifySyncRequisitionPageResult> GetShopifySyncRequisitionPage(GetShopifySyncRequisitionPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ShopifySyncRequisitionPageResult>>(request, "webShop", "shopifySync", "getShopifySyncRequisitionPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Takes a command rather than a request. Like every other call in this class it is still sent
    /// through the same post method, and its outcome comes back in ImportShopifyOrdersResult.
    /// </summary>
    public Task<Response<ImportShopifyOrdersResult>> ImportShopifyOrdersAsync(ImportShopifyOrdersCommand command)
    {
        var result = _httpSender.PostAsync<Response<ImportShopifyOrdersResult>>(command, "webShop", "shopifySync", "importShopifyOrders");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Any exception from the sender, whether raised during transport or while reading the
    /// response, is logged here and then rethrown.
    /// </summary>
    public Response<ImportShopifyOrdersResult> ImportShopifyOrders(ImportShopifyOrdersCommand command)
    {
        try
        {
            return _httpSender.Post<Response<ImportShopifyOrdersResult>>(command, "webShop", "shopifySync", "importShopifyOrders");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// All four re-enqueue operations return Response&lt;Unit&gt;, so they report their outcome
    /// through the envelope alone, with no payload.
    /// </summary>
    public Task<Response<Unit>> ReenqueueFailedGiftCardShopifySyncRequisitionsAsync(ReenqueueFailedGiftCardShopifySyncRequisitionsCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedGiftCardShopifySyncRequisitions");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> ReenqueueFailedGiftCardShopifySyncRequisitions(ReenqueueFailedGiftCardShopifySyncRequisitionsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedGiftCardShopifySyncRequisitions");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Follows the gift card re-enqueue pattern with its own command type and operation name.
    /// </summary>
    public Task<Response<Unit>> ReenqueueFailedProductShopifyExportRequisitionsAsync(ReenqueueFailedProductShopifyExportRequisitionsCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedProductShopifyExportRequisitions");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> ReenqueueFailedProductShopifyExportRequisitions(ReenqueueFailedProductShopifyExportRequisitionsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedProductShopifyExportRequisitions");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Follows the gift card re-enqueue pattern with its own command type and operation name.
    /// </summary>
    public Task<Response<Unit>> ReenqueueFailedSalesOrderShopifyExportRequisitionsAsync(ReenqueueFailedSalesOrderShopifyExportRequisitionsCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedSalesOrderShopifyExportRequisitions");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> ReenqueueFailedSalesOrderShopifyExportRequisitions(ReenqueueFailedSalesOrderShopifyExportRequisitionsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedSalesOrderShopifyExportRequisitions");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Follows the gift card re-enqueue pattern with its own command type and operation name.
    /// </summary>
    public Task<Response<Unit>> ReenqueueFailedSearchTagShopifyExportRequisitionsAsync(ReenqueueFailedSearchTagShopifyExportRequisitionsCommand command)
    {
        var result = _httpSender.PostAsync<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedSearchTagShopifyExportRequisitions");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<Unit> ReenqueueFailedSearchTagShopifyExportRequisitions(ReenqueueFailedSearchTagShopifyExportRequisitionsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "webShop", "shopifySync", "reenqueueFailedSearchTagShopifyExportRequisitions");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Unlike the re-enqueue operations, reimporting returns its own result type rather than Unit.
    /// </summary>
    public Task<Response<ReimportShopifyOrdersResult>> ReimportShopifyOrdersAsync(ReimportShopifyOrdersCommand command)
    {
        var result = _httpSender.PostAsync<Response<ReimportShopifyOrdersResult>>(command, "webShop", "shopifySync", "reimportShopifyOrders");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<ReimportShopifyOrdersResult> ReimportShopifyOrders(ReimportShopifyOrdersCommand command)
    {
        try
        {
            return _httpSender.Post<Response<ReimportShopifyOrdersResult>>(command, "webShop", "shopifySync", "reimportShopifyOrders");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Starting a sync returns a StartShopifySyncResult in the envelope. The async variant leaves
    /// all error handling to its awaiting caller.
    /// </summary>
    public Task<Response<StartShopifySyncResult>> StartShopifySyncAsync(StartShopifySyncCommand command)
    {
        var result = _httpSender.PostAsync<Response<StartShopifySyncResult>>(command, "webShop", "shopifySync", "startShopifySync");
        result.ConfigureAwait(false);
        return result;
    }

    public Response<StartShopifySyncResult> StartShopifySync(StartShopifySyncCommand command)
    {
        try
        {
            return _httpSender.Post<Response<StartShopifySyncResult>>(command, "webShop", "shopifySync", "startShopifySync");
        }
        catch (Exception ex)
        {
            // The warning is written before the exception leaves this method, so a caller that
            // also logs it will record the same failure twice.
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
