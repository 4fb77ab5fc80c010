/*
 * Forwards each product supplement set operation over HTTP, in both a blocking form and a
 * task-returning form. Every method hands its request or command object to the sender held by the
 * base, together with "inventory", "productSupplementSet" and an operation name. It gets back a
 * Response wrapper whose payload type depends on the operation. The blocking forms log any
 * exception as a warning and rethrow it, while the task forms return the sender's task as it is.
 * The class keeps no state of its own beyond what its base holds.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// Implements both the task-based and the blocking client interfaces, so one instance can be
	/// handed out under either of them; the base type is generic over the async interface only.
	/// </summary>
	internal class ProductSupplementSetApiServiceClient : WebClient<IProductSupplementSetApiServiceAsyncClient>, IProductSupplementSetApiServiceAsyncClient, IProductSupplementSetApiServiceClient
	{
		/// <summary>
		/// The three dependencies go straight to the base, which provides the _log and _httpSender
		/// members that every method below relies on.
		/// </summary>
		public ProductSupplementSetApiServiceClient(WebClientConfiguration config, ILog<ProductSupplementSetApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		/// <summary>
		/// The instance itself is the async client the base exposes, so calls made through Service
		/// land on the methods of this class.
		/// </summary>
		public override IProductSupplementSetApiServiceAsyncClient Service => this;

		/// <summary>
		/// Core resolves to Qualara.Core through the enclosing Qualara namespace, and the full path
		/// names the type Response inside the namespace of the same name. This form has no
		/// try/catch, so a failure from PostAsync or a faulted task reaches the caller without the
		/// warning log.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<CreateResult>> CreateProductSupplementSetAsync(CreateProductSupplementSetCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<CreateResult>>(command, "inventory", "productSupplementSet", "createProductSupplementSet");
			res.ConfigureAwait(false);
			return res;
		}
		/// <summary>
		/// Uses the same three strings as the async form, so a renamed operation has to be changed
		/// in both methods.
		/// </summary>
		public Core.Contract.Api.Response.Response<CreateResult> CreateProductSupplementSet(CreateProductSupplementSetCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<CreateResult>>(command, "inventory", "productSupplementSet", "createProductSupplementSet");
			}
			catch (Exception e)
			{
				// e.ToString() records the exception type, message, inner exceptions and stack
				// trace, and the bare throw then rethrows the same exception with its original
				// stack, so logging does not swallow the failure.
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The outcome of a delete comes back as a DeleteResultCode inside the Response rather than
		/// as Unit.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<DeleteResultCode>> DeleteProductSupplementSetAsync(DeleteProductSupplementSetCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<DeleteResultCode>>(command, "inventory", "productSupplementSet", "deleteProductSupplementSet");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<DeleteResultCode> DeleteProductSupplementSet(DeleteProductSupplementSetCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<DeleteResultCode>>(command, "inventory", "productSupplementSet", "deleteProductSupplementSet");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads a single set; the payload is a GetResult wrapping ProductSupplementSet, nested
		/// inside the Response.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<GetResult<ProductSupplementSet>>> GetProductSupplementSetAsync(GetProductSupplementSetRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<ProductSupplementSet>>>(request, "inventory", "productSupplementSet", "getProductSupplementSet");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<GetResult<ProductSupplementSet>> GetProductSupplementSet(GetProductSupplementSetRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<ProductSupplementSet>>>(request, "inventory", "productSupplementSet", "getProductSupplementSet");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Any paging parameters travel inside the request object, and the reply is a paged result
		/// type specific to supplement sets.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<ProductSupplementSetPagedResult>> GetProductSupplementSetPageAsync(GetProductSupplementSetPageRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<ProductSupplementSetPagedResult>>(request, "inventory", "productSupplementSet", "getProductSupplementSetPage");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<ProductSupplementSetPagedResult> GetProductSupplementSetPage(GetProductSupplementSetPageRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<ProductSupplementSetPagedResult>>(request, "inventory", "productSupplementSet", "getProductSupplementSetPage");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The payload nests three levels deep: Response, then GetResult, then EntityUsage keyed by
		/// ProductSupplementSetUsageKind.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<GetResult<Core.Contract.Api.EntityUsage<ProductSupplementSetUsageKind>>>> GetProductSupplementSetUsageAsync(GetProductSupplementSetUsageRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<Core.Contract.Api.EntityUsage<ProductSupplementSetUsageKind>>>>(request, "inventory", "productSupplementSet", "getProductSupplementSetUsage");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<GetResult<Core.Contract.Api.EntityUsage<ProductSupplementSetUsageKind>>> GetProductSupplementSetUsage(GetProductSupplementSetUsageRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<Core.Contract.Api.EntityUsage<ProductSupplementSetUsageKind>>>>(request, "inventory", "productSupplementSet", "getProductSupplementSetUsage");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Queries supplement sets by inventory item through its own operation string, returning a
		/// dedicated result type.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<GetSupplementSetsForInventoryItemResult>> GetSupplementSetsForInventoryItemAsync(GetSupplementSetsForInventoryItemRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetSupplementSetsForInventoryItemResult>>(request, "inventory", "productSupplementSet", "getSupplementSetsForInventoryItem");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<GetSupplementSetsForInventoryItemResult> GetSupplementSetsForInventoryItem(GetSupplementSetsForInventoryItemRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<GetSupplementSetsForInventoryItemResult>>(request, "inventory", "productSupplementSet", "getSupplementSetsForInventoryItem");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The uniqueness answer is a plain bool inside the Response, and the check itself is done
		/// by the remote side.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<bool>> IsProductSupplementSetSystemNameUniqueAsync(IsProductSupplementSetSystemNameUniqueRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productSupplementSet", "isProductSupplementSetSystemNameUnique");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<bool> IsProductSupplementSetSystemNameUnique(IsProductSupplementSetSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<bool>>(request, "inventory", "productSupplementSet", "isProductSupplementSetSystemNameUnique");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Update returns Unit, so the Response wrapper alone carries whether the call succeeded.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<Unit>> UpdateProductSupplementSetAsync(UpdateProductSupplementSetCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplementSet", "updateProductSupplementSet");
			res.ConfigureAwait(false);
			return res;
		}
		/// <summary>
		/// Like the other blocking forms, this one logs a warning and rethrows on any exception, so
		/// the caller still has to handle the failure.
		/// </summary>
		public Core.Contract.Api.Response.Response<Unit> UpdateProductSupplementSet(UpdateProductSupplementSetCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplementSet", "updateProductSupplementSet");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
