/*
 * Sends inventory stock-entry operations to a remote service over HTTP. Each public method passes
 * its request or command object to the inherited IHttpSender along with the segments inventory,
 * stockEntry and an operation name, then returns the typed response the sender produces. Every
 * operation comes as a pair: a Task-returning variant that hands back the sender's task directly,
 * and a blocking variant that wraps the same Post call in a try/catch that logs and rethrows. The
 * class keeps no state of its own beyond what the base class holds, and no call depends on another
 * having run first.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Internal, so code outside the assembly reaches it only through
	/// IStockEntryApiServiceAsyncClient or IStockEntryApiServiceClient. Each operation name string
	/// appears twice, once in the async method and once in the blocking one. If only one copy is
	/// edited, the two variants post to different operations. The generic type argument in each
	/// pair must also stay identical, so that both variants ask the sender for the same response
	/// shape.
	/// </summary>
	internal class StockEntryApiServiceClient : WebClient<IStockEntryApiServiceAsyncClient>, IStockEntryApiServiceAsyncClient, IStockEntryApiServiceClient
	{
		/// <summary>
		/// All three dependencies go straight to the base constructor. The _httpSender and _log
		/// used below are inherited members of WebClient, so this class declares no fields of its
		/// own.
		/// </summary>
		public StockEntryApiServiceClient(WebClientConfiguration config, ILog<StockEntryApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning this makes the base class's Service accessor resolve to the async methods
		/// declared in this class instead of to a separate object.
		/// </summary>
		public override IStockEntryApiServiceAsyncClient Service => this;

		/// <summary>
		/// Read-style operations are sent with PostAsync too, with the request object handed to the
		/// sender unchanged. The async variants have no try/catch, so any exception thrown by
		/// PostAsync, or any fault in the task it returns, reaches the caller without being logged
		/// here.
		/// </summary>
		public Task<Response<CheckStockCostPriceAdjustmentsHandledInAccountingResult>> CheckStockCostPriceAdjustmentsHandledInAccountingAsync(CheckStockCostPriceAdjustmentsHandledInAccountingRequest request) =>
			_httpSender.PostAsync<Response<CheckStockCostPriceAdjustmentsHandledInAccountingResult>>(request, "inventory", "stockEntry", "checkStockCostPriceAdjustmentsHandledInAccounting");

		public Response<CheckStockCostPriceAdjustmentsHandledInAccountingResult> CheckStockCostPriceAdjustmentsHandledInAccounting(CheckStockCostPriceAdjustmentsHandledInAccountingRequest request)
		{
			// The catch logs e.ToString(), which includes the message, the stack trace and any
			// inner exceptions, at warning level. It then uses a bare throw, so the caller
			// receives the original exception with its stack trace intact. Every blocking method
			// below repeats this pattern.
			try
			{
				return _httpSender.Post<Response<CheckStockCostPriceAdjustmentsHandledInAccountingResult>>(request, "inventory", "stockEntry", "checkStockCostPriceAdjustmentsHandledInAccounting");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Creation returns Response&lt;int&gt;. This client neither checks nor transforms the int;
		/// whatever value the service puts in the response is passed through as is.
		/// </summary>
		public Task<Response<int>> CreateInstanceCostPriceAdjustmentAsync(CreateInstanceCostPriceAdjustmentCommand command) =>
			_httpSender.PostAsync<Response<int>>(command, "inventory", "stockEntry", "createInstanceCostPriceAdjustment");

		public Response<int> CreateInstanceCostPriceAdjustment(CreateInstanceCostPriceAdjustmentCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "inventory", "stockEntry", "createInstanceCostPriceAdjustment");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The operation string is the method name, without its Async suffix, in lower camel case:
		/// CreateStockEntryAsync posts to createStockEntry. Every pair in this class follows that
		/// convention, so a new operation should too.
		/// </summary>
		public Task<Response<int>> CreateStockEntryAsync(CreateStockEntryCommand command) =>
			_httpSender.PostAsync<Response<int>>(command, "inventory", "stockEntry", "createStockEntry");

		/// <summary>
		/// This is the same call as CreateStockEntryAsync, made synchronously. The calling thread
		/// blocks until Post returns or throws.
		/// </summary>
		public Response<int> CreateStockEntry(CreateStockEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "inventory", "stockEntry", "createStockEntry");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Deleting appendix entries returns a dedicated result type. DeleteStockEntries below
		/// returns only Response&lt;Unit&gt;, and DeleteStockEntry returns a DeleteResultCode, so
		/// callers read each of the three delete outcomes differently.
		/// </summary>
		public Task<Response<DeleteAppendixStockEntriesResult>> DeleteAppendixStockEntriesAsync(DeleteAppendixStockEntriesCommand command) =>
			_httpSender.PostAsync<Response<DeleteAppendixStockEntriesResult>>(command, "inventory", "stockEntry", "deleteAppendixStockEntries");

		public Response<DeleteAppendixStockEntriesResult> DeleteAppendixStockEntries(DeleteAppendixStockEntriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteAppendixStockEntriesResult>>(command, "inventory", "stockEntry", "deleteAppendixStockEntries");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Unit marks an operation that has no payload of its own. Whatever else the Response holds
		/// is passed back to the caller unchanged.
		/// </summary>
		public Task<Response<Unit>> DeleteStockEntriesAsync(DeleteStockEntriesCommand command) =>
			_httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockEntry", "deleteStockEntries");

		public Response<Unit> DeleteStockEntries(DeleteStockEntriesCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "stockEntry", "deleteStockEntries");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The outcome of a single delete arrives as a DeleteResultCode inside the Response. A call
		/// that completes without throwing still has to have that code inspected.
		/// </summary>
		public Task<Response<DeleteResultCode>> DeleteStockEntryAsync(DeleteStockEntryCommand command) =>
			_httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "stockEntry", "deleteStockEntry");

		public Response<DeleteResultCode> DeleteStockEntry(DeleteStockEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "stockEntry", "deleteStockEntry");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Nothing in this client validates or adjusts the request. Any paging or filter values the
		/// request object carries reach the service exactly as the caller set them.
		/// </summary>
		public Task<Response<AggregatedInventoryEntryPagedResult>> GetAggregatedInventoryEntryPageAsync(GetAggregatedInventoryEntryPageRequest request) =>
			_httpSender.PostAsync<Response<AggregatedInventoryEntryPagedResult>>(request, "inventory", "stockEntry", "getAggregatedInventoryEntryPage");

		public Response<AggregatedInventoryEntryPagedResult> GetAggregatedInventoryEntryPage(GetAggregatedInventoryEntryPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<AggregatedInventoryEntryPagedResult>>(request, "inventory", "stockEntry", "getAggregatedInventoryEntryPage");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The sources come back as an IList&lt;StockAppendixSource&gt; inside the Response, and
		/// the list is returned to the caller without copying or filtering.
		/// </summary>
		public Task<Response<IList<StockAppendixSource>>> GetDeliveredSourcesAsync(GetDeliveredSourcesRequest request) =>
			_httpSender.PostAsync<Response<IList<StockAppendixSource>>>(request, "inventory", "stockEntry", "getDeliveredSources");

		public Response<IList<StockAppendixSource>> GetDeliveredSources(GetDeliveredSourcesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<StockAppendixSource>>>(request, "inventory", "stockEntry", "getDeliveredSources");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The date is wrapped in GetResult rather than returned as a bare DateTimeOffset.
		/// Unwrapping it is left to the caller.
		/// </summary>
		public Task<Response<GetResult<DateTimeOffset>>> GetLastSettlementStockDateAsync(GetLastSettlementStockDateRequest request) =>
			_httpSender.PostAsync<Response<GetResult<DateTimeOffset>>>(request, "inventory", "stockEntry", "getLastSettlementStockDate");

		public Response<GetResult<DateTimeOffset>> GetLastSettlementStockDate(GetLastSettlementStockDateRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<DateTimeOffset>>>(request, "inventory", "stockEntry", "getLastSettlementStockDate");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// This is the single-product form. GetProductsAvailabilityAsync further down reuses the
		/// same GetProductAvailabilityResult type for each item of a batch.
		/// </summary>
		public Task<Response<GetProductAvailabilityResult>> GetProductAvailabilityAsync(GetProductAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<GetProductAvailabilityResult>>(request, "inventory", "stockEntry", "getProductAvailability");

		public Response<GetProductAvailabilityResult> GetProductAvailability(GetProductAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetProductAvailabilityResult>>(request, "inventory", "stockEntry", "getProductAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The operation string getProductAvailabilityPage follows the method name, not the result
		/// type. The result type is GetProductsAvailabilityPageResult, with Products in the plural,
		/// so searching by type name will not find the operation name.
		/// </summary>
		public Task<Response<GetProductsAvailabilityPageResult>> GetProductAvailabilityPageAsync(GetProductAvailabilityPageRequest request) =>
			_httpSender.PostAsync<Response<GetProductsAvailabilityPageResult>>(request, "inventory", "stockEntry", "getProductAvailabilityPage");

		public Response<GetProductsAvailabilityPageResult> GetProductAvailabilityPage(GetProductAvailabilityPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetProductsAvailabilityPageResult>>(request, "inventory", "stockEntry", "getProductAvailabilityPage");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The result is wrapped in GetResult, like GetLastSettlementStockDate and GetStockEntry.
		/// The three differ only in the wrapped type.
		/// </summary>
		public Task<Response<GetResult<ProductInstancesCandidatesInfo>>> GetProductInstancesCandidatesInfoAsync(GetProductInstancesCandidatesInfoRequest request) =>
			_httpSender.PostAsync<Response<GetResult<ProductInstancesCandidatesInfo>>>(request, "inventory", "stockEntry", "getProductInstancesCandidatesInfo");

		public Response<GetResult<ProductInstancesCandidatesInfo>> GetProductInstancesCandidatesInfo(GetProductInstancesCandidatesInfoRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<ProductInstancesCandidatesInfo>>>(request, "inventory", "stockEntry", "getProductInstancesCandidatesInfo");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Each result arrives paired with its StockItem key inside a KeyedResult. This lets
		/// callers match results to items by key instead of relying on list order.
		/// </summary>
		public Task<Response<List<KeyedResult<StockItem, GetProductAvailabilityResult>>>> GetProductsAvailabilityAsync(GetProductsAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<List<KeyedResult<StockItem, GetProductAvailabilityResult>>>>(request, "inventory", "stockEntry", "getProductsAvailability");

		public Response<List<KeyedResult<StockItem, GetProductAvailabilityResult>>> GetProductsAvailability(GetProductsAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<KeyedResult<StockItem, GetProductAvailabilityResult>>>>(request, "inventory", "stockEntry", "getProductsAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The summary comes back as one aggregate result object rather than as a keyed list.
		/// </summary>
		public Task<Response<GetProductsAvailabilitySummaryResult>> GetProductsAvailabilitySummaryAsync(GetProductsAvailabilitySummaryRequest request) =>
			_httpSender.PostAsync<Response<GetProductsAvailabilitySummaryResult>>(request, "inventory", "stockEntry", "getProductsAvailabilitySummary");

		public Response<GetProductsAvailabilitySummaryResult> GetProductsAvailabilitySummary(GetProductsAvailabilitySummaryRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetProductsAvailabilitySummaryResult>>(request, "inventory", "stockEntry", "getProductsAvailabilitySummary");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The return type is IReadOnlyList, unlike the IList and List used by neighbouring
		/// methods. Its async and blocking signatures must keep the same collection type as the
		/// interface declares.
		/// </summary>
		public Task<Response<IReadOnlyList<ProductCurrentAvailabilityResult>>> GetProductsCurrentAvailabilityAsync(GetProductsCurrentAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<IReadOnlyList<ProductCurrentAvailabilityResult>>>(request, "inventory", "stockEntry", "getProductsCurrentAvailability");

		public Response<IReadOnlyList<ProductCurrentAvailabilityResult>> GetProductsCurrentAvailability(GetProductsCurrentAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IReadOnlyList<ProductCurrentAvailabilityResult>>>(request, "inventory", "stockEntry", "getProductsCurrentAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The results are keyed by int. Each KeyedResult carries its key alongside the StockEntry,
		/// so callers can pair entries with keys without depending on order.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, StockEntry>>>> GetStockEntriesByIdsAsync(GetStockEntriesByIdsRequest request) =>
			_httpSender.PostAsync<Response<IList<KeyedResult<int, StockEntry>>>>(request, "inventory", "stockEntry", "getStockEntriesByIds");

		public Response<IList<KeyedResult<int, StockEntry>>> GetStockEntriesByIds(GetStockEntriesByIdsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, StockEntry>>>>(request, "inventory", "stockEntry", "getStockEntriesByIds");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Each int key carries its own IList&lt;StockEntry&gt;, so a single request yields a list
		/// of lists.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, IList<StockEntry>>>>> GetStockEntriesForAppendixesAsync(GetStockEntriesForAppendixesRequest request) =>
			_httpSender.PostAsync<Response<IList<KeyedResult<int, IList<StockEntry>>>>>(request, "inventory", "stockEntry", "getStockEntriesForAppendixes");

		public Response<IList<KeyedResult<int, IList<StockEntry>>>> GetStockEntriesForAppendixes(GetStockEntriesForAppendixesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, IList<StockEntry>>>>>(request, "inventory", "stockEntry", "getStockEntriesForAppendixes");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The keys here are ExternalStockEntryReference values rather than ints. Each StockEntry
		/// comes back paired with the reference it was looked up by.
		/// </summary>
		public Task<Response<IList<KeyedResult<ExternalStockEntryReference, StockEntry>>>> GetStockEntriesForExternalReferencesAsync(GetStockEntriesForExternalReferencesRequest request) =>
			_httpSender.PostAsync<Response<IList<KeyedResult<ExternalStockEntryReference, StockEntry>>>>(request, "inventory", "stockEntry", "getStockEntriesForExternalReferences");

		public Response<IList<KeyedResult<ExternalStockEntryReference, StockEntry>>> GetStockEntriesForExternalReferences(GetStockEntriesForExternalReferencesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<ExternalStockEntryReference, StockEntry>>>>(request, "inventory", "stockEntry", "getStockEntriesForExternalReferences");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The return type is a concrete List&lt;StockCountsForProduct&gt; rather than an interface
		/// type. Any change to it has to be made in both variants and in the interface.
		/// </summary>
		public Task<Response<List<StockCountsForProduct>>> GetStockEntriesStockCountsForProductAsync(GetStockEntriesStockCountsForProductRequest request) =>
			_httpSender.PostAsync<Response<List<StockCountsForProduct>>>(request, "inventory", "stockEntry", "getStockEntriesStockCountsForProduct");

		public Response<List<StockCountsForProduct>> GetStockEntriesStockCountsForProduct(GetStockEntriesStockCountsForProductRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<StockCountsForProduct>>>(request, "inventory", "stockEntry", "getStockEntriesStockCountsForProduct");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// A single entry comes back wrapped in GetResult&lt;StockEntry&gt;, and this client does
		/// no unwrapping or null handling of its own.
		/// </summary>
		public Task<Response<GetResult<StockEntry>>> GetStockEntryAsync(GetStockEntryRequest request) =>
			_httpSender.PostAsync<Response<GetResult<StockEntry>>>(request, "inventory", "stockEntry", "getStockEntry");

		public Response<GetResult<StockEntry>> GetStockEntry(GetStockEntryRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<StockEntry>>>(request, "inventory", "stockEntry", "getStockEntry");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// This posts a GetStockEntryActualAvailabilityRequest and returns the
		/// StockEntryActualAvailability inside a plain Response, with no GetResult wrapper.
		/// </summary>
		public Task<Response<StockEntryActualAvailability>> GetStockEntryActualAvailabilityAsync(GetStockEntryActualAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<StockEntryActualAvailability>>(request, "inventory", "stockEntry", "getStockEntryActualAvailability");

		public Response<StockEntryActualAvailability> GetStockEntryActualAvailability(GetStockEntryActualAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<StockEntryActualAvailability>>(request, "inventory", "stockEntry", "getStockEntryActualAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// This is the paged counterpart for stock entries, shaped like
		/// GetAggregatedInventoryEntryPage but returning a StockEntryPagedResult.
		/// </summary>
		public Task<Response<StockEntryPagedResult>> GetStockEntryPageAsync(GetStockEntryPageRequest request) =>
			_httpSender.PostAsync<Response<StockEntryPagedResult>>(request, "inventory", "stockEntry", "getStockEntryPage");

		public Response<StockEntryPagedResult> GetStockEntryPage(GetStockEntryPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<StockEntryPagedResult>>(request, "inventory", "stockEntry", "getStockEntryPage");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The result is an IList&lt;LocationAndAvailability&gt; for the requested stock item. The
		/// list is not keyed, because the request targets one item.
		/// </summary>
		public Task<Response<IList<LocationAndAvailability>>> GetStockItemAvailabilityInLocationsAsync(GetStockItemAvailabilityInLocationsRequest request) =>
			_httpSender.PostAsync<Response<IList<LocationAndAvailability>>>(request, "inventory", "stockEntry", "getStockItemAvailabilityInLocations");

		public Response<IList<LocationAndAvailability>> GetStockItemAvailabilityInLocations(GetStockItemAvailabilityInLocationsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<LocationAndAvailability>>>(request, "inventory", "stockEntry", "getStockItemAvailabilityInLocations");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// GetStockItemInfos and GetStockItemsInfoInOrganizationalUnit are typed
		/// ResponseList&lt;...&gt; rather than Response&lt;...&gt;. The type argument given to Post
		/// and PostAsync must match the interface signature, so changing it means changing both
		/// variants.
		/// </summary>
		public Task<ResponseList<KeyedResult<StockItem, StockItemInfo>>> GetStockItemInfosAsync(GetStockItemInfosRequest request) =>
			_httpSender.PostAsync<ResponseList<KeyedResult<StockItem, StockItemInfo>>>(request, "inventory", "stockEntry", "getStockItemInfos");

		public ResponseList<KeyedResult<StockItem, StockItemInfo>> GetStockItemInfos(GetStockItemInfosRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<StockItem, StockItemInfo>>>(request, "inventory", "stockEntry", "getStockItemInfos");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The values are keyed by StockItem and returned as an IReadOnlyList, the same collection
		/// choice as GetProductsCurrentAvailability.
		/// </summary>
		public Task<Response<IReadOnlyList<KeyedResult<StockItem, GetStockItemAvailabilityResult>>>> GetStockItemsAvailabilityAsync(GetStockItemsAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<IReadOnlyList<KeyedResult<StockItem, GetStockItemAvailabilityResult>>>>(request, "inventory", "stockEntry", "getStockItemsAvailability");

		public Response<IReadOnlyList<KeyedResult<StockItem, GetStockItemAvailabilityResult>>> GetStockItemsAvailability(GetStockItemsAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IReadOnlyList<KeyedResult<StockItem, GetStockItemAvailabilityResult>>>>(request, "inventory", "stockEntry", "getStockItemsAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The value in each pair is a nullable DateTimeOffset. A key can therefore come back with
		/// null, and callers have to handle that case per item.
		/// </summary>
		public Task<Response<IList<KeyedResult<StockItemAndOrganizationalUnit, DateTimeOffset?>>>> GetStockItemsClosestStartOfNegativeAvailabilityAsync(GetStockItemsClosestStartOfNegativeAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<IList<KeyedResult<StockItemAndOrganizationalUnit, DateTimeOffset?>>>>(request, "inventory", "stockEntry", "getStockItemsClosestStartOfNegativeAvailability");

		public Response<IList<KeyedResult<StockItemAndOrganizationalUnit, DateTimeOffset?>>> GetStockItemsClosestStartOfNegativeAvailability(GetStockItemsClosestStartOfNegativeAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<StockItemAndOrganizationalUnit, DateTimeOffset?>>>>(request, "inventory", "stockEntry", "getStockItemsClosestStartOfNegativeAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The keys combine a stock item with an organizational unit, so the same item can appear
		/// once for each unit in the request.
		/// </summary>
		public Task<ResponseList<KeyedResult<StockItemAndOrganizationalUnit, StockItemInfo>>> GetStockItemsInfoInOrganizationalUnitAsync(GetStockItemsInfoInOrganizationalUnitRequest request) =>
			_httpSender.PostAsync<ResponseList<KeyedResult<StockItemAndOrganizationalUnit, StockItemInfo>>>(request, "inventory", "stockEntry", "getStockItemsInfoInOrganizationalUnit");

		public ResponseList<KeyedResult<StockItemAndOrganizationalUnit, StockItemInfo>> GetStockItemsInfoInOrganizationalUnit(GetStockItemsInfoInOrganizationalUnitRequest request)
		{
			try
			{
				return _httpSender.Post<ResponseList<KeyedResult<StockItemAndOrganizationalUnit, StockItemInfo>>>(request, "inventory", "stockEntry", "getStockItemsInfoInOrganizationalUnit");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// The keys here pair a stock item with a location, and each maps to a
		/// LocationAvailability.
		/// </summary>
		public Task<Response<IList<KeyedResult<StockItemAndLocation, LocationAvailability>>>> GetStockItemsInLocationAvailabilityAsync(GetStockItemsInLocationAvailabilityRequest request) =>
			_httpSender.PostAsync<Response<IList<KeyedResult<StockItemAndLocation, LocationAvailability>>>>(request, "inventory", "stockEntry", "getStockItemsInLocationAvailability");

		public Response<IList<KeyedResult<StockItemAndLocation, LocationAvailability>>> GetStockItemsInLocationAvailability(GetStockItemsInLocationAvailabilityRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<StockItemAndLocation, LocationAvailability>>>>(request, "inventory", "stockEntry", "getStockItemsInLocationAvailability");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		/// <summary>
		/// Commands that only change state, like this one and the two that follow, return
		/// Response&lt;Unit&gt;. Callers get no data back beyond the Response itself.
		/// </summary>
		public Task<Response<Unit>> MarkStockCostPriceAdjustmentAccountingHandledAsync(MarkStockCostPriceAdjustmentAccountingHandledCommand command) =>
			_httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockEntry", "markStockCostPriceAdjustmentAccountingHandled");

		public Response<Unit> MarkStockCostPriceAdjustmentAccountingHandled(MarkStockCostPriceAdjustmentAccountingHandledCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "stockEntry", "markStockCostPriceAdjustmentAccountingHandled");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		public Task<Response<Unit>> SettleStockEntriesFinancialDateAsync(SettleStockEntriesFinancialDateCommand command) =>
			_httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockEntry", "settleStockEntriesFinancialDate");

		/// <summary>
		/// The blocking form logs and rethrows like the others. A failed settle call therefore
		/// reaches the caller as the original exception, after the warning has been written.
		/// </summary>
		public Response<Unit> SettleStockEntriesFinancialDate(SettleStockEntriesFinancialDateCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "stockEntry", "settleStockEntriesFinancialDate");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}

		public Task<Response<Unit>> UpdateStockEntryAsync(UpdateStockEntryCommand command) =>
			_httpSender.PostAsync<Response<Unit>>(command, "inventory", "stockEntry", "updateStockEntry");

		/// <summary>
		/// This is the last blocking pair in the class. It follows the same Post, log and rethrow
		/// sequence, and posts to updateStockEntry with the UpdateStockEntryCommand passed in.
		/// </summary>
		public Response<Unit> UpdateStockEntry(UpdateStockEntryCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "stockEntry", "updateStockEntry");
			}
			catch (Exception e) { _log.Warn(e.ToString()); throw; }
		}
	}
}
