/*
 * Looks up a vehicle in the DMR through a remote API, awaitably or blocking. Both forms post the
 * request to "dmr", "dmrLookup", "lookupVehicle" and read Response<DmrVehicle>.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Dmr.Web.ServiceClients
{
    internal class DmrLookupApiServiceClient : WebClient<IDmrLookupApiServiceAsyncClient>,
        IDmrLookupApiServiceAsyncClient, IDmrLookupApiServiceClient
    {
        public DmrLookupApiServiceClient(WebClientConfiguration config,
            ILog<DmrLookupApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IDmrLookupApiServiceAsyncClient Service => this;

        /// <summary>
        /// Looks up a vehicle.
        /// </summary>
        public Task<Response<DmrVehicle>> LookupVehicleAsync(LookupVehicleRequest request)
        {
            // Errors stay inside the returned task and are not logged here.
            var task = _httpSender.PostAsync<Response<DmrVehicle>>(request, "dmr", "dmrLookup", "lookupVehicle");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Looks up a vehicle.
        /// </summary>
        public Response<DmrVehicle> LookupVehicle(LookupVehicleRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DmrVehicle>>(request, "dmr", "dmrLookup", "lookupVehicle");
            }
            catch (Exception e)
            {
                // Only this blocking form logs the exception as a warning, then rethrows it with
                // the original stack.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
