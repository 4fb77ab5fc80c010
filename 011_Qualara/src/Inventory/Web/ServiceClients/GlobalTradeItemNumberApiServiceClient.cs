/*
 * Asks the inventory service whether a global trade item number is unique, with one POST to
 * "inventory", "globalTradeItemNumber", "isGlobalTradeItemNumberUnique". The bool answer arrives
 * inside a Response. The Async method returns the sender's task without logging. The blocking
 * method logs any thrown exception as a warning and rethrows it.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class GlobalTradeItemNumberApiServiceClient : WebClient<IGlobalTradeItemNumberApiServiceAsyncClient>, IGlobalTradeItemNumberApiServiceAsyncClient,
        IGlobalTradeItemNumberApiServiceClient
    {
        public GlobalTradeItemNumberApiServiceClient(WebClientConfiguration config, ILog<GlobalTradeItemNumberApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender)
        {}

        public override IGlobalTradeItemNumberApiServiceAsyncClient Service => this;

          public Task<Response<bool>> IsGlobalTradeItemNumberUniqueAsync(IsGlobalTradeItemNumberUniqueRequest request)
        {
            var task = _httpSender.PostAsync<Response<bool>>(request, "inventory", "globalTradeItemNumber", "isGlobalTradeItemNumberUnique");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the same call with identical arguments. A thrown exception is logged
        /// with its full text and rethrown unchanged.
        /// </summary>
        public Response<bool> IsGlobalTradeItemNumberUnique(IsGlobalTradeItemNumberUniqueRequest request)
        {
            try
            {
                return _httpSender.Post<Response<bool>>(request, "inventory", "globalTradeItemNumber", "isGlobalTradeItemNumberUnique");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
