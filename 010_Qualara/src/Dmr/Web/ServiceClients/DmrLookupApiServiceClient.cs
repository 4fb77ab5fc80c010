/*
 * Client for the single DMR vehicle lookup: it posts a LookupVehicleRequest to the shared sender
 * with "dmr", "dmrLookup" and "lookupVehicle" and returns Response<DmrVehicle>. The Task form
 * hands back the sender's task unchanged; the blocking form logs any exception as a warning and
 * rethrows it with its stack trace.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Dmr.Web.ServiceClients
{
    /// <summary>
    /// The base is bound to the async interface, and the class also implements the blocking one.
    /// </summary>
    internal class DmrLookupApiServiceClient :
        WebClient<IDmrLookupApiServiceAsyncClient>,
        IDmrLookupApiServiceAsyncClient,
        IDmrLookupApiServiceClient
    {
        public DmrLookupApiServiceClient(
            WebClientConfiguration config, 
            ILog<DmrLookupApiServiceClient> log, 
            IHttpSender httpSender) 
            : base(config, log, httpSender)
        {
        }
        public override IDmrLookupApiServiceAsyncClient Service => this;
        public Task<Response<DmrVehicle>> LookupVehicleAsync(LookupVehicleRequest request)
        {
            var task = _httpSender.PostAsync<Response<DmrVehicle>>(request, "dmr", "dmrLookup", "lookupVehicle");
            task.ConfigureAwait(false);
            return task;
        }

        public Response<DmrVehicle> LookupVehicle(LookupVehicleRequest request)
        {
            try
            {
                return _httpSender.Post<Response<DmrVehicle>>(request, "dmr", "dmrLookup", "lookupVehicle");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
