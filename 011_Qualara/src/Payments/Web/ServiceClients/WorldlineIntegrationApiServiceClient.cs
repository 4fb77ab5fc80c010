/*
 * Wraps the payments service's worldlineIntegration endpoints as a typed client. Each operation
 * sends its command or request object through the shared IHttpSender, addressed by the three path
 * segments "payments", "worldlineIntegration" and the operation name, and reads the reply as a
 * Response of the matching result type. Every operation comes in two forms: an asynchronous one
 * that hands the sender's task straight back, and a blocking one that logs any exception as a
 * warning and then rethrows it. Service returns the instance itself, so the base WebClient exposes
 * these same methods through its async interface. Reads go out as POST, the same as writes.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Payments.Web.ServiceClients
{
    /// <summary>
    /// Client for consuming WorldlineIntegration API services
    /// </summary>
    internal class WorldlineIntegrationApiServiceClient : WebClient<IWorldlineIntegrationApiServiceAsyncClient>, IWorldlineIntegrationApiServiceAsyncClient, IWorldlineIntegrationApiServiceClient
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorldlineIntegrationApiServiceClient"/> class
        /// </summary>
        /// <param name="config">Web client configuration</param>
        /// <param name="log">Logger</param>
        /// <param name="httpSender">HTTP sender</param>
        public WorldlineIntegrationApiServiceClient(WebClientConfiguration config, ILog<WorldlineIntegrationApiServiceClient> log, IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service interface of WorldlineIntegration API
        /// </summary>
        public override IWorldlineIntegrationApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creates worldline integration
        /// </summary>
        /// <param name="command">Create data</param>
        public Task<Response<CreateResult>> CreateWorldlineIntegrationAsync(CreateWorldlineIntegrationCommand command)
        {
            // The route segments must match the server's controller and action names. The command
            // is passed to the sender as is, with no null check here, so a null command reaches
            // the sender unchanged.
            var response = _httpSender.PostAsync<Response<CreateResult>>(command, "payments", "worldlineIntegration", "createWorldlineIntegration");
            response.ConfigureAwait(false);
            // Nothing here awaits the task, so failures are neither caught nor logged in this
            // method; they reach whoever awaits the returned task.
            return response;
        }

        /// <summary>
        /// Creates worldline integration synchronously
        /// </summary>
        /// <param name="command">Create data</param>
        public Response<CreateResult> CreateWorldlineIntegration(CreateWorldlineIntegrationCommand command)
        {
            // Calls the same endpoint as the async form, but the calling thread waits until the
            // reply has been read into the Response.
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "payments", "worldlineIntegration", "createWorldlineIntegration");
            }
            catch (Exception ex)
            {
                // The full exception text, including its stack trace, is logged at warning level;
                // handling the error is still left to the caller.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers get the sender's exception type rather than a wrapper.
                throw;
            }
        }

        /// <summary>
        /// Deletes worldline integration
        /// </summary>
        /// <param name="command">Delete data</param>
        public Task<Response<DeleteResultCode>> DeleteWorldlineIntegrationAsync(DeleteWorldlineIntegrationCommand command)
        {
            // Delete replies with a DeleteResultCode rather than Unit, so the outcome of the
            // delete comes back as a code inside the Response.
            var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "payments", "worldlineIntegration", "deleteWorldlineIntegration");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Deletes worldline integration synchronously
        /// </summary>
        /// <param name="command">Delete data</param>
        public Response<DeleteResultCode> DeleteWorldlineIntegration(DeleteWorldlineIntegrationCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "payments", "worldlineIntegration", "deleteWorldlineIntegration");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                // The rethrow keeps this variant's failure behaviour the same as the async one;
                // the only difference is the logged warning.
                throw;
            }
        }

        /// <summary>
        /// Gets worldline integration
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetResult<WorldlineIntegration>>> GetWorldlineIntegrationAsync(GetWorldlineIntegrationRequest request)
        {
            // Single-item reads are also sent as POST, with the request object as the body rather
            // than as query parameters.
            var response = _httpSender.PostAsync<Response<GetResult<WorldlineIntegration>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegration");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets worldline integration synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetResult<WorldlineIntegration>> GetWorldlineIntegration(GetWorldlineIntegrationRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<WorldlineIntegration>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegration");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets worldline integration key
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetResult<string>>> GetWorldlineIntegrationKeyAsync(GetWorldlineIntegrationKeyRequest request)
        {
            // The key comes back as a plain string wrapped in GetResult, not as a field of the
            // WorldlineIntegration type.
            var response = _httpSender.PostAsync<Response<GetResult<string>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegrationKey");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets worldline integration key synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetResult<string>> GetWorldlineIntegrationKey(GetWorldlineIntegrationKeyRequest request)
        {
            try
            {
                // This uses the same operation name as the async form above, so both variants
                // reach one endpoint and share one result type.
                return _httpSender.Post<Response<GetResult<string>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegrationKey");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets worldline integrations
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetListResult<WorldlineIntegration>>> GetWorldlineIntegrationsAsync(GetWorldlineIntegrationsRequest request)
        {
            // List reads return GetListResult, the collection form of the GetResult used by the
            // single-item reads.
            var response = _httpSender.PostAsync<Response<GetListResult<WorldlineIntegration>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegrations");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets worldline integrations synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetListResult<WorldlineIntegration>> GetWorldlineIntegrations(GetWorldlineIntegrationsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetListResult<WorldlineIntegration>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegrations");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Gets worldline integration secrets
        /// </summary>
        /// <param name="request">Request data</param>
        public Task<Response<GetResult<WorldlineIntegrationSecrets>>> GetWorldlineIntegrationSecretsAsync(GetWorldlineIntegrationSecretsRequest request)
        {
            // Secrets have their own endpoint and result type, separate from the integration
            // record returned by getWorldlineIntegration.
            var response = _httpSender.PostAsync<Response<GetResult<WorldlineIntegrationSecrets>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegrationSecrets");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Gets worldline integration secrets synchronously
        /// </summary>
        /// <param name="request">Request data</param>
        public Response<GetResult<WorldlineIntegrationSecrets>> GetWorldlineIntegrationSecrets(GetWorldlineIntegrationSecretsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<WorldlineIntegrationSecrets>>>(request, "payments", "worldlineIntegration", "getWorldlineIntegrationSecrets");
            }
            catch (Exception ex)
            {
                // Only the exception text is logged here; when Post throws, no Response exists, so
                // no reply data is recorded.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates worldline integration
        /// </summary>
        /// <param name="command">Update data</param>
        public Task<Response<Unit>> UpdateWorldlineIntegrationAsync(UpdateWorldlineIntegrationCommand command)
        {
            // Updates return Unit, so a successful Response carries no payload beyond its own
            // status.
            var response = _httpSender.PostAsync<Response<Unit>>(command, "payments", "worldlineIntegration", "updateWorldlineIntegration");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Updates worldline integration synchronously
        /// </summary>
        /// <param name="command">Update data</param>
        public Response<Unit> UpdateWorldlineIntegration(UpdateWorldlineIntegrationCommand command)
        {
            try
            {
                // If the operation name changes, it must change in both the async and the blocking
                // form, or the two will call different endpoints.
                return _httpSender.Post<Response<Unit>>(command, "payments", "worldlineIntegration", "updateWorldlineIntegration");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
