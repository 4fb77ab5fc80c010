/*
 * Typed HTTP clients for the inventory area. Each class wraps an injected IHttpSender and exposes
 * every remote operation twice: once as a Task-returning method and once as a blocking method.
 * Both variants pass the request or command object and the same three route strings to the sender,
 * so each pair reaches the same operation and decodes the same response type. The async methods
 * return the sender's task unawaited and do no logging. The blocking methods log the exception
 * text as a warning and rethrow it. No class declares fields of its own, and no method depends on
 * another having been called first.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Streams;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Barcode client. It implements both the async and the blocking interface itself, and the base
	/// class is parameterised on the async one.
	/// </summary>
	class InventoryBarCodeApiServiceClient : WebClient<IInventoryBarCodeApiServiceAsyncClient>, IInventoryBarCodeApiServiceAsyncClient, IInventoryBarCodeApiServiceClient
	{
		/// <summary>
		/// Only forwards its dependencies to WebClient; the _httpSender and _log used by every
		/// method below are inherited, not assigned here.
		/// </summary>
		public InventoryBarCodeApiServiceClient(WebClientConfiguration config, ILog<InventoryBarCodeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		
		/// <summary>
		/// Returning this means code that reaches the client through the base type's Service gets
		/// these same method bodies, not a separate object.
		/// </summary>
		public override IInventoryBarCodeApiServiceAsyncClient Service => this;
		
		/// <summary>
		/// Returns the sender's task directly without awaiting it, so this class never sees a
		/// failure. Any exception reaches the caller unlogged when the task is awaited, unlike the
		/// blocking twin below.
		/// </summary>
		public Task<Response<bool>> CheckInventoryBarCodeUniquenessAsync(CheckInventoryBarCodeUniquenessRequest request)
		{
			Task<Response<bool>> checkInventoryBarCodeUniquenessAsync = _httpSender.PostAsync<Response<bool>>(request, "inventory", "inventoryBarCode", "checkInventoryBarCodeUniqueness");
			checkInventoryBarCodeUniquenessAsync.ConfigureAwait(false);
			return checkInventoryBarCodeUniquenessAsync;
		}
	
		/// <summary>
		/// Blocking twin of CheckInventoryBarCodeUniquenessAsync. The three route strings must stay
		/// identical to the async version, or the two paths would call different operations.
		/// </summary>
		public Response<bool> CheckInventoryBarCodeUniqueness(CheckInventoryBarCodeUniquenessRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<bool>>(request, "inventory", "inventoryBarCode", "checkInventoryBarCodeUniqueness");
			} 
			catch(Exception ex) 
			{
				// ex.ToString() includes the exception type, message, stack trace and inner
				// exceptions, so the warning carries the full failure before it propagates.
				_log.Warn(ex.ToString());
				// A bare throw keeps the original stack trace, so callers see where the sender
				// failed rather than this line.
				throw;
			}
		}
	
		/// <summary>
		/// The barcode comes back wrapped in GetResult inside Response, so callers unwrap two
		/// layers to reach the ProductBarCode.
		/// </summary>
		public Task<Response<GetResult<ProductBarCode>>> GetBarcodeAsync(GetBarcodeRequest request)
		{
			Task<Response<GetResult<ProductBarCode>>> getBarcodeAsync = _httpSender.PostAsync<Response<GetResult<ProductBarCode>>>(request, "inventory", "inventoryBarCode", "getBarcode");
			getBarcodeAsync.ConfigureAwait(false);
			return getBarcodeAsync;
		}
	
		public Response<GetResult<ProductBarCode>> GetBarcode(GetBarcodeRequest request)
		{
			try 
			{
				// Same route as GetBarcodeAsync; any change to the operation name must be made in
				// both methods.
				return _httpSender.Post<Response<GetResult<ProductBarCode>>>(request, "inventory", "inventoryBarCode", "getBarcode");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Same shape as GetBarcodeAsync, but it decodes InventoryBarCodeData from the
		/// getInventoryBarCodeData operation.
		/// </summary>
		public Task<Response<GetResult<InventoryBarCodeData>>> GetInventoryBarCodeDataAsync(GetInventoryBarCodeDataRequest request)
		{
			Task<Response<GetResult<InventoryBarCodeData>>> getInventoryBarCodeDataAsync = _httpSender.PostAsync<Response<GetResult<InventoryBarCodeData>>>(request, "inventory", "inventoryBarCode", "getInventoryBarCodeData");
			getInventoryBarCodeDataAsync.ConfigureAwait(false);
			return getInventoryBarCodeDataAsync;
		}
	
		public Response<GetResult<InventoryBarCodeData>> GetInventoryBarCodeData(GetInventoryBarCodeDataRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<GetResult<InventoryBarCodeData>>>(request, "inventory", "inventoryBarCode", "getInventoryBarCodeData");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Owner lookup for one request; the reply is a single descriptor in Response, with no
		/// GetResult layer.
		/// </summary>
		public Task<Response<InventoryBarCodeOwnerDescriptor>> GetInventoryBarCodeOwnerAsync(GetInventoryBarCodeOwnerRequest request)
		{
			Task<Response<InventoryBarCodeOwnerDescriptor>> getInventoryBarCodeOwnerAsync = _httpSender.PostAsync<Response<InventoryBarCodeOwnerDescriptor>>(request, "inventory", "inventoryBarCode", "getInventoryBarCodeOwner");
			getInventoryBarCodeOwnerAsync.ConfigureAwait(false);
			return getInventoryBarCodeOwnerAsync;
		}
	
		public Response<InventoryBarCodeOwnerDescriptor> GetInventoryBarCodeOwner(GetInventoryBarCodeOwnerRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<InventoryBarCodeOwnerDescriptor>>(request, "inventory", "inventoryBarCode", "getInventoryBarCodeOwner");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Batch form of the owner lookup. It decodes a ResponseList of KeyedResult entries, so
		/// each descriptor arrives paired with a string key rather than relying on position.
		/// </summary>
		public Task<ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>>> GetInventoryBarCodeOwnersAsync(GetInventoryBarCodeOwnersRequest request)
		{
			Task<ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>>> getInventoryBarCodeOwnersAsync = _httpSender.PostAsync<ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>>>(request, "inventory", "inventoryBarCode", "getInventoryBarCodeOwners");
			getInventoryBarCodeOwnersAsync.ConfigureAwait(false);
			return getInventoryBarCodeOwnersAsync;
		}
	
		public ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>> GetInventoryBarCodeOwners(GetInventoryBarCodeOwnersRequest request)
		{
			try 
			{
				// The generic argument must match the async variant exactly, since the sender
				// deserialises into whatever type is named here.
				return _httpSender.Post<ResponseList<KeyedResult<string, InventoryBarCodeOwnerDescriptor>>>(request, "inventory", "inventoryBarCode", "getInventoryBarCodeOwners");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Paged query; paging parameters travel inside the request object, and the whole page is
		/// decoded as one InventoryBarcodePageResult.
		/// </summary>
		public Task<Response<InventoryBarcodePageResult>> GetInventoryBarcodePageAsync(GetInventoryBarcodePageRequest request)
		{
			Task<Response<InventoryBarcodePageResult>> getInventoryBarcodePageAsync = _httpSender.PostAsync<Response<InventoryBarcodePageResult>>(request, "inventory", "inventoryBarCode", "getInventoryBarcodePage");
			getInventoryBarcodePageAsync.ConfigureAwait(false);
			return getInventoryBarcodePageAsync;
		}
	
		public Response<InventoryBarcodePageResult> GetInventoryBarcodePage(GetInventoryBarcodePageRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<InventoryBarcodePageResult>>(request, "inventory", "inventoryBarCode", "getInventoryBarcodePage");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Route name getProductBarCodes differs from getProductsBarCodes below by one letter, and
		/// the two decode to List and IList respectively, so take care not to swap them.
		/// </summary>
		public Task<Response<List<ProductBarCode>>> GetProductBarCodesAsync(GetProductBarCodesRequest request)
		{
			Task<Response<List<ProductBarCode>>> getProductBarCodesAsync = _httpSender.PostAsync<Response<List<ProductBarCode>>>(request, "inventory", "inventoryBarCode", "getProductBarCodes");
			getProductBarCodesAsync.ConfigureAwait(false);
			return getProductBarCodesAsync;
		}
	
		public Response<List<ProductBarCode>> GetProductBarCodes(GetProductBarCodesRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<List<ProductBarCode>>>(request, "inventory", "inventoryBarCode", "getProductBarCodes");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Plural-products variant. It posts to getProductsBarCodes and declares IList rather than
		/// List as its payload type.
		/// </summary>
		public Task<Response<IList<ProductBarCode>>> GetProductsBarCodesAsync(GetProductsBarCodesRequest request)
		{
			Task<Response<IList<ProductBarCode>>> getProductsBarCodesAsync = _httpSender.PostAsync<Response<IList<ProductBarCode>>>(request, "inventory", "inventoryBarCode", "getProductsBarCodes");
			getProductsBarCodesAsync.ConfigureAwait(false);
			return getProductsBarCodesAsync;
		}
	
		public Response<IList<ProductBarCode>> GetProductsBarCodes(GetProductsBarCodesRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<IList<ProductBarCode>>>(request, "inventory", "inventoryBarCode", "getProductsBarCodes");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
	}

	/// <summary>
	/// Image client. Unlike the other clients, it asks the sender for a stream instead of a
	/// deserialised object, so no response type argument is given.
	/// </summary>
	class BarcodeImageApiServiceClient : WebClient<IBarcodeImageApiServiceAsyncClient>, IBarcodeImageApiServiceAsyncClient, IBarcodeImageApiServiceClient
	{
		public BarcodeImageApiServiceClient(WebClientConfiguration config, ILog<BarcodeImageApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		
		public override IBarcodeImageApiServiceAsyncClient Service => this;
		
		/// <summary>
		/// GetStreamAsync infers its result from the method, yielding the image as an
		/// IStreamWithMetadata in a Response rather than as parsed data.
		/// </summary>
		public Task<Response<IStreamWithMetadata>> GetBarcodeImageAsync(GetBarcodeImageRequest request)
		{
			Task<Response<IStreamWithMetadata>> getBarcodeImageAsync = _httpSender.GetStreamAsync(request, "inventory", "barcodeImage", "getBarcodeImage");
			getBarcodeImageAsync.ConfigureAwait(false);
			return getBarcodeImageAsync;
		}
	
		public Response<IStreamWithMetadata> GetBarcodeImage(GetBarcodeImageRequest request)
		{
			try 
			{
				// Blocking stream fetch on the same route as GetBarcodeImageAsync, with the same
				// log-and-rethrow handling as the other blocking methods.
				return _httpSender.GetStream(request, "inventory", "barcodeImage", "getBarcodeImage");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Same stream-based call as GetBarcodeImageAsync, but it takes
		/// GetBarcodeImageSimpleRequest and targets the getBarcodeImageSimple operation.
		/// </summary>
		public Task<Response<IStreamWithMetadata>> GetBarcodeImageSimpleAsync(GetBarcodeImageSimpleRequest request)
		{
			Task<Response<IStreamWithMetadata>> getBarcodeImageSimpleAsync = _httpSender.GetStreamAsync(request, "inventory", "barcodeImage", "getBarcodeImageSimple");
			getBarcodeImageSimpleAsync.ConfigureAwait(false);
			return getBarcodeImageSimpleAsync;
		}
	
		public Response<IStreamWithMetadata> GetBarcodeImageSimple(GetBarcodeImageSimpleRequest request)
		{
			try 
			{
				return _httpSender.GetStream(request, "inventory", "barcodeImage", "getBarcodeImageSimple");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
	}

	/// <summary>
	/// Batch client with a single operation, which sends a whole BatchCommand in one request.
	/// </summary>
	class InventoryBatchApiServiceClient : WebClient<IInventoryBatchApiServiceAsyncClient>, IInventoryBatchApiServiceAsyncClient, IInventoryBatchApiServiceClient
	{
		public InventoryBatchApiServiceClient(WebClientConfiguration config, ILog<InventoryBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		
		public override IInventoryBatchApiServiceAsyncClient Service => this;
		
		/// <summary>
		/// Takes a command rather than a request. The reply is one Response holding a list of
		/// SequenceResult, not a separate Response per entry.
		/// </summary>
		public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
		{
			Task<Response<IList<SequenceResult>>> executeBatchAsync = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "inventory", "inventoryBatch", "executeBatch");
			executeBatchAsync.ConfigureAwait(false);
			return executeBatchAsync;
		}
	
		public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
		{
			try 
			{
				// Blocking batch call; an exception here covers the whole batch call, since it is
				// a single post.
				return _httpSender.Post<Response<IList<SequenceResult>>>(command, "inventory", "inventoryBatch", "executeBatch");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
	}

	/// <summary>
	/// Client for blocked cost price adjustments, which mixes two state-changing commands with two
	/// read queries on the same service segment.
	/// </summary>
	class BlockedCostPriceAdjustmentApiServiceClient : WebClient<IBlockedCostPriceAdjustmentApiServiceAsyncClient>, IBlockedCostPriceAdjustmentApiServiceAsyncClient, IBlockedCostPriceAdjustmentApiServiceClient
	{
		public BlockedCostPriceAdjustmentApiServiceClient(WebClientConfiguration config, ILog<BlockedCostPriceAdjustmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		
		public override IBlockedCostPriceAdjustmentApiServiceAsyncClient Service => this;
		
		/// <summary>
		/// Approve and Decline both decode Response&lt;Unit&gt;, so their replies carry no domain
		/// object and only the Response wrapper is of use to callers.
		/// </summary>
		public Task<Response<Unit>> ApproveBlockedCostPriceAdjustmentsAsync(ApproveBlockedCostPriceAdjustmentsCommand command)
		{
			Task<Response<Unit>> approveBlockedCostPriceAdjustmentsAsync = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "blockedCostPriceAdjustment", "approveBlockedCostPriceAdjustments");
			approveBlockedCostPriceAdjustmentsAsync.ConfigureAwait(false);
			return approveBlockedCostPriceAdjustmentsAsync;
		}
	
		public Response<Unit> ApproveBlockedCostPriceAdjustments(ApproveBlockedCostPriceAdjustmentsCommand command)
		{
			try 
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "blockedCostPriceAdjustment", "approveBlockedCostPriceAdjustments");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Mirror of the approve call. It uses a separate command type and operation name on the
		/// same service segment.
		/// </summary>
		public Task<Response<Unit>> DeclineBlockedCostPriceAdjustmentsAsync(DeclineBlockedCostPriceAdjustmentsCommand command)
		{
			Task<Response<Unit>> declineBlockedCostPriceAdjustmentsAsync = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "blockedCostPriceAdjustment", "declineBlockedCostPriceAdjustments");
			declineBlockedCostPriceAdjustmentsAsync.ConfigureAwait(false);
			return declineBlockedCostPriceAdjustmentsAsync;
		}
	
		public Response<Unit> DeclineBlockedCostPriceAdjustments(DeclineBlockedCostPriceAdjustmentsCommand command)
		{
			try 
			{
				return _httpSender.Post<Response<Unit>>(command, "inventory", "blockedCostPriceAdjustment", "declineBlockedCostPriceAdjustments");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Single-item read, wrapped in GetResult like the other single-entity gets in this file.
		/// </summary>
		public Task<Response<GetResult<BlockedCostPriceAdjustment>>> GetBlockedCostPriceAdjustmentAsync(GetBlockedCostPriceAdjustmentRequest request)
		{
			Task<Response<GetResult<BlockedCostPriceAdjustment>>> getBlockedCostPriceAdjustmentAsync = _httpSender.PostAsync<Response<GetResult<BlockedCostPriceAdjustment>>>(request, "inventory", "blockedCostPriceAdjustment", "getBlockedCostPriceAdjustment");
			getBlockedCostPriceAdjustmentAsync.ConfigureAwait(false);
			return getBlockedCostPriceAdjustmentAsync;
		}
	
		public Response<GetResult<BlockedCostPriceAdjustment>> GetBlockedCostPriceAdjustment(GetBlockedCostPriceAdjustmentRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<GetResult<BlockedCostPriceAdjustment>>>(request, "inventory", "blockedCostPriceAdjustment", "getBlockedCostPriceAdjustment");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Paged read; note this result type is named PagedResult while the other clients use
		/// PageResult.
		/// </summary>
		public Task<Response<BlockedCostPriceAdjustmentPagedResult>> GetBlockedCostPriceAdjustmentPageAsync(GetBlockedCostPriceAdjustmentPageRequest request)
		{
			Task<Response<BlockedCostPriceAdjustmentPagedResult>> getBlockedCostPriceAdjustmentPageAsync = _httpSender.PostAsync<Response<BlockedCostPriceAdjustmentPagedResult>>(request, "inventory", "blockedCostPriceAdjustment", "getBlockedCostPriceAdjustmentPage");
			getBlockedCostPriceAdjustmentPageAsync.ConfigureAwait(false);
			return getBlockedCostPriceAdjustmentPageAsync;
		}
	
		public Response<BlockedCostPriceAdjustmentPagedResult> GetBlockedCostPriceAdjustmentPage(GetBlockedCostPriceAdjustmentPageRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<BlockedCostPriceAdjustmentPagedResult>>(request, "inventory", "blockedCostPriceAdjustment", "getBlockedCostPriceAdjustmentPage");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
	}

	/// <summary>
	/// Claim client, which pairs one create command with a single-item read and a paged read.
	/// </summary>
	class InventoryClaimApiServiceClient : WebClient<IInventoryClaimApiServiceAsyncClient>, IInventoryClaimApiServiceAsyncClient, IInventoryClaimApiServiceClient
	{
		public InventoryClaimApiServiceClient(WebClientConfiguration config, ILog<InventoryClaimApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		
		public override IInventoryClaimApiServiceAsyncClient Service => this;
		
		/// <summary>
		/// Create takes a command and decodes a dedicated CreateInventoryClaimResult instead of
		/// Unit, so the reply carries data back to the caller.
		/// </summary>
		public Task<Response<CreateInventoryClaimResult>> CreateInventoryClaimAsync(CreateInventoryClaimCommand command)
		{
			Task<Response<CreateInventoryClaimResult>> createInventoryClaimAsync = _httpSender.PostAsync<Response<CreateInventoryClaimResult>>(command, "inventory", "inventoryClaim", "createInventoryClaim");
			createInventoryClaimAsync.ConfigureAwait(false);
			return createInventoryClaimAsync;
		}
	
		public Response<CreateInventoryClaimResult> CreateInventoryClaim(CreateInventoryClaimCommand command)
		{
			try 
			{
				return _httpSender.Post<Response<CreateInventoryClaimResult>>(command, "inventory", "inventoryClaim", "createInventoryClaim");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Single-claim read, returned as GetResult&lt;InventoryClaim&gt; inside Response.
		/// </summary>
		public Task<Response<GetResult<InventoryClaim>>> GetInventoryClaimAsync(GetInventoryClaimRequest request)
		{
			Task<Response<GetResult<InventoryClaim>>> getInventoryClaimAsync = _httpSender.PostAsync<Response<GetResult<InventoryClaim>>>(request, "inventory", "inventoryClaim", "getInventoryClaim");
			getInventoryClaimAsync.ConfigureAwait(false);
			return getInventoryClaimAsync;
		}
	
		public Response<GetResult<InventoryClaim>> GetInventoryClaim(GetInventoryClaimRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<GetResult<InventoryClaim>>>(request, "inventory", "inventoryClaim", "getInventoryClaim");
			} 
			catch(Exception ex) 
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
		/// <summary>
		/// Paged claim query, decoded as one InventoryClaimPageResult per call.
		/// </summary>
		public Task<Response<InventoryClaimPageResult>> GetInventoryClaimPageAsync(GetInventoryClaimPageRequest request)
		{
			Task<Response<InventoryClaimPageResult>> getInventoryClaimPageAsync = _httpSender.PostAsync<Response<InventoryClaimPageResult>>(request, "inventory", "inventoryClaim", "getInventoryClaimPage");
			getInventoryClaimPageAsync.ConfigureAwait(false);
			return getInventoryClaimPageAsync;
		}
	
		public Response<InventoryClaimPageResult> GetInventoryClaimPage(GetInventoryClaimPageRequest request)
		{
			try 
			{
				return _httpSender.Post<Response<InventoryClaimPageResult>>(request, "inventory", "inventoryClaim", "getInventoryClaimPage");
			} 
			catch(Exception ex) 
			{
				// Same log-and-rethrow handling as every other blocking method; the async
				// counterpart above leaves failures to its caller.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	
	}
}
