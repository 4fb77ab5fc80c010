/*
 * Forwards product supplier operations over HTTP, each in a blocking and a task-returning form.
 * Every call posts its request or command through the sender inherited from the base, naming
 * "inventory", "productSupplier" and the operation. It returns a Response wrapper whose payload
 * varies: an int on create, and Unit on delete, update and the two main-flag changes. Reads return
 * lists or GetResult values, and the identifier lookup returns a keyed list. Blocking forms log
 * exceptions as warnings and rethrow them, while task forms return the sender's task unchanged.
 */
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
	/// Serves as both the async and the blocking client interface; the base type is parameterised
	/// with the async one.
	/// </summary>
	internal class ProductSupplierApiServiceClient : WebClient<IProductSupplierApiServiceAsyncClient>, IProductSupplierApiServiceAsyncClient, IProductSupplierApiServiceClient
	{
		/// <summary>
		/// Passes everything to the base, which owns the _log and _httpSender members used by every
		/// method here.
		/// </summary>
		public ProductSupplierApiServiceClient(WebClientConfiguration config, ILog<ProductSupplierApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}
		/// <summary>
		/// Returning this means the base's Service property exposes the methods of this very
		/// instance.
		/// </summary>
		public override IProductSupplierApiServiceAsyncClient Service => this;

		/// <summary>
		/// The created supplier comes back as a bare int in the Response, not as a CreateResult.
		/// Exceptions from this task form are not logged here.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<int>> CreateProductSupplierAsync(CreateProductSupplierCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<int>>(command, "inventory", "productSupplier", "createProductSupplier");
			res.ConfigureAwait(false);
			return res;
		}
		/// <summary>
		/// On failure, e.ToString() is logged as a warning and the bare throw rethrows the original
		/// exception with its stack intact.
		/// </summary>
		public Core.Contract.Api.Response.Response<int> CreateProductSupplier(CreateProductSupplierCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<int>>(command, "inventory", "productSupplier", "createProductSupplier");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Delete here returns Unit, so the Response wrapper is the only sign of success.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<Unit>> DeleteProductSupplierAsync(DeleteProductSupplierCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "deleteProductSupplier");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<Unit> DeleteProductSupplier(DeleteProductSupplierCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "deleteProductSupplier");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// GetAllProductSuppliers and GetProductSuppliers share the payload type
		/// List&lt;ProductSupplier&gt; and differ only in request type and operation string. A
		/// swapped string would still compile and deserialize, so keep each method bound to its
		/// own.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<List<ProductSupplier>>> GetAllProductSuppliersAsync(GetAllProductSuppliersRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<List<ProductSupplier>>>(request, "inventory", "productSupplier", "getAllProductSuppliers");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<List<ProductSupplier>> GetAllProductSuppliers(GetAllProductSuppliersRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<List<ProductSupplier>>>(request, "inventory", "productSupplier", "getAllProductSuppliers");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns a single supplier wrapped in GetResult inside the Response.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<GetResult<ProductSupplier>>> GetProductSupplierAsync(GetProductSupplierRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<ProductSupplier>>>(request, "inventory", "productSupplier", "getProductSupplier");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<GetResult<ProductSupplier>> GetProductSupplier(GetProductSupplierRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<ProductSupplier>>>(request, "inventory", "productSupplier", "getProductSupplier");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The product price and variant price calls both return GetResult&lt;decimal&gt;. Only the
		/// request type and the operation string tell them apart, and a mix-up would not show at
		/// compile time.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<GetResult<decimal>>> GetProductSupplierPriceAsync(GetProductSupplierPriceRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<decimal>>>(request, "inventory", "productSupplier", "getProductSupplierPrice");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<GetResult<decimal>> GetProductSupplierPrice(GetProductSupplierPriceRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<decimal>>>(request, "inventory", "productSupplier", "getProductSupplierPrice");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Uses the same payload type as GetAllProductSuppliers but posts to "getProductSuppliers"
		/// with its own request type.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<List<ProductSupplier>>> GetProductSuppliersAsync(GetProductSuppliersRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<List<ProductSupplier>>>(request, "inventory", "productSupplier", "getProductSuppliers");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<List<ProductSupplier>> GetProductSuppliers(GetProductSuppliersRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<List<ProductSupplier>>>(request, "inventory", "productSupplier", "getProductSuppliers");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// One request yields a list of KeyedResult entries. Each entry pairs a string key with its
		/// own List&lt;ProductSupplierByIdentifierResultItem&gt;, so callers match the results up
		/// by key rather than by position.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<IList<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>>>> GetProductSuppliersByIdentifiersAsync(GetProductSuppliersByIdentifiersRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<IList<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>>>>(request, "inventory", "productSupplier", "getProductSuppliersByIdentifiers");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<IList<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>>> GetProductSuppliersByIdentifiers(GetProductSuppliersByIdentifiersRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<IList<KeyedResult<string, List<ProductSupplierByIdentifierResultItem>>>>>(request, "inventory", "productSupplier", "getProductSuppliersByIdentifiers");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Variant-level counterpart of GetProductSupplierPrice; it posts to
		/// "getProductVariantSupplierPrice" and returns the same GetResult&lt;decimal&gt; shape.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<GetResult<decimal>>> GetProductVariantSupplierPriceAsync(GetProductVariantSupplierPriceRequest request)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<GetResult<decimal>>>(request, "inventory", "productSupplier", "getProductVariantSupplierPrice");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<GetResult<decimal>> GetProductVariantSupplierPrice(GetProductVariantSupplierPriceRequest request)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<GetResult<decimal>>>(request, "inventory", "productSupplier", "getProductVariantSupplierPrice");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Setting and clearing the main flag are two separate commands with two operation strings,
		/// rather than one command with a bool.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<Unit>> MarkProductSupplierAsMainAsync(MarkProductSupplierAsMainCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "markProductSupplierAsMain");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<Unit> MarkProductSupplierAsMain(MarkProductSupplierAsMainCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "markProductSupplierAsMain");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Clears the main flag through its own command; like the set call, it returns Unit.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<Unit>> MarkProductSupplierAsNotMainAsync(MarkProductSupplierAsNotMainCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "markProductSupplierAsNotMain");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<Unit> MarkProductSupplierAsNotMain(MarkProductSupplierAsNotMainCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "markProductSupplierAsNotMain");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Update returns Unit, so whether it succeeded is carried by the Response wrapper alone.
		/// </summary>
		public Task<Core.Contract.Api.Response.Response<Unit>> UpdateProductSupplierAsync(UpdateProductSupplierCommand command)
		{
			var res = _httpSender.PostAsync<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "updateProductSupplier");
			res.ConfigureAwait(false);
			return res;
		}
		public Core.Contract.Api.Response.Response<Unit> UpdateProductSupplier(UpdateProductSupplierCommand command)
		{
			try
			{
				return _httpSender.Post<Core.Contract.Api.Response.Response<Unit>>(command, "inventory", "productSupplier", "updateProductSupplier");
			}
			catch (Exception e)
			{
				// The warning is written before the rethrow, so each failed blocking call leaves
				// one log entry and still raises the original exception to the caller.
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
