/*
 * Sends a batch command to the financial batch endpoint and returns a list of SequenceResult
 * values, either as a task or as a blocking call. Both variants POST the BatchCommand through the
 * inherited IHttpSender. The blocking one logs any exception as a warning and rethrows it, while
 * the task one returns the sender's task unchanged.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Financial.Web.ServiceClients
{
    internal class FinancialBatchApiServiceClient : WebClient<IFinancialBatchApiServiceAsyncClient>, IFinancialBatchApiServiceAsyncClient, IFinancialBatchApiServiceClient
    {
        public FinancialBatchApiServiceClient(
                WebClientConfiguration config,
                ILog<FinancialBatchApiServiceClient> log,
                IHttpSender httpSender)
            : base(config, log, httpSender)
        { }

        /// <summary>
        /// Returns this instance as the async contract, so Service callers reach ExecuteBatchAsync
        /// on this same object.
        /// </summary>
        public override IFinancialBatchApiServiceAsyncClient Service => this;

        public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
            Task<Response<IList<SequenceResult>>> task = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "financial", "financialBatch", "executeBatch");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
            try
            {
                // The whole batch goes out in one POST, so a transport failure raises a single
                // exception here rather than producing per-sequence results.
                return _httpSender.Post<Response<IList<SequenceResult>>>(command, "financial", "financialBatch", "executeBatch");
            }
            catch (Exception exception)
            {
                _log.Warn(exception.ToString());
                throw;
            }
        }
    }
}
