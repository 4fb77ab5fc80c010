/*
 * Calls the remote layout operations through IHttpSender, posting each command or request to the
 * segments "actors", "layout" and an operation name. Every operation exists twice. The
 * Task-returning form passes the sender's task back untouched. The blocking form logs any
 * exception at warning level with its full text before rethrowing it. The Service property returns
 * the instance itself, which satisfies the async interface that WebClient is typed on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	/// <summary>
	/// Implements both layout client interfaces, so either one can resolve to the same object.
	/// </summary>
	internal class LayoutApiServiceClient : WebClient<ILayoutApiServiceAsyncClient>,
	                                             ILayoutApiServiceAsyncClient,
	                                             ILayoutApiServiceClient
	{
		public LayoutApiServiceClient(WebClientConfiguration config,
		                                   ILog<LayoutApiServiceClient> log,
		                                   IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}

		public override ILayoutApiServiceAsyncClient Service
		{
			get { return this; }
		}

		/// <summary>
		/// There is no try block here, so this class logs no failures. Failures reach the caller
		/// through the returned task, or as a direct throw from PostAsync.
		/// </summary>
		public Task<Response<int>> CreateLayoutAsync(CreateLayoutCommand command)
		{
			var result = _httpSender.PostAsync<Response<int>>(command, "actors", "layout", "createLayout");
			result.ConfigureAwait(false);
			return result;

		}

		public Response<int> CreateLayout(CreateLayoutCommand command)
		{
			try
			{
				return _httpSender.Post<Response<int>>(command, "actors", "layout", "createLayout");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<Layout>>> GetLayoutBySystemNameAsync(GetLayoutBySystemNameRequest request)
		{
			var result = _httpSender.PostAsync<Response<GetResult<Layout>>>(request, "actors", "layout", "getLayoutBySystemName");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<Layout>> GetLayoutBySystemName(GetLayoutBySystemNameRequest request)
		{
			try
			{
				return _httpSender.Post<Response<GetResult<Layout>>>(request, "actors", "layout", "getLayoutBySystemName");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Listing goes out as a POST like every other call, with the GetLayoutsRequest as the
		/// body. The response holds an IList of layouts.
		/// </summary>
		public Task<Response<IList<Layout>>> GetLayoutsAsync(GetLayoutsRequest request)
		{
			var result = _httpSender.PostAsync<Response<IList<Layout>>>(request, "actors", "layout", "getLayouts");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<IList<Layout>> GetLayouts(GetLayoutsRequest request)
		{
			try
			{
				return _httpSender.Post<Response<IList<Layout>>>(request, "actors", "layout", "getLayouts");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<bool>> IsLayoutSystemNameUniqueAsync(IsLayoutSystemNameUniqueRequest request)
		{
			var result = _httpSender.PostAsync<Response<bool>>(request, "actors", "layout", "isLayoutSystemNameUnique");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<bool> IsLayoutSystemNameUnique(IsLayoutSystemNameUniqueRequest request)
		{
			try
			{
				return _httpSender.Post<Response<bool>>(request, "actors", "layout", "isLayoutSystemNameUnique");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> UpdateLayoutAsync(UpdateLayoutCommand command)
		{
			var result = _httpSender.PostAsync<Response<Unit>>(command, "actors", "layout", "updateLayout");
			result.ConfigureAwait(false);
			return result;
		}

		/// <summary>
		/// Logs a warning with ex.ToString(), which includes the exception type, message and stack
		/// trace. It then rethrows with a bare throw to keep the original trace.
		/// </summary>
		public Response<Unit> UpdateLayout(UpdateLayoutCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "actors", "layout", "updateLayout");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
