/*
 * Wraps five permission-type operations on a remote security service as paired methods, one
 * task-returning and one blocking form for each. Both forms post the given command or request
 * object through the injected HTTP sender under the same three route strings. State-changing
 * commands come back as Response<Unit>, creation returns Response<int>, and the category lookup
 * returns a list of PermissionType. Only the blocking forms catch exceptions; they log the full
 * exception text as a warning and rethrow it unchanged, so callers see the same failure either
 * way. Nothing is kept between calls beyond what the base class holds.
 */
namespace Qualara.Security.Web.ServiceClients
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;

    internal class PermissionTypeApiServiceClient : WebClient<IPermissionTypeApiServiceAsyncClient>, IPermissionTypeApiServiceAsyncClient, IPermissionTypeApiServiceClient
    {
        /// <summary>
        /// Hands configuration, logger and sender to the WebClient base, which supplies the
        /// _httpSender and _log fields every method here uses.
        /// </summary>
        public PermissionTypeApiServiceClient(WebClientConfiguration config, ILog<PermissionTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Returns this object, because the class itself implements the async contract that
        /// WebClient is parameterised with.
        /// </summary>
        public override IPermissionTypeApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the sender's task directly without awaiting it, so faults surface only when the
        /// caller awaits, and no warning is logged here.
        /// </summary>
        public Task<Response<Unit>> AddPermissionTypeToEntityTypeAsync(AddPermissionTypeToEntityTypeCommand command)
        {
            Task<Response<Unit>> response = _httpSender.PostAsync<Response<Unit>>(command, "security", "permissionType", "addPermissionTypeToEntityType");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Blocks on the same route as the async form. The catch logs exception.ToString(), which
        /// includes the type, message, inner exceptions and stack trace, then rethrows.
        /// </summary>
        public Response<Unit> AddPermissionTypeToEntityType(AddPermissionTypeToEntityTypeCommand command)
        {
            try
            {
                Response<Unit> response = _httpSender.Post<Response<Unit>>(command, "security", "permissionType", "addPermissionTypeToEntityType");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<int>> CreatePermissionTypeAsync(CreatePermissionTypeCommand command)
        {
            Task<Response<int>> response = _httpSender.PostAsync<Response<int>>(command, "security", "permissionType", "createPermissionType");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// Response&lt;int&gt; carries the value the service returns for the new permission type;
        /// this client passes it through without inspecting it.
        /// </summary>
        public Response<int> CreatePermissionType(CreatePermissionTypeCommand command)
        {
            try
            {
                Response<int> response = _httpSender.Post<Response<int>>(command, "security", "permissionType", "createPermissionType");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<List<PermissionType>>> GetPermissionTypesByCategoryAsync(GetPermissionTypesByCategoryRequest request)
        {
            Task<Response<List<PermissionType>>> response = _httpSender.PostAsync<Response<List<PermissionType>>>(request, "security", "permissionType", "getPermissionTypesByCategory");
            response.ConfigureAwait(false);
            return response;
        }

        /// <summary>
        /// The list comes back inside the Response exactly as the sender deserialises it; nothing
        /// here checks for a null or empty result.
        /// </summary>
        public Response<List<PermissionType>> GetPermissionTypesByCategory(GetPermissionTypesByCategoryRequest request)
        {
            try
            {
                Response<List<PermissionType>> response = _httpSender.Post<Response<List<PermissionType>>>(request, "security", "permissionType", "getPermissionTypesByCategory");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> RemovePermissionTypeFromEntityTypeAsync(RemovePermissionTypeFromEntityTypeCommand command)
        {
            Task<Response<Unit>> response = _httpSender.PostAsync<Response<Unit>>(command, "security", "permissionType", "removePermissionTypeFromEntityType");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> RemovePermissionTypeFromEntityType(RemovePermissionTypeFromEntityTypeCommand command)
        {
            try
            {
                Response<Unit> response = _httpSender.Post<Response<Unit>>(command, "security", "permissionType", "removePermissionTypeFromEntityType");
                return response;
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// The route strings must match those of the sync twin below; changing one without the
        /// other makes the two forms call different operations.
        /// </summary>
        public Task<Response<Unit>> UpdatePermissionTypeAsync(UpdatePermissionTypeCommand command)
        {
            Task<Response<Unit>> response = _httpSender.PostAsync<Response<Unit>>(command, "security", "permissionType", "updatePermissionType");
            response.ConfigureAwait(false);
            return response;
        }

        public Response<Unit> UpdatePermissionType(UpdatePermissionTypeCommand command)
        {
            try
            {
                Response<Unit> response = _httpSender.Post<Response<Unit>>(command, "security", "permissionType", "updatePermissionType");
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
