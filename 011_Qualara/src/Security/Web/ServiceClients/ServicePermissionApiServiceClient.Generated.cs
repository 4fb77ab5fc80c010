/*
 * Queries a remote security service for which service clients are allowed and for a service
 * client's permission value. Each request object is posted through the injected HTTP sender under
 * fixed route strings. Each query has a task-returning form that hands back the sender's task
 * untouched and a blocking form that logs any exception as a warning and rethrows it. The Service
 * property returns the instance, so the WebClient base and callers reach these methods on one
 * object.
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

    internal class ServicePermissionApiServiceClient : WebClient<IServicePermissionApiServiceAsyncClient>, IServicePermissionApiServiceAsyncClient, IServicePermissionApiServiceClient
    {
        public ServicePermissionApiServiceClient(WebClientConfiguration config, ILog<ServicePermissionApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IServicePermissionApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// There is no logging on this path: a fault raised inside the sender's task reaches only
        /// the code that awaits it.
        /// </summary>
        public Task<Response<GetAllowedServiceClientsResult>> GetAllowedServiceClientsAsync(GetAllowedServiceClientsRequest request)
        {
            Task<Response<GetAllowedServiceClientsResult>> response = _httpSender.PostAsync<Response<GetAllowedServiceClientsResult>>(request, "security", "servicePermission", "getAllowedServiceClients");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The result type comes from the Response.Result namespace and is passed back unchanged.
        /// </summary>
        public Response<GetAllowedServiceClientsResult> GetAllowedServiceClients(GetAllowedServiceClientsRequest request)
        {
            try
            {
                Response<GetAllowedServiceClientsResult> response = _httpSender.Post<Response<GetAllowedServiceClientsResult>>(request, "security", "servicePermission", "getAllowedServiceClients");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<PermissionValue>> GetServiceClientPermissionValueAsync(GetServiceClientPermissionValueRequest request)
        {
            Task<Response<PermissionValue>> response = _httpSender.PostAsync<Response<PermissionValue>>(request, "security", "servicePermission", "getServiceClientPermissionValue");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// This uses the same route as the async twin; rethrowing with a bare throw keeps the
        /// sender's stack trace in what the caller sees.
        /// </summary>
        public Response<PermissionValue> GetServiceClientPermissionValue(GetServiceClientPermissionValueRequest request)
        {
            try
            {
                Response<PermissionValue> response = _httpSender.Post<Response<PermissionValue>>(request, "security", "servicePermission", "getServiceClientPermissionValue");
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
