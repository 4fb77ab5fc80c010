/*
 * Client for the Power BI integration operations of the insights service: creating, reading and
 * updating settings, listing server reports and workspaces, and getting report embed data and
 * refreshed embed tokens. Each operation is a pair of methods. The async method returns the
 * sender's PostAsync task directly, while the sync method calls Post, logs any exception as a
 * warning and rethrows it. Every call posts its command or request with the segments "insights",
 * "powerBiIntegration" and the operation name and reads a typed Response. The class serves as its
 * own async service and declares no fields.
 */
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Query;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Insights.Web.Api;
using System.Net;
using static System.Net.Mime.MediaTypeNames;

namespace Qualara.Insights.Web.ServiceClients
{
    using T = IPowerBiIntegrationApiServiceAsyncClient;

    /// <summary>
    /// _httpSender and _log are inherited from WebClient; the constructor only forwards its
    /// arguments to the base.
    /// </summary>
    internal class PowerBiIntegrationApiServiceClient : WebClient<T>, T, IPowerBiIntegrationApiServiceClient
    {
        // Constructors

        public PowerBiIntegrationApiServiceClient(WebClientConfiguration config, ILog<PowerBiIntegrationApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        // Properties

        public override T Service { get { return this; } }

        // Methods

        public Task<Response<CreateResult>> CreatePowerBiIntegrationSettingsAsync(CreatePowerBiIntegrationSettingsCommand command)
        {
            // Answers with CreateResult inside Response; the task is handed back without awaiting.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "insights", "powerBiIntegration", "createPowerBiIntegrationSettings");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<CreateResult> CreatePowerBiIntegrationSettings(CreatePowerBiIntegrationSettingsCommand command)
        {
            try
            {
                // The sync path passes the same segments as the async one, so switching variants
                // keeps the same operation name.
                return _httpSender.Post<Response<CreateResult>>(command, "insights", "powerBiIntegration", "createPowerBiIntegrationSettings");
            }
            catch (Exception ex)
            {
                // ex.ToString() puts type, message and stack trace into the warning.
                _log.Warn(ex.ToString());
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// The settings come wrapped as GetResult of PowerBiIntegrationSettings inside Response.
        /// </summary>
        public Task<Response<GetResult<PowerBiIntegrationSettings>>> GetPowerBiIntegrationSettingsForAccountingMetadataAsync(GetPowerBiIntegrationSettingsForAccountingMetadataRequest request)
        {
            // Reads go through PostAsync like the writes, with the request object as the payload.
            var task = _httpSender.PostAsync<Response<GetResult<PowerBiIntegrationSettings>>>(request, "insights", "powerBiIntegration", "getPowerBiIntegrationSettingsForAccountingMetadata");
            task.ConfigureAwait(false);
            return task;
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
        /// Embed data and embed tokens use separate result types: PowerBiReportEmbedDataResult
        /// here, PowerBiReportEmbedTokenResult for the refresh call.
        /// </summary>
        public Task<Response<PowerBiReportEmbedDataResult>> GetPowerBiReportEmbedDataAsync(GetPowerBiReportEmbedDataRequest request)
        {
            var task = _httpSender.PostAsync<Response<PowerBiReportEmbedDataResult>>(request, "insights", "powerBiIntegration", "getPowerBiReportEmbedData");
            task.ConfigureAwait(false);
            return task;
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
        /// Report listing has its own request and result types; this client adds no paging or
        /// filtering.
        /// </summary>
        public Task<Response<GetPowerBiServerReportsResult>> GetPowerBiServerReportsAsync(GetPowerBiServerReportsRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetPowerBiServerReportsResult>>(request, "insights", "powerBiIntegration", "getPowerBiServerReports");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Returns the same GetPowerBiServerReportsResult type as the async variant, only without
        /// the Task.
        /// </summary>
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

        /// <summary>
        /// Workspace listing follows the same pair pattern as the report listing.
        /// </summary>
        public Task<Response<GetPowerBiServerWorkspacesResult>> GetPowerBiServerWorkspacesAsync(GetPowerBiServerWorkspacesRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetPowerBiServerWorkspacesResult>>(request, "insights", "powerBiIntegration", "getPowerBiServerWorkspaces");
            task.ConfigureAwait(false);
            return task;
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

        /// <summary>
        /// Returns PowerBiReportEmbedTokenResult, a different type from the one the embed data call
        /// returns.
        /// </summary>
        public Task<Response<PowerBiReportEmbedTokenResult>> GetRefreshedPowerBiReportEmbedTokenAsync(GetRefreshedPowerBiReportEmbedTokenRequest request)
        {
            var task = _httpSender.PostAsync<Response<PowerBiReportEmbedTokenResult>>(request, "insights", "powerBiIntegration", "getRefreshedPowerBiReportEmbedToken");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Synchronous counterpart, wrapped in the same try, log and rethrow block as the other
        /// sync methods.
        /// </summary>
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
        /// Update answers with a Response of Unit, which carries no result value.
        /// </summary>
        public Task<Response<Unit>> UpdatePowerBiIntegrationSettingsAsync(UpdatePowerBiIntegrationSettingsCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "insights", "powerBiIntegration", "updatePowerBiIntegrationSettings");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// A failing update is logged and rethrown, and nothing is retried here.
        /// </summary>
        public Response<Unit> UpdatePowerBiIntegrationSettings(UpdatePowerBiIntegrationSettingsCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "insights", "powerBiIntegration", "updatePowerBiIntegrationSettings");
            }
            catch (Exception ex)
            {
                // Logged as a warning even though the exception still reaches the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
