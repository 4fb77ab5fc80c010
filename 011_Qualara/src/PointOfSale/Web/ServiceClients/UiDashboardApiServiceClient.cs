/*
 * Calls a remote dashboard service over HTTP and exposes each remote operation as an async method
 * plus a blocking twin. Every method posts its request or command object through the inherited
 * IHttpSender with three path segments, "pos", "uiDashboard" and the operation name. It returns
 * the sender's Response wrapper unchanged. The async methods hand back the sender's task as is.
 * The blocking methods log any exception at warning level and then rethrow it. No state is kept
 * between calls beyond the configuration, log and sender handed to the base class.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients
{
	/// <summary>
	/// Implements both the async and the sync contract, so one instance can serve under either
	/// interface; _httpSender and _log come from the base class.
	/// </summary>
	internal class UiDashboardApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IUiDashboardApiServiceAsyncClient>, IUiDashboardApiServiceAsyncClient, IUiDashboardApiServiceClient
	{
		/// <summary>
		/// All three dependencies go straight to the base class; nothing is stored here.
		/// </summary>
		public UiDashboardApiServiceClient(WebClientConfiguration config, ILog<UiDashboardApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returns this instance, because the class implements the async interface itself instead
		/// of wrapping another object.
		/// </summary>
		public override IUiDashboardApiServiceAsyncClient Service => this;
		/// <summary>
		/// Returns the sender's task without awaiting it, so nothing is logged here; a failure
		/// reaches the caller through the call or the task.
		/// </summary>
		public Task<Response<CreateResult>> CreateUiDashboardAsync(CreateUiDashboardCommand command)
		{
			// Keep these segments identical to the ones in CreateUiDashboard so both variants
			// reach the same remote operation.
			var task = _httpSender.PostAsync<Response<CreateResult>>(command, new string[3]
			{
				"pos",
				"uiDashboard",
				"createUiDashboard"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		/// <summary>
		/// Blocking variant of CreateUiDashboardAsync, with the same segments and body.
		/// </summary>
		public Response<CreateResult> CreateUiDashboard(CreateUiDashboardCommand command)
		{
			try
			{
				return _httpSender.Post<Response<CreateResult>>(command, new string[3]
				{
					"pos",
					"uiDashboard",
					"createUiDashboard"
				});
			}
			catch (Exception ex)
			{
				// ToString includes the exception type, message, inner exceptions and stack trace,
				// so the warning carries the whole failure.
				_log.Warn(ex.ToString());
				// A bare throw rethrows the same exception with its original stack trace, so the
				// caller still has to handle the failure after it is logged.
				throw;
			}
		}

		public Task<Response<DeleteResultCode>> DeleteUiDashboardAsync(DeleteUiDashboardCommand command)
		{
			var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, new string[3]
			{
				"pos",
				"uiDashboard",
				"deleteUiDashboard"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<DeleteResultCode> DeleteUiDashboard(DeleteUiDashboardCommand command)
		{
			try
			{
				return _httpSender.Post<Response<DeleteResultCode>>(command, new string[3]
				{
					"pos",
					"uiDashboard",
					"deleteUiDashboard"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Reads also go through POST, with the request object as the body; this result arrives as
		/// a plain List rather than the GetListResult used by GetUiDashboardsAsync.
		/// </summary>
		public Task<Response<List<UiDashboard>>> GetAccessibleUiDashboardsAsync(GetAccessibleUiDashboardsRequest request)
		{
			var task = _httpSender.PostAsync<Response<List<UiDashboard>>>(request, new string[3]
			{
				"pos",
				"uiDashboard",
				"getAccessibleUiDashboards"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<List<UiDashboard>> GetAccessibleUiDashboards(GetAccessibleUiDashboardsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<List<UiDashboard>>>(request, new string[3]
				{
					"pos",
					"uiDashboard",
					"getAccessibleUiDashboards"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Single-item lookup; the dashboard comes wrapped in GetResult inside the Response.
		/// </summary>
		public Task<Response<GetResult<UiDashboard>>> GetUiDashboardAsync(GetUiDashboardRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetResult<UiDashboard>>>(request, new string[3]
			{
				"pos",
				"uiDashboard",
				"getUiDashboard"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<GetResult<UiDashboard>> GetUiDashboard(GetUiDashboardRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<UiDashboard>>>(request, new string[3]
				{
					"pos",
					"uiDashboard",
					"getUiDashboard"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paged lookup; whatever paging data the request object holds travels in the body, and the
		/// page comes back as UiDashboardPagedResult.
		/// </summary>
		public Task<Response<UiDashboardPagedResult>> GetUiDashboardPageAsync(GetUiDashboardPageRequest request)
		{
			var task = _httpSender.PostAsync<Response<UiDashboardPagedResult>>(request, new string[3]
			{
				"pos",
				"uiDashboard",
				"getUiDashboardPage"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<UiDashboardPagedResult> GetUiDashboardPage(GetUiDashboardPageRequest request)
		{
			try
			{
				return _httpSender.Post<Response<UiDashboardPagedResult>>(request, new string[3]
				{
					"pos",
					"uiDashboard",
					"getUiDashboardPage"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Returns GetListResult&lt;UiDashboard&gt;, a different shape from the plain list returned
		/// by GetAccessibleUiDashboardsAsync.
		/// </summary>
		public Task<Response<GetListResult<UiDashboard>>> GetUiDashboardsAsync(GetUiDashboardsRequest request)
		{
			var task = _httpSender.PostAsync<Response<GetListResult<UiDashboard>>>(request, new string[3]
			{
				"pos",
				"uiDashboard",
				"getUiDashboards"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<GetListResult<UiDashboard>> GetUiDashboards(GetUiDashboardsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetListResult<UiDashboard>>>(request, new string[3]
				{
					"pos",
					"uiDashboard",
					"getUiDashboards"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The uniqueness answer comes back as a bool wrapped in Response, not as a bare bool.
		/// </summary>
		public Task<Response<bool>> IsUiDashboardSystemNameUniqueAsync(IsUiDashboardSystemNameUniqueRequest request)
		{
			var task = _httpSender.PostAsync<Response<bool>>(request, new string[3]
			{
				"pos",
				"uiDashboard",
				"isUiDashboardSystemNameUnique"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<bool> IsUiDashboardSystemNameUnique(IsUiDashboardSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, new string[3]
				{
					"pos",
					"uiDashboard",
					"isUiDashboardSystemNameUnique"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Operations with nothing to return use Response&lt;Unit&gt;, as SetDefaultUiDashboard and
		/// UpdateUiDashboard do too.
		/// </summary>
		public Task<Response<Unit>> MarkUiDashboardAsNotDefaultAsync(MarkUiDashboardAsNotDefaultCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, new string[3]
			{
				"pos",
				"uiDashboard",
				"markUiDashboardAsNotDefault"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<Unit> MarkUiDashboardAsNotDefault(MarkUiDashboardAsNotDefaultCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new string[3]
				{
					"pos",
					"uiDashboard",
					"markUiDashboardAsNotDefault"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> SetDefaultUiDashboardAsync(SetDefaultUiDashboardCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, new string[3]
			{
				"pos",
				"uiDashboard",
				"setDefaultUiDashboard"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<Unit> SetDefaultUiDashboard(SetDefaultUiDashboardCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new string[3]
				{
					"pos",
					"uiDashboard",
					"setDefaultUiDashboard"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Like every other pair, the async form posts without logging, while the blocking form
		/// logs and rethrows.
		/// </summary>
		public Task<Response<Unit>> UpdateUiDashboardAsync(UpdateUiDashboardCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, new string[3]
			{
				"pos",
				"uiDashboard",
				"updateUiDashboard"
			});
			task.ConfigureAwait(continueOnCapturedContext: false);
			return task;
		}

		public Response<Unit> UpdateUiDashboard(UpdateUiDashboardCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, new string[3]
				{
					"pos",
					"uiDashboard",
					"updateUiDashboard"
				});
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
