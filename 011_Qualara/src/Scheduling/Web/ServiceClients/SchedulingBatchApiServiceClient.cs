/*
 * Sends a BatchCommand to the remote scheduling batch operation and returns the SequenceResult
 * list. It comes in async and sync forms: the async method returns the sender's task unchanged,
 * and the sync one posts, logs any failure as a warning and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Scheduling.Web.ServiceClients
{
	class SchedulingBatchApiServiceClient : WebClient<ISchedulingBatchApiServiceAsyncClient>, ISchedulingBatchApiServiceAsyncClient, ISchedulingBatchApiServiceClient
	{
		public SchedulingBatchApiServiceClient(WebClientConfiguration config, ILog<SchedulingBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
		{
		}

		public override ISchedulingBatchApiServiceAsyncClient Service => this;

		public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
			var t = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "scheduling", "schedulingBatch", "executeBatch");
			t.ConfigureAwait(false);
			return t;
        }

		/// <summary>
		/// Blocks the calling thread until Post returns. The result is the same Response wrapper
		/// the async form yields.
		/// </summary>
		public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
			try
            {
				return _httpSender.Post<Response<IList<SequenceResult>>>(command, "scheduling", "schedulingBatch", "executeBatch");
			}
			catch (Exception ex)
			{
				// Logs before rethrowing, so every sync failure leaves a warning even if the
				// caller swallows the exception.
				_log.Warn(ex.ToString());
				throw;
			}
        }

	}
}
