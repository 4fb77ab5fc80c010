/*
 * Typed client for the label-draft API with six operations: clear, create, delete, list all, get
 * one and update. Each operation has a Task-returning method and a blocking method, and both send
 * the same request to the same route. Every call goes through the inherited IHttpSender as a POST,
 * including the reads, with the route parts "inventory", "labelDraft" and the action name in camel
 * case. The blocking forms share one pattern: they catch anything, write the full exception text
 * to the log at Warn and rethrow. The class keeps no state between calls beyond what the base
 * class holds.
 */
using System;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients {
	using Qualara.Core.Contract.WebClient;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;


	internal class LabelDraftApiServiceClient : WebClient<ILabelDraftApiServiceAsyncClient>,
		ILabelDraftApiServiceAsyncClient, ILabelDraftApiServiceClient
	{
		/// <summary>
		/// The config, typed logger and sender go to WebClient. The _log and _httpSender members
		/// used below are not declared here and come from that base class.
		/// </summary>
		public LabelDraftApiServiceClient(WebClientConfiguration config, ILog<LabelDraftApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{ }

		/// <summary>
		/// Returns this, so the base class's Service view of the async interface is this same
		/// object.
		/// </summary>
		public override ILabelDraftApiServiceAsyncClient Service { get { return this; } }

		public System.Threading.Tasks.Task<Response<Unit>> ClearLabelDraftAsync(ClearLabelDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "labelDraft", "clearLabelDraft");
			task.ConfigureAwait(false);
			
			return task;
		}

		/// <summary>
		/// throw; without an argument rethrows the caught exception with its original stack trace,
		/// so callers see the sender's failure unchanged after it is logged.
		/// </summary>
		public Response<Unit> ClearLabelDraft(ClearLabelDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "labelDraft", "clearLabelDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Unlike clear and update, this response carries an int payload instead of Unit.
		/// </summary>
		public System.Threading.Tasks.Task<Response<int>> CreateLabelDraftAsync(CreateLabelDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<int>>(command, "inventory", "labelDraft", "createLabelDraft");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<int> CreateLabelDraft(CreateLabelDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "inventory", "labelDraft", "createLabelDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// The delete response carries a DeleteResultCode.
		/// </summary>
		public System.Threading.Tasks.Task<Response<DeleteResultCode>> DeleteLabelDraftAsync(DeleteLabelDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "labelDraft", "deleteLabelDraft");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<DeleteResultCode> DeleteLabelDraft(DeleteLabelDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "labelDraft", "deleteLabelDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Listing takes a request object and is posted like the commands. Its payload is a
		/// List&lt;LabelDraftInfo&gt;, which is a different type from the LabelDraft that
		/// GetLabelDraft returns.
		/// </summary>
		public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<LabelDraftInfo>>> GetAllLabelDraftsAsync(GetAllLabelDraftsRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.List<LabelDraftInfo>>>(request, "inventory", "labelDraft", "getAllLabelDrafts");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<System.Collections.Generic.List<LabelDraftInfo>> GetAllLabelDrafts(GetAllLabelDraftsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.List<LabelDraftInfo>>>(request, "inventory", "labelDraft", "getAllLabelDrafts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public System.Threading.Tasks.Task<Response<GetResult<LabelDraft>>> GetLabelDraftAsync(GetLabelDraftRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<LabelDraft>>>(request, "inventory", "labelDraft", "getLabelDraft");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<GetResult<LabelDraft>> GetLabelDraft(GetLabelDraftRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<LabelDraft>>>(request, "inventory", "labelDraft", "getLabelDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public System.Threading.Tasks.Task<Response<Unit>> UpdateLabelDraftAsync(UpdateLabelDraftCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "labelDraft", "updateLabelDraft");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<Unit> UpdateLabelDraft(UpdateLabelDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "labelDraft", "updateLabelDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	} // LabelDraftApiServiceClient

} // Qualara.Inventory.Web.ServiceClients
