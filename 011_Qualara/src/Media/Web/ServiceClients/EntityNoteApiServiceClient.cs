/*
 * Sends entity-note operations to a remote service through the HTTP sender inherited from
 * WebClient. Each operation comes as a pair. The async method hands back the sender's task
 * untouched. The blocking method calls the sender's Post, logs any exception as a warning and
 * rethrows it. Every call passes the request or command object plus three fixed strings: "media",
 * "entityNote", and an operation name equal to the method name in camel case without Async.
 * Renaming a route therefore means editing both methods of its pair. The class declares no fields,
 * and _httpSender and _log come from the base class.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;


namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// IEntityNoteApiServiceClient implementation.
/// </summary>
internal class EntityNoteApiServiceClient : WebClient<IEntityNoteApiServiceAsyncClient>,
    IEntityNoteApiServiceAsyncClient, IEntityNoteApiServiceClient
{
    /// <summary>
    /// All three dependencies go straight to the base constructor, and nothing else is set up here.
    /// </summary>
    public EntityNoteApiServiceClient(WebClientConfiguration config, ILog<EntityNoteApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
    {
    }


    /// <summary>
    /// Returns the instance itself, so the async service interface the base type exposes is this
    /// same object and no separate proxy is created.
    /// </summary>
    public override IEntityNoteApiServiceAsyncClient Service => this;


    /// <summary>
    /// The reply holds a list of KeyedResult values, each pairing an EntityNoteOwnerDescriptor key
    /// with a bool. Exceptions from the sender or the task reach the caller without being logged
    /// here, unlike the blocking CheckEntityNotesExist.
    /// </summary>
    public Task<Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>>> CheckEntityNotesExistAsync(CheckEntityNotesExistRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>>>(
            request,
            "media",
            "entityNote",
            "checkEntityNotesExist");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    /// <summary>
    /// Blocking twin of CheckEntityNotesExistAsync with the same route strings; it returns the
    /// sender's result as is and adds only logging on failure.
    /// </summary>
    public Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>> CheckEntityNotesExist(CheckEntityNotesExistRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>>>(
                request,
                "media",
                "entityNote",
                "checkEntityNotesExist");
        }
        catch (Exception e)
        {
            // Logs the full exception text at warning level before the exception propagates, and
            // that text includes the stack trace and any inner exceptions.
            _log.Warn(e.ToString());
            // A bare throw rethrows the same exception with its original stack trace, so callers
            // see the sender's failure rather than a new one.
            throw;
        }
    }


    /// <summary>
    /// The reply type is Response&lt;Unit&gt;, the same shape used by the move and update
    /// operations below.
    /// </summary>
    public Task<Response<Unit>> ClearEntityNoteFolderAsync(ClearEntityNoteFolderCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<Unit>>(
            command,
            "media",
            "entityNote",
            "clearEntityNoteFolder");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<Unit> ClearEntityNoteFolder(ClearEntityNoteFolderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(
                command,
                "media",
                "entityNote",
                "clearEntityNoteFolder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Create returns Response&lt;int&gt;, so the server's integer result comes back inside the
    /// Response wrapper; nothing here checks it.
    /// </summary>
    public Task<Response<int>> CreateEntityNoteAsync(CreateEntityNoteCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<int>>(
            command,
            "media",
            "entityNote",
            "createEntityNote");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<int> CreateEntityNote(CreateEntityNoteCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(
                command,
                "media",
                "entityNote",
                "createEntityNote");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Delete uses Response&lt;DeleteResultCode&gt; rather than Unit, so the reply carries a
    /// DeleteResultCode value for the caller to inspect.
    /// </summary>
    public Task<Response<DeleteResultCode>> DeleteEntityNoteAsync(DeleteEntityNoteCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<DeleteResultCode>>(
            command,
            "media",
            "entityNote",
            "deleteEntityNote");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<DeleteResultCode> DeleteEntityNote(DeleteEntityNoteCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResultCode>>(
                command,
                "media",
                "entityNote",
                "deleteEntityNote");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// Reading one note goes out as a POST like the commands. The GetEntityNoteRequest is the
    /// sender's first argument, and the note comes back as GetResult&lt;EntityNote&gt; inside
    /// Response.
    /// </summary>
    public Task<Response<GetResult<EntityNote>>> GetEntityNoteAsync(GetEntityNoteRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<GetResult<EntityNote>>>(
            request,
            "media",
            "entityNote",
            "getEntityNote");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<GetResult<EntityNote>> GetEntityNote(GetEntityNoteRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<EntityNote>>>(
                request,
                "media",
                "entityNote",
                "getEntityNote");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    public Task<Response<EntityNotePagedResult>> GetEntityNotePageAsync(GetEntityNotePageRequest request)
    {
        var taskResult = _httpSender.PostAsync<Response<EntityNotePagedResult>>(
            request,
            "media",
            "entityNote",
            "getEntityNotePage");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<EntityNotePagedResult> GetEntityNotePage(GetEntityNotePageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<EntityNotePagedResult>>(
                request,
                "media",
                "entityNote",
                "getEntityNotePage");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    /// <summary>
    /// This route sits under the "entityNote" segment even though it involves folders; the folder
    /// operations themselves are in EntityNoteFolderApiServiceClient.
    /// </summary>
    public Task<Response<Unit>> MoveEntityNoteToFolderAsync(MoveEntityNoteToFolderCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<Unit>>(
            command,
            "media",
            "entityNote",
            "moveEntityNoteToFolder");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    public Response<Unit> MoveEntityNoteToFolder(MoveEntityNoteToFolderCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(
                command,
                "media",
                "entityNote",
                "moveEntityNoteToFolder");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }


    public Task<Response<Unit>> UpdateEntityNoteAsync(UpdateEntityNoteCommand command)
    {
        var taskResult = _httpSender.PostAsync<Response<Unit>>(
            command,
            "media",
            "entityNote",
            "updateEntityNote");
        taskResult.ConfigureAwait(false);
        return taskResult;
    }


    /// <summary>
    /// Like every blocking method here, it adds a try/catch only to log; the return value and any
    /// exception are the sender's own.
    /// </summary>
    public Response<Unit> UpdateEntityNote(UpdateEntityNoteCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(
                command,
                "media",
                "entityNote",
                "updateEntityNote");
        }
        catch (Exception e)
        {
            _log.Warn(e.ToString());
            throw;
        }
    }
}
