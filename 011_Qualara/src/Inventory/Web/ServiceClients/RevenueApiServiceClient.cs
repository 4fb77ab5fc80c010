/*
 * Fetches revenue entries from a remote service through the inherited IHttpSender, under the
 * segments "inventory", "revenue" and "getRevenueEntries". It offers an unawaited async form and a
 * blocking form that logs and rethrows failures.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Inventory.Web.ServiceClients
{
    internal class RevenueApiServiceClient : WebClient<IRevenueApiServiceAsyncClient>, IRevenueApiServiceAsyncClient, IRevenueApiServiceClient
    {
        public RevenueApiServiceClient(WebClientConfiguration config, ILog<RevenueApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        public override IRevenueApiServiceAsyncClient Service { get { return this; } }

        /// <summary>
        /// The task is returned unawaited, so failures surface when the caller awaits and are not
        /// logged here.
        /// </summary>
        public Task<Response<RevenueEntriesResult>> GetRevenueEntriesAsync(GetRevenueEntriesRequest request)
        {
            var response = _httpSender.PostAsync<Response<RevenueEntriesResult>>(request, "inventory", "revenue", "getRevenueEntries");
            response.ConfigureAwait(false);
            return response;
        }
        public Response<RevenueEntriesResult> GetRevenueEntries(GetRevenueEntriesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<RevenueEntriesResult>>(request, "inventory", "revenue", "getRevenueEntries");
            }
            catch (System.Exception ex)
            {
                // The warning holds the whole exception text before the bare throw rethrows it
                // unchanged.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
