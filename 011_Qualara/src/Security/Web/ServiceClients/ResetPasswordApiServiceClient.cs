/*
 * Exposes the security service's password-reset operations as remote calls. Each has an async
 * method returning the sender's task and a blocking method that warns and rethrows on failure.
 * Every call passes its command object to the inherited _httpSender along with "security",
 * "resetPassword" and an operation name taken from the method name. Four of the six operations
 * return Response<Unit>; the request and login-options operations return their own result types.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using Qualara.Security.Web.ServiceClients;

namespace Qualara.Security.Web.ServiceClients;

/// <summary>
/// Internal and holding nothing beyond the base class, so callers use it through the async or
/// blocking reset-password interfaces.
/// </summary>
internal class ResetPasswordApiServiceClient : WebClient<IResetPasswordApiServiceAsyncClient>, IResetPasswordApiServiceAsyncClient, IResetPasswordApiServiceClient
{
    /// <summary>
    /// Pure pass-through to the base constructor, which supplies the _httpSender and _log fields
    /// every method here uses.
    /// </summary>
    public ResetPasswordApiServiceClient(WebClientConfiguration config, ILog<ResetPasswordApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this, so the base's Service property exposes these same methods.
    /// </summary>
    public override IResetPasswordApiServiceAsyncClient Service => this;

    /// <summary>
    /// The two Notify operations differ only in command type and operation name. Both return
    /// Response&lt;Unit&gt;, so the caller gets nothing back beyond the Response wrapper itself.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> NotifyResetPasswordEmailSendingFailedAsync(NotifyResetPasswordEmailSendingFailedCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "notifyResetPasswordEmailSendingFailed");
        result.ConfigureAwait(false);
        return result;
    }

    /// <summary>
    /// The catch writes ex.ToString() to the warning log and nothing from the command, then
    /// rethrows with a bare throw. The async counterpart has no such catch, so only blocking
    /// callers leave this warning behind.
    /// </summary>
    public Qualara.Core.Contract.Api.Response.Response<Unit> NotifyResetPasswordEmailSendingFailed(NotifyResetPasswordEmailSendingFailedCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "notifyResetPasswordEmailSendingFailed");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> NotifyResetPasswordSendEmailRequisitionCreatedAsync(NotifyResetPasswordSendEmailRequisitionCreatedCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "notifyResetPasswordSendEmailRequisitionCreated");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> NotifyResetPasswordSendEmailRequisitionCreated(NotifyResetPasswordSendEmailRequisitionCreatedCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "notifyResetPasswordSendEmailRequisitionCreated");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Unlike the Unit-returning commands, this one's response body is read as
    /// RequestResetPasswordResult.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<RequestResetPasswordResult>> RequestResetPasswordAsync(RequestResetPasswordCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<RequestResetPasswordResult>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<RequestResetPasswordResult>>(command, "security", "resetPassword", "requestResetPassword");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<RequestResetPasswordResult> RequestResetPassword(RequestResetPasswordCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<RequestResetPasswordResult>>(command, "security", "resetPassword", "requestResetPassword");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// A worked example of the naming rule: ResetPasswordAsync drops Async and lowers its first
    /// letter, giving "resetPassword". Here that also equals the second route string.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ResetPasswordAsync(ResetPasswordCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "resetPassword");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> ResetPassword(ResetPasswordCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "resetPassword");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Returns a ResetPasswordWithLoginOptionsResult, the other non-Unit result in this client.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<ResetPasswordWithLoginOptionsResult>> ResetPasswordWithLoginOptionsAsync(ResetPasswordWithLoginOptionsCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<ResetPasswordWithLoginOptionsResult>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<ResetPasswordWithLoginOptionsResult>>(command, "security", "resetPassword", "resetPasswordWithLoginOptions");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<ResetPasswordWithLoginOptionsResult> ResetPasswordWithLoginOptions(ResetPasswordWithLoginOptionsCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ResetPasswordWithLoginOptionsResult>>(command, "security", "resetPassword", "resetPasswordWithLoginOptions");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }

    /// <summary>
    /// Same pattern again: the blocking StartResetPasswordOperation below posts to the identical
    /// "startResetPasswordOperation" string.
    /// </summary>
    public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> StartResetPasswordOperationAsync(StartResetPasswordOperationCommand command) {
        Task<Qualara.Core.Contract.Api.Response.Response<Unit>> result = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "startResetPasswordOperation");
        result.ConfigureAwait(false);
        return result;
    }

    public Qualara.Core.Contract.Api.Response.Response<Unit> StartResetPasswordOperation(StartResetPasswordOperationCommand command) {
        try { 
            return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, "security", "resetPassword", "startResetPasswordOperation");
        } catch(Exception ex) { 
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
