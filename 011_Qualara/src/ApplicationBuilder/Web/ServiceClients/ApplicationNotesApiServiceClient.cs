/*
 * Wraps the remote application-notes service of the app builder behind typed client methods, one
 * pair per operation. Each pair has an async method and a blocking method. Both members of a pair
 * call the inherited _httpSender with the caller's request or command object, the expected
 * Response<T> type, and the same three route segments: "appBuilder", "applicationNotes" and an
 * operation name. The class holds no state of its own beyond what the base WebClient keeps. The
 * blocking methods add a warning log before rethrowing any failure. The async methods return the
 * sender's task as is.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.ApplicationBuilder.Web.ServiceClients;

/// <summary>
/// One instance satisfies the sync contract, the async contract and the generic WebClient base at
/// once. Code that asks for either interface can therefore be handed this same object, and the
/// operation lists of the two interfaces must stay in step with the method pairs below.
/// </summary>
internal class ApplicationNotesApiServiceClient : WebClient<IApplicationNotesApiServiceAsyncClient>, IApplicationNotesApiServiceAsyncClient, IApplicationNotesApiServiceClient
{
    /// <summary>
    /// The constructor only forwards configuration, logger and sender to the base class. The
    /// _httpSender and _log fields used by every method below are reached through that base, not
    /// declared here.
    /// </summary>
    public ApplicationNotesApiServiceClient(WebClientConfiguration config, ILog<ApplicationNotesApiServiceClient> log, IHttpSender httpSender)
        :base(config, log, httpSender)
    {
    }

    /// <summary>
    /// The base class exposes its async client through this property; returning this means no
    /// separate proxy object is created or cached.
    /// </summary>
    public override IApplicationNotesApiServiceAsyncClient Service => this;

    /// <summary>
    /// Async variant pattern, repeated for every operation: no try/catch, so a failure inside the
    /// returned task reaches the code that awaits it without a log entry here. If PostAsync throws
    /// before returning a task, the exception propagates straight to the caller.
    /// </summary>
    public Task<Response<ApproveApplicationNotesResult>> ApproveApplicationNotesAsync(ApproveApplicationNotesCommand command)
    {
        var task = _httpSender.PostAsync<Response<ApproveApplicationNotesResult>>(command, "appBuilder", "applicationNotes", "approveApplicationNotes");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking variant pattern, repeated for every operation: ex.ToString() writes type, message,
    /// stack trace and inner exceptions to the log at warning level. The bare throw then rethrows
    /// the same exception object with its original stack, so callers still see and must handle the
    /// sender's own exception type.
    /// </summary>
    public Response<ApproveApplicationNotesResult> ApproveApplicationNotes(ApproveApplicationNotesCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<ApproveApplicationNotesResult>>(command, "appBuilder", "applicationNotes", "approveApplicationNotes");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// The operation name string is duplicated in the async and blocking methods of each pair. If
    /// "changeReleaseNotesReadStatus" is edited in only one of them, the two variants reach
    /// different remote operations while sharing one interface member name.
    /// </summary>
    public Task<Response<ChangeReleaseNotesReadStatusResult>> ChangeReleaseNotesReadStatusAsync(ChangeReleaseNotesReadStatusCommand command)
    {
        var task = _httpSender.PostAsync<Response<ChangeReleaseNotesReadStatusResult>>(command, "appBuilder", "applicationNotes", "changeReleaseNotesReadStatus");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Same catch-log-rethrow shape as the other blocking methods; only the generic result type and
    /// the operation segment differ.
    /// </summary>
    public Response<ChangeReleaseNotesReadStatusResult> ChangeReleaseNotesReadStatus(ChangeReleaseNotesReadStatusCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<ChangeReleaseNotesReadStatusResult>>(command, "appBuilder", "applicationNotes", "changeReleaseNotesReadStatus");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Creation returns the shared CreateResult type rather than a notes-specific result, so the
    /// typed payload here is whatever that common contract carries.
    /// </summary>
    public Task<Response<CreateResult>> CreateApplicationNotesAsync(CreateApplicationNotesCommand command)
    {
        var task = _httpSender.PostAsync<Response<CreateResult>>(command, "appBuilder", "applicationNotes", "createApplicationNotes");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking counterpart of createApplicationNotes; a failed call is logged once here and then
    /// rethrown unchanged.
    /// </summary>
    public Response<CreateResult> CreateApplicationNotes(CreateApplicationNotesCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<CreateResult>>(command, "appBuilder", "applicationNotes", "createApplicationNotes");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Deletion reports its outcome as a DeleteResultCode inside the Response, so a completed HTTP
    /// call does not by itself show that anything was removed; callers read the code.
    /// </summary>
    public Task<Response<DeleteResultCode>> DeleteApplicationNotesAsync(DeleteApplicationNotesCommand command)
    {
        var task = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "appBuilder", "applicationNotes", "deleteApplicationNotes");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking counterpart of deleteApplicationNotes, using the same route segments as the async
    /// method above.
    /// </summary>
    public Response<DeleteResultCode> DeleteApplicationNotes(DeleteApplicationNotesCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<DeleteResultCode>>(command, "appBuilder", "applicationNotes", "deleteApplicationNotes");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Read operations also go through PostAsync: the request object is handed to the sender in the
    /// same way as a command. Switching one to a GET-style call would change how the request
    /// reaches the service.
    /// </summary>
    public Task<Response<GetResult<ApplicationNotes>>> GetApplicationNotesAsync(GetApplicationNotesRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetResult<ApplicationNotes>>>(request, "appBuilder", "applicationNotes", "getApplicationNotes");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking counterpart of getApplicationNotes; the result is wrapped as
    /// GetResult&lt;ApplicationNotes&gt; inside the Response.
    /// </summary>
    public Response<GetResult<ApplicationNotes>> GetApplicationNotes(GetApplicationNotesRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<GetResult<ApplicationNotes>>>(request, "appBuilder", "applicationNotes", "getApplicationNotes");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Page-style reads such as this one return a dedicated result type per page, so each page
    /// operation has its own response contract.
    /// </summary>
    public Task<Response<ApplicationNotesAnswerToSupportPageResult>> GetApplicationNotesAnswerToSupportPageAsync(GetApplicationNotesAnswerToSupportPageRequest request)
    {
        var task = _httpSender.PostAsync<Response<ApplicationNotesAnswerToSupportPageResult>>(request, "appBuilder", "applicationNotes", "getApplicationNotesAnswerToSupportPage");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<ApplicationNotesAnswerToSupportPageResult> GetApplicationNotesAnswerToSupportPage(GetApplicationNotesAnswerToSupportPageRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<ApplicationNotesAnswerToSupportPageResult>>(request, "appBuilder", "applicationNotes", "getApplicationNotesAnswerToSupportPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Same call shape as the support-page read, pointed at the approve-record page operation.
    /// </summary>
    public Task<Response<ApplicationNotesApproveRecordPageResult>> GetApplicationNotesApproveRecordPageAsync(GetApplicationNotesApproveRecordPageRequest request)
    {
        var task = _httpSender.PostAsync<Response<ApplicationNotesApproveRecordPageResult>>(request, "appBuilder", "applicationNotes", "getApplicationNotesApproveRecordPage");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<ApplicationNotesApproveRecordPageResult> GetApplicationNotesApproveRecordPage(GetApplicationNotesApproveRecordPageRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<ApplicationNotesApproveRecordPageResult>>(request, "appBuilder", "applicationNotes", "getApplicationNotesApproveRecordPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Counts come back as a plain int inside the Response; the sender's deserialisation must
    /// produce that type for the call to succeed.
    /// </summary>
    public Task<Response<int>> GetApplicationNotesCountAsync(GetApplicationNotesCountRequest request)
    {
        var task = _httpSender.PostAsync<Response<int>>(request, "appBuilder", "applicationNotes", "getApplicationNotesCount");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking counterpart of getApplicationNotesCount with the same int result.
    /// </summary>
    public Response<int> GetApplicationNotesCount(GetApplicationNotesCountRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<int>>(request, "appBuilder", "applicationNotes", "getApplicationNotesCount");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Returns display models rather than entities, wrapped in the same GetResult envelope used by
    /// getApplicationNotes.
    /// </summary>
    public Task<Response<GetResult<ApplicationNotesDisplayModel>>> GetApplicationNotesDisplayModelAsync(GetApplicationNotesDisplayModelRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetResult<ApplicationNotesDisplayModel>>>(request, "appBuilder", "applicationNotes", "getApplicationNotesDisplayModel");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<GetResult<ApplicationNotesDisplayModel>> GetApplicationNotesDisplayModel(GetApplicationNotesDisplayModelRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<GetResult<ApplicationNotesDisplayModel>>>(request, "appBuilder", "applicationNotes", "getApplicationNotesDisplayModel");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// The notes page result type is specific to this operation and is not reused by the other page
    /// reads above.
    /// </summary>
    public Task<Response<GetApplicationNotesPageResult>> GetApplicationNotesPageAsync(GetApplicationNotesPageRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetApplicationNotesPageResult>>(request, "appBuilder", "applicationNotes", "getApplicationNotesPage");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<GetApplicationNotesPageResult> GetApplicationNotesPage(GetApplicationNotesPageRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<GetApplicationNotesPageResult>>(request, "appBuilder", "applicationNotes", "getApplicationNotesPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// EntityUsage is written with its full namespace because that namespace is not among the
    /// usings; shortening it requires adding the using first.
    /// </summary>
    public Task<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ApplicationNotesUsageKind>>>> GetApplicationNotesUsageAsync(GetApplicationNotesUsageRequest request)
    {
        var task = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ApplicationNotesUsageKind>>>>(request, "appBuilder", "applicationNotes", "getApplicationNotesUsage");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking counterpart of getApplicationNotesUsage; the nested generic type must match the
    /// async method's exactly, or the two variants deserialise different shapes.
    /// </summary>
    public Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ApplicationNotesUsageKind>>> GetApplicationNotesUsage(GetApplicationNotesUsageRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.EntityUsage<ApplicationNotesUsageKind>>>>(request, "appBuilder", "applicationNotes", "getApplicationNotesUsage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// The unread list is declared as IList here, while the statuses read below uses IReadOnlyList;
    /// callers get different collection contracts from the two operations.
    /// </summary>
    public Task<Response<IList<ApplicationNotesDisplayModel>>> GetUnreadUserNotificationsAsync(GetUnreadUserNotificationsRequest request)
    {
        var task = _httpSender.PostAsync<Response<IList<ApplicationNotesDisplayModel>>>(request, "appBuilder", "applicationNotes", "getUnreadUserNotifications");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<IList<ApplicationNotesDisplayModel>> GetUnreadUserNotifications(GetUnreadUserNotificationsRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<IList<ApplicationNotesDisplayModel>>>(request, "appBuilder", "applicationNotes", "getUnreadUserNotifications");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Like the other count read, this returns a bare int and differs only in its operation
    /// segment.
    /// </summary>
    public Task<Response<int>> GetUserNewReleaseNotesCountAsync(GetUserNewReleaseNotesCountRequest request)
    {
        var task = _httpSender.PostAsync<Response<int>>(request, "appBuilder", "applicationNotes", "getUserNewReleaseNotesCount");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<int> GetUserNewReleaseNotesCount(GetUserNewReleaseNotesCountRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<int>>(request, "appBuilder", "applicationNotes", "getUserNewReleaseNotesCount");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Returns one UserReleaseNotesReadStatus entry per item in an IReadOnlyList, so callers cannot
    /// add to or remove from the list through this interface.
    /// </summary>
    public Task<Response<IReadOnlyList<UserReleaseNotesReadStatus>>> GetUserReleaseNotesStatusesAsync(GetUserReleaseNotesStatusesRequest request)
    {
        var task = _httpSender.PostAsync<Response<IReadOnlyList<UserReleaseNotesReadStatus>>>(request, "appBuilder", "applicationNotes", "getUserReleaseNotesStatuses");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<IReadOnlyList<UserReleaseNotesReadStatus>> GetUserReleaseNotesStatuses(GetUserReleaseNotesStatusesRequest request)
    {
        try 
        { 
            return _httpSender.Post<Response<IReadOnlyList<UserReleaseNotesReadStatus>>>(request, "appBuilder", "applicationNotes", "getUserReleaseNotesStatuses");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Commands with nothing to return use Response&lt;Unit&gt;; the outcome a caller can inspect
    /// lives in the Response wrapper, not in a payload value.
    /// </summary>
    public Task<Response<Unit>> MarkAllReleaseNotesAsReadAsync(MarkAllReleaseNotesAsReadCommand command)
    {
        var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "applicationNotes", "markAllReleaseNotesAsRead");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking counterpart of markAllReleaseNotesAsRead with the same Unit result.
    /// </summary>
    public Response<Unit> MarkAllReleaseNotesAsRead(MarkAllReleaseNotesAsReadCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<Unit>>(command, "appBuilder", "applicationNotes", "markAllReleaseNotesAsRead");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// Registering a support answer returns its own result type, separate from the support-page
    /// read above.
    /// </summary>
    public Task<Response<RegisterApplicationNotesAnswerToSupportResult>> RegisterApplicationNotesAnswerToSupportAsync(RegisterApplicationNotesAnswerToSupportCommand command)
    {
        var task = _httpSender.PostAsync<Response<RegisterApplicationNotesAnswerToSupportResult>>(command, "appBuilder", "applicationNotes", "registerApplicationNotesAnswerToSupport");
        task.ConfigureAwait(false);
        return task;
    }
    
    public Response<RegisterApplicationNotesAnswerToSupportResult> RegisterApplicationNotesAnswerToSupport(RegisterApplicationNotesAnswerToSupportCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<RegisterApplicationNotesAnswerToSupportResult>>(command, "appBuilder", "applicationNotes", "registerApplicationNotesAnswerToSupport");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    /// <summary>
    /// The update sends the whole command and, like markAllReleaseNotesAsRead, expects only a Unit
    /// payload back.
    /// </summary>
    public Task<Response<Unit>> UpdateApplicationNotesAsync(UpdateApplicationNotesCommand command)
    {
        var task = _httpSender.PostAsync<Response<Unit>>(command, "appBuilder", "applicationNotes", "updateApplicationNotes");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Last blocking method. Any new operation added to this client follows the same shape: a
    /// matching pair sharing one operation segment, with this catch-log-rethrow block on the
    /// blocking side.
    /// </summary>
    public Response<Unit> UpdateApplicationNotes(UpdateApplicationNotesCommand command)
    {
        try 
        { 
            return _httpSender.Post<Response<Unit>>(command, "appBuilder", "applicationNotes", "updateApplicationNotes");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
