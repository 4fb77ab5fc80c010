/*
 * Sends a batch command over HTTP and returns the result of each sequence, through an async call
 * and a blocking call to the same endpoint. Both calls pass the command and three endpoint strings
 * to the HTTP sender held by the base client.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients
{
	internal class AppBuilderBatchApiServiceClient : WebClient<IAppBuilderBatchApiServiceAsyncClient>, IAppBuilderBatchApiServiceAsyncClient, IAppBuilderBatchApiServiceClient
	{
		public AppBuilderBatchApiServiceClient(WebClientConfiguration config, ILog<AppBuilderBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		/// <summary>
		/// Returning the instance itself makes this class the base client's service view.
		/// </summary>
		public override IAppBuilderBatchApiServiceAsyncClient Service { get { return this; } }

		public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
		{
			var serviceCallResult = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "appBuilder", "appBuilderBatch", "executeBatch");
			serviceCallResult.ConfigureAwait(false);
			return serviceCallResult;
		}

		public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
		{
			try
			{
				return _httpSender.Post<Response<IList<SequenceResult>>>(command, "appBuilder", "appBuilderBatch", "executeBatch");
			}
			catch (Exception ex)
			{
				// Only the blocking call logs. The full exception text goes out as a warning, then
				// `throw;` rethrows the original exception with its stack trace intact.
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
