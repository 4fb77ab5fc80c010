/*
 * Sends the single "createExternalPredefinedField" operation as an HTTP POST under the "actors"
 * and "predefinedField" segments. It does this through the base class's IHttpSender, in an async
 * form and a sync form. The async form returns the sender's task unawaited and does not log. The
 * sync form logs any exception as a warning and rethrows it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
	internal class PredefinedFieldApiServiceClient : WebClient<IPredefinedFieldApiServiceAsyncClient>, IPredefinedFieldApiServiceAsyncClient, IPredefinedFieldApiServiceClient
	{
		public PredefinedFieldApiServiceClient(WebClientConfiguration config, ILog<PredefinedFieldApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// The class implements the async interface itself, so Service is simply this instance.
		/// </summary>
		public override IPredefinedFieldApiServiceAsyncClient Service => this;


		#region IPredefinedFieldApiServiceAsyncClient
		public Task<Response<CreateResult>> CreateExternalPredefinedFieldAsync(CreateExternalPredefinedFieldCommand command)
		{
			var task = _httpSender.PostAsync<Response<CreateResult>>(command, "actors", "predefinedField", "createExternalPredefinedField");
			task.ConfigureAwait(false);
			return task;
		}
		#endregion

		#region IPredefinedFieldApiServiceClient

		public Response<CreateResult> CreateExternalPredefinedField(CreateExternalPredefinedFieldCommand command)
		{
			try
			{
				// The command goes to the sender as given, and the caller receives the
				// Response<CreateResult> the sender returns.
				return _httpSender.Post<Response<CreateResult>>(command, "actors", "predefinedField", "createExternalPredefinedField");
			}
			catch (System.Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
		#endregion
	}
}
