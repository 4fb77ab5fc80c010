/*
 * Sends the entity-type update command to the remote security service over HTTP POST. It offers
 * the operation as a call that returns a task and as a blocking call, and both use the same route.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Security.Web.ServiceClients
{
    internal class EntityTypeApiServiceClient :
        WebClient<IEntityTypeApiServiceAsyncClient>,
        IEntityTypeApiServiceAsyncClient,
        IEntityTypeApiServiceClient
    {
        public EntityTypeApiServiceClient(WebClientConfiguration config, ILog<EntityTypeApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }

        public override IEntityTypeApiServiceAsyncClient Service => this;

        public Task<Response<Unit>> UpdateEntityTypeAsync(UpdateEntityTypeCommand command)
        {
            // The three strings, not the method name, select the endpoint, so the blocking twin
            // must keep identical strings to reach the same operation.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "security", "entityType", "updateEntityType");
            task.ConfigureAwait(false);

            return task;
        }

        public Response<Unit> UpdateEntityType(UpdateEntityTypeCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "entityType", "updateEntityType");
            }
            catch (Exception ex)
            {
                // Logs the full exception text at warning level. The bare throw then rethrows the
                // original exception with its stack trace. The async method has no such logging.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
