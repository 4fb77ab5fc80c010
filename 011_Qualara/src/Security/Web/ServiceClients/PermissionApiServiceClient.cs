/*
 * Exposes the security service's permission checks and changes as pairs of remote calls. The async
 * method hands back the sender's task, and the blocking method logs a warning on any exception and
 * rethrows it. Each pair sends its request or command through the inherited _httpSender with
 * "security", "permission" and an operation name derived from the method name. Results arrive
 * wrapped in Response, and the list-valued ones use the concrete List type rather than an
 * interface.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Closed over IPermissionApiServiceAsyncClient and also implementing the blocking interface, so
/// one instance serves both styles of caller.
/// </summary>
internal class PermissionApiServiceClient : WebClient<IPermissionApiServiceAsyncClient>, IPermissionApiServiceAsyncClient, IPermissionApiServiceClient
{
    /// <summary>
    /// Everything goes to the base constructor, including the logger typed to this class. The
    /// _httpSender and _log used below come from the base.
    /// </summary>
    public PermissionApiServiceClient(WebClientConfiguration config, ILog<PermissionApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this, so the base type's Service property resolves to the methods of this same
    /// instance.
    /// </summary>
    public override IPermissionApiServiceAsyncClient Service => this;

    /// <summary>
    /// This is the plural check: it posts to "areAllowed" and reads back a
    /// List&lt;PermissionsCheckResult&gt;. IsAllowedAsync below posts to "isAllowed" and reads a
    /// single PermissionValue. The two cannot stand in for each other without changing how the
    /// result is read.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<List<PermissionsCheckResult>>> AreAllowedAsync(AreAllowedRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<List<PermissionsCheckResult>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<List<PermissionsCheckResult>>>(request, "security", "permission", "areAllowed");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// Any exception from the blocking post is logged through ex.ToString() at warning level. It is
    /// then rethrown with a bare throw, so its original stack trace reaches the caller unchanged.
    /// </summary>
    public Qualara.Core.Contract.Api.Response.Response<List<PermissionsCheckResult>> AreAllowed(AreAllowedRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<PermissionsCheckResult>>>(request, "security", "permission", "areAllowed");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// ChangeEntityPermissions and ChangePermissions below take different command types and post to
    /// different operation names, "changeEntityPermissions" and "changePermissions". Both return
    /// Response&lt;Unit&gt;. Swapping one string for the other would send a command to the other
    /// operation.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ChangeEntityPermissionsAsync(ChangeEntityPermissionsCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "permission", "changeEntityPermissions");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> ChangeEntityPermissions(ChangeEntityPermissionsCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "permission", "changeEntityPermissions");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ChangePermissionsAsync(ChangePermissionsCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "permission", "changePermissions");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> ChangePermissions(ChangePermissionsCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "permission", "changePermissions");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Goes through the same POST path as the commands, and the result is read as a
    /// List&lt;GetEffectivePermissionsResult&gt;.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<List<GetEffectivePermissionsResult>>> GetEffectivePermissionsAsync(GetEffectivePermissionsRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<List<GetEffectivePermissionsResult>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<List<GetEffectivePermissionsResult>>>(request, "security", "permission", "getEffectivePermissions");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<List<GetEffectivePermissionsResult>> GetEffectivePermissions(GetEffectivePermissionsRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<GetEffectivePermissionsResult>>>(request, "security", "permission", "getEffectivePermissions");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Not to be confused with GetUsersWithPermissionsAsync below. The names differ by one word and
    /// map to "getUsersPermissions" and "getUsersWithPermissions", each with its own request and
    /// result types.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<List<UsersPermissionsResult>>> GetUsersPermissionsAsync(GetUsersPermissionsRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<List<UsersPermissionsResult>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<List<UsersPermissionsResult>>>(request, "security", "permission", "getUsersPermissions");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<List<UsersPermissionsResult>> GetUsersPermissions(GetUsersPermissionsRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<UsersPermissionsResult>>>(request, "security", "permission", "getUsersPermissions");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<List<UsersWithPermissionsResult>>> GetUsersWithPermissionsAsync(GetUsersWithPermissionsRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<List<UsersWithPermissionsResult>>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<List<UsersWithPermissionsResult>>>(request, "security", "permission", "getUsersWithPermissions");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<List<UsersWithPermissionsResult>> GetUsersWithPermissions(GetUsersWithPermissionsRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<List<UsersWithPermissionsResult>>>(request, "security", "permission", "getUsersWithPermissions");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Follows the naming rule: IsAllowedAsync drops Async and lowers its first letter to give
    /// "isAllowed".
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<PermissionValue>> IsAllowedAsync(IsAllowedRequest request) {
        Task<Qualara.Core.Contract.Api.Response.Response<PermissionValue>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<PermissionValue>>(request, "security", "permission", "isAllowed");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<PermissionValue> IsAllowed(IsAllowedRequest request) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<PermissionValue>>(request, "security", "permission", "isAllowed");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
