/*
 * Client for the offline app store-sale operation. It posts an OfflineStoreSaleCommand through the
 * inherited HTTP sender with the segments pos, offlineApp and offlineStoreSale, and returns the
 * typed Response carrying an OfflineStoreSaleResult. The async variant returns the sender's task
 * untouched. The sync variant logs any exception as a warning and rethrows it.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

internal class OfflineAppApiServiceClient : WebClient<IOfflineAppApiServiceAsyncClient>, IOfflineAppApiServiceAsyncClient, IOfflineAppApiServiceClient
{
    public OfflineAppApiServiceClient(WebClientConfiguration config, ILog<OfflineAppApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    public override IOfflineAppApiServiceAsyncClient Service => this;

    public Task<Qualara.Core.Contract.Api.Response.Response<OfflineStoreSaleResult>> OfflineStoreSaleAsync(OfflineStoreSaleCommand command)
    {
        var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<OfflineStoreSaleResult>>(command, @"pos", @"offlineApp", @"offlineStoreSale");
        task.ConfigureAwait(false);
        return task;
    }

    public Qualara.Core.Contract.Api.Response.Response<OfflineStoreSaleResult> OfflineStoreSale(OfflineStoreSaleCommand command)
    {
        try
        {
            // Uses the same segments as the async call, so change both together.
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<OfflineStoreSaleResult>>(command, @"pos", @"offlineApp", @"offlineStoreSale");
        }
        catch (global::System.Exception exception)
        {
            _log.Warn(exception.ToString());
            throw;
        }
    }
}
