/*
 * Client for the inventory service's product-instance operations. Each public method passes its
 * request or command object to the inherited HTTP sender, together with the strings "inventory",
 * "productInstance" and an operation name, and returns the sender's typed response unchanged.
 * Methods come in pairs. The Async one returns the sender's Task directly. The blocking one wraps
 * the same call in a try/catch that writes the exception text to the inherited log as a warning
 * and then rethrows. The sender and log go through the constructor to the WebClient base and are
 * shared by every call; no other state is kept, so calls need no particular order.
 */
using Qualara.Core.Contract.Api.Response.Result;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.BulkOperations.Models;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;

namespace Qualara.Inventory.Web.ServiceClients
{
	  /// <summary>
	  /// Implements the asynchronous and the blocking client interfaces on one object, and also
	  /// serves as the base's generic service type. A caller holding either interface therefore
	  /// reaches the same paired methods, sending the same operation strings. The class is
	  /// internal, so code outside its assembly can reach it only through those interfaces.
	  /// </summary>
	  internal class ProductInstanceApiServiceClient : WebClient<IProductInstanceApiServiceAsyncClient>, IProductInstanceApiServiceAsyncClient, IProductInstanceApiServiceClient
    {
        /// <summary>
        /// Stores nothing itself. The configuration, typed logger and sender go straight to the
        /// base constructor, and every method below uses them afterwards as the inherited
        /// _httpSender and _log fields.
        /// </summary>
        public ProductInstanceApiServiceClient(WebClientConfiguration config, ILog<ProductInstanceApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

		/// <summary>
		/// Returns this instance typed as the async interface. Whatever the base reaches through
		/// Service is therefore this object's own Async methods, using the same sender and log.
		/// </summary>
		public override IProductInstanceApiServiceAsyncClient Service => this;

		/// <summary>
		/// Shows the shape every Async method here follows. The command is posted with "inventory",
		/// "productInstance" and "addCostsToProductInstance", asking for a
		/// Response&lt;AddCostsToProductInstanceResult&gt;, and the sender's Task is handed back
		/// without being awaited. There is no try/catch on this path, so unlike the blocking twin
		/// nothing is logged; a failure reaches the caller through the call itself or through the
		/// task.
		/// </summary>
		public Task<Response<AddCostsToProductInstanceResult>> AddCostsToProductInstanceAsync(AddCostsToProductInstanceCommand command)
		{
      // The last string is always the method name in camel case without the Async suffix. Each
      // blocking twin sends the same string, so renaming an operation means changing it in both
      // methods of the pair.
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<AddCostsToProductInstanceResult>>(command, "inventory", "productInstance", "addCostsToProductInstance");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Blocking twin of the method above. It sends the same command, the same three strings and
		/// the same response type, but through the sender's synchronous Post, so the result comes
		/// back directly rather than in a Task.
		/// </summary>
		public Response<AddCostsToProductInstanceResult> AddCostsToProductInstance(AddCostsToProductInstanceCommand command)
		{
			try
			{
        // The type argument spells out the full namespace of the response wrapper. The sender's
        // result is returned with no check or transformation in this method.
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<AddCostsToProductInstanceResult>>(command, "inventory", "productInstance", "addCostsToProductInstance");
			}
			catch (Exception ex)
			{
				// ex.ToString() records the exception type, message, stack trace and any inner
				// exceptions at warning level before the exception leaves the client. Every
				// blocking method in this class logs the same way.
				_log.Warn(ex.ToString());
				// A bare throw rethrows the caught exception with its original stack trace, so
				// callers see the sender's failure rather than one raised here. Writing "throw ex"
				// instead would reset that trace.
				throw;
			}
		}

		/// <summary>
		/// Posts to adjustInstanceRemainingStockValue. The response type argument is
		/// Response&lt;Unit&gt;, so the sender is asked for a wrapper whose payload type is Unit
		/// rather than a result model; every Unit-returning pair in this class has the same shape.
		/// </summary>
		public Task<Response<Unit>> AdjustInstanceRemainingStockValueAsync(AdjustInstanceRemainingStockValueCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "adjustInstanceRemainingStockValue");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Only exceptions thrown by Post reach the catch below. An unsuccessful outcome that the
		/// sender returns inside the Response comes back as a normal return value and is not
		/// logged.
		/// </summary>
		public Response<Unit> AdjustInstanceRemainingStockValue(AdjustInstanceRemainingStockValueCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "adjustInstanceRemainingStockValue");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts the cancel command to cancelProductInstanceBulkOperation and expects a
		/// CancelBulkOperationResult payload. The result is not inspected here, so callers must
		/// read the response themselves to learn the outcome of the cancellation.
		/// </summary>
		public Task<Response<CancelBulkOperationResult>> CancelProductInstanceBulkOperationAsync(CancelProductInstanceBulkOperationCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<CancelBulkOperationResult>>(command, "inventory", "productInstance", "cancelProductInstanceBulkOperation");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Same operation and payload as the async twin. Like every blocking method here, it adds
		/// only the warning log and rethrow around Post.
		/// </summary>
		public Response<CancelBulkOperationResult> CancelProductInstanceBulkOperation(CancelProductInstanceBulkOperationCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CancelBulkOperationResult>>(command, "inventory", "productInstance", "cancelProductInstanceBulkOperation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// A query, so its parameter is named request rather than command; its payload is a bool,
		/// posted to checkProductInstanceHasInventoryEntries. Queries and commands go through the
		/// same PostAsync call, and this class makes no other distinction between them.
		/// </summary>
		public Task<Response<bool>> CheckProductInstanceHasInventoryEntriesAsync(CheckProductInstanceHasInventoryEntriesRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "checkProductInstanceHasInventoryEntries");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// The bool answer sits inside the Response wrapper rather than being returned bare, so
		/// callers unwrap it as with any other payload.
		/// </summary>
		public Response<bool> CheckProductInstanceHasInventoryEntries(CheckProductInstanceHasInventoryEntriesRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "checkProductInstanceHasInventoryEntries");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to clearProductInstanceSalesPrice with a Unit payload.
		/// SetProductInstanceSalesPrice, further down, uses the same payload type and the same
		/// first two strings, differing only in its command type and the final string.
		/// </summary>
		public Task<Response<Unit>> ClearProductInstanceSalesPriceAsync(ClearProductInstanceSalesPriceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "clearProductInstanceSalesPrice");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> ClearProductInstanceSalesPrice(ClearProductInstanceSalesPriceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "clearProductInstanceSalesPrice");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Trace: a CreateProductInstanceCommand goes in as the first argument, followed by
		/// "inventory", "productInstance" and "createProductInstance". The
		/// Task&lt;Response&lt;ProductInstanceCreateResult&gt;&gt; from PostAsync is what the
		/// caller awaits.
		/// </summary>
		public Task<Response<ProductInstanceCreateResult>> CreateProductInstanceAsync(CreateProductInstanceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstanceCreateResult>>(command, "inventory", "productInstance", "createProductInstance");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Blocking create. An exception from Post is logged and rethrown, and this method makes no
		/// second attempt.
		/// </summary>
		public Response<ProductInstanceCreateResult> CreateProductInstance(CreateProductInstanceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstanceCreateResult>>(command, "inventory", "productInstance", "createProductInstance");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to createRecalculateCommunicationWorkflowMessagesOperation. The payload is
		/// CreateBulkOperationResult, the same type the sales-price bulk operation below returns.
		/// </summary>
		public Task<Response<CreateBulkOperationResult>> CreateRecalculateCommunicationWorkflowMessagesOperationAsync(CreateRecalculateCommunicationWorkflowMessagesOperationCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<CreateBulkOperationResult>>(command, "inventory", "productInstance", "createRecalculateCommunicationWorkflowMessagesOperation");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CreateBulkOperationResult> CreateRecalculateCommunicationWorkflowMessagesOperation(CreateRecalculateCommunicationWorkflowMessagesOperationCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CreateBulkOperationResult>>(command, "inventory", "productInstance", "createRecalculateCommunicationWorkflowMessagesOperation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Shares its result type with the method above. The kind of bulk work requested is set
		/// only by the command type and the operation string, not by the result type.
		/// </summary>
		public Task<Response<CreateBulkOperationResult>> CreateSettingProductInstanceSalesPriceBulkOperationAsync(CreateSettingProductInstanceSalesPriceBulkOperationCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<CreateBulkOperationResult>>(command, "inventory", "productInstance", "createSettingProductInstanceSalesPriceBulkOperation");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CreateBulkOperationResult> CreateSettingProductInstanceSalesPriceBulkOperation(CreateSettingProductInstanceSalesPriceBulkOperationCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CreateBulkOperationResult>>(command, "inventory", "productInstance", "createSettingProductInstanceSalesPriceBulkOperation");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to deleteProductInstance. The DeleteResultCode payload sits directly in the
		/// Response; it is not wrapped in CommandResult as the discard and undo-discard payloads
		/// are.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteProductInstanceAsync(DeleteProductInstanceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<DeleteResultCode>>(command, "inventory", "productInstance", "deleteProductInstance");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<DeleteResultCode> DeleteProductInstance(DeleteProductInstanceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<DeleteResultCode>>(command, "inventory", "productInstance", "deleteProductInstance");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The type argument nests CommandResult&lt;DiscardProductInstanceResultCode&gt; inside
		/// Response and must be exactly the type in the declared Task. Task&lt;T&gt; is a class and
		/// is not variant, so a Task of any other response type could not be returned here.
		/// </summary>
		public Task<Response<CommandResult<DiscardProductInstanceResultCode>>> DiscardProductInstanceAsync(DiscardProductInstanceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<CommandResult<DiscardProductInstanceResultCode>>>(command, "inventory", "productInstance", "discardProductInstance");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// The discard result code arrives inside the CommandResult and is returned as a value.
		/// Only exceptions from Post are logged and rethrown.
		/// </summary>
		public Response<CommandResult<DiscardProductInstanceResultCode>> DiscardProductInstance(DiscardProductInstanceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CommandResult<DiscardProductInstanceResultCode>>>(command, "inventory", "productInstance", "discardProductInstance");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to enqueueResetInstanceActualStockOrganizationalUnit with a Unit payload. The
		/// returned Task completes when the sender's does; this method adds no waiting or retry of
		/// its own.
		/// </summary>
		public Task<Response<Unit>> EnqueueResetInstanceActualStockOrganizationalUnitAsync(EnqueueResetInstanceActualStockOrganizationalUnitCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "enqueueResetInstanceActualStockOrganizationalUnit");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> EnqueueResetInstanceActualStockOrganizationalUnit(EnqueueResetInstanceActualStockOrganizationalUnitCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "enqueueResetInstanceActualStockOrganizationalUnit");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts the whole GenerateProductInstancesCommand to generateProductInstances in a single
		/// call. This client does no batching or splitting of the command.
		/// </summary>
		public Task<Response<GenerateProductInstancesResult>> GenerateProductInstancesAsync(GenerateProductInstancesCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GenerateProductInstancesResult>>(command, "inventory", "productInstance", "generateProductInstances");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GenerateProductInstancesResult> GenerateProductInstances(GenerateProductInstancesCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GenerateProductInstancesResult>>(command, "inventory", "productInstance", "generateProductInstances");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// One of three methods whose wrapper is ResponseList rather than Response. Its type
		/// argument is ResponseList&lt;KeyedResult&lt;int,
		/// InitialProductInstancePrintModel&gt;&gt;, posted to
		/// getInitialProductInstancePrintModels, so each item carries an int key type.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, InitialProductInstancePrintModel>>> GetInitialProductInstancePrintModelsAsync(GetInitialProductInstancePrintModelsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<int, InitialProductInstancePrintModel>>>(request, "inventory", "productInstance", "getInitialProductInstancePrintModels");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Blocking twin using the same ResponseList type. Changing the wrapper in one method of
		/// the pair without the other would make the two interfaces disagree.
		/// </summary>
		public ResponseList<KeyedResult<int, InitialProductInstancePrintModel>> GetInitialProductInstancePrintModels(GetInitialProductInstancePrintModelsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<int, InitialProductInstancePrintModel>>>(request, "inventory", "productInstance", "getInitialProductInstancePrintModels");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getPlaceInstanceCostOnStockPendingRequisitionsCount. The payload is its own
		/// model type, not a bare int as in GetProductInstancesCount further down.
		/// </summary>
		public Task<Response<PlaceInstanceCostOnStockPendingRequisitionsCount>> GetPlaceInstanceCostOnStockPendingRequisitionsCountAsync(GetPlaceInstanceCostOnStockPendingRequisitionsCountRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<PlaceInstanceCostOnStockPendingRequisitionsCount>>(request, "inventory", "productInstance", "getPlaceInstanceCostOnStockPendingRequisitionsCount");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<PlaceInstanceCostOnStockPendingRequisitionsCount> GetPlaceInstanceCostOnStockPendingRequisitionsCount(GetPlaceInstanceCostOnStockPendingRequisitionsCountRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<PlaceInstanceCostOnStockPendingRequisitionsCount>>(request, "inventory", "productInstance", "getPlaceInstanceCostOnStockPendingRequisitionsCount");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstance. This method, GetProductInstanceByIdentifier and
		/// GetProductInstanceBySerialNumber all return
		/// Response&lt;GetResult&lt;ProductInstance&gt;&gt;, and differ only in request type and
		/// operation string.
		/// </summary>
		public Task<Response<GetResult<ProductInstance>>> GetProductInstanceAsync(GetProductInstanceRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstance>>>(request, "inventory", "productInstance", "getProductInstance");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Blocking single read. The GetResult wrapper comes back exactly as the sender produced
		/// it.
		/// </summary>
		public Response<GetResult<ProductInstance>> GetProductInstance(GetProductInstanceRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstance>>>(request, "inventory", "productInstance", "getProductInstance");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The payload is a concrete List&lt;KeyedResult&lt;int, CommunicationWorkflowType&gt;&gt;
		/// rather than an interface, so the sender is asked to produce that exact list type; the
		/// blocking twin asks for the same.
		/// </summary>
		public Task<Response<List<KeyedResult<int, CommunicationWorkflowType>>>> GetProductInstanceActualCommunicationWorkflowTypesAsync(GetProductInstanceActualCommunicationWorkflowTypesRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<List<KeyedResult<int, CommunicationWorkflowType>>>>(request, "inventory", "productInstance", "getProductInstanceActualCommunicationWorkflowTypes");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<List<KeyedResult<int, CommunicationWorkflowType>>> GetProductInstanceActualCommunicationWorkflowTypes(GetProductInstanceActualCommunicationWorkflowTypesRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<KeyedResult<int, CommunicationWorkflowType>>>>(request, "inventory", "productInstance", "getProductInstanceActualCommunicationWorkflowTypes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceAddressPage and returns the page model whole. This client
		/// adds no paging arguments of its own; all input is in the request object.
		/// </summary>
		public Task<Response<ProductInstanceAddressPage>> GetProductInstanceAddressPageAsync(GetProductInstanceAddressPageRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstanceAddressPage>>(request, "inventory", "productInstance", "getProductInstanceAddressPage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProductInstanceAddressPage> GetProductInstanceAddressPage(GetProductInstanceAddressPageRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstanceAddressPage>>(request, "inventory", "productInstance", "getProductInstanceAddressPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The second ResponseList method. Its items are KeyedResult&lt;int,
		/// ProductInstanceAttributesInfo&gt;, posted to getProductInstanceAttributes.
		/// </summary>
		public Task<ResponseList<KeyedResult<int, ProductInstanceAttributesInfo>>> GetProductInstanceAttributesAsync(GetProductInstanceAttributesRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<int, ProductInstanceAttributesInfo>>>(request, "inventory", "productInstance", "getProductInstanceAttributes");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<int, ProductInstanceAttributesInfo>> GetProductInstanceAttributes(GetProductInstanceAttributesRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<int, ProductInstanceAttributesInfo>>>(request, "inventory", "productInstance", "getProductInstanceAttributes");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// BulkOperationStatus is written with its full namespace here and in the response type, so
		/// that it resolves to the type in Qualara.Core.Contract.BulkOperations.Models.
		/// </summary>
		public Task<Response<GetResult<Qualara.Core.Contract.BulkOperations.Models.BulkOperationStatus>>> GetProductInstanceBulkOperationStatusAsync(GetProductInstanceBulkOperationStatusRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Core.Contract.BulkOperations.Models.BulkOperationStatus>>>(request, "inventory", "productInstance", "getProductInstanceBulkOperationStatus");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// Blocking form with the same fully qualified status type. A status value comes back as
		/// data, and only exceptions thrown by Post reach the catch.
		/// </summary>
		public Response<GetResult<Qualara.Core.Contract.BulkOperations.Models.BulkOperationStatus>> GetProductInstanceBulkOperationStatus(GetProductInstanceBulkOperationStatusRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Core.Contract.BulkOperations.Models.BulkOperationStatus>>>(request, "inventory", "productInstance", "getProductInstanceBulkOperationStatus");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Same response type as GetProductInstance. The lookup value is whatever
		/// GetProductInstanceByIdentifierRequest carries, sent to getProductInstanceByIdentifier.
		/// </summary>
		public Task<Response<GetResult<ProductInstance>>> GetProductInstanceByIdentifierAsync(GetProductInstanceByIdentifierRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstance>>>(request, "inventory", "productInstance", "getProductInstanceByIdentifier");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ProductInstance>> GetProductInstanceByIdentifier(GetProductInstanceByIdentifierRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstance>>>(request, "inventory", "productInstance", "getProductInstanceByIdentifier");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceBySerialNumber and returns the same
		/// GetResult&lt;ProductInstance&gt; wrapper as the other single-instance reads.
		/// </summary>
		public Task<Response<GetResult<ProductInstance>>> GetProductInstanceBySerialNumberAsync(GetProductInstanceBySerialNumberRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstance>>>(request, "inventory", "productInstance", "getProductInstanceBySerialNumber");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ProductInstance>> GetProductInstanceBySerialNumber(GetProductInstanceBySerialNumberRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstance>>>(request, "inventory", "productInstance", "getProductInstanceBySerialNumber");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Cost records come back as IList here but as IReadOnlyList from the by-source variant
		/// below. The collection interface is part of the type argument given to the sender, so
		/// changing it also changes what the sender must produce.
		/// </summary>
		public Task<Response<IList<ProductInstanceCostRecord>>> GetProductInstanceCostRecordsAsync(GetProductInstanceCostRecordsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceCostRecord>>>(request, "inventory", "productInstance", "getProductInstanceCostRecords");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<ProductInstanceCostRecord>> GetProductInstanceCostRecords(GetProductInstanceCostRecordsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceCostRecord>>>(request, "inventory", "productInstance", "getProductInstanceCostRecords");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceCostRecordsBySource and asks for
		/// IReadOnlyList&lt;ProductInstanceCostRecord&gt;. The record type is the same as in the
		/// method above.
		/// </summary>
		public Task<Response<IReadOnlyList<ProductInstanceCostRecord>>> GetProductInstanceCostRecordsBySourceAsync(GetProductInstanceCostRecordsBySourceRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<ProductInstanceCostRecord>>>(request, "inventory", "productInstance", "getProductInstanceCostRecordsBySource");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IReadOnlyList<ProductInstanceCostRecord>> GetProductInstanceCostRecordsBySource(GetProductInstanceCostRecordsBySourceRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<ProductInstanceCostRecord>>>(request, "inventory", "productInstance", "getProductInstanceCostRecordsBySource");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The single descriptor arrives inside GetResult. The plural form below returns
		/// IList&lt;KeyedResult&lt;int, ProductInstanceDescriptor&gt;&gt; with no GetResult around
		/// each item.
		/// </summary>
		public Task<Response<GetResult<ProductInstanceDescriptor>>> GetProductInstanceDescriptorAsync(GetProductInstanceDescriptorRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "getProductInstanceDescriptor");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ProductInstanceDescriptor>> GetProductInstanceDescriptor(GetProductInstanceDescriptorRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "getProductInstanceDescriptor");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceDescriptors. Each descriptor comes paired in KeyedResult with
		/// an int key type.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, ProductInstanceDescriptor>>>> GetProductInstanceDescriptorsAsync(GetProductInstanceDescriptorsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductInstanceDescriptor>>>>(request, "inventory", "productInstance", "getProductInstanceDescriptors");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<KeyedResult<int, ProductInstanceDescriptor>>> GetProductInstanceDescriptors(GetProductInstanceDescriptorsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductInstanceDescriptor>>>>(request, "inventory", "productInstance", "getProductInstanceDescriptors");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceHistoricRecords and returns an IList of records. Nothing in
		/// this client sorts or filters them.
		/// </summary>
		public Task<Response<IList<ProductInstanceHistoricRecord>>> GetProductInstanceHistoricRecordsAsync(GetProductInstanceHistoricRecordsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceHistoricRecord>>>(request, "inventory", "productInstance", "getProductInstanceHistoricRecords");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<ProductInstanceHistoricRecord>> GetProductInstanceHistoricRecords(GetProductInstanceHistoricRecordsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceHistoricRecord>>>(request, "inventory", "productInstance", "getProductInstanceHistoricRecords");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceIdsPage with its own page result type.
		/// GetProductInstanceInfoPage and GetProductInstancePage below post to separate operations
		/// with separate page types.
		/// </summary>
		public Task<Response<ProductInstanceIdsPageResult>> GetProductInstanceIdsPageAsync(GetProductInstanceIdsPageRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstanceIdsPageResult>>(request, "inventory", "productInstance", "getProductInstanceIdsPage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProductInstanceIdsPageResult> GetProductInstanceIdsPage(GetProductInstanceIdsPageRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstanceIdsPageResult>>(request, "inventory", "productInstance", "getProductInstanceIdsPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceInfo and returns the info model inside GetResult, like the
		/// other single reads.
		/// </summary>
		public Task<Response<GetResult<ProductInstanceInfo>>> GetProductInstanceInfoAsync(GetProductInstanceInfoRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstanceInfo>>>(request, "inventory", "productInstance", "getProductInstanceInfo");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ProductInstanceInfo>> GetProductInstanceInfo(GetProductInstanceInfoRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstanceInfo>>>(request, "inventory", "productInstance", "getProductInstanceInfo");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceInfoPage. Its page type, ProductInstanceInfoPageResult, is
		/// distinct from the ids page and the instance page.
		/// </summary>
		public Task<Response<ProductInstanceInfoPageResult>> GetProductInstanceInfoPageAsync(GetProductInstanceInfoPageRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstanceInfoPageResult>>(request, "inventory", "productInstance", "getProductInstanceInfoPage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProductInstanceInfoPageResult> GetProductInstanceInfoPage(GetProductInstanceInfoPageRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstanceInfoPageResult>>(request, "inventory", "productInstance", "getProductInstanceInfoPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The payload is IList&lt;ProductInstanceInfo&gt;, with items not wrapped in KeyedResult,
		/// unlike the keyed lists elsewhere in this class.
		/// </summary>
		public Task<Response<IList<ProductInstanceInfo>>> GetProductInstanceInfosAsync(GetProductInstanceInfosRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceInfo>>>(request, "inventory", "productInstance", "getProductInstanceInfos");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<ProductInstanceInfo>> GetProductInstanceInfos(GetProductInstanceInfosRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceInfo>>>(request, "inventory", "productInstance", "getProductInstanceInfos");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The key type OrganizationalUnitToEntityKey is written with its full namespace,
		/// Qualara.Core.Contract.Api.OrganizationalUnits, because no using directive imports that
		/// namespace.
		/// </summary>
		public Task<Response<IList<KeyedResult<Qualara.Core.Contract.Api.OrganizationalUnits.OrganizationalUnitToEntityKey, ProductInstanceInfo>>>> GetProductInstanceInfosByOrganizationalUnitsAsync(GetProductInstanceInfosByOrganizationalUnitsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<Qualara.Core.Contract.Api.OrganizationalUnits.OrganizationalUnitToEntityKey, ProductInstanceInfo>>>>(request, "inventory", "productInstance", "getProductInstanceInfosByOrganizationalUnits");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<KeyedResult<Qualara.Core.Contract.Api.OrganizationalUnits.OrganizationalUnitToEntityKey, ProductInstanceInfo>>> GetProductInstanceInfosByOrganizationalUnits(GetProductInstanceInfosByOrganizationalUnitsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<Qualara.Core.Contract.Api.OrganizationalUnits.OrganizationalUnitToEntityKey, ProductInstanceInfo>>>>(request, "inventory", "productInstance", "getProductInstanceInfosByOrganizationalUnits");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceInstalmentSummary and returns
		/// ProductInstanceInstalmentSummaryResult inside Response, with no GetResult layer.
		/// </summary>
		public Task<Response<ProductInstanceInstalmentSummaryResult>> GetProductInstanceInstalmentSummaryAsync(GetProductInstanceInstalmentSummaryRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstanceInstalmentSummaryResult>>(request, "inventory", "productInstance", "getProductInstanceInstalmentSummary");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProductInstanceInstalmentSummaryResult> GetProductInstanceInstalmentSummary(GetProductInstanceInstalmentSummaryRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstanceInstalmentSummaryResult>>(request, "inventory", "productInstance", "getProductInstanceInstalmentSummary");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceLastSellingCostPrice. Its payload model is returned directly
		/// in Response.
		/// </summary>
		public Task<Response<ProductInstanceLastSellingCostPrice>> GetProductInstanceLastSellingCostPriceAsync(GetProductInstanceLastSellingCostPriceRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstanceLastSellingCostPrice>>(request, "inventory", "productInstance", "getProductInstanceLastSellingCostPrice");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProductInstanceLastSellingCostPrice> GetProductInstanceLastSellingCostPrice(GetProductInstanceLastSellingCostPriceRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstanceLastSellingCostPrice>>(request, "inventory", "productInstance", "getProductInstanceLastSellingCostPrice");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstancePage and returns ProductInstancePageResult. The paging input
		/// lives in the request object.
		/// </summary>
		public Task<Response<ProductInstancePageResult>> GetProductInstancePageAsync(GetProductInstancePageRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<ProductInstancePageResult>>(request, "inventory", "productInstance", "getProductInstancePage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<ProductInstancePageResult> GetProductInstancePage(GetProductInstancePageRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ProductInstancePageResult>>(request, "inventory", "productInstance", "getProductInstancePage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceRelatedProducts and asks for
		/// IReadOnlyList&lt;InstanceRelatedProduct&gt;.
		/// </summary>
		public Task<Response<IReadOnlyList<InstanceRelatedProduct>>> GetProductInstanceRelatedProductsAsync(GetProductInstanceRelatedProductsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<InstanceRelatedProduct>>>(request, "inventory", "productInstance", "getProductInstanceRelatedProducts");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IReadOnlyList<InstanceRelatedProduct>> GetProductInstanceRelatedProducts(GetProductInstanceRelatedProductsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IReadOnlyList<InstanceRelatedProduct>>>(request, "inventory", "productInstance", "getProductInstanceRelatedProducts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstancesBookedInfo. Each ProductInstanceBookedInfo is wrapped in
		/// KeyedResult with an int key type.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, ProductInstanceBookedInfo>>>> GetProductInstancesBookedInfoAsync(GetProductInstancesBookedInfoRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductInstanceBookedInfo>>>>(request, "inventory", "productInstance", "getProductInstancesBookedInfo");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<KeyedResult<int, ProductInstanceBookedInfo>>> GetProductInstancesBookedInfo(GetProductInstancesBookedInfoRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductInstanceBookedInfo>>>>(request, "inventory", "productInstance", "getProductInstancesBookedInfo");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The third ResponseList method, and the only keyed list here whose key type is string:
		/// KeyedResult&lt;string, ProductInstance&gt;.
		/// </summary>
		public Task<ResponseList<KeyedResult<string, ProductInstance>>> GetProductInstancesByIdentifiersAsync(GetProductInstancesByIdentifiersRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<string, ProductInstance>>>(request, "inventory", "productInstance", "getProductInstancesByIdentifiers");
			task.ConfigureAwait(false);
			return task;
		}

		public ResponseList<KeyedResult<string, ProductInstance>> GetProductInstancesByIdentifiers(GetProductInstancesByIdentifiersRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.ResponseList<KeyedResult<string, ProductInstance>>>(request, "inventory", "productInstance", "getProductInstancesByIdentifiers");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The key type is int and the wrapper is Response&lt;IList&lt;...&gt;&gt;, while the
		/// string-keyed variant above uses ResponseList. Callers that use both must handle both
		/// wrapper types.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, ProductInstance>>>> GetProductInstancesByIdsAsync(GetProductInstancesByIdsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductInstance>>>>(request, "inventory", "productInstance", "getProductInstancesByIds");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<KeyedResult<int, ProductInstance>>> GetProductInstancesByIds(GetProductInstancesByIdsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, ProductInstance>>>>(request, "inventory", "productInstance", "getProductInstancesByIds");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstancesByOwner and returns IList&lt;ProductInstanceDescriptor&gt;,
		/// with no keys on the items.
		/// </summary>
		public Task<Response<IList<ProductInstanceDescriptor>>> GetProductInstancesByOwnerAsync(GetProductInstancesByOwnerRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "getProductInstancesByOwner");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<ProductInstanceDescriptor>> GetProductInstancesByOwner(GetProductInstancesByOwnerRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "getProductInstancesByOwner");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Response&lt;int&gt;: the count is the int payload inside the wrapper. Nothing here gives
		/// it a default value.
		/// </summary>
		public Task<Response<int>> GetProductInstancesCountAsync(GetProductInstancesCountRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<int>>(request, "inventory", "productInstance", "getProductInstancesCount");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<int> GetProductInstancesCount(GetProductInstancesCountRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(request, "inventory", "productInstance", "getProductInstancesCount");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstancesStockValue and returns
		/// IList&lt;ProductInstanceStockValue&gt;.
		/// </summary>
		public Task<Response<IList<ProductInstanceStockValue>>> GetProductInstancesStockValueAsync(GetProductInstancesStockValueRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceStockValue>>>(request, "inventory", "productInstance", "getProductInstancesStockValue");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<ProductInstanceStockValue>> GetProductInstancesStockValue(GetProductInstancesStockValueRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<ProductInstanceStockValue>>>(request, "inventory", "productInstance", "getProductInstancesStockValue");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to getProductInstanceStatistics and returns the statistics inside GetResult.
		/// </summary>
		public Task<Response<GetResult<ProductInstanceStatistics>>> GetProductInstanceStatisticsAsync(GetProductInstanceStatisticsRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstanceStatistics>>>(request, "inventory", "productInstance", "getProductInstanceStatistics");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<ProductInstanceStatistics>> GetProductInstanceStatistics(GetProductInstanceStatisticsRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<ProductInstanceStatistics>>>(request, "inventory", "productInstance", "getProductInstanceStatistics");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// EntityUsage&lt;ProductInstanceUsageKind&gt; is written with the namespace
		/// Qualara.Core.Contract.Api, which no using directive imports, and sits inside GetResult
		/// and Response.
		/// </summary>
		public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductInstanceUsageKind>>>> GetProductInstanceUsageAsync(GetProductInstanceUsageRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductInstanceUsageKind>>>>(request, "inventory", "productInstance", "getProductInstanceUsage");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductInstanceUsageKind>>> GetProductInstanceUsage(GetProductInstanceUsageRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ProductInstanceUsageKind>>>>(request, "inventory", "productInstance", "getProductInstanceUsage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The three uniqueness checks share one shape: a request posted to its own is...Unique
		/// operation, answered with Response&lt;bool&gt;. Each call is independent, so checking
		/// several fields takes one request per field.
		/// </summary>
		public Task<Response<bool>> IsProductInstanceIdentifierUniqueAsync(IsProductInstanceIdentifierUniqueRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "isProductInstanceIdentifierUnique");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<bool> IsProductInstanceIdentifierUnique(IsProductInstanceIdentifierUniqueRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "isProductInstanceIdentifierUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to isProductInstanceRegistrationNumberUnique. The shape matches the identifier
		/// check above.
		/// </summary>
		public Task<Response<bool>> IsProductInstanceRegistrationNumberUniqueAsync(IsProductInstanceRegistrationNumberUniqueRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "isProductInstanceRegistrationNumberUnique");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<bool> IsProductInstanceRegistrationNumberUnique(IsProductInstanceRegistrationNumberUniqueRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "isProductInstanceRegistrationNumberUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to isProductInstanceSerialNumberUnique, the last of the three bool checks.
		/// </summary>
		public Task<Response<bool>> IsProductInstanceSerialNumberUniqueAsync(IsProductInstanceSerialNumberUniqueRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "isProductInstanceSerialNumberUnique");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<bool> IsProductInstanceSerialNumberUnique(IsProductInstanceSerialNumberUniqueRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productInstance", "isProductInstanceSerialNumberUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to lookupProductInstances. The payload is a concrete
		/// List&lt;ProductInstanceDescriptor&gt;, the same type the by-product lookup below
		/// returns.
		/// </summary>
		public Task<Response<List<ProductInstanceDescriptor>>> LookupProductInstancesAsync(LookupProductInstancesRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<List<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "lookupProductInstances");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<List<ProductInstanceDescriptor>> LookupProductInstances(LookupProductInstancesRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "lookupProductInstances");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to lookupProductInstancesByProduct and differs from the lookup above only in
		/// request type and operation string.
		/// </summary>
		public Task<Response<List<ProductInstanceDescriptor>>> LookupProductInstancesByProductAsync(LookupProductInstancesByProductRequest request)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<List<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "lookupProductInstancesByProduct");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<List<ProductInstanceDescriptor>> LookupProductInstancesByProduct(LookupProductInstancesByProductRequest request)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<ProductInstanceDescriptor>>>(request, "inventory", "productInstance", "lookupProductInstancesByProduct");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to markProductInstancesServicePerformed with a Unit payload. The whole command
		/// goes in one call.
		/// </summary>
		public Task<Response<Unit>> MarkProductInstancesServicePerformedAsync(MarkProductInstancesServicePerformedCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "markProductInstancesServicePerformed");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> MarkProductInstancesServicePerformed(MarkProductInstancesServicePerformedCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "markProductInstancesServicePerformed");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to notifyProductInstancesPurchased and returns
		/// NotifyProductInstancesPurchasedResult. Its sold counterpart below has the same shape.
		/// </summary>
		public Task<Response<NotifyProductInstancesPurchasedResult>> NotifyProductInstancesPurchasedAsync(NotifyProductInstancesPurchasedCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<NotifyProductInstancesPurchasedResult>>(command, "inventory", "productInstance", "notifyProductInstancesPurchased");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<NotifyProductInstancesPurchasedResult> NotifyProductInstancesPurchased(NotifyProductInstancesPurchasedCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<NotifyProductInstancesPurchasedResult>>(command, "inventory", "productInstance", "notifyProductInstancesPurchased");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to notifyProductInstancesSold and returns NotifyProductInstancesSoldResult.
		/// </summary>
		public Task<Response<NotifyProductInstancesSoldResult>> NotifyProductInstancesSoldAsync(NotifyProductInstancesSoldCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<NotifyProductInstancesSoldResult>>(command, "inventory", "productInstance", "notifyProductInstancesSold");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<NotifyProductInstancesSoldResult> NotifyProductInstancesSold(NotifyProductInstancesSoldCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<NotifyProductInstancesSoldResult>>(command, "inventory", "productInstance", "notifyProductInstancesSold");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to regulateProductInstanceOverprice. The result code sits directly in Response,
		/// with no CommandResult layer.
		/// </summary>
		public Task<Response<RegulateProductInstanceOverpriceResultCode>> RegulateProductInstanceOverpriceAsync(RegulateProductInstanceOverpriceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<RegulateProductInstanceOverpriceResultCode>>(command, "inventory", "productInstance", "regulateProductInstanceOverprice");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<RegulateProductInstanceOverpriceResultCode> RegulateProductInstanceOverprice(RegulateProductInstanceOverpriceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<RegulateProductInstanceOverpriceResultCode>>(command, "inventory", "productInstance", "regulateProductInstanceOverprice");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to resetAttributeValuesToProducts with a Unit payload.
		/// </summary>
		public Task<Response<Unit>> ResetAttributeValuesToProductsAsync(ResetAttributeValuesToProductsCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "resetAttributeValuesToProducts");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> ResetAttributeValuesToProducts(ResetAttributeValuesToProductsCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "resetAttributeValuesToProducts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to setProductInstanceSalesPrice with a Unit payload;
		/// ClearProductInstanceSalesPrice is its counterpart above.
		/// </summary>
		public Task<Response<Unit>> SetProductInstanceSalesPriceAsync(SetProductInstanceSalesPriceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "setProductInstanceSalesPrice");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> SetProductInstanceSalesPrice(SetProductInstanceSalesPriceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productInstance", "setProductInstanceSalesPrice");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to undoProductInstanceDiscarding. The result code is wrapped in CommandResult, as
		/// in DiscardProductInstance.
		/// </summary>
		public Task<Response<CommandResult<UndoProductInstanceDiscardingResultCode>>> UndoProductInstanceDiscardingAsync(UndoProductInstanceDiscardingCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<CommandResult<UndoProductInstanceDiscardingResultCode>>>(command, "inventory", "productInstance", "undoProductInstanceDiscarding");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CommandResult<UndoProductInstanceDiscardingResultCode>> UndoProductInstanceDiscarding(UndoProductInstanceDiscardingCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CommandResult<UndoProductInstanceDiscardingResultCode>>>(command, "inventory", "productInstance", "undoProductInstanceDiscarding");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Posts to updateProductInstance and returns UpdateProductInstanceResult inside Response.
		/// </summary>
		public Task<Response<UpdateProductInstanceResult>> UpdateProductInstanceAsync(UpdateProductInstanceCommand command)
		{
      var task = _httpSender.PostAsync< Qualara.Core.Contract.Api.Response.Response<UpdateProductInstanceResult>>(command, "inventory", "productInstance", "updateProductInstance");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<UpdateProductInstanceResult> UpdateProductInstance(UpdateProductInstanceCommand command)
		{
			try
			{
        return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<UpdateProductInstanceResult>>(command, "inventory", "productInstance", "updateProductInstance");
			}
			catch (Exception ex)
			{
				// The last blocking method. Like the others, it logs only at warning level and
				// leaves any further handling to callers that catch the rethrown exception.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
