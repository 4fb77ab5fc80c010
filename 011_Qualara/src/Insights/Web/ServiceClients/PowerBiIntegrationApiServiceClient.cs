/*
 * Gives callers a typed HTTP client for the Power BI integration operations of the insights
 * service: creating, reading and updating integration settings, fetching report embed data and a
 * refreshed embed token, and listing server reports and workspaces. Each operation has an async
 * method that returns the sender's task untouched and a sync method that wraps the same post in a
 * log-and-rethrow block. Both methods of a pair post the request object to the same three route
 * strings and name the response type the sender must produce.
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
    /// Service for Power BI Embed and related data.
    /// </summary>
    internal class PowerBiIntegrationApiServiceClient
        : WebClient<IPowerBiIntegrationApiServiceAsyncClient>, IPowerBiIntegrationApiServiceAsyncClient, IPowerBiIntegrationApiServiceClient
    {
        /// <summary>
        /// Passes its dependencies straight to the base class, which owns the _httpSender and _log
        /// fields that every method below relies on.
        /// </summary>
        public PowerBiIntegrationApiServiceClient(WebClientConfiguration config, ILog<PowerBiIntegrationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) { }

        /// <summary>
        /// Returns this instance, so the base class's Service property exposes the async methods
        /// defined here.
        /// </summary>
        public override IPowerBiIntegrationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Calls PostAsync with the command and hands back the task as it is; exceptions thrown
        /// while the task runs surface only when the caller awaits it, and nothing is logged on
        /// this path.
        /// </summary>
        public Task<Response<CreateResult>> CreatePowerBiIntegrationSettingsAsync(CreatePowerBiIntegrationSettingsCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<CreateResult>>(command, "insights", "powerBiIntegration", "createPowerBiIntegrationSettings");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        /// <summary>
        /// Posts synchronously and blocks until the sender returns or throws; on failure the full
        /// exception text, including inner exceptions and stack trace, is logged as a warning
        /// before the same exception is rethrown.
        /// </summary>
        public Response<CreateResult> CreatePowerBiIntegrationSettings(CreatePowerBiIntegrationSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "insights", "powerBiIntegration", "createPowerBiIntegrationSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads also go out as POST calls, so every request object, lookups included, is sent
        /// through PostAsync or Post rather than a GET.
        /// </summary>
        public Task<Response<GetResult<PowerBiIntegrationSettings>>> GetPowerBiIntegrationSettingsForAccountingMetadataAsync(GetPowerBiIntegrationSettingsForAccountingMetadataRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetResult<PowerBiIntegrationSettings>>>(request, "insights", "powerBiIntegration", "getPowerBiIntegrationSettingsForAccountingMetadata");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetResult<PowerBiIntegrationSettings>> GetPowerBiIntegrationSettingsForAccountingMetadata(GetPowerBiIntegrationSettingsForAccountingMetadataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<PowerBiIntegrationSettings>>>(request, "insights", "powerBiIntegration", "getPowerBiIntegrationSettingsForAccountingMetadata");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns the embed data result type; the token refresh further down uses its own result
        /// type and route, so a change to one operation leaves the other untouched.
        /// </summary>
        public Task<Response<PowerBiReportEmbedDataResult>> GetPowerBiReportEmbedDataAsync(GetPowerBiReportEmbedDataRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<PowerBiReportEmbedDataResult>>(request, "insights", "powerBiIntegration", "getPowerBiReportEmbedData");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<PowerBiReportEmbedDataResult> GetPowerBiReportEmbedData(GetPowerBiReportEmbedDataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PowerBiReportEmbedDataResult>>(request, "insights", "powerBiIntegration", "getPowerBiReportEmbedData");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reports and workspaces each have their own request type, result type and route string; a
        /// new listing operation is added as another async and sync pair in the same shape.
        /// </summary>
        public Task<Response<GetPowerBiServerReportsResult>> GetPowerBiServerReportsAsync(GetPowerBiServerReportsRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetPowerBiServerReportsResult>>(request, "insights", "powerBiIntegration", "getPowerBiServerReports");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetPowerBiServerReportsResult> GetPowerBiServerReports(GetPowerBiServerReportsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetPowerBiServerReportsResult>>(request, "insights", "powerBiIntegration", "getPowerBiServerReports");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<GetPowerBiServerWorkspacesResult>> GetPowerBiServerWorkspacesAsync(GetPowerBiServerWorkspacesRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<GetPowerBiServerWorkspacesResult>>(request, "insights", "powerBiIntegration", "getPowerBiServerWorkspaces");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<GetPowerBiServerWorkspacesResult> GetPowerBiServerWorkspaces(GetPowerBiServerWorkspacesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetPowerBiServerWorkspacesResult>>(request, "insights", "powerBiIntegration", "getPowerBiServerWorkspaces");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<PowerBiReportEmbedTokenResult>> GetRefreshedPowerBiReportEmbedTokenAsync(GetRefreshedPowerBiReportEmbedTokenRequest request)
        {
            var responseTask = _httpSender.PostAsync<Response<PowerBiReportEmbedTokenResult>>(request, "insights", "powerBiIntegration", "getRefreshedPowerBiReportEmbedToken");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        public Response<PowerBiReportEmbedTokenResult> GetRefreshedPowerBiReportEmbedToken(GetRefreshedPowerBiReportEmbedTokenRequest request)
        {
            try
            {
                return _httpSender.Post<Response<PowerBiReportEmbedTokenResult>>(request, "insights", "powerBiIntegration", "getRefreshedPowerBiReportEmbedToken");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Update answers with a Response of Unit rather than with a result type of its own.
        /// </summary>
        public Task<Response<Unit>> UpdatePowerBiIntegrationSettingsAsync(UpdatePowerBiIntegrationSettingsCommand command)
        {
            var responseTask = _httpSender.PostAsync<Response<Unit>>(command, "insights", "powerBiIntegration", "updatePowerBiIntegrationSettings");
            responseTask.ConfigureAwait(false);
            return responseTask;
        }

        /// <summary>
        /// Mirrors the async update above; both must keep the route string
        /// updatePowerBiIntegrationSettings in step.
        /// </summary>
        public Response<Unit> UpdatePowerBiIntegrationSettings(UpdatePowerBiIntegrationSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "insights", "powerBiIntegration", "updatePowerBiIntegrationSettings");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // Rethrowing with a bare throw keeps the original exception and its stack trace
                // intact for the caller.
                throw;
            }
        }
    }
}
