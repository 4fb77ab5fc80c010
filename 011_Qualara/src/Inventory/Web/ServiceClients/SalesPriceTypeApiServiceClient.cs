/*
 * Forwards sales-price-type operations (creating, reading, updating and deleting types and their
 * setup) to the inventory service through the inherited IHttpSender. Each operation is a pair of
 * methods. The Async form returns the sender's task directly, without awaiting or logging. The
 * blocking form calls the sender synchronously, logs any exception as a warning and rethrows it.
 * Each call sends its request or command object with "inventory", "salesPriceType" and the
 * camel-cased method name. The client holds no state beyond what the constructor hands to the base
 * WebClient.
 */
namespace Qualara.Inventory.Web.ServiceClients;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

/// <summary>
/// Implements the async interface and the blocking interface on one object, so callers of either
/// style reach the same methods.
/// </summary>
internal class SalesPriceTypeApiServiceClient : WebClient<ISalesPriceTypeApiServiceAsyncClient>, ISalesPriceTypeApiServiceAsyncClient, ISalesPriceTypeApiServiceClient
{
	/// <summary>
	/// All three dependencies are passed unchanged to the base, which supplies the _httpSender and
	/// _log used below.
	/// </summary>
	public SalesPriceTypeApiServiceClient(WebClientConfiguration config, ILog<SalesPriceTypeApiServiceClient> log, IHttpSender httpSender)
		: base(config, log, httpSender)
	{
	}

	/// <summary>
	/// Exposes this instance as the async interface, so the base's Service accessor resolves to the
	/// methods defined here.
	/// </summary>
	public override ISalesPriceTypeApiServiceAsyncClient Service => this;

