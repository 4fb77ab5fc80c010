/*
 * Exposes the tenant operations of the app-builder API as POST calls under the route strings
 * "appBuilder" and "tenant". Each operation has an awaitable method and a blocking method that
 * share one operation name. Requests and commands go to the inherited HTTP sender unchanged, and
 * its typed Response comes back unchanged, with no validation, caching or retry in between. The
 * blocking methods write a warning with the full exception text and rethrow, while the async
 * methods pass the sender's task straight back.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
    /// <summary>
    /// A single object satisfies both tenant client interfaces, so code using the async interface
    /// and code using the blocking interface share one configuration, logger and sender.
    /// </summary>
    internal class TenantApiServiceClient : WebClient<ITenantApiServiceAsyncClient>, ITenantApiServiceAsyncClient, ITenantApiServiceClient
    {
        /// <summary>
        /// The constructor only forwards the configuration, logger and sender to the base class,
        /// which supplies the _httpSender and _log used below.
        /// </summary>
        public TenantApiServiceClient(WebClientConfiguration config,
            ILog<TenantApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returning this means the async interface required by the base class is fulfilled by the
        /// methods of this class itself.
        /// </summary>
        public override ITenantApiServiceAsyncClient Service => this;

        /// <summary>
        /// Creation answers with a CreateResult inside the Response, rather than the bare int that
        /// the template client's create returns.
        /// </summary>
        public Task<Response<CreateResult>> CreateTenantAsync(CreateTenantCommand command)
        {
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "tenant", "createTenant");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This method uses the same operation name as CreateTenantAsync, so switching between the
        /// blocking and awaitable forms does not change which endpoint is called.
        /// </summary>
        public Response<CreateResult> CreateTenant(CreateTenantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "tenant", "createTenant");
            }
            catch (System.Exception ex)
            {
                // The exception is turned into its full string before the rethrow, so the log
                // keeps the stack trace even if a caller later catches and discards the exception.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A lookup by domain name wraps the tenant in GetResult inside the Response, the same
        /// two-level shape as the template lookup by name.
        /// </summary>
        public Task<Response<GetResult<Tenant>>> GetTenantByDomainNameAsync(GetTenantByDomainNameRequest request)
        {
            var task = _httpSender.PostAsync<Response<GetResult<Tenant>>>(request, "appBuilder", "tenant", "getTenantByDomainName");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<GetResult<Tenant>> GetTenantByDomainName(GetTenantByDomainNameRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<Tenant>>>(request, "appBuilder", "tenant", "getTenantByDomainName");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<List<Tenant>>> GetTenantsAsync(GetTenantsRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<Tenant>>>(request, "appBuilder", "tenant", "getTenants");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The list comes back as a List&lt;Tenant&gt; inside the Response, exactly as the sender
        /// produced it. No filtering or paging is applied in this client.
        /// </summary>
        public Response<List<Tenant>> GetTenants(GetTenantsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<Tenant>>>(request, "appBuilder", "tenant", "getTenants");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<bool>> IsFeatureSelectedForTenantAsync(IsFeatureSelectedForTenantRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "appBuilder", "tenant", "isFeatureSelectedForTenant");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<bool> IsFeatureSelectedForTenant(IsFeatureSelectedForTenantRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "appBuilder", "tenant", "isFeatureSelectedForTenant");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Marking a tenant deleted returns a read-only list of TenantDeletionRequirementKind
        /// values instead of Unit. This client forwards the list as the server sends it, whether it
        /// is empty or not.
        /// </summary>
        public Task<Response<IReadOnlyList<TenantDeletionRequirementKind>>> MarkTenantAsDeletedAsync(MarkTenantAsDeletedCommand command)
        {
            var task = _httpSender.PostAsync<Response<IReadOnlyList<TenantDeletionRequirementKind>>>(command, "appBuilder", "tenant", "markTenantAsDeleted");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The blocking form has the same result type. A failed post logs a warning and rethrows,
        /// so the caller gets either a list or an exception, never a default value.
        /// </summary>
        public Response<IReadOnlyList<TenantDeletionRequirementKind>> MarkTenantAsDeleted(MarkTenantAsDeletedCommand command)
        {
            try
            {
                return _httpSender.Post<Response<IReadOnlyList<TenantDeletionRequirementKind>>>(command, "appBuilder", "tenant", "markTenantAsDeleted");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A redeployment request returns Unit, so the caller learns only what the Response wrapper
        /// reports and gets no payload.
        /// </summary>
        public Task<Response<Unit>> RequestRedeploymentAsync(RequestRedeploymentCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "tenant", "requestRedeployment");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> RequestRedeployment(RequestRedeploymentCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "tenant", "requestRedeployment");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<bool>> TenantDomainNameExistsAsync(TenantDomainNameExistsRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "appBuilder", "tenant", "tenantDomainNameExists");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// The existence check is answered by the server on every call. Nothing is cached, so a
        /// result can be out of date as soon as another tenant is created.
        /// </summary>
        public Response<bool> TenantDomainNameExists(TenantDomainNameExistsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "appBuilder", "tenant", "tenantDomainNameExists");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateTenantAsync(UpdateTenantCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "tenant", "updateTenant");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<Unit> UpdateTenant(UpdateTenantCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "tenant", "updateTenant");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// This posts to its own operation name, separate from markTenantAsDeleted. Updating a
        /// deletion requirement and marking the tenant deleted are therefore two distinct server
        /// calls.
        /// </summary>
        public Task<Response<Unit>> UpdateTenantDeletionRequirementAsync(UpdateTenantDeletionRequirementCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "tenant", "updateTenantDeletionRequirement");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// This is the last blocking wrapper. Like the others, it logs the failure once and
        /// rethrows the same exception object.
        /// </summary>
        public Response<Unit> UpdateTenantDeletionRequirement(UpdateTenantDeletionRequirementCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "appBuilder", "tenant", "updateTenantDeletionRequirement");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
