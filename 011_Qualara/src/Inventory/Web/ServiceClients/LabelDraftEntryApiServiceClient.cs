/*
 * Typed client for the entries inside a label draft, with seven operations: add items, add from
 * return sales, create, list, get, remove and update an entry. Each operation has a Task form and
 * a blocking form that differ only in error handling. The Task form returns the sender's task as
 * is, while the blocking form catches any exception, logs its ToString at Warn and rethrows it.
 * All calls are POSTs through the inherited IHttpSender with the route parts "inventory",
 * "labelDraftEntry" and the action name, so renaming a method here does not change the endpoint it
 * reaches.
 */
using System;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients {
	using Qualara.Core.Contract.WebClient;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;


	internal class LabelDraftEntryApiServiceClient : WebClient<ILabelDraftEntryApiServiceAsyncClient>,
		ILabelDraftEntryApiServiceAsyncClient, ILabelDraftEntryApiServiceClient
	{
		/// <summary>
		/// Everything the calls need is handed to the WebClient base; this class declares no fields
		/// of its own.
		/// </summary>
		public LabelDraftEntryApiServiceClient(WebClientConfiguration config, ILog<LabelDraftEntryApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{ }

		/// <summary>
		/// Service is this object, which is valid because the class implements
		/// ILabelDraftEntryApiServiceAsyncClient itself.
		/// </summary>
		public override ILabelDraftEntryApiServiceAsyncClient Service { get { return this; } }

		public System.Threading.Tasks.Task<Response<Unit>> AddItemsToLabelDraftAsync(AddItemsToLabelDraftCommand command)
		{
			// The action string is a literal rather than being derived from the method name, so it
			// alone picks the endpoint.
			var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "labelDraftEntry", "addItemsToLabelDraft");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<Unit> AddItemsToLabelDraft(AddItemsToLabelDraftCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "labelDraftEntry", "addItemsToLabelDraft");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Both add operations resolve to Unit; they differ only in command type and action name.
		/// </summary>
		public System.Threading.Tasks.Task<Response<Unit>> AddToLabelDraftFromReturnSalesAsync(AddToLabelDraftFromReturnSalesCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "labelDraftEntry", "addToLabelDraftFromReturnSales");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<Unit> AddToLabelDraftFromReturnSales(AddToLabelDraftFromReturnSalesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "labelDraftEntry", "addToLabelDraftFromReturnSales");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Creating an entry returns an int payload, unlike the other commands in this client,
		/// which return Unit.
		/// </summary>
		public System.Threading.Tasks.Task<Response<int>> CreateLabelDraftEntryAsync(CreateLabelDraftEntryCommand command)
		{
			var task = _httpSender.PostAsync<Response<int>>(command, "inventory", "labelDraftEntry", "createLabelDraftEntry");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<int> CreateLabelDraftEntry(CreateLabelDraftEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "inventory", "labelDraftEntry", "createLabelDraftEntry");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// The list call's payload is typed IList&lt;LabelDraftEntry&gt;, while the single-entry
		/// call below wraps one LabelDraftEntry in GetResult.
		/// </summary>
		public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<LabelDraftEntry>>> GetLabelDraftEntriesAsync(GetLabelDraftEntriesRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<LabelDraftEntry>>>(request, "inventory", "labelDraftEntry", "getLabelDraftEntries");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<System.Collections.Generic.IList<LabelDraftEntry>> GetLabelDraftEntries(GetLabelDraftEntriesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.IList<LabelDraftEntry>>>(request, "inventory", "labelDraftEntry", "getLabelDraftEntries");
			}
			catch (Exception ex)
			{
				// Logging at Warn before rethrowing means the failure is recorded here even if a
				// caller higher up swallows the exception.
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public System.Threading.Tasks.Task<Response<GetResult<LabelDraftEntry>>> GetLabelDraftEntryAsync(GetLabelDraftEntryRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<LabelDraftEntry>>>(request, "inventory", "labelDraftEntry", "getLabelDraftEntry");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<GetResult<LabelDraftEntry>> GetLabelDraftEntry(GetLabelDraftEntryRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<LabelDraftEntry>>>(request, "inventory", "labelDraftEntry", "getLabelDraftEntry");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public System.Threading.Tasks.Task<Response<Unit>> RemoveLabelDraftEntryAsync(RemoveLabelDraftEntryCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "labelDraftEntry", "removeLabelDraftEntry");
			task.ConfigureAwait(false);
			
			return task;
		}

		/// <summary>
		/// Removing an entry goes through its own command and action; the draft-level delete in the
		/// label-draft client uses a separate route.
		/// </summary>
		public Response<Unit> RemoveLabelDraftEntry(RemoveLabelDraftEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "labelDraftEntry", "removeLabelDraftEntry");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		public System.Threading.Tasks.Task<Response<Unit>> UpdateLabelDraftEntryAsync(UpdateLabelDraftEntryCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "labelDraftEntry", "updateLabelDraftEntry");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<Unit> UpdateLabelDraftEntry(UpdateLabelDraftEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "labelDraftEntry", "updateLabelDraftEntry");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}
	} // LabelDraftEntryApiServiceClient

} // Qualara.Inventory.Web.ServiceClients
