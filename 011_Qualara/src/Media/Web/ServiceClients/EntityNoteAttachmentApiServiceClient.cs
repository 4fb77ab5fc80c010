/*
 * Sends create, delete and paged-read operations for note attachments through the inherited HTTP
 * sender. The first two route strings are "media" and "entityNoteAttachment", and the third is the
 * camel-cased method name. Each async method returns the sender's task directly. Each blocking
 * twin calls Post, logs any exception's full text as a warning and rethrows it unchanged. No state
 * is held beyond the inherited _httpSender and _log.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// IEntityNoteAttachmentApiServiceClient implementation.
/// </summary>
internal class EntityNoteAttachmentApiServiceClient : WebClient<IEntityNoteAttachmentApiServiceAsyncClient>,
    IEntityNoteAttachmentApiServiceAsyncClient, IEntityNoteAttachmentApiServiceClient
{
    public EntityNoteAttachmentApiServiceClient(WebClientConfiguration config, ILog<EntityNoteAttachmentApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }


    /// <summary>
    /// Returns this, so the base type's Service and the client instance are one object.
    /// </summary>
    public override IEntityNoteAttachmentApiServiceAsyncClient Service => this;


    /// <summary>
    /// Response&lt;int&gt; carries the server's integer result of the create; failures surface
    /// through the returned task and are not logged here.
    /// </summary>
    public Task<Response<int>> CreateEntityNoteAttachmentAsync(CreateEntityNoteAttachmentCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<int>>(
            command,
            "media",
            "entityNoteAttachment",
            "createEntityNoteAttachment");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<int> CreateEntityNoteAttachment(CreateEntityNoteAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(
                command,
                "media",
                "entityNoteAttachment",
                "createEntityNoteAttachment");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    public Task<Response<DeleteResultCode>> DeleteEntityNoteAttachmentAsync(DeleteEntityNoteAttachmentCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<DeleteResultCode>>(
            command,
            "media",
            "entityNoteAttachment",
            "deleteEntityNoteAttachment");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    /// <summary>
    /// Returns Response&lt;DeleteResultCode&gt;. The try/catch only logs, so a failed call still
    /// ends in the same exception for the caller.
    /// </summary>
    public Response<DeleteResultCode> DeleteEntityNoteAttachment(DeleteEntityNoteAttachmentCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(
                command,
                "media",
                "entityNoteAttachment",
                "deleteEntityNoteAttachment");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    public Task<Response<EntityNoteAttachmentPagedResult>> GetEntityNoteAttachmentPageAsync(GetEntityNoteAttachmentPageRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<EntityNoteAttachmentPagedResult>>(
            request,
            "media",
            "entityNoteAttachment",
            "getEntityNoteAttachmentPage");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    /// <summary>
    /// Blocking paged read on the same route as GetEntityNoteAttachmentPageAsync. The request goes
    /// to Post unchanged, and the EntityNoteAttachmentPagedResult comes back inside Response.
    /// </summary>
    public Response<EntityNoteAttachmentPagedResult> GetEntityNoteAttachmentPage(GetEntityNoteAttachmentPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<EntityNoteAttachmentPagedResult>>(
                request,
                "media",
                "entityNoteAttachment",
                "getEntityNoteAttachmentPage");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
