/*
 * Exposes the inventory communicationWorkflowType endpoints as a typed client that pairs an async
 * method returning the IHttpSender task with a sync method that logs any exception as a warning
 * and rethrows it. Both methods of a pair send the same argument with the same route segments and
 * expect the same result type. Most results arrive as Response of some type, but the list read
 * uses ResponseList, so callers handle two wrapper shapes here.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Serves the async and sync interfaces from one object; the base is typed on the async one,
    /// which Service answers with this.
    /// </summary>
    internal class CommunicationWorkflowTypeApiServiceClient : WebClient<ICommunicationWorkflowTypeApiServiceAsyncClient>, ICommunicationWorkflowTypeApiServiceAsyncClient, ICommunicationWorkflowTypeApiServiceClient
    {
        /// <summary>
        /// All dependencies pass straight to the base class, which owns the logger and sender used
        /// below.
        /// </summary>
        public CommunicationWorkflowTypeApiServiceClient(WebClientConfiguration config, ILog<CommunicationWorkflowTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        /// <summary>
        /// Service returns this object itself, so anything reached through it runs this class's
        /// methods.
        /// </summary>
        public override ICommunicationWorkflowTypeApiServiceAsyncClient Service => this;

        /// <summary>
        /// The create result is a plain int inside Response; this client does not inspect or
        /// validate it.
        /// </summary>
        public System.Threading.Tasks.Task<Response<int>> CreateCommunicationWorkflowTypeAsync(CreateCommunicationWorkflowTypeCommand command)
        {
			var result = _httpSender.PostAsync<Response<int>>(command, new[] { "inventory", "communicationWorkflowType", "createCommunicationWorkflowType" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<int> CreateCommunicationWorkflowType(CreateCommunicationWorkflowTypeCommand command)
        {
			try
			{
				return _httpSender.Post<Response<int>>(command, new[] { "inventory", "communicationWorkflowType", "createCommunicationWorkflowType" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// The result type is spelled DeleteCommunicationWorklowTypeResult and must match that
        /// declaration, not the method name.
        /// </summary>
        public System.Threading.Tasks.Task<Response<DeleteCommunicationWorklowTypeResult>> DeleteCommunicationWorkflowTypeAsync(DeleteCommunicationWorkflowTypeCommand command)
        {
			var result = _httpSender.PostAsync<Response<DeleteCommunicationWorklowTypeResult>>(command, new[] { "inventory", "communicationWorkflowType", "deleteCommunicationWorkflowType" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<DeleteCommunicationWorklowTypeResult> DeleteCommunicationWorkflowType(DeleteCommunicationWorkflowTypeCommand command)
        {
			try
			{
				return _httpSender.Post<Response<DeleteCommunicationWorklowTypeResult>>(command, new[] { "inventory", "communicationWorkflowType", "deleteCommunicationWorkflowType" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        public System.Threading.Tasks.Task<Response<GetResult<CommunicationWorkflowType>>> GetCommunicationWorkflowTypeAsync(GetCommunicationWorkflowTypeRequest request)
        {
			var result = _httpSender.PostAsync<Response<GetResult<CommunicationWorkflowType>>>(request, new[] { "inventory", "communicationWorkflowType", "getCommunicationWorkflowType" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<GetResult<CommunicationWorkflowType>> GetCommunicationWorkflowType(GetCommunicationWorkflowTypeRequest request)
        {
			try
			{
				return _httpSender.Post<Response<GetResult<CommunicationWorkflowType>>>(request, new[] { "inventory", "communicationWorkflowType", "getCommunicationWorkflowType" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Unlike the other reads, this one returns ResponseList of CommunicationWorkflowType
        /// rather than Response of a GetResult, and the sync overload uses the same wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<ResponseList<CommunicationWorkflowType>> GetCommunicationWorkflowTypesAsync(GetCommunicationWorkflowTypesRequest request)
        {
			var result = _httpSender.PostAsync<ResponseList<CommunicationWorkflowType>>(request, new[] { "inventory", "communicationWorkflowType", "getCommunicationWorkflowTypes" });
			result.ConfigureAwait(false);
			return result;
		}

        public ResponseList<CommunicationWorkflowType> GetCommunicationWorkflowTypes(GetCommunicationWorkflowTypesRequest request)
        {
			try
			{
				return _httpSender.Post<ResponseList<CommunicationWorkflowType>>(request, new[] { "inventory", "communicationWorkflowType", "getCommunicationWorkflowTypes" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// The uniqueness answer comes back as Response of bool; the check itself happens at the
        /// endpoint, not here.
        /// </summary>
        public System.Threading.Tasks.Task<Response<bool>> IsCommunicationWorkflowTypeSystemNameUniqueAsync(IsCommunicationWorkflowTypeSystemNameUniqueRequest request)
        {
			var result = _httpSender.PostAsync<Response<bool>>(request, new[] { "inventory", "communicationWorkflowType", "isCommunicationWorkflowTypeSystemNameUnique" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<bool> IsCommunicationWorkflowTypeSystemNameUnique(IsCommunicationWorkflowTypeSystemNameUniqueRequest request)
        {
			try
			{
				return _httpSender.Post<Response<bool>>(request, new[] { "inventory", "communicationWorkflowType", "isCommunicationWorkflowTypeSystemNameUnique" });
			}
			catch (System.Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

        /// <summary>
        /// Update returns Response of Unit and, like every async method here, is neither wrapped
        /// nor logged.
        /// </summary>
        public System.Threading.Tasks.Task<Response<Unit>> UpdateCommunicationWorkflowTypeAsync(UpdateCommunicationWorkflowTypeCommand command)
        {
			var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowType", "updateCommunicationWorkflowType" });
			result.ConfigureAwait(false);
			return result;
		}

        public Response<Unit> UpdateCommunicationWorkflowType(UpdateCommunicationWorkflowTypeCommand command)
        {
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new[] { "inventory", "communicationWorkflowType", "updateCommunicationWorkflowType" });
			}
			catch (System.Exception e)
			{
				// Full exception text goes to the warning log before the bare throw rethrows it
				// unchanged.
				_log.Warn(e.ToString());
				throw;
			}
		}
    }
}
