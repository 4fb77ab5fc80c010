/*
 * Exposes the financial purchase-order operations of a remote API as paired synchronous and
 * asynchronous methods. Each method forwards its command or request object to the shared
 * IHttpSender as a POST, passing the segments "financial" and "purchaseOrder" plus an operation
 * name. The sender's typed result, always wrapped in Response<T>, is returned unchanged. The class
 * holds no state of its own; the sender and logger reach the base WebClient through the
 * constructor. Synchronous forms log any exception at Warn level and rethrow it, while
 * asynchronous forms hand back the sender's task with no logging here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Implements both the async and the sync client interfaces on one object and also acts as its
	/// base's typed Service. A caller holding either interface, or the base's Service, therefore
	/// reaches the same instance and the same sender.
	/// </summary>
	internal class PurchaseOrderApiServiceClient : WebClient<IPurchaseOrderApiServiceAsyncClient>, IPurchaseOrderApiServiceAsyncClient, IPurchaseOrderApiServiceClient
	{
		/// <summary>
		/// Passes configuration, logger and sender straight to the base. The _httpSender and _log
		/// used by every operation below are not declared in this class and are not set here.
		/// </summary>
		public PurchaseOrderApiServiceClient(WebClientConfiguration config, ILog<PurchaseOrderApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this rather than a separate object, because the class itself implements the
		/// async interface that the base takes as its service type.
		/// </summary>
		public override IPurchaseOrderApiServiceAsyncClient Service
		{
			get
			{
				return this;
			}
		}

		/// <summary>
		/// This async form has no try/catch, so a failure from the sender reaches the caller
		/// without a Warn entry from this class. The task returned is the sender's own and is not
		/// awaited here.
		/// </summary>
		public Task<Response<Unit>> ApprovePurchaseOrderAsync(ApprovePurchaseOrderCommand command)
		{
			// The operation segment is the method name with a lowercase first letter and no Async
			// suffix. The sync twin below passes the identical three segments, so both forms
			// address the same operation.
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "approvePurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		/// <summary>
		/// This sync form calls the sender's blocking Post and returns its Response&lt;Unit&gt; as
		/// is, without inspecting it.
		/// </summary>
		public Response<Unit> ApprovePurchaseOrder(ApprovePurchaseOrderCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "approvePurchaseOrder");
			}
			catch (Exception e)
			{
				// Exception.ToString includes the type, message, stack trace and inner exceptions,
				// so the full failure text is logged at Warn before it propagates.
				this._log.Warn(e.ToString());
				// A bare throw rethrows the same exception with its original stack trace. Callers
				// still see the sender's failure, because logging here does not swallow it.
				throw;
			}
		}
		/// <summary>
		/// Creation uses the same POST pattern as the other commands. It returns a
		/// CreatePurchaseOrderResult inside the Response instead of Unit.
		/// </summary>
		public Task<Response<CreatePurchaseOrderResult>> CreatePurchaseOrderAsync(CreatePurchaseOrderCommand command)
		{
			var task = this._httpSender.PostAsync<Response<CreatePurchaseOrderResult>>(command, "financial", "purchaseOrder", "createPurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		/// <summary>
		/// As in every synchronous method here, the catch block only logs and rethrows, so callers
		/// receive the sender's exception types unchanged.
		/// </summary>
		public Response<CreatePurchaseOrderResult> CreatePurchaseOrder(CreatePurchaseOrderCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<CreatePurchaseOrderResult>>(command, "financial", "purchaseOrder", "createPurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// Every operation here whose parameter is a command type returns Response&lt;Unit&gt;,
		/// except create and update, which return result types.
		/// </summary>
		public Task<Response<Unit>> DiscardPurchaseOrderAsync(DiscardPurchaseOrderCommand command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "discardPurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> DiscardPurchaseOrder(DiscardPurchaseOrderCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "discardPurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// Read operations such as this one are also sent with PostAsync. The request object is
		/// passed to the sender the same way a command is.
		/// </summary>
		public Task<Response<NotInvoicedPurchaseOrderItemsMatchesResult>> GetNotInvoicedPurchaseOrderItemsMatchesAsync(GetNotInvoicedPurchaseOrderItemsMatchesRequest request)
		{
			var task = this._httpSender.PostAsync<Response<NotInvoicedPurchaseOrderItemsMatchesResult>>(request, "financial", "purchaseOrder", "getNotInvoicedPurchaseOrderItemsMatches");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<NotInvoicedPurchaseOrderItemsMatchesResult> GetNotInvoicedPurchaseOrderItemsMatches(GetNotInvoicedPurchaseOrderItemsMatchesRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<NotInvoicedPurchaseOrderItemsMatchesResult>>(request, "financial", "purchaseOrder", "getNotInvoicedPurchaseOrderItemsMatches");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<ProductsOrderedPurchaseSummaryResult>> GetProductsOrderedPurchaseSummaryAsync(GetProductsOrderedPurchaseSummaryRequest request)
		{
			var task = this._httpSender.PostAsync<Response<ProductsOrderedPurchaseSummaryResult>>(request, "financial", "purchaseOrder", "getProductsOrderedPurchaseSummary");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<ProductsOrderedPurchaseSummaryResult> GetProductsOrderedPurchaseSummary(GetProductsOrderedPurchaseSummaryRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<ProductsOrderedPurchaseSummaryResult>>(request, "financial", "purchaseOrder", "getProductsOrderedPurchaseSummary");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// GetPurchaseOrder and GetPurchaseOrderByIdentifier share the
		/// GetResult&lt;PurchaseOrder&gt; response shape. They differ only in request type and
		/// operation segment.
		/// </summary>
		public Task<Response<GetResult<PurchaseOrder>>> GetPurchaseOrderAsync(GetPurchaseOrderRequest request)
		{
			var task = this._httpSender.PostAsync<Response<GetResult<PurchaseOrder>>>(request, "financial", "purchaseOrder", "getPurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<GetResult<PurchaseOrder>> GetPurchaseOrder(GetPurchaseOrderRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<GetResult<PurchaseOrder>>>(request, "financial", "purchaseOrder", "getPurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<GetResult<PurchaseOrder>>> GetPurchaseOrderByIdentifierAsync(GetPurchaseOrderByIdentifierRequest request)
		{
			var task = this._httpSender.PostAsync<Response<GetResult<PurchaseOrder>>>(request, "financial", "purchaseOrder", "getPurchaseOrderByIdentifier");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<GetResult<PurchaseOrder>> GetPurchaseOrderByIdentifier(GetPurchaseOrderByIdentifierRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<GetResult<PurchaseOrder>>>(request, "financial", "purchaseOrder", "getPurchaseOrderByIdentifier");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// The paged item lookup returns a dedicated page result type, distinct from the keyed list
		/// that GetPurchaseOrderItems returns below.
		/// </summary>
		public Task<Response<PurchaseOrderItemPageResult>> GetPurchaseOrderItemPageAsync(GetPurchaseOrderItemPageRequest request)
		{
			var task = this._httpSender.PostAsync<Response<PurchaseOrderItemPageResult>>(request, "financial", "purchaseOrder", "getPurchaseOrderItemPage");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<PurchaseOrderItemPageResult> GetPurchaseOrderItemPage(GetPurchaseOrderItemPageRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<PurchaseOrderItemPageResult>>(request, "financial", "purchaseOrder", "getPurchaseOrderItemPage");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// The generic argument given to PostAsync decides the type the sender returns. It must
		/// stay identical to the method's declared return type and to the sync twin's argument.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, PurchaseOrderItem>>>> GetPurchaseOrderItemsAsync(GetPurchaseOrderItemsRequest request)
		{
			var task = this._httpSender.PostAsync<Response<IList<KeyedResult<int, PurchaseOrderItem>>>>(request, "financial", "purchaseOrder", "getPurchaseOrderItems");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<IList<KeyedResult<int, PurchaseOrderItem>>> GetPurchaseOrderItems(GetPurchaseOrderItemsRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<IList<KeyedResult<int, PurchaseOrderItem>>>>(request, "financial", "purchaseOrder", "getPurchaseOrderItems");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// The batch lookup by ids returns KeyedResult&lt;int, PurchaseOrder&gt; entries in an
		/// IList, the same shape used for purchase-order items above.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, PurchaseOrder>>>> GetPurchaseOrdersByIdsAsync(GetPurchaseOrdersByIdsRequest request)
		{
			var task = this._httpSender.PostAsync<Response<IList<KeyedResult<int, PurchaseOrder>>>>(request, "financial", "purchaseOrder", "getPurchaseOrdersByIds");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<IList<KeyedResult<int, PurchaseOrder>>> GetPurchaseOrdersByIds(GetPurchaseOrdersByIdsRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<IList<KeyedResult<int, PurchaseOrder>>>>(request, "financial", "purchaseOrder", "getPurchaseOrdersByIds");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<GetPurchaseOrdersPageResult>> GetPurchaseOrdersPageAsync(GetPurchaseOrdersPageRequest request)
		{
			var task = this._httpSender.PostAsync<Response<GetPurchaseOrdersPageResult>>(request, "financial", "purchaseOrder", "getPurchaseOrdersPage");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<GetPurchaseOrdersPageResult> GetPurchaseOrdersPage(GetPurchaseOrdersPageRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<GetPurchaseOrdersPageResult>>(request, "financial", "purchaseOrder", "getPurchaseOrdersPage");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// The operation segment keeps the Page suffix that the result type name lacks. The string
		/// passed to the sender, not the result type, selects the operation.
		/// </summary>
		public Task<Response<RestockProductInfosForPurchaseResult>> GetRestockProductInfosForPurchasePageAsync(GetRestockProductInfosForPurchasePageRequest request)
		{
			var task = this._httpSender.PostAsync<Response<RestockProductInfosForPurchaseResult>>(request, "financial", "purchaseOrder", "getRestockProductInfosForPurchasePage");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<RestockProductInfosForPurchaseResult> GetRestockProductInfosForPurchasePage(GetRestockProductInfosForPurchasePageRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<RestockProductInfosForPurchaseResult>>(request, "financial", "purchaseOrder", "getRestockProductInfosForPurchasePage");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// This is the only operation here whose Response wraps a concrete List&lt;T&gt; rather
		/// than an IList&lt;T&gt; or a result type. Changing it also changes the signature the
		/// implemented interface requires.
		/// </summary>
		public Task<Response<List<SupplierPurchaseOrdersInfo>>> GetSupplierPurchaseOrdersInfosAsync(GetSupplierPurchaseOrdersInfosRequest request)
		{
			var task = this._httpSender.PostAsync<Response<List<SupplierPurchaseOrdersInfo>>>(request, "financial", "purchaseOrder", "getSupplierPurchaseOrdersInfos");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<List<SupplierPurchaseOrdersInfo>> GetSupplierPurchaseOrdersInfos(GetSupplierPurchaseOrdersInfosRequest request)
		{
			try
			{
				return this._httpSender.Post<Response<List<SupplierPurchaseOrdersInfo>>>(request, "financial", "purchaseOrder", "getSupplierPurchaseOrdersInfos");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<Unit>> MarkPurchaseOrderCompletedAsync(MarkPurchaseOrderCompletedCommand command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "markPurchaseOrderCompleted");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> MarkPurchaseOrderCompleted(MarkPurchaseOrderCompletedCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "markPurchaseOrderCompleted");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<Unit>> MovePurchaseOrderToDraftAsync(MovePurchaseOrderToDraftCommand command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "movePurchaseOrderToDraft");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> MovePurchaseOrderToDraft(MovePurchaseOrderToDraftCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "movePurchaseOrderToDraft");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// The parameter type OrderPurchaseOrder is used as it stands. The call still follows the
		/// command pattern and returns Response&lt;Unit&gt;.
		/// </summary>
		public Task<Response<Unit>> OrderPurchaseOrderAsync(OrderPurchaseOrder command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "orderPurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> OrderPurchaseOrder(OrderPurchaseOrder command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "orderPurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<Unit>> RejectPurchaseOrderAsync(RejectPurchaseOrderCommand command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "rejectPurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> RejectPurchaseOrder(RejectPurchaseOrderCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "rejectPurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<Unit>> RepairPurchaseOrderStateAsync(RepairPurchaseOrderStateCommand command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "repairPurchaseOrderState");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> RepairPurchaseOrderState(RepairPurchaseOrderStateCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "repairPurchaseOrderState");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		public Task<Response<Unit>> RequestApprovalOnPurchaseOrderAsync(RequestApprovalOnPurchaseOrderCommand command)
		{
			var task = this._httpSender.PostAsync<Response<Unit>>(command, "financial", "purchaseOrder", "requestApprovalOnPurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> RequestApprovalOnPurchaseOrder(RequestApprovalOnPurchaseOrderCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<Unit>>(command, "financial", "purchaseOrder", "requestApprovalOnPurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
		/// <summary>
		/// Update returns UpdatePurchaseOrderResult inside the Response, the counterpart of the
		/// create result above.
		/// </summary>
		public Task<Response<UpdatePurchaseOrderResult>> UpdatePurchaseOrderAsync(UpdatePurchaseOrderCommand command)
		{
			var task = this._httpSender.PostAsync<Response<UpdatePurchaseOrderResult>>(command, "financial", "purchaseOrder", "updatePurchaseOrder");
			task.ConfigureAwait(false);
			return task;
		}
		/// <summary>
		/// Like all the other sync methods, this one logs at Warn and rethrows. An added operation
		/// that copies the pair pattern keeps that behaviour.
		/// </summary>
		public Response<UpdatePurchaseOrderResult> UpdatePurchaseOrder(UpdatePurchaseOrderCommand command)
		{
			try
			{
				return this._httpSender.Post<Response<UpdatePurchaseOrderResult>>(command, "financial", "purchaseOrder", "updatePurchaseOrder");
			}
			catch (Exception e)
			{
				this._log.Warn(e.ToString());
				throw;
			}
		}
	}
}
