/*
 * Forwards a batch command to the remote Communication API and returns the sequence results, in
 * both an async form and a sync form. Both forms post to "communication", "communicationBatch",
 * "executeBatch". The sync form logs a failure at warning level and rethrows it, while the async
 * form returns the sender's task untouched.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
    #region CommunicationBatchApiServiceClient

    /// <summary>
    /// Service client (gateway) class to call Communication API
    /// </summary>
    internal class CommunicationBatchApiServiceClient : WebClient<ICommunicationBatchApiServiceAsyncClient>, ICommunicationBatchApiServiceAsyncClient, ICommunicationBatchApiServiceClient
    {
        #region Constructors

        public CommunicationBatchApiServiceClient(WebClientConfiguration config, ILog<CommunicationBatchApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returning this makes the base WebClient's Service member resolve to this class's own
        /// ExecuteBatchAsync.
        /// </summary>
        public override ICommunicationBatchApiServiceAsyncClient Service => this;

        #endregion

        #region Public Methods

        /// <inheritdoc/>
        public Task<Response<IList<Core.Contract.Api.Batching.CommandSequences.SequenceResult>>> ExecuteBatchAsync(Core.Contract.Api.Batching.BatchCommand command)
        {
            var task = _httpSender.PostAsync<Response<IList<Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command, "communication", "communicationBatch", "executeBatch");
            task.ConfigureAwait(false);
            return task;
        }

        /// <inheritdoc/>
        public Response<IList<Core.Contract.Api.Batching.CommandSequences.SequenceResult>> ExecuteBatch(Core.Contract.Api.Batching.BatchCommand command)
        {
            try
            {
                // The whole batch goes out in one post, and the result list comes back inside a
                // single Response.
                return _httpSender.Post<Response<IList<Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>(command, "communication", "communicationBatch", "executeBatch");
            }
            catch (Exception e)
            {
                // After the warning, the rethrow keeps the exception's original type and stack
                // trace for the caller.
                _ = _log.Warn(e.ToString());
                throw;
            }
        }

        #endregion
    }

    #endregion
}
