/*
 * Sends a command that updates tenants' features to a remote security service through the injected
 * HTTP sender, either as a task-returning call or as a blocking call on the same route. The
 * blocking call logs any exception as a warning and rethrows it. Success carries only
 * Response<Unit>.
 */
namespace Qualara.Security.Web.ServiceClients
{
    using System;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class TenantsApiServiceClient : WebClient<ITenantsApiServiceAsyncClient>, ITenantsApiServiceAsyncClient, ITenantsApiServiceClient
    {
        public TenantsApiServiceClient(WebClientConfiguration config, ILog<TenantsApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override ITenantsApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        public Task<Response<Unit>> UpdateTenantsFeaturesAsync(UpdateTenantsFeaturesCommand command)
        {
            Task<Response<Unit>> response = _httpSender.PostAsync<Response<Unit>>(command, "security", "tenants", "updateTenantsFeatures");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The warning holds exception.ToString(), so the log keeps the stack trace and inner
        /// exceptions before the bare throw passes the original exception on.
        /// </summary>
        public Response<Unit> UpdateTenantsFeatures(UpdateTenantsFeaturesCommand command)
        {
            try
            {
                Response<Unit> response = _httpSender.Post<Response<Unit>>(command, "security", "tenants", "updateTenantsFeatures");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
