/*
 * Exposes the actor data-existence check as a remote call in two forms, one returning a task and
 * one blocking, each posting the request through the inherited HTTP sender with the same three
 * route strings. Service returns the instance itself, so a caller that asks the base for its async
 * client gets this same object. The blocking form logs any exception as a warning and then
 * rethrows it, while the task form adds no handling of its own.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients
{
    internal class ActorDataExistenceApiServiceClient :
        WebClient<IActorDataExistenceApiServiceAsyncClient>,
        IActorDataExistenceApiServiceAsyncClient,
        IActorDataExistenceApiServiceClient
    {
        public ActorDataExistenceApiServiceClient(WebClientConfiguration config,
            ILog<ActorDataExistenceApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
        {
            // no-op: base handles config, logging and http sender
        }

        public override IActorDataExistenceApiServiceAsyncClient Service
        {
            get { return this; }
        }

        public Task<Response<List<ActorDataExistenceResult>>> CheckActorHasRelatedDataAsync(
            CheckActorHasRelatedDataRequest request)
        {
            var task = _httpSender.PostAsync<Response<List<ActorDataExistenceResult>>>(request, "actors", "actorDataExistence",
                "checkActorHasRelatedData");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<List<ActorDataExistenceResult>> CheckActorHasRelatedData(
            CheckActorHasRelatedDataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<ActorDataExistenceResult>>>(request, "actors", "actorDataExistence",
                    "checkActorHasRelatedData");
            }
            catch (System.Exception e)
            {
                // Using throw; rather than throw e keeps the original stack trace after the
                // warning is written.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
