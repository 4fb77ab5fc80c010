/*
 * Client for the actors batch operation, sending a BatchCommand as a POST through the injected
 * IHttpSender and returning one SequenceResult list in a Response. The synchronous form logs any
 * exception as a warning and rethrows it. The asynchronous form returns the sender's task
 * unchanged.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Batching.CommandSequences;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    internal class ActorsBatchApiServiceClient:WebClient<IActorsBatchApiServiceAsyncClient>,IActorsBatchApiServiceAsyncClient,IActorsBatchApiServiceClient
    {
        public ActorsBatchApiServiceClient(WebClientConfiguration config,ILog<ActorsBatchApiServiceClient> log,IHttpSender httpSender)
            :base(config,                  log,httpSender)
        {
        }

        /// <summary>
        /// Exposes this instance itself as the asynchronous service interface.
        /// </summary>
        public override IActorsBatchApiServiceAsyncClient Service{get{return this;}}

        public Task<Response<IList<SequenceResult>>> ExecuteBatchAsync(BatchCommand command)
        {
            var sendTask=                 _httpSender.PostAsync<Response<IList<SequenceResult>>>(command,"actors","actorsBatch","executeBatch");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        /// <summary>
        /// The bare throw keeps the original stack trace after the warning is logged.
        /// </summary>
        public Response<IList<SequenceResult>> ExecuteBatch(BatchCommand command)
        {
            try
            {
                var response=_httpSender.Post<Response<IList<SequenceResult>>>(command,"actors","actorsBatch","executeBatch");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

    }


}
