/*
 * Sends a batch command to the remote accounting service over HTTP and reads back a Response
 * wrapping a list of SequenceResult. A task-returning call and a blocking call both post to the
 * route built from accounting, accountingBatch and executeBatch. The class hands itself to its
 * WebClient base as the async service, and uses the sender and log held by that base.
 */
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients
{
    internal class AccountingBatchApiServiceClient : WebClient<IAccountingBatchApiServiceAsyncClient>, IAccountingBatchApiServiceAsyncClient, IAccountingBatchApiServiceClient
    {
        public AccountingBatchApiServiceClient(WebClientConfiguration config, ILog<AccountingBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IAccountingBatchApiServiceAsyncClient Service => this;

        public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
            var task = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "accounting",  "accountingBatch",  "executeBatch");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
            try
            {
                // The blocking call writes the full exception text to the warning log, and the
                // bare throw then rethrows the same exception with its original stack trace, so
                // callers still see the failure.
                return _httpSender.Post<Response<IList<SequenceResult>>>(command, "accounting",  "accountingBatch",  "executeBatch");
            }
            catch (System.Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        } 
    }
}
