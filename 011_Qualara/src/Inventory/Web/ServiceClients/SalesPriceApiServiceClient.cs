/*
 * Forwards sales-price operations to the inventory service through the inherited IHttpSender, with
 * one POST per call. Each operation comes as a pair. The Async method returns the sender's task as
 * is. The blocking method calls the sender synchronously, logs any exception as a warning and
 * rethrows it. Every call sends the request or command object together with "inventory",
 * "salesPrice" and an operation name that is the method name in camel case.
 */
namespace Qualara.Inventory.Web.ServiceClients;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

/// <summary>
/// One object implements the async interface and the blocking interface, so the same instance
/// serves both calling styles.
/// </summary>
internal class SalesPriceApiServiceClient : WebClient<ISalesPriceApiServiceAsyncClient>, ISalesPriceApiServiceAsyncClient, ISalesPriceApiServiceClient
{
	/// <summary>
	/// The configuration, logger and sender go straight to the base. Below, _httpSender does all
	/// transport, and _log is used only by the blocking variants.
	/// </summary>
	public SalesPriceApiServiceClient(WebClientConfiguration config, ILog<SalesPriceApiServiceClient> log, IHttpSender httpSender)
		: base(config, log, httpSender)
	{
	}

	/// <summary>
	/// Returns this instance as the async interface, so the base's Service accessor leads back to
	/// the methods of this class.
	/// </summary>
	public override ISalesPriceApiServiceAsyncClient Service => this;

	/// <summary>
	/// The sender's task is returned without being awaited. A failed request therefore surfaces
	/// only when the caller awaits it, and nothing is logged here.
	/// </summary>
	public Task<Response<ClearSalesPriceResult>> ClearProductSalesPriceAsync(ClearProductSalesPriceCommand command)
	{
		var response = _httpSender.PostAsync<Response<ClearSalesPriceResult>>(command, "inventory", "salesPrice", "clearProductSalesPrice");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<ClearSalesPriceResult> ClearProductSalesPrice(ClearProductSalesPriceCommand command)
	{
		try
		{
			return _httpSender.Post<Response<ClearSalesPriceResult>>(command, "inventory", "salesPrice", "clearProductSalesPrice");
		}
		catch (Exception ex)
		{
			// The full exception text, stack trace included, is logged at warning level. The bare
			// throw then rethrows the original exception with its stack intact. Without the
			// rethrow this path would return no value and would not compile.
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Results come back as a ResponseList of KeyedResult entries keyed by int, rather than the
	/// single Response that the clear and set calls use.
	/// </summary>
	public Task<ResponseList<KeyedResult<int, GetCurrentProductSalesPriceResult>>> GetCurrentSalesPricesAsync(GetCurrentSalesPricesRequest request)
	{
		var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, GetCurrentProductSalesPriceResult>>>(request, "inventory", "salesPrice", "getCurrentSalesPrices");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public ResponseList<KeyedResult<int, GetCurrentProductSalesPriceResult>> GetCurrentSalesPrices(GetCurrentSalesPricesRequest request)
	{
		try
		{
			return _httpSender.Post<ResponseList<KeyedResult<int, GetCurrentProductSalesPriceResult>>>(request, "inventory", "salesPrice", "getCurrentSalesPrices");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	public Task<ResponseList<KeyedResult<int, GetProductSalesPriceResult>>> GetProductSalesPricesAsync(GetProductSalesPricesRequest request)
	{
		var response = _httpSender.PostAsync<ResponseList<KeyedResult<int, GetProductSalesPriceResult>>>(request, "inventory", "salesPrice", "getProductSalesPrices");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public ResponseList<KeyedResult<int, GetProductSalesPriceResult>> GetProductSalesPrices(GetProductSalesPricesRequest request)
	{
		try
		{
			return _httpSender.Post<ResponseList<KeyedResult<int, GetProductSalesPriceResult>>>(request, "inventory", "salesPrice", "getProductSalesPrices");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Returns a single ProductSalesPricesModel wrapped in a GetResult, unlike the keyed list that
	/// GetProductSalesPricesAsync returns.
	/// </summary>
	public Task<Response<GetResult<ProductSalesPricesModel>>> GetProductSalesPricesModelAsync(GetProductSalesPricesModelRequest request)
	{
		var response = _httpSender.PostAsync<Response<GetResult<ProductSalesPricesModel>>>(request, "inventory", "salesPrice", "getProductSalesPricesModel");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<GetResult<ProductSalesPricesModel>> GetProductSalesPricesModel(GetProductSalesPricesModelRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<ProductSalesPricesModel>>>(request, "inventory", "salesPrice", "getProductSalesPricesModel");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	public Task<Response<ProductSalesPricesResult>> GetSalesPricesForProductsAsync(GetSalesPricesForProductsRequest request)
	{
		var response = _httpSender.PostAsync<Response<ProductSalesPricesResult>>(request, "inventory", "salesPrice", "getSalesPricesForProducts");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<ProductSalesPricesResult> GetSalesPricesForProducts(GetSalesPricesForProductsRequest request)
	{
		try
		{
			return _httpSender.Post<Response<ProductSalesPricesResult>>(request, "inventory", "salesPrice", "getSalesPricesForProducts");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// The keyed results sit in a plain List inside a Response, not in a ResponseList as with the
	/// get calls above.
	/// </summary>
	public Task<Response<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>>> SetCurrentSalesPriceTypeForProductsAsync(SetCurrentSalesPriceTypeForProductsCommand command)
	{
		var response = _httpSender.PostAsync<Response<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>>>(command, "inventory", "salesPrice", "setCurrentSalesPriceTypeForProducts");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>> SetCurrentSalesPriceTypeForProducts(SetCurrentSalesPriceTypeForProductsCommand command)
	{
		try
		{
			return _httpSender.Post<Response<List<KeyedResult<int, SetCurrentSalesPriceTypeResult>>>>(command, "inventory", "salesPrice", "setCurrentSalesPriceTypeForProducts");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Response of Unit means the reply holds no result value beyond the response envelope.
	/// </summary>
	public Task<Response<Unit>> SetProductSalesPricesAsync(SetProductSalesPricesCommand command)
	{
		var response = _httpSender.PostAsync<Response<Unit>>(command, "inventory", "salesPrice", "setProductSalesPrices");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<Unit> SetProductSalesPrices(SetProductSalesPricesCommand command)
	{
		try
		{
			return _httpSender.Post<Response<Unit>>(command, "inventory", "salesPrice", "setProductSalesPrices");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}
}
