/*
 * Exposes the two cash register transaction queries as typed HTTP calls through IHttpSender, using
 * the route strings "pos", "cashRegisterTransaction" and the operation name. Each query has a
 * task-returning form that returns the sender's task without awaiting it. Each also has a blocking
 * form that logs a warning with the full exception text and rethrows.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    #region implementation


    internal class CashRegisterTransactionApiServiceClient : WebClient<ICashRegisterTransactionApiServiceAsyncClient>, ICashRegisterTransactionApiServiceAsyncClient, ICashRegisterTransactionApiServiceClient
    {
        public CashRegisterTransactionApiServiceClient(WebClientConfiguration config, ILog<CashRegisterTransactionApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ICashRegisterTransactionApiServiceAsyncClient Service => this;
    
        /// <summary>
        /// Sends the request and returns the sender's task as is. Failures are not logged on this
        /// path and surface where the caller awaits.
        /// </summary>
        public System.Threading.Tasks.Task<Response<AggregatedCashRegisterTransactionsData>> GetAggregatedCashRegisterTransactionsDataAsync(GetAggregatedCashRegisterTransactionsDataRequest request)
        {
            var result = _httpSender.PostAsync<Response<AggregatedCashRegisterTransactionsData>>(request, "pos", "cashRegisterTransaction", "getAggregatedCashRegisterTransactionsData");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<AggregatedCashRegisterTransactionsData> GetAggregatedCashRegisterTransactionsData(GetAggregatedCashRegisterTransactionsDataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<AggregatedCashRegisterTransactionsData>>(request, "pos", "cashRegisterTransaction", "getAggregatedCashRegisterTransactionsData");
            }
            catch (Exception e)
            {
                // The bare throw rethrows the same exception with its stack trace intact after the
                // warning is logged.
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Fetches a page of transactions; the sync and async forms pass identical route strings.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CashRegisterTransactionPagedResult>> GetCashRegisterTransactionPageAsync(GetCashRegisterTransactionPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<CashRegisterTransactionPagedResult>>(request, "pos", "cashRegisterTransaction", "getCashRegisterTransactionPage");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Blocks the calling thread until the sender's Post returns the paged result.
        /// </summary>
        public Response<CashRegisterTransactionPagedResult> GetCashRegisterTransactionPage(GetCashRegisterTransactionPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CashRegisterTransactionPagedResult>>(request, "pos", "cashRegisterTransaction", "getCashRegisterTransactionPage");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }

    #endregion
}
