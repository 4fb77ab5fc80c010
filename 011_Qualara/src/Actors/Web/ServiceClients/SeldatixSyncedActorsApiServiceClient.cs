/*
 * Converts between debtor ids and user ids through the actors/seldatixSyncedActors remote
 * operations. Each lookup has an awaitable method, which returns the IHttpSender task without
 * catching anything. It also has a blocking method, which logs the full exception text as a
 * warning and rethrows. Both variants share the same path segments, so they reach the same
 * operation.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients;

internal class SeldatixSyncedActorsApiServiceClient : WebClient<ISeldatixSyncedActorsApiServiceAsyncClient>, ISeldatixSyncedActorsApiServiceAsyncClient, ISeldatixSyncedActorsApiServiceClient
{
    public SeldatixSyncedActorsApiServiceClient(WebClientConfiguration config, ILog<SeldatixSyncedActorsApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }
    
    public override ISeldatixSyncedActorsApiServiceAsyncClient Service => this;

    /// <summary>
    /// The one-user lookup returns a single debtor id wrapped in Response&lt;int&gt;.
    /// </summary>
    public Task<Response<int>> GetDebtorIdByUserIdAsync(GetDebtorIdByUserIdRequest request)
    {
        var res = _httpSender.PostAsync<Response<int>>(request, "actors", "seldatixSyncedActors", "getDebtorIdByUserId");
        res.ConfigureAwait(false);
        return res;
    }

    public Response<int> GetDebtorIdByUserId(GetDebtorIdByUserIdRequest request)
    {
        try
        {
            return _httpSender.Post<Response<int>>(request, "actors", "seldatixSyncedActors", "getDebtorIdByUserId");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// The bulk lookup returns DebtorIdToUserId entries in a ResponseList. Each entry pairs a
    /// debtor id with its user id, so the results can be matched back to the requested debtors.
    /// </summary>
    public Task<ResponseList<DebtorIdToUserId>> GetUserIdsByDebtorsIdsAsync(GetUserIdsByDebtorsIdsRequest request)
    {
        var res = _httpSender.PostAsync<ResponseList<DebtorIdToUserId>>(request, "actors", "seldatixSyncedActors", "getUserIdsByDebtorsIds");
        res.ConfigureAwait(false);
        return res;
    }

    public ResponseList<DebtorIdToUserId> GetUserIdsByDebtorsIds(GetUserIdsByDebtorsIdsRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<DebtorIdToUserId>>(request, "actors", "seldatixSyncedActors", "getUserIdsByDebtorsIds");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
