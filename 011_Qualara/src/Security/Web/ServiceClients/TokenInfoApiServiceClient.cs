/*
 * Exposes the security service's token-information queries as remote calls. Each comes in an async
 * form returning the sender's task and a blocking form that logs a warning on failure and
 * rethrows. Each call posts its request through the inherited _httpSender with "security",
 * "tokenInfo" and an operation name derived from the method name.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Base and constructor types are written with full namespaces because this file imports only the
/// response namespaces, not the logging or web-client ones.
/// </summary>
internal class TokenInfoApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ITokenInfoApiServiceAsyncClient>, ITokenInfoApiServiceAsyncClient, ITokenInfoApiServiceClient
{
    /// <summary>
    /// Forwards all three dependencies to the base constructor, which is where _httpSender and _log
    /// come from.
    /// </summary>
    public TokenInfoApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<TokenInfoApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this, so the base's Service property resolves to this instance's methods.
    /// </summary>
    public override ITokenInfoApiServiceAsyncClient Service => this;

    public Task<Qualara.Core.Contract.Api.Response.Response<RefreshTokensPageResult>> GetRefreshTokensPageAsync(GetRefreshTokensPageRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<RefreshTokensPageResult>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<RefreshTokensPageResult>>(request, "security", "tokenInfo", "getRefreshTokensPage");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<RefreshTokensPageResult> GetRefreshTokensPage(GetRefreshTokensPageRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<RefreshTokensPageResult>>(request, "security", "tokenInfo", "getRefreshTokensPage");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<TokenSettings>> GetTokenSettingsForUserAsync(GetTokenSettingsForUserRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<TokenSettings>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<TokenSettings>>(request, "security", "tokenInfo", "getTokenSettingsForUser");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<TokenSettings> GetTokenSettingsForUser(GetTokenSettingsForUserRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<TokenSettings>>(request, "security", "tokenInfo", "getTokenSettingsForUser");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// The only call in this client read as ResponseList&lt;KeyedResult&lt;int, int&gt;&gt; rather
    /// than Response&lt;T&gt;. Any caller or test double must use that list wrapper, with int for
    /// both generic arguments.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, int>>> GetUsersActiveTokensCountsAsync(GetUsersActiveTokensCountsRequest request) {
        Task<Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, int>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, int>>>(request, "security", "tokenInfo", "getUsersActiveTokensCounts");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Like the other blocking calls, logs ex.ToString() as a warning and rethrows with a bare
    /// throw, keeping the original stack trace.
    /// </summary>
    public Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, int>> GetUsersActiveTokensCounts(GetUsersActiveTokensCountsRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.ResponseList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, int>>>(request, "security", "tokenInfo", "getUsersActiveTokensCounts");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
