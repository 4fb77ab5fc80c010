/*
 * Calls the agent-instance operations of the point-of-sale web API through the injected
 * IHttpSender, and gives each operation a Task-returning form and a blocking form. Each call
 * routes by the segments "pos", "agentInstance" and the operation name, passing along the command
 * or request. The log file stream is the one operation that goes through GetStream/GetStreamAsync
 * instead of Post/PostAsync. Only the blocking forms log: they write any exception as a warning
 * and rethrow it. The Task forms return the sender's task unchanged, so a failure reaches whoever
 * awaits it without being logged here.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Requests;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Response.Result;
    using Qualara.Core.Contract.Api.Streams;
    using Qualara.Core.Contract.Logging;
    using Qualara.Core.Contract.WebClient;
    using System;
    using System.Threading.Tasks;
    

    internal class AgentInstanceApiServiceClient : WebClient<IAgentInstanceApiServiceAsyncClient>, IAgentInstanceApiServiceAsyncClient, IAgentInstanceApiServiceClient
	{
		public AgentInstanceApiServiceClient(WebClientConfiguration config, ILog<AgentInstanceApiServiceClient> log, IHttpSender httpSender)
			:base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this same instance as the async interface, because the class implements both the
		/// async and the blocking client contracts.
		/// </summary>
		public override IAgentInstanceApiServiceAsyncClient Service => this;

		public Task<Response<int>> CreateAgentInstanceAsync(CreateAgentInstanceCommand command)
		{
			// The three route segments must match the server's route for this operation; a typo is
			// only caught when the request is sent.
			var result = this._httpSender.PostAsync<Response<int>>(command, "pos", "agentInstance", "createAgentInstance");
            result.ConfigureAwait(false);
			return result;
		}

		public Response<int> CreateAgentInstance(CreateAgentInstanceCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<int>>(command, "pos", "agentInstance", "createAgentInstance");
			}
			catch (Exception e)
			{
				// e.ToString() writes the exception type, message, inner exceptions and stack
				// trace to the warning.
				this._log.Warn(e.ToString());
				// A bare throw keeps the original stack trace, so callers see where the failure
				// started and not this catch block.
				throw;
			}
		}

		public Task<Response<DeleteResultCode>> DeleteAgentInstanceAsync(DeleteAgentInstanceCommand command)
		{
			var result = this._httpSender.PostAsync<Response<DeleteResultCode>>(command, "pos", "agentInstance", "deleteAgentInstance");
            result.ConfigureAwait(false);
			return result;
		}

		public Response<DeleteResultCode> DeleteAgentInstance(DeleteAgentInstanceCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<DeleteResultCode>>(command, "pos", "agentInstance", "deleteAgentInstance");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<AgentInstanceListItem>>> GetAgentInstanceListItemAsync(GetAgentInstanceListItemRequest request)
		{
			var result = this._httpSender.PostAsync<Response<GetResult<AgentInstanceListItem>>>(request, "pos", "agentInstance", "getAgentInstanceListItem");
            result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<AgentInstanceListItem>> GetAgentInstanceListItem(GetAgentInstanceListItemRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<GetResult<AgentInstanceListItem>>>(request, "pos", "agentInstance", "getAgentInstanceListItem");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}

		public Task<ResponseList<AgentInstanceListItem>> GetAgentInstanceListItemsAsync(GetAgentInstanceListItemsRequest request)
		{
			var result = this._httpSender.PostAsync<ResponseList<AgentInstanceListItem>>(request, "pos", "agentInstance", "getAgentInstanceListItems");
            result.ConfigureAwait(false);
			return result;
		}

		public ResponseList<AgentInstanceListItem> GetAgentInstanceListItems(GetAgentInstanceListItemsRequest request)
		{
			try
			{
				return this._httpSender.Post<ResponseList<AgentInstanceListItem>>(request, "pos", "agentInstance", "getAgentInstanceListItems");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<IStreamWithMetadata>> GetAgentLogFileStreamAsync(GetAgentLogFileStreamRequest request)
		{
			// Unlike the other calls, this one is not generic: the sender returns the stream and
			// its metadata already wrapped in a Response.
			var task = this._httpSender.GetStreamAsync(request, "pos", "agentInstance", "getAgentLogFileStream");
            task.ConfigureAwait(false);
			return task;
		}

		public Response<IStreamWithMetadata> GetAgentLogFileStream(GetAgentLogFileStreamRequest request)
		{
			try
			{
				// If this throws, the exception is logged and rethrown like any other blocking
				// call; nothing here opens or disposes the stream.
				return this._httpSender.GetStream(request, "pos", "agentInstance", "getAgentLogFileStream");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<AgentLogResult>> RequestAgentLogAsync(RequestAgentLogCommand command)
		{
			var result = this._httpSender.PostAsync<Response<AgentLogResult>>(command, "pos", "agentInstance", "requestAgentLog");
            result.ConfigureAwait(false);
			return result;
		}

		public Response<AgentLogResult> RequestAgentLog(RequestAgentLogCommand command)
		{
			try
			{
				// Posts to the "requestAgentLog" route. This is a different operation from
				// "uploadAgentLog" below, and it returns an AgentLogResult where upload returns
				// Unit.
				return this._httpSender.Post<Response<AgentLogResult>>(command, "pos", "agentInstance", "requestAgentLog");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UploadAgentLogAsync(UploadAgentLogCommand command)
		{
			var result = this._httpSender.PostAsync<Response<Unit>>(command, "pos", "agentInstance", "uploadAgentLog");
            result.ConfigureAwait(false);
			return result;
		}

		public Response<Unit> UploadAgentLog(UploadAgentLogCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "pos", "agentInstance", "uploadAgentLog");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
	}
}
