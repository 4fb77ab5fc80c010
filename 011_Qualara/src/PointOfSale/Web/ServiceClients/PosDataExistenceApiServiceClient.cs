/*
 * Sends a single query, checkActorHasPosData, through IHttpSender under the route strings "pos"
 * and "posDataExistence". It offers a task-returning form and a blocking form that logs and
 * rethrows failures.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    #region implementation


    internal class PosDataExistenceApiServiceClient : WebClient<IPosDataExistenceApiServiceAsyncClient>, IPosDataExistenceApiServiceAsyncClient, IPosDataExistenceApiServiceClient
    {
        public PosDataExistenceApiServiceClient(WebClientConfiguration config, ILog<PosDataExistenceApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        {
        }

        public override IPosDataExistenceApiServiceAsyncClient Service => this;
    
        /// <summary>
        /// The answer comes back as a list of PosDataExistenceResult entries rather than one flag,
        /// inside the usual Response wrapper.
        /// </summary>
        public System.Threading.Tasks.Task<Response<System.Collections.Generic.List<PosDataExistenceResult>>> CheckActorHasPosDataAsync(CheckActorHasPosDataRequest request)
        {
            var result = _httpSender.PostAsync<Response<System.Collections.Generic.List<PosDataExistenceResult>>>(request, "pos", "posDataExistence", "checkActorHasPosData");
            result.ConfigureAwait(false);
            return result;
        }

        public Response<System.Collections.Generic.List<PosDataExistenceResult>> CheckActorHasPosData(CheckActorHasPosDataRequest request)
        {
            try
            {
                return _httpSender.Post<Response<System.Collections.Generic.List<PosDataExistenceResult>>>(request, "pos", "posDataExistence", "checkActorHasPosData");
            }
            catch (Exception e)
            {
                // Warns with the full exception text, then rethrows the original exception
                // unchanged.
                _log.Warn(e.ToString());
                throw;
            }
        }
    }

    #endregion
}
