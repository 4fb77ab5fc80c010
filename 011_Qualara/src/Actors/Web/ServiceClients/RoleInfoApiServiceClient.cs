/*
 * Calls the actors/roleInfo remote operations, which fetch role information in full, by one id
 * list, by one or many system names, or by relation to another role. Every operation has an
 * awaitable method that returns the IHttpSender task as is. It also has a blocking twin that posts
 * the same request to the same path segments, then logs and rethrows any exception.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Actors.Web.ServiceClients;

internal class RoleInfoApiServiceClient : WebClient<IRoleInfoApiServiceAsyncClient>, IRoleInfoApiServiceAsyncClient, IRoleInfoApiServiceClient
{
    public RoleInfoApiServiceClient(WebClientConfiguration config, ILog<RoleInfoApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }
    
    /// <summary>
    /// The client itself implements the async contract, so the Service property of the
    /// WebClient&lt;&gt; base hands back this same instance.
    /// </summary>
    public override IRoleInfoApiServiceAsyncClient Service => this;

    /// <summary>
    /// Async variants have no try/catch. A failure reaches whoever awaits the task and is not
    /// written to this client's log.
    /// </summary>
    public Task<ResponseList<RoleInfo>> GetAllRoleInfosAsync(GetAllRoleInfosRequest request)
    {
        var res = _httpSender.PostAsync<ResponseList<RoleInfo>>(request, "actors", "roleInfo", "getAllRoleInfos");
        res.ConfigureAwait(false);
        return res;
    }
    
    /// <summary>
    /// The three string segments must match the async twin exactly so that both variants reach the
    /// same remote operation. The generic argument names the response type the sender returns, here
    /// a ResponseList of RoleInfo.
    /// </summary>
    public ResponseList<RoleInfo> GetAllRoleInfos(GetAllRoleInfosRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<RoleInfo>>(request, "actors", "roleInfo", "getAllRoleInfos");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<GetResult<RoleInfo>>> GetRoleInfoAsync(GetRoleInfoRequest request)
    {
        var res = _httpSender.PostAsync<Response<GetResult<RoleInfo>>>(request, "actors", "roleInfo", "getRoleInfo");
        res.ConfigureAwait(false);
        return res;
    }
    
    /// <summary>
    /// A single-role lookup returns Response&lt;GetResult&lt;RoleInfo&gt;&gt; instead of a list.
    /// GetRoleInfoBySystemName below has the same shape, so callers read both results the same way.
    /// </summary>
    public Response<GetResult<RoleInfo>> GetRoleInfo(GetRoleInfoRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<RoleInfo>>>(request, "actors", "roleInfo", "getRoleInfo");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<Response<GetResult<RoleInfo>>> GetRoleInfoBySystemNameAsync(GetRoleInfoBySystemNameRequest request)
    {
        var res = _httpSender.PostAsync<Response<GetResult<RoleInfo>>>(request, "actors", "roleInfo", "getRoleInfoBySystemName");
        res.ConfigureAwait(false);
        return res;
    }
    
    public Response<GetResult<RoleInfo>> GetRoleInfoBySystemName(GetRoleInfoBySystemNameRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<RoleInfo>>>(request, "actors", "roleInfo", "getRoleInfoBySystemName");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// The by-ids variant pairs each RoleInfo with an int key in KeyedResult&lt;int,RoleInfo&gt;.
    /// The system-names variant below returns plain RoleInfo entries with no key.
    /// </summary>
    public Task<ResponseList<KeyedResult<int,RoleInfo>>> GetRoleInfosByIdsAsync(GetRoleInfosByIdsRequest request)
    {
        var res = _httpSender.PostAsync<ResponseList<KeyedResult<int,RoleInfo>>>(request, "actors", "roleInfo", "getRoleInfosByIds");
        res.ConfigureAwait(false);
        return res;
    }
    
    public ResponseList<KeyedResult<int,RoleInfo>> GetRoleInfosByIds(GetRoleInfosByIdsRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int,RoleInfo>>>(request, "actors", "roleInfo", "getRoleInfosByIds");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    public Task<ResponseList<RoleInfo>> GetRoleInfosBySystemNamesAsync(GetRoleInfosBySystemNamesRequest request)
    {
        var res = _httpSender.PostAsync<ResponseList<RoleInfo>>(request, "actors", "roleInfo", "getRoleInfosBySystemNames");
        res.ConfigureAwait(false);
        return res;
    }
    
    public ResponseList<RoleInfo> GetRoleInfosBySystemNames(GetRoleInfosBySystemNamesRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<RoleInfo>>(request, "actors", "roleInfo", "getRoleInfosBySystemNames");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }

    /// <summary>
    /// Related roles come back as a plain ResponseList&lt;RoleInfo&gt;, the same shape as
    /// GetAllRoleInfos.
    /// </summary>
    public Task<ResponseList<RoleInfo>> GetRolesRelatedToRoleAsync(GetRolesRelatedToRoleRequest request)
    {
        var res = _httpSender.PostAsync<ResponseList<RoleInfo>>(request, "actors", "roleInfo", "getRolesRelatedToRole");
        res.ConfigureAwait(false);
        return res;
    }
    
    public ResponseList<RoleInfo> GetRolesRelatedToRole(GetRolesRelatedToRoleRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<RoleInfo>>(request, "actors", "roleInfo", "getRolesRelatedToRole");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
