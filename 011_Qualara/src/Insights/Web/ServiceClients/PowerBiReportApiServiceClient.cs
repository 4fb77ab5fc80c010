/*
 * Gives callers a typed HTTP client for managing Power BI report records in the insights service:
 * create, delete, fetch one, fetch a page, fetch a list, update, and check whether a system name
 * is unique. The async region returns each sender task unawaited. The sync region repeats the same
 * calls through the blocking Post and logs any exception as a warning before rethrowing it.
 * Matching methods in the two regions share a request type, a response type and route strings, so
 * a change to one must be copied to the other.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Insights.Web.ServiceClients
{
    /// <summary>
    /// Implements both contracts on one object, with the async contract as the base class's type
    /// argument.
    /// </summary>
    internal class PowerBiReportApiServiceClient
        : WebClient<IPowerBiReportApiServiceAsyncClient>,
            IPowerBiReportApiServiceAsyncClient,
            IPowerBiReportApiServiceClient
    {
        /// <summary>
        /// Forwards configuration, logger and sender to the base class, which supplies the
        /// _httpSender and _log fields.
        /// </summary>
        public PowerBiReportApiServiceClient(WebClientConfiguration config, ILog<PowerBiReportApiServiceClient> log, IHttpSender httpSender) : base(
            config,
            log,
            httpSender)
        { }

        /// <summary>
        /// Points the base class's Service property back at this instance.
        /// </summary>
        public override IPowerBiReportApiServiceAsyncClient Service => this;

        #region Async Members

        /// <summary>
        /// Hands the task from PostAsync straight back; nothing here logs or catches, so faults
        /// appear only when the caller awaits the task.
        /// </summary>
        public Task<Response<CreateResult>> CreatePowerBiReportAsync(CreatePowerBiReportCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<CreateResult>>(command,
                "insights", "powerBiReport", "createPowerBiReport");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        /// <summary>
        /// Delete answers with a DeleteResultCode inside Response rather than a Unit, so the caller
        /// can inspect the outcome code.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeletePowerBiReportAsync(DeletePowerBiReportCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<DeleteResultCode>>(command,
                "insights", "powerBiReport", "deletePowerBiReport");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Task<Response<GetResult<PowerBiReport>>> GetPowerBiReportAsync(GetPowerBiReportRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetResult<PowerBiReport>>>(request,
                "insights", "powerBiReport", "getPowerBiReport");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        /// <summary>
        /// Page and list lookups differ: the page call returns PowerBiReportPagedResult and the
        /// list call returns a GetListResult of PowerBiReport, each with its own request type.
        /// </summary>
        public Task<Response<PowerBiReportPagedResult>> GetPowerBiReportPageAsync(GetPowerBiReportPageRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<PowerBiReportPagedResult>>(request,
                "insights", "powerBiReport", "getPowerBiReportPage");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Task<Response<GetListResult<PowerBiReport>>> GetPowerBiReportsAsync(GetPowerBiReportsRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetListResult<PowerBiReport>>>(request,
                "insights", "powerBiReport", "getPowerBiReports");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        /// <summary>
        /// The uniqueness check returns a plain bool wrapped in Response; it is a read sent as a
        /// POST, like every other call here.
        /// </summary>
        public Task<Response<bool>> IsPowerBiReportSystemNameUniqueAsync(IsPowerBiReportSystemNameUniqueRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<bool>>(request,
                "insights", "powerBiReport", "isPowerBiReportSystemNameUnique");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Task<Response<Unit>> UpdatePowerBiReportAsync(UpdatePowerBiReportCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<Unit>>(command,
                "insights", "powerBiReport", "updatePowerBiReport");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        #endregion

        #region Sync Members

        /// <summary>
        /// Blocks until the sender returns; any exception is logged in full as a warning and then
        /// rethrown unchanged, so logging never swallows a failure.
        /// </summary>
        public Response<CreateResult> CreatePowerBiReport(CreatePowerBiReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command,
                    "insights", "powerBiReport", "createPowerBiReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The sync delete uses the same deletePowerBiReport route as its async twin in the region
        /// above.
        /// </summary>
        public Response<DeleteResultCode> DeletePowerBiReport(DeletePowerBiReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command,
                    "insights", "powerBiReport", "deletePowerBiReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Response<GetResult<PowerBiReport>> GetPowerBiReport(GetPowerBiReportRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<PowerBiReport>>>(request,
                    "insights", "powerBiReport", "getPowerBiReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The route getPowerBiReportPage pairs with GetPowerBiReportPageAsync; renaming one
        /// without the other would split the two paths.
        /// </summary>
        public Response<PowerBiReportPagedResult> GetPowerBiReportPage(GetPowerBiReportPageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PowerBiReportPagedResult>>(request,
                    "insights", "powerBiReport", "getPowerBiReportPage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Response<GetListResult<PowerBiReport>> GetPowerBiReports(GetPowerBiReportsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<PowerBiReport>>>(request,
                    "insights", "powerBiReport", "getPowerBiReports");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Response<bool> IsPowerBiReportSystemNameUnique(IsPowerBiReportSystemNameUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request,
                    "insights", "powerBiReport", "isPowerBiReportSystemNameUnique");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update returns a Response of Unit rather than a result type of its own.
        /// </summary>
        public Response<Unit> UpdatePowerBiReport(UpdatePowerBiReportCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command,
                    "insights", "powerBiReport", "updatePowerBiReport");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // A bare throw preserves the original stack trace for the caller.
                throw;
            }
        }

        #endregion
    }
}
