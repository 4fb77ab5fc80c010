/*
 * Posts a ResetAccessibleOuProjectionsCommand to the route segments security, accessibleOu,
 * resetAccessibleOuProjections through the inherited _httpSender, as an awaitable or a blocking
 * call, and returns its Response<Unit>.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Security.Web.ServiceClients
{
	internal class AccessibleOuApiServiceClient
		: WebClient<IAccessibleOuApiServiceAsyncClient>
		, IAccessibleOuApiServiceAsyncClient
		, IAccessibleOuApiServiceClient
	{
		public AccessibleOuApiServiceClient(
			WebClientConfiguration config,
			ILog<AccessibleOuApiServiceClient> log,
			IHttpSender httpSender)
			: base(config, log, httpSender)
		{
		}
		/// <summary>
		/// Returns the client itself, so the async interface exposed through the base class is this
		/// same object.
		/// </summary>
		public override IAccessibleOuApiServiceAsyncClient Service => this;
		public Task<Response<Unit>> ResetAccessibleOuProjectionsAsync(ResetAccessibleOuProjectionsCommand command)
		{
			var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "accessibleOu", "resetAccessibleOuProjections");
			task.ConfigureAwait(false);
			return task;
		}
		public Response<Unit> ResetAccessibleOuProjections(ResetAccessibleOuProjectionsCommand command)
		{
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "security", "accessibleOu", "resetAccessibleOuProjections");
			}
			catch (Exception ex)
			{
				// Only the blocking path logs the full exception text; the bare throw keeps the
				// original stack trace for the caller.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
