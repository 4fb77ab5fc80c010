/*
 * Sends a batch command to the remote "pos" API through an injected IHttpSender, under the
 * controller part "pointOfSaleBatch" and the operation "executeBatch". The asynchronous method
 * returns the sender's task as is. The blocking twin logs any exception as a warning before
 * rethrowing it.
 */
namespace Qualara.PointOfSale.Web.ServiceClients
{
    using Qualara.Core.Contract.WebClient;
    using Qualara.Core.Contract.Logging;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Qualara.Core.Contract.Api.Batching;
    using Qualara.Core.Contract.Api.Response;
    using Qualara.Core.Contract.Api.Batching.CommandSequences;
    using System.Collections.Generic;
    
    /// <summary>
    /// The same object serves as the async and the blocking batch client.
    /// </summary>
    internal class PointOfSaleBatchApiServiceClient : WebClient<IPointOfSaleBatchApiServiceAsyncClient>, IPointOfSaleBatchApiServiceAsyncClient, IPointOfSaleBatchApiServiceClient
    {
        public PointOfSaleBatchApiServiceClient(WebClientConfiguration config, ILog<PointOfSaleBatchApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IPointOfSaleBatchApiServiceAsyncClient Service => this;

        public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
            // The whole batch goes in one request, and one SequenceResult per entry comes back in
            // an IList inside Response.
            var callTask = _httpSender.PostAsync<Response<IList<SequenceResult>>>(command, "pos", "pointOfSaleBatch", "executeBatch");
            callTask.ConfigureAwait(false);

            return callTask;
        }

        public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
            try
            {
                    return _httpSender.Post<Response<IList<SequenceResult>>>(command, "pos", "pointOfSaleBatch", "executeBatch");
                }
            catch (System.Exception ex)
            {
                // The exception is recorded in full and then rethrown unchanged, so the caller
                // still sees the sender's failure.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
