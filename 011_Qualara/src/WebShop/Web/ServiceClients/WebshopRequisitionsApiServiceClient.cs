/*
 * Gives callers typed access to remote webshop requisition operations for four kinds of Woo
 * export: gift card, product, sales order and search tag. For each kind there is a page read and a
 * command that reenqueues failed requisitions, and each of these comes as an async and a blocking
 * pair. Every call posts its payload through the IHttpSender from the WebClient base under
 * "webShop" and "webshopRequisitions" plus an operation name. Async members return the sender's
 * task untouched, so their failures reach only the awaiting caller. Blocking members log any
 * exception's full text as a warning and rethrow it unchanged. No state is kept beyond what the
 * base class holds.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.WebShop.Web.ServiceClients
{
    /// <summary>
    /// A single instance implements both requisition interfaces; Service hands this object to the
    /// base class as the async client.
    /// </summary>
    internal class WebshopRequisitionsApiServiceClient : WebClient<IWebshopRequisitionsApiServiceAsyncClient>, IWebshopRequisitionsApiServiceAsyncClient, IWebshopRequisitionsApiServiceClient
    {
        #region Constructors

        /// <summary>
        /// Passes configuration, logger and sender to WebClient, which keeps them for _httpSender
        /// and _log below.
        /// </summary>
        public WebshopRequisitionsApiServiceClient(Core.Contract.WebClient.WebClientConfiguration config, ILog<WebshopRequisitionsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Returns a dedicated page result type instead of a plain list, so whatever paging data it
        /// carries is defined by GiftCardWooExportRequisitionPageResult.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<GiftCardWooExportRequisitionPageResult>> GetGiftCardWooExportRequisitionPageAsync(GetGiftCardWooExportRequisitionPageRequest request)
        {
            // The third string names the operation; it must match the one in the blocking twin so
            // both reach the same remote read.
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GiftCardWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getGiftCardWooExportRequisitionPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking version; the calling thread waits inside _httpSender.Post.
        /// </summary>
        public Core.Contract.Api.Response.Response<GiftCardWooExportRequisitionPageResult> GetGiftCardWooExportRequisitionPage(GetGiftCardWooExportRequisitionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<GiftCardWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getGiftCardWooExportRequisitionPage");
            }
            catch (Exception ex)
            {
                // Logs type, message, stack trace and inner exceptions as one warning line.
                _log.Warn(ex.ToString());
                // A bare throw keeps the original stack trace and hands the failure on to the
                // caller.
                throw;
            }
        }

        /// <summary>
        /// The result type is ProductExportWooExportRequisitionPageResult, named differently from
        /// the request type GetProductWooExportRequisitionPageRequest; both names are used as they
        /// stand.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<ProductExportWooExportRequisitionPageResult>> GetProductWooExportRequisitionPageAsync(GetProductWooExportRequisitionPageRequest request)
        {
            // Uses operation name "getProductWooExportRequisitionPage", which follows the
            // request's naming, not the result's.
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<ProductExportWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getProductWooExportRequisitionPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Same product page read made synchronously, with the failure logged before it propagates.
        /// </summary>
        public Core.Contract.Api.Response.Response<ProductExportWooExportRequisitionPageResult> GetProductWooExportRequisitionPage(GetProductWooExportRequisitionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<ProductExportWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getProductWooExportRequisitionPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sales order requisition pages follow the same request-and-page-result pattern as gift
        /// cards and products.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<SalesOrderWooExportRequisitionPageResult>> GetSalesOrderWooExportRequisitionPageAsync(GetSalesOrderWooExportRequisitionPageRequest request)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<SalesOrderWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getSalesOrderWooExportRequisitionPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Waits for the sales order page and logs any exception before rethrowing.
        /// </summary>
        public Core.Contract.Api.Response.Response<SalesOrderWooExportRequisitionPageResult> GetSalesOrderWooExportRequisitionPage(GetSalesOrderWooExportRequisitionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<SalesOrderWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getSalesOrderWooExportRequisitionPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Search tag pages complete the set of four export kinds, each read under its own
        /// operation name.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<SearchTagWooExportRequisitionPageResult>> GetSearchTagWooExportRequisitionPageAsync(GetSearchTagWooExportRequisitionPageRequest request)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<SearchTagWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getSearchTagWooExportRequisitionPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking read of a search tag page; the request is sent without local checks.
        /// </summary>
        public Core.Contract.Api.Response.Response<SearchTagWooExportRequisitionPageResult> GetSearchTagWooExportRequisitionPage(GetSearchTagWooExportRequisitionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<SearchTagWooExportRequisitionPageResult>>(request, "webShop", "webshopRequisitions", "getSearchTagWooExportRequisitionPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reenqueueing is done remotely; the command is posted as is and Unit means no data value
        /// comes back.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> ReenqueueFailedGiftCardWooExportRequisitionsAsync(ReenqueueFailedGiftCardWooExportRequisitionsCommand command)
        {
            // Route segment "reenqueueFailedGiftCardWooExportRequisitions" must match the blocking
            // version below.
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedGiftCardWooExportRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The caller blocks until the remote reenqueue answers or the call throws.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> ReenqueueFailedGiftCardWooExportRequisitions(ReenqueueFailedGiftCardWooExportRequisitionsCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedGiftCardWooExportRequisitions");
            }
            catch (Exception ex)
            {
                // The failure is written once at warning level, then passed on unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The product reenqueue is the same kind of post as the gift card one, under its own
        /// operation name.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> ReenqueueFailedProductWooExportRequisitionsAsync(ReenqueueFailedProductWooExportRequisitionsCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedProductWooExportRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Logs and rethrows, so a failed product reenqueue still reaches the caller as an
        /// exception.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> ReenqueueFailedProductWooExportRequisitions(ReenqueueFailedProductWooExportRequisitionsCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedProductWooExportRequisitions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Sales order reenqueue; nothing in this method limits which requisitions count as failed.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> ReenqueueFailedSalesOrderWooExportRequisitionsAsync(ReenqueueFailedSalesOrderWooExportRequisitionsCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedSalesOrderWooExportRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking sales order reenqueue with the same log-then-rethrow handling as every sync
        /// member here.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> ReenqueueFailedSalesOrderWooExportRequisitions(ReenqueueFailedSalesOrderWooExportRequisitionsCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedSalesOrderWooExportRequisitions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Search tag reenqueue is the last of the four reenqueue operations, one per export kind.
        /// </summary>
        public Task<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>> ReenqueueFailedSearchTagWooExportRequisitionsAsync(ReenqueueFailedSearchTagWooExportRequisitionsCommand command)
        {
            var task = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedSearchTagWooExportRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous search tag reenqueue; the response envelope carries only Unit.
        /// </summary>
        public Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit> ReenqueueFailedSearchTagWooExportRequisitions(ReenqueueFailedSearchTagWooExportRequisitionsCommand command)
        {
            try
            {
                return _httpSender.Post<Core.Contract.Api.Response.Response<Core.Contract.Api.Response.Result.Unit>>(command, "webShop", "webshopRequisitions", "reenqueueFailedSearchTagWooExportRequisitions");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returning this makes the base class's Service reach the async methods declared above on
        /// this same object.
        /// </summary>
        public override IWebshopRequisitionsApiServiceAsyncClient Service { get { return this; } }

        #endregion Public methods
    }
}
