/*
 * Fetches generated receipts and printable sheets for point-of-sale documents over HTTP. It covers
 * six operations, each with a blocking form and a task-returning form. Every method posts a
 * request object through the shared IHttpSender with the segments pos, saleReceipt and the
 * operation name. Four operations share GetGeneratedReceiptResult: outgoing expense receipts and
 * the composition, lend-out and reservation sheets. The demo receipt and the sale receipt each
 * have their own result type. One instance implements both interfaces and returns itself as
 * Service. The blocking forms log a warning and rethrow on any exception, while the async forms
 * return the sender's task untouched.
 */
using QualaraSaleReceiptApi = Qualara.PointOfSale.Web.ServiceClients.ISaleReceiptApiServiceClient;
using QualaraSaleReceiptApiAsync = Qualara.PointOfSale.Web.ServiceClients.ISaleReceiptApiServiceAsyncClient;

using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    internal class SaleReceiptApiServiceClient : WebClient<QualaraSaleReceiptApiAsync>, QualaraSaleReceiptApiAsync, QualaraSaleReceiptApi
    {
        /// <summary>
        /// Passes the configuration, logger and sender to the base class; the methods use them
        /// through the inherited _httpSender and _log.
        /// </summary>
        public SaleReceiptApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, ILog<SaleReceiptApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override QualaraSaleReceiptApiAsync Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Like every operation in this class, it takes a request rather than a command and posts
        /// it. The demo receipt comes back as GetGeneratedDemoReceiptResult, not the shared receipt
        /// type.
        /// </summary>
        public Task<Response<GetGeneratedDemoReceiptResult>> GetGeneratedDemoReceiptAsync(GetGeneratedDemoReceiptRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetGeneratedDemoReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedDemoReceipt");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetGeneratedDemoReceiptResult> GetGeneratedDemoReceipt(GetGeneratedDemoReceiptRequest request)
        {
            try
            {
                // The failure is logged only as a warning before it is rethrown, so a failed demo
                // fetch still reaches the caller as an exception.
                return _httpSender.Post<Response<GetGeneratedDemoReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedDemoReceipt");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetGeneratedReceiptResult>> GetGeneratedOutgoingExpenseReceiptAsync(GetGeneratedOutgoingExpenseReceiptRequest request)
        {
            // Outgoing expense receipts reuse GetGeneratedReceiptResult, the type shared with the
            // composition, lend-out and reservation sheets. A change to that type therefore
            // affects all four operations in both forms.
            var result = _httpSender.PostAsync<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedOutgoingExpenseReceipt");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetGeneratedReceiptResult> GetGeneratedOutgoingExpenseReceipt(GetGeneratedOutgoingExpenseReceiptRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedOutgoingExpenseReceipt");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetGeneratedReceiptResult>> GetGeneratedSaleCompositionSheetAsync(GetGeneratedSaleCompositionSheetRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleCompositionSheet");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetGeneratedReceiptResult> GetGeneratedSaleCompositionSheet(GetGeneratedSaleCompositionSheetRequest request)
        {
            try
            {
                // The sheet and receipt operations differ only in their request type and final
                // segment. If this segment and the async form's segment did not match, the two
                // contracts would reach different endpoints.
                return _httpSender.Post<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleCompositionSheet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetGeneratedReceiptResult>> GetGeneratedSaleLendOutSheetAsync(GetGeneratedSaleLendOutSheetRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleLendOutSheet");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetGeneratedReceiptResult> GetGeneratedSaleLendOutSheet(GetGeneratedSaleLendOutSheetRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleLendOutSheet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetGeneratedSaleReceiptResult>> GetGeneratedSaleReceiptAsync(GetGeneratedSaleReceiptRequest request)
        {
            // The sale receipt returns GetGeneratedSaleReceiptResult rather than the shared
            // receipt type, and its sync form returns the same type.
            var result = _httpSender.PostAsync<Response<GetGeneratedSaleReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleReceipt");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetGeneratedSaleReceiptResult> GetGeneratedSaleReceipt(GetGeneratedSaleReceiptRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetGeneratedSaleReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleReceipt");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetGeneratedReceiptResult>> GetGeneratedSaleReservationSheetAsync(GetGeneratedSaleReservationSheetRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleReservationSheet");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GetGeneratedReceiptResult> GetGeneratedSaleReservationSheet(GetGeneratedSaleReservationSheetRequest request)
        {
            try
            {
                // As in every sync method here, the catch swallows nothing; it only adds a warning
                // line before the same exception continues upward.
                return _httpSender.Post<Response<GetGeneratedReceiptResult>>(request, "pos", "saleReceipt", "getGeneratedSaleReservationSheet");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