	/// <summary>
	/// The outcome arrives as a CommandResult carrying a CancelUpdateBySourcePriceTypeResultCode,
	/// so callers must inspect that code and not rely on an exception alone. Exceptions from the
	/// sender stay inside the returned task.
	/// </summary>
	public Task<Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>>> CancelUpdateBySourcePriceTypeAsync(CancelUpdateBySourcePriceTypeCommand command)
	{
		var response = _httpSender.PostAsync<Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>>>(command, "inventory", "salesPriceType", "cancelUpdateBySourcePriceType");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	/// <summary>
	/// Every blocking method follows the same shape. It returns the sender's result directly on
	/// success. On any exception it writes ex.ToString() as a warning and rethrows with a bare
	/// throw, so the caller sees the original exception and stack.
	/// </summary>
	public Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>> CancelUpdateBySourcePriceType(CancelUpdateBySourcePriceTypeCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<CancelUpdateBySourcePriceTypeResultCode>>>(command, "inventory", "salesPriceType", "cancelUpdateBySourcePriceType");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Creation returns a dedicated CreateSalesPriceTypeResult rather than a CommandResult, so its
	/// outcome is read from that type.
	/// </summary>
	public Task<Response<CreateSalesPriceTypeResult>> CreateSalesPriceTypeAsync(CreateSalesPriceTypeCommand command)
	{
		var response = _httpSender.PostAsync<Response<CreateSalesPriceTypeResult>>(command, "inventory", "salesPriceType", "createSalesPriceType");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<CreateSalesPriceTypeResult> CreateSalesPriceType(CreateSalesPriceTypeCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CreateSalesPriceTypeResult>>(command, "inventory", "salesPriceType", "createSalesPriceType");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Deletion reports its outcome as a DeleteResultCode inside the Response instead of a
	/// CommandResult.
	/// </summary>
	public Task<Response<DeleteResultCode>> DeleteSalesPriceTypeAsync(DeleteSalesPriceTypeCommand command)
	{
		var response = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "inventory", "salesPriceType", "deleteSalesPriceType");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<DeleteResultCode> DeleteSalesPriceType(DeleteSalesPriceTypeCommand command)
	{
		try
		{
			return _httpSender.Post<Response<DeleteResultCode>>(command, "inventory", "salesPriceType", "deleteSalesPriceType");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Returns a SalesPricesSetupStatusResult for the request, sent to the salesPriceType segment
	/// even though the result describes sales prices.
	/// </summary>
	public Task<Response<SalesPricesSetupStatusResult>> GetSalesPricesSetupStatusAsync(GetSalesPricesSetupStatusRequest request)
	{
		var response = _httpSender.PostAsync<Response<SalesPricesSetupStatusResult>>(request, "inventory", "salesPriceType", "getSalesPricesSetupStatus");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<SalesPricesSetupStatusResult> GetSalesPricesSetupStatus(GetSalesPricesSetupStatusRequest request)
	{
		try
		{
			return _httpSender.Post<Response<SalesPricesSetupStatusResult>>(request, "inventory", "salesPriceType", "getSalesPricesSetupStatus");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// This call and GetSalesPriceTypeBySystemNameAsync both return a GetResult of SalesPriceType.
	/// They differ only in the request type and the operation name, so the lookup key is set by
	/// which request object is sent.
	/// </summary>
	public Task<Response<GetResult<SalesPriceType>>> GetSalesPriceTypeAsync(GetSalesPriceTypeRequest request)
	{
		var response = _httpSender.PostAsync<Response<GetResult<SalesPriceType>>>(request, "inventory", "salesPriceType", "getSalesPriceType");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<GetResult<SalesPriceType>> GetSalesPriceType(GetSalesPriceTypeRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<SalesPriceType>>>(request, "inventory", "salesPriceType", "getSalesPriceType");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	public Task<Response<GetResult<SalesPriceType>>> GetSalesPriceTypeBySystemNameAsync(GetSalesPriceTypeBySystemNameRequest request)
	{
		var response = _httpSender.PostAsync<Response<GetResult<SalesPriceType>>>(request, "inventory", "salesPriceType", "getSalesPriceTypeBySystemName");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<GetResult<SalesPriceType>> GetSalesPriceTypeBySystemName(GetSalesPriceTypeBySystemNameRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<SalesPriceType>>>(request, "inventory", "salesPriceType", "getSalesPriceTypeBySystemName");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Returns the matching types as an IList inside a single Response, with no per-item keys.
	/// </summary>
	public Task<Response<IList<SalesPriceType>>> GetSalesPriceTypesAsync(GetSalesPriceTypesRequest request)
	{
		var response = _httpSender.PostAsync<Response<IList<SalesPriceType>>>(request, "inventory", "salesPriceType", "getSalesPriceTypes");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<IList<SalesPriceType>> GetSalesPriceTypes(GetSalesPriceTypesRequest request)
	{
		try
		{
			return _httpSender.Post<Response<IList<SalesPriceType>>>(request, "inventory", "salesPriceType", "getSalesPriceTypes");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Each entry pairs a SalesPriceType with a HashSet of SalesPriceTypeSetupOperationKind. A type
	/// can therefore list several operation kinds, but each kind appears at most once per type.
	/// </summary>
	public Task<Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>>> GetSalesPriceTypeSetupOperationsInProgressAsync(GetSalesPriceTypeSetupOperationsInProgressRequest request)
	{
		var response = _httpSender.PostAsync<Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>>>(request, "inventory", "salesPriceType", "getSalesPriceTypeSetupOperationsInProgress");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>> GetSalesPriceTypeSetupOperationsInProgress(GetSalesPriceTypeSetupOperationsInProgressRequest request)
	{
		try
		{
			return _httpSender.Post<Response<List<KeyedResult<SalesPriceType, HashSet<SalesPriceTypeSetupOperationKind>>>>>(request, "inventory", "salesPriceType", "getSalesPriceTypeSetupOperationsInProgress");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Usage comes back as an EntityUsage parameterised by SalesPriceTypeUsageKind, wrapped in a
	/// GetResult.
	/// </summary>
	public Task<Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>>> GetSalesPriceTypeUsageAsync(GetSalesPriceTypeUsageRequest request)
	{
		var response = _httpSender.PostAsync<Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>>>(request, "inventory", "salesPriceType", "getSalesPriceTypeUsage");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>> GetSalesPriceTypeUsage(GetSalesPriceTypeUsageRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<EntityUsage<SalesPriceTypeUsageKind>>>>(request, "inventory", "salesPriceType", "getSalesPriceTypeUsage");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// The answer is a bare bool inside the Response, so transport failures surface as exceptions
	/// or through the envelope rather than as false.
	/// </summary>
	public Task<Response<bool>> IsSalesPriceTypeSystemNameUniqueAsync(IsSalesPriceTypeSystemNameUniqueRequest request)
	{
		var response = _httpSender.PostAsync<Response<bool>>(request, "inventory", "salesPriceType", "isSalesPriceTypeSystemNameUnique");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<bool> IsSalesPriceTypeSystemNameUnique(IsSalesPriceTypeSystemNameUniqueRequest request)
	{
		try
		{
			return _httpSender.Post<Response<bool>>(request, "inventory", "salesPriceType", "isSalesPriceTypeSystemNameUnique");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Setup reports its outcome as a CommandResult with a SetupUpdateBySourcePriceTypeResultCode,
	/// the counterpart of the cancel operation above.
	/// </summary>
	public Task<Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>>> SetupUpdateBySourcePriceTypeAsync(SetupUpdateBySourcePriceTypeCommand command)
	{
		var response = _httpSender.PostAsync<Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>>>(command, "inventory", "salesPriceType", "setupUpdateBySourcePriceType");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	public Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>> SetupUpdateBySourcePriceType(SetupUpdateBySourcePriceTypeCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<SetupUpdateBySourcePriceTypeResultCode>>>(command, "inventory", "salesPriceType", "setupUpdateBySourcePriceType");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}

	/// <summary>
	/// Updates report a CommandResult with UpdateSalesPriceTypeResultCode, so a non-success code
	/// can arrive inside a response that completed normally.
	/// </summary>
	public Task<Response<CommandResult<UpdateSalesPriceTypeResultCode>>> UpdateSalesPriceTypeAsync(UpdateSalesPriceTypeCommand command)
	{
		var response = _httpSender.PostAsync<Response<CommandResult<UpdateSalesPriceTypeResultCode>>>(command, "inventory", "salesPriceType", "updateSalesPriceType");
		response.ConfigureAwait(continueOnCapturedContext: false);
		return response;
	}

	/// <summary>
	/// Same blocking pattern as above: the exception is logged as a warning and then rethrown
	/// unchanged.
	/// </summary>
	public Response<CommandResult<UpdateSalesPriceTypeResultCode>> UpdateSalesPriceType(UpdateSalesPriceTypeCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<UpdateSalesPriceTypeResultCode>>>(command, "inventory", "salesPriceType", "updateSalesPriceType");
		}
		catch (Exception ex)
		{
			_log.Warn(ex.ToString());
			throw;
		}
	}
}
