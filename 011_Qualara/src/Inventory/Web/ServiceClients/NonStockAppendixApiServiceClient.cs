/*
 * Typed client for reading non-stock appendices, with five query operations. They fetch by ids, by
 * a single request, by source models, by relation to stock appendices, or as a page. Each
 * operation is offered as a Task that returns the sender's task directly and as a blocking call
 * that logs any exception at Warn and rethrows it. Requests are posted through the inherited
 * IHttpSender with the route parts "inventory", "nonStockAppendix" and the action name, and the
 * declared Response type differs per operation.
 */
using System;
using Qualara.Inventory.Web.ServiceClients;

namespace Qualara.Inventory.Web.ServiceClients {
	using Qualara.Core.Contract.WebClient;
	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;
	using Qualara.Core.Contract.Logging;


	internal class NonStockAppendixApiServiceClient : WebClient<INonStockAppendixApiServiceAsyncClient>,
		INonStockAppendixApiServiceAsyncClient, INonStockAppendixApiServiceClient
	{
		/// <summary>
		/// The constructor only forwards its arguments to WebClient. The _log and _httpSender
		/// members that every method uses are inherited from it.
		/// </summary>
		public NonStockAppendixApiServiceClient(WebClientConfiguration config, ILog<NonStockAppendixApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{ }

		/// <summary>
		/// Returning this makes the async interface view and the object the same instance.
		/// </summary>
		public override INonStockAppendixApiServiceAsyncClient Service { get { return this; } }

		/// <summary>
		/// Results come back as a read-only list of KeyedResult&lt;int, NonStockAppendix&gt;, so
		/// each appendix is paired with an int key.
		/// </summary>
		public System.Threading.Tasks.Task<Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, NonStockAppendix>>>> GetNonStockAppendicesByIdsAsync(GetNonStockAppendicesByIdsRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, NonStockAppendix>>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendicesByIds");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, NonStockAppendix>>> GetNonStockAppendicesByIds(GetNonStockAppendicesByIdsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.IReadOnlyList<KeyedResult<int, NonStockAppendix>>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendicesByIds");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// The single fetch wraps its appendix in GetResult, unlike the list-shaped calls around
		/// it.
		/// </summary>
		public System.Threading.Tasks.Task<Response<GetResult<NonStockAppendix>>> GetNonStockAppendixAsync(GetNonStockAppendixRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<NonStockAppendix>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendix");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<GetResult<NonStockAppendix>> GetNonStockAppendix(GetNonStockAppendixRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<NonStockAppendix>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendix");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Here the key is an InventoryAppendixSourceModel instead of an int, and the list is a
		/// mutable IList rather than an IReadOnlyList.
		/// </summary>
		public System.Threading.Tasks.Task<Response<System.Collections.Generic.IList<KeyedResult<InventoryAppendixSourceModel, NonStockAppendix>>>> GetNonStockAppendixesBySourcesAsync(GetNonStockAppendixesBySourcesRequest request)
		{
			var task = _httpSender.PostAsync<Response<System.Collections.Generic.IList<KeyedResult<InventoryAppendixSourceModel, NonStockAppendix>>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendixesBySources");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<System.Collections.Generic.IList<KeyedResult<InventoryAppendixSourceModel, NonStockAppendix>>> GetNonStockAppendixesBySources(GetNonStockAppendixesBySourcesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<System.Collections.Generic.IList<KeyedResult<InventoryAppendixSourceModel, NonStockAppendix>>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendixesBySources");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Related appendices come back as a GetListResult&lt;NonStockAppendix&gt;, a third result
		/// shape in this client.
		/// </summary>
		public System.Threading.Tasks.Task<Response<GetListResult<NonStockAppendix>>> GetNonStockAppendixesRelatedToStockAppendixesAsync(GetNonStockAppendixesRelatedToStockAppendixesRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetListResult<NonStockAppendix>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendixesRelatedToStockAppendixes");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<GetListResult<NonStockAppendix>> GetNonStockAppendixesRelatedToStockAppendixes(GetNonStockAppendixesRelatedToStockAppendixesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<NonStockAppendix>>>(request, "inventory", "nonStockAppendix", "getNonStockAppendixesRelatedToStockAppendixes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());

				throw;
			}
		}

		/// <summary>
		/// Paging has its own result type, NonStockAppendixPageResult, and the page parameters
		/// travel inside the request object.
		/// </summary>
		public System.Threading.Tasks.Task<Response<NonStockAppendixPageResult>> GetNonStockAppendixPageAsync(GetNonStockAppendixPageRequest request)
		{
			var task = _httpSender.PostAsync<Response<NonStockAppendixPageResult>>(request, "inventory", "nonStockAppendix", "getNonStockAppendixPage");
			task.ConfigureAwait(false);
			
			return task;
		}

		public Response<NonStockAppendixPageResult> GetNonStockAppendixPage(GetNonStockAppendixPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<NonStockAppendixPageResult>>(request, "inventory", "nonStockAppendix", "getNonStockAppendixPage");
			}
			catch (Exception ex)
			{
				// The whole exception text, including inner exceptions and the stack trace, goes
				// to the log before the same exception is rethrown to the caller.
				_log.Warn(ex.ToString());

				throw;
			}
		}
	} // NonStockAppendixApiServiceClient

} // Qualara.Inventory.Web.ServiceClients
