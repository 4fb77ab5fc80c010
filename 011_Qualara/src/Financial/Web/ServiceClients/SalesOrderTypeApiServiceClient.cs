/*
 * Provides an HTTP client for sales order types. It covers creating, updating, deleting and
 * looking up types, the default type, making a type the default for an organizational unit,
 * checking whether a system name is unique, and sales order edit layouts. Each of the eleven
 * operations comes as a task-returning method and a blocking one, and both POST the same object
 * through _httpSender, addressed by "financial", "salesOrderType" and the operation name. The
 * blocking methods log any exception as a warning and rethrow it, while the task methods hand back
 * the sender's task with no catch. No result is checked or reshaped here, so callers read the
 * sender's Response wrapper directly.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Implements both the async and the blocking interface on one object, so either interface can
	/// be used and both reach the same sender.
	/// </summary>
	internal class SalesOrderTypeApiServiceClient : WebClient<ISalesOrderTypeApiServiceAsyncClient>, ISalesOrderTypeApiServiceAsyncClient, ISalesOrderTypeApiServiceClient
	{
		public SalesOrderTypeApiServiceClient(WebClientConfiguration config, ILog<SalesOrderTypeApiServiceClient> log, IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning this makes Service a view onto the task-returning methods of this class rather
		/// than a separate client.
		/// </summary>
		public override ISalesOrderTypeApiServiceAsyncClient Service { get { return this; } }

		/// <summary>
		/// Returns a dedicated result type rather than a bare bool, unlike the system-name
		/// uniqueness check further down.
		/// </summary>
		public Task<Response<CheckSalesOrderEditLayoutDefinedResult>> CheckSalesOrderEditLayoutDefinedAsync(CheckSalesOrderEditLayoutDefinedRequest request)
		{
			var task = _httpSender.PostAsync<Response<CheckSalesOrderEditLayoutDefinedResult>>(request, "financial", "salesOrderType", "checkSalesOrderEditLayoutDefined");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CheckSalesOrderEditLayoutDefinedResult> CheckSalesOrderEditLayoutDefined(CheckSalesOrderEditLayoutDefinedRequest request)
		{
			try
			{
				return _httpSender.Post<Response<CheckSalesOrderEditLayoutDefinedResult>>(request, "financial", "salesOrderType", "checkSalesOrderEditLayoutDefined");
			}
			catch (Exception e)
			{
				// Logging uses e.ToString(), so the warning includes the exception type, message,
				// stack trace and any inner exceptions.
				_log.Warn(e.ToString());
				// Rethrowing with throw; keeps the original stack trace, so the caller's handler
				// sees the sender's exception rather than one raised here.
				throw;
			}
		}

		public Task<Response<CreateResult>> CreateSalesOrderTypeAsync(CreateSalesOrderTypeCommand command)
		{
			var task = _httpSender.PostAsync<Response<CreateResult>>(command, "financial", "salesOrderType", "createSalesOrderType");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<CreateResult> CreateSalesOrderType(CreateSalesOrderTypeCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, "financial", "salesOrderType", "createSalesOrderType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> DeleteSalesOrderTypeAsync(DeleteSalesOrderTypeCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderType", "deleteSalesOrderType");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> DeleteSalesOrderType(DeleteSalesOrderTypeCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderType", "deleteSalesOrderType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The default type has its own request object and endpoint, and it comes back wrapped in
		/// GetResult just like the lookup by GetSalesOrderTypeRequest.
		/// </summary>
		public Task<Response<GetResult<SalesOrderType>>> GetDefaultSalesOrderTypeAsync(GetDefaultSalesOrderTypeRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<SalesOrderType>>>(request, "financial", "salesOrderType", "getDefaultSalesOrderType");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<SalesOrderType>> GetDefaultSalesOrderType(GetDefaultSalesOrderTypeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<SalesOrderType>>>(request, "financial", "salesOrderType", "getDefaultSalesOrderType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Edit layouts go through the "salesOrderType" string shared with the type operations
		/// rather than through a group of their own.
		/// </summary>
		public Task<Response<GetResult<SalesOrderEditLayout>>> GetSalesOrderEditLayoutAsync(GetSalesOrderEditLayoutRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<SalesOrderEditLayout>>>(request, "financial", "salesOrderType", "getSalesOrderEditLayout");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<SalesOrderEditLayout>> GetSalesOrderEditLayout(GetSalesOrderEditLayoutRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<SalesOrderEditLayout>>>(request, "financial", "salesOrderType", "getSalesOrderEditLayout");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<SalesOrderType>>> GetSalesOrderTypeAsync(GetSalesOrderTypeRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<SalesOrderType>>>(request, "financial", "salesOrderType", "getSalesOrderType");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<SalesOrderType>> GetSalesOrderType(GetSalesOrderTypeRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<SalesOrderType>>>(request, "financial", "salesOrderType", "getSalesOrderType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The layout kinds come back as one GetResult value rather than as a list.
		/// </summary>
		public Task<Response<GetResult<SalesOrderTypeDefinedLayoutKinds>>> GetSalesOrderTypeDefinedLayoutKindsAsync(GetSalesOrderTypeDefinedLayoutKindsRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<SalesOrderTypeDefinedLayoutKinds>>>(request, "financial", "salesOrderType", "getSalesOrderTypeDefinedLayoutKinds");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<GetResult<SalesOrderTypeDefinedLayoutKinds>> GetSalesOrderTypeDefinedLayoutKinds(GetSalesOrderTypeDefinedLayoutKindsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<SalesOrderTypeDefinedLayoutKinds>>>(request, "financial", "salesOrderType", "getSalesOrderTypeDefinedLayoutKinds");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike the single lookups, the list call returns KeyedResult entries keyed by int inside
		/// an IList.
		/// </summary>
		public Task<Response<IList<KeyedResult<int, SalesOrderType>>>> GetSalesOrderTypesAsync(GetSalesOrderTypesRequest request)
		{
			var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, SalesOrderType>>>>(request, "financial", "salesOrderType", "getSalesOrderTypes");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<IList<KeyedResult<int, SalesOrderType>>> GetSalesOrderTypes(GetSalesOrderTypesRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<KeyedResult<int, SalesOrderType>>>>(request, "financial", "salesOrderType", "getSalesOrderTypes");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// The uniqueness answer comes back as a bool inside the sender's Response wrapper.
		/// </summary>
		public Task<Response<bool>> IsSaleOrderTypeSystemNameUniqueAsync(IsSaleOrderTypeSystemNameUniqueRequest request)
		{
			var task = _httpSender.PostAsync<Response<bool>>(request, "financial", "salesOrderType", "isSaleOrderTypeSystemNameUnique");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<bool> IsSaleOrderTypeSystemNameUnique(IsSaleOrderTypeSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "financial", "salesOrderType", "isSaleOrderTypeSystemNameUnique");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// This takes a command rather than a request and is answered with Response&lt;Unit&gt;,
		/// like delete and update.
		/// </summary>
		public Task<Response<Unit>> MakeSalesOrderTypeDefaultForOrganizationalUnitAsync(MakeSalesOrderTypeDefaultForOrganizationalUnitCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderType", "makeSalesOrderTypeDefaultForOrganizationalUnit");
			task.ConfigureAwait(false);
			return task;
		}

		public Response<Unit> MakeSalesOrderTypeDefaultForOrganizationalUnit(MakeSalesOrderTypeDefaultForOrganizationalUnitCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderType", "makeSalesOrderTypeDefaultForOrganizationalUnit");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateSalesOrderTypeAsync(UpdateSalesOrderTypeCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "financial", "salesOrderType", "updateSalesOrderType");
			task.ConfigureAwait(false);
			return task;
		}

		/// <summary>
		/// The last blocking method follows the same log-then-rethrow pattern: any exception from
		/// Post reaches the caller after the warning is written.
		/// </summary>
		public Response<Unit> UpdateSalesOrderType(UpdateSalesOrderTypeCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "financial", "salesOrderType", "updateSalesOrderType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

	}
}
