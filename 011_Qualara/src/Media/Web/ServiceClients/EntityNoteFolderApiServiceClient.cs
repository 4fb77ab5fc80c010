/*
 * Sends note-folder operations through the inherited HTTP sender, using "media" and
 * "entityNoteFolder" as the first two route strings. The operations cover create, delete, read
 * one, read all, read usage and update. Each has an async method that returns the sender's task
 * untouched and a blocking method that calls Post. The blocking method logs any exception's full
 * text as a warning and rethrows it with its stack intact. Route names equal the method names in
 * camel case without Async, so both methods of a pair must change together if a route changes.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// IEntityNoteFolderApiServiceClient implementation.
/// </summary>
internal class EntityNoteFolderApiServiceClient : WebClient<IEntityNoteFolderApiServiceAsyncClient>,
    IEntityNoteFolderApiServiceAsyncClient, IEntityNoteFolderApiServiceClient
{
    /// <summary>
    /// Forwards config, log and sender to the base; the class declares no fields of its own.
    /// </summary>
    public EntityNoteFolderApiServiceClient(WebClientConfiguration config, ILog<EntityNoteFolderApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }


    /// <summary>
    /// Service is this object, typed as its async interface, so no separate instance stands behind
    /// it.
    /// </summary>
    public override IEntityNoteFolderApiServiceAsyncClient Service => this;


    /// <summary>
    /// The create result arrives as an int inside Response; nothing here checks or converts it.
    /// </summary>
    public Task<Response<int>> CreateEntityNoteFolderAsync(CreateEntityNoteFolderCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<int>>(
            command,
            "media",
            "entityNoteFolder",
            "createEntityNoteFolder");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<int> CreateEntityNoteFolder(CreateEntityNoteFolderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(
                command,
                "media",
                "entityNoteFolder",
                "createEntityNoteFolder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Delete replies carry a DeleteResultCode inside Response instead of the Unit that update
    /// returns.
    /// </summary>
    public Task<Response<DeleteResultCode>> DeleteEntityNoteFolderAsync(DeleteEntityNoteFolderCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<DeleteResultCode>>(
            command,
            "media",
            "entityNoteFolder",
            "deleteEntityNoteFolder");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<DeleteResultCode> DeleteEntityNoteFolder(DeleteEntityNoteFolderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(
                command,
                "media",
                "entityNoteFolder",
                "deleteEntityNoteFolder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Unlike the paged reads in the note clients, this returns a plain
    /// List&lt;EntityNoteFolder&gt; inside Response, so the whole result arrives in one reply
    /// object.
    /// </summary>
    public Task<Response<List<EntityNoteFolder>>> GetAllEntityNoteFoldersAsync(GetAllEntityNoteFoldersRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<List<EntityNoteFolder>>>(
            request,
            "media",
            "entityNoteFolder",
            "getAllEntityNoteFolders");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<List<EntityNoteFolder>> GetAllEntityNoteFolders(GetAllEntityNoteFoldersRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<EntityNoteFolder>>>(
                request,
                "media",
                "entityNoteFolder",
                "getAllEntityNoteFolders");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// The single-folder read wraps the folder in GetResult&lt;EntityNoteFolder&gt; within
    /// Response, the same shape GetEntityNote uses for notes.
    /// </summary>
    public Task<Response<GetResult<EntityNoteFolder>>> GetEntityNoteFolderAsync(GetEntityNoteFolderRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<GetResult<EntityNoteFolder>>>(
            request,
            "media",
            "entityNoteFolder",
            "getEntityNoteFolder");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<GetResult<EntityNoteFolder>> GetEntityNoteFolder(GetEntityNoteFolderRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<EntityNoteFolder>>>(
                request,
                "media",
                "entityNoteFolder",
                "getEntityNoteFolder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// The usage lookup returns GetResult&lt;EntityUsage&lt;EntityNoteFolderUsageKind&gt;&gt;, so
    /// the usage record is typed by the EntityNoteFolderUsageKind type.
    /// </summary>
    public Task<Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>>> GetEntityNoteFolderUsageAsync(GetEntityNoteFolderUsageRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>>>(
            request,
            "media",
            "entityNoteFolder",
            "getEntityNoteFolderUsage");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>> GetEntityNoteFolderUsage(GetEntityNoteFolderUsageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>>>(
                request,
                "media",
                "entityNoteFolder",
                "getEntityNoteFolderUsage");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    public Task<Response<Unit>> UpdateEntityNoteFolderAsync(UpdateEntityNoteFolderCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<Unit>>(
            command,
            "media",
            "entityNoteFolder",
            "updateEntityNoteFolder");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    /// <summary>
    /// The last blocking method follows the same pattern: Post with the fixed route strings, a
    /// warning log of the exception text, and a bare rethrow.
    /// </summary>
    public Response<Unit> UpdateEntityNoteFolder(UpdateEntityNoteFolderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(
                command,
                "media",
                "entityNoteFolder",
                "updateEntityNoteFolder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
