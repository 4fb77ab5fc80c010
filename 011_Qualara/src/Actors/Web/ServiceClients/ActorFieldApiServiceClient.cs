/*
 * Calls the remote getFields operation in the actors/actorField group and returns data fields
 * paired with int keys. The awaitable and the blocking method both hand the request to the shared
 * IHttpSender with the same path segments. Only the blocking one catches, logs and rethrows.
 */
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.Core.Contract.Api.EavFields.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients;

internal class ActorFieldApiServiceClient : WebClient<IActorFieldApiServiceAsyncClient>, IActorFieldApiServiceAsyncClient, IActorFieldApiServiceClient
{
    public ActorFieldApiServiceClient(WebClientConfiguration config, ILog<ActorFieldApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }
    
    public override IActorFieldApiServiceAsyncClient Service => this;

    public Task<ResponseList<KeyedResult<int,IDataField>>> GetFieldsAsync(GetFieldsRequest request)
    {
        var res = _httpSender.PostAsync<ResponseList<KeyedResult<int,IDataField>>>(request, "actors", "actorField", "getFields");
        res.ConfigureAwait(false);
        return res;
    }
    
    /// <summary>
    /// The catch logs e.ToString(), which includes the exception type, message and stack trace, as
    /// a warning. The bare throw then passes the same exception up with its stack trace unchanged.
    /// </summary>
    public ResponseList<KeyedResult<int,IDataField>> GetFields(GetFieldsRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int,IDataField>>>(request, "actors", "actorField", "getFields");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
