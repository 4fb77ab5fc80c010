/*
 * Wraps the cash register report operations in typed HTTP calls. Each command or request goes to
 * IHttpSender with the route strings "pos", "cashRegisterReport" and the operation name. Every
 * operation has a task-returning method that hands back the sender's task unchanged, and a
 * blocking one that logs any exception as a warning before rethrowing it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    #region implementation


    /// <summary>
    /// As in the other service clients, the async interface is the WebClient type argument and
    /// Service returns the instance itself.
    /// </summary>
    internal class CashRegisterReportApiServiceClient : WebClient<ICashRegisterReportApiServiceAsyncClient>, ICashRegisterReportApiServiceAsyncClient, ICashRegisterReportApiServiceClient
    {
        public CashRegisterReportApiServiceClient(WebClientConfiguration config, ILog<CashRegisterReportApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override ICashRegisterReportApiServiceAsyncClient Service => this;
    
        /// <summary>
        /// Generating an X report is the one command here; the other two methods are reads sent
        /// through the same Post mechanism.
        /// </summary>
        public System.Threading.Tasks.Task<Response<GenerateXReportResult>> GenerateXReportAsync(GenerateXReportCommand command)
        {
            var result = _httpSender.PostAsync<Response<GenerateXReportResult>>(command, "pos", "cashRegisterReport", "generateXReport");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<GenerateXReportResult> GenerateXReport(GenerateXReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<GenerateXReportResult>>(command, "pos", "cashRegisterReport", "generateXReport");
            }
            catch (Exception e)
            {
                // Logs the full exception text, then the bare throw keeps the original stack trace
                // for the caller.
                _log.Warn(e.ToString());
                throw;
            }
        }
        public System.Threading.Tasks.Task<Response<GetResult<CashRegisterReport>>> GetCashRegisterReportAsync(GetCashRegisterReportRequest request)
        {
            var result = _httpSender.PostAsync<Response<GetResult<CashRegisterReport>>>(request, "pos", "cashRegisterReport", "getCashRegisterReport");
            result.ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Wraps the single report read in GetResult, the same wrapper the cash register client
        /// uses for its single-item lookup.
        /// </summary>
        public Response<GetResult<CashRegisterReport>> GetCashRegisterReport(GetCashRegisterReportRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<CashRegisterReport>>>(request, "pos", "cashRegisterReport", "getCashRegisterReport");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns a paged result type; the paging parameters travel inside the request object and
        /// are not inspected by this client.
        /// </summary>
        public System.Threading.Tasks.Task<Response<CashRegisterReportPagedResult>> GetCashRegisterReportPageAsync(GetCashRegisterReportPageRequest request)
        {
            var result = _httpSender.PostAsync<Response<CashRegisterReportPagedResult>>(request, "pos", "cashRegisterReport", "getCashRegisterReportPage");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<CashRegisterReportPagedResult> GetCashRegisterReportPage(GetCashRegisterReportPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<CashRegisterReportPagedResult>>(request, "pos", "cashRegisterReport", "getCashRegisterReportPage");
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
