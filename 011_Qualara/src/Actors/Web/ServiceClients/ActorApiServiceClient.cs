/*
 * Sends actor-service operations over HTTP. Each public method hands its request or command object
 * to the inherited IHttpSender as a POST, with the route arguments "actors", "actor" and a
 * camelCase operation name, and returns the response the sender builds for the generic type it is
 * given. Operations come in pairs: an Async form returns the sender's task as is, and a blocking
 * form wraps the same call in try/catch, logs the exception text as a warning and rethrows it. The
 * class keeps no state of its own; the constructor hands configuration, logger and sender to the
 * WebClient base, and every method reads the inherited _httpSender and _log. Calls do not depend
 * on one another, so no call order is required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging ;
using Qualara.Core.Contract.WebClient ;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace Qualara.Actors.Web.ServiceClients;

/// <summary>
/// Implements both the async and the blocking actor-service interfaces on one object, and is also
/// the WebClient base's type argument through IActorApiServiceAsyncClient. Every pair below follows
/// one template: the same command or request type, the same response type and the same operation
/// string. A new operation should copy both halves so the two interfaces stay in step.
/// </summary>
class ActorApiServiceClient : WebClient<IActorApiServiceAsyncClient>, IActorApiServiceAsyncClient, IActorApiServiceClient
{
    /// <summary>
    /// Adds nothing of its own and passes all three dependencies straight to the base. The
    /// _httpSender and _log members used by every method below are therefore the instances given
    /// here, shared by all calls on this client.
    /// </summary>
    public ActorApiServiceClient(WebClientConfiguration config, ILog<ActorApiServiceClient> log, IHttpSender httpSender)
        : base(config, log, httpSender)
    {
    }

    /// <summary>
    /// Returns this instance, so the object the base exposes as its async service is the client
    /// itself, not a separate proxy. Calls made through Service reach the Async methods in this
    /// class.
    /// </summary>
    public override IActorApiServiceAsyncClient Service => this;

    /// <summary>
    /// Archiving returns a Response&lt;Unit&gt;, an envelope with no payload value. The Async forms
    /// have no try/catch, so a failure is not logged here. It reaches whoever awaits the task, or
    /// whoever calls the method if the sender throws before it returns a task.
    /// </summary>
    public Task<Response<Unit>> ArchiveActorsAsync(ArchiveActorsCommand command)
    {
        // Every call passes "actors" and "actor" first and the operation name last. These are
        // plain string literals, so a misspelt operation name compiles cleanly and only fails when
        // the request is sent.
        Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actor", "archiveActors");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// The blocking form of archiving uses the same route strings as its async partner, so both
    /// reach the same operation.
    /// </summary>
    public Response<Unit> ArchiveActors(ArchiveActorsCommand command)
    {
        try
        {
            // Post blocks the calling thread until the sender produces a result. That result is
            // returned unchanged: this method does not inspect the envelope for a failure status.
            return _httpSender.Post<Response<Unit>>(command, "actors", "actor", "archiveActors");
        }
        catch (Exception ex)
        {
            // ex.ToString() includes the exception type, message, inner exceptions and stack
            // trace, so the warning records the whole failure. The bare throw that follows
            // rethrows the same exception object with its original stack trace intact, so callers
            // see exactly what the sender raised.
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Creation is typed as Response&lt;int&gt;. For example, CreateActorAsync(cmd) posts cmd with
    /// the operation "createActor" and returns the task for a Response&lt;int&gt;. What the int
    /// means is decided by the service, not here.
    /// </summary>
    public Task<Response<int>> CreateActorAsync(CreateActorCommand command)
    {
        Task<Response<int>> task = _httpSender.PostAsync<Response<int>>(command, "actors", "actor", "createActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Same "createActor" call as the async form. A failure is written to the warning log once here
    /// and then still thrown to the caller.
    /// </summary>
    public Response<int> CreateActor(CreateActorCommand command)
    {
        try
        {
            return _httpSender.Post<Response<int>>(command, "actors", "actor", "createActor");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Deletion returns a DeleteResult inside the envelope, not Unit. So, unlike archive or update,
    /// a delete call carries a result object back.
    /// </summary>
    public Task<Response<DeleteResult>> DeleteActorAsync(DeleteActorCommand command)
    {
        Task<Response<DeleteResult>> task = _httpSender.PostAsync<Response<DeleteResult>>(command, "actors", "actor", "deleteActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// The blocking delete reads the same DeleteResult type. Changing the type in one half of the
    /// pair and not the other would give the two interfaces different contracts for one operation.
    /// </summary>
    public Response<DeleteResult> DeleteActor(DeleteActorCommand command)
    {
        try
        {
            return _httpSender.Post<Response<DeleteResult>>(command, "actors", "actor", "deleteActor");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Disabling and enabling share the result type ChangeActorEnabledStateResult. They differ only
    /// in command type and in the operation string "disableActor" or "enableActor", so swapping the
    /// strings would compile and run the opposite operation.
    /// </summary>
    public Task<Response<ChangeActorEnabledStateResult>> DisableActorAsync(DisableActorCommand command)
    {
        Task<Response<ChangeActorEnabledStateResult>> task = _httpSender.PostAsync<Response<ChangeActorEnabledStateResult>>(command, "actors", "actor", "disableActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Uses "disableActor", the same string as DisableActorAsync.
    /// </summary>
    public Response<ChangeActorEnabledStateResult> DisableActor(DisableActorCommand command)
    {
        try
        {
            return _httpSender.Post<Response<ChangeActorEnabledStateResult>>(command, "actors", "actor", "disableActor");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Mirror of DisableActorAsync. Only the command type and the "enableActor" operation name
    /// differ.
    /// </summary>
    public Task<Response<ChangeActorEnabledStateResult>> EnableActorAsync(EnableActorCommand command)
    {
        Task<Response<ChangeActorEnabledStateResult>> task = _httpSender.PostAsync<Response<ChangeActorEnabledStateResult>>(command, "actors", "actor", "enableActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Uses "enableActor", the same string as EnableActorAsync.
    /// </summary>
    public Response<ChangeActorEnabledStateResult> EnableActor(EnableActorCommand command)
    {
        try
        {
            return _httpSender.Post<Response<ChangeActorEnabledStateResult>>(command, "actors", "actor", "enableActor");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Reads are also sent as POST, with the request object as the body, just like commands. The
    /// single actor comes back wrapped in GetResult&lt;Actor&gt; inside the Response envelope.
    /// </summary>
    public Task<Response<GetResult<Actor>>> GetActorAsync(GetActorRequest request)
    {
        Task<Response<GetResult<Actor>>> task = _httpSender.PostAsync<Response<GetResult<Actor>>>(request, "actors", "actor", "getActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Same "getActor" route and GetResult&lt;Actor&gt; type as the async form.
    /// </summary>
    public Response<GetResult<Actor>> GetActor(GetActorRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<Actor>>>(request, "actors", "actor", "getActor");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Returns one page of audit log data as GetAuditLogPageResult. That type comes from the Audit
    /// contract namespace imported above, not the actor result types.
    /// </summary>
    public Task<Response<GetAuditLogPageResult>> GetActorAuditLogsPageAsync(GetActorAuditLogsPageRequest request)
    {
        Task<Response<GetAuditLogPageResult>> task = _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "actors", "actor", "getActorAuditLogsPage");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the audit page read, using the "getActorAuditLogsPage" route.
    /// </summary>
    public Response<GetAuditLogPageResult> GetActorAuditLogsPage(GetActorAuditLogsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "actors", "actor", "getActorAuditLogsPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Looks up by user id but is deserialized as GetResult&lt;Actor&gt;, the same type as
    /// GetActor. Callers can handle the results of both lookups the same way.
    /// </summary>
    public Task<Response<GetResult<Actor>>> GetActorByUserIdAsync(GetActorByUserIdRequest request)
    {
        Task<Response<GetResult<Actor>>> task = _httpSender.PostAsync<Response<GetResult<Actor>>>(request, "actors", "actor", "getActorByUserId");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Same "getActorByUserId" route and result type as the async form.
    /// </summary>
    public Response<GetResult<Actor>> GetActorByUserId(GetActorByUserIdRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<Actor>>>(request, "actors", "actor", "getActorByUserId");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Fetches a single ActorEavFieldValue wrapped in GetResult. GetActorsEavFieldValuesAsync
    /// further down returns a plain list of the same item type instead.
    /// </summary>
    public Task<Response<GetResult<ActorEavFieldValue>>> GetActorEavFieldValueAsync(GetActorEavFieldValueRequest request)
    {
        Task<Response<GetResult<ActorEavFieldValue>>> task = _httpSender.PostAsync<Response<GetResult<ActorEavFieldValue>>>(request, "actors", "actor", "getActorEavFieldValue");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the single EAV field value read.
    /// </summary>
    public Response<GetResult<ActorEavFieldValue>> GetActorEavFieldValue(GetActorEavFieldValueRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<ActorEavFieldValue>>>(request, "actors", "actor", "getActorEavFieldValue");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// The enabled state comes back as an ActorEnabledState payload directly in the envelope, not
    /// wrapped in GetResult.
    /// </summary>
    public Task<Response<ActorEnabledState>> GetActorEnabledStateAsync(GetActorEnabledStateRequest request)
    {
        Task<Response<ActorEnabledState>> task = _httpSender.PostAsync<Response<ActorEnabledState>>(request, "actors", "actor", "getActorEnabledState");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the enabled-state read, using the "getActorEnabledState" route.
    /// </summary>
    public Response<ActorEnabledState> GetActorEnabledState(GetActorEnabledStateRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ActorEnabledState>>(request, "actors", "actor", "getActorEnabledState");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Returns a Response whose payload is an IList&lt;int&gt;, so the caller receives ids rather
    /// than actor objects.
    /// </summary>
    public Task<Response<IList<int>>> GetActorIdsAsync(GetActorIdsRequest request)
    {
        Task<Response<IList<int>>> task = _httpSender.PostAsync<Response<IList<int>>>(request, "actors", "actor", "getActorIds");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Same "getActorIds" route and list type as the async form.
    /// </summary>
    public Response<IList<int>> GetActorIds(GetActorIdsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<int>>>(request, "actors", "actor", "getActorIds");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Paged actor info is typed as ActorInfoPageResult. Paging values travel inside the request
    /// body, because the route carries only the fixed strings.
    /// </summary>
    public Task<Response<ActorInfoPageResult>> GetActorInfoPageAsync(GetActorInfoPageRequest request)
    {
        Task<Response<ActorInfoPageResult>> task = _httpSender.PostAsync<Response<ActorInfoPageResult>>(request, "actors", "actor", "getActorInfoPage");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the paged actor info read.
    /// </summary>
    public Response<ActorInfoPageResult> GetActorInfoPage(GetActorInfoPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<ActorInfoPageResult>>(request, "actors", "actor", "getActorInfoPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Returns an IList&lt;GetActorPhoneResult&gt; inside a Response envelope.
    /// </summary>
    public Task<Response<IList<GetActorPhoneResult>>> GetActorPhonesAsync(GetActorPhonesRequest request)
    {
        Task<Response<IList<GetActorPhoneResult>>> task = _httpSender.PostAsync<Response<IList<GetActorPhoneResult>>>(request, "actors", "actor", "getActorPhones");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the phones read, using the "getActorPhones" route.
    /// </summary>
    public Response<IList<GetActorPhoneResult>> GetActorPhones(GetActorPhonesRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<GetActorPhoneResult>>>(request, "actors", "actor", "getActorPhones");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Role info arrives as a list of KeyedResult&lt;int, ActorRolesInfo&gt;, with one keyed entry
    /// per element and an int key type.
    /// </summary>
    public Task<Response<IList<KeyedResult<int, ActorRolesInfo>>>> GetActorRolesInfoAsync(GetActorRolesInfoRequest request)
    {
        Task<Response<IList<KeyedResult<int, ActorRolesInfo>>>> task = _httpSender.PostAsync<Response<IList<KeyedResult<int, ActorRolesInfo>>>>(request, "actors", "actor", "getActorRolesInfo");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the role info read, with the same keyed list type.
    /// </summary>
    public Response<IList<KeyedResult<int, ActorRolesInfo>>> GetActorRolesInfo(GetActorRolesInfoRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<int, ActorRolesInfo>>>>(request, "actors", "actor", "getActorRolesInfo");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// GetActors and GetActorsByCriteria share the response type
    /// Response&lt;IList&lt;Actor&gt;&gt;. They differ only in request type and operation name.
    /// </summary>
    public Task<Response<IList<Actor>>> GetActorsAsync(GetActorsRequest request)
    {
        Task<Response<IList<Actor>>> task = _httpSender.PostAsync<Response<IList<Actor>>>(request, "actors", "actor", "getActors");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the "getActors" read.
    /// </summary>
    public Response<IList<Actor>> GetActors(GetActorsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<Actor>>>(request, "actors", "actor", "getActors");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Same Actor list result as GetActorsAsync, sent to the "getActorsByCriteria" operation.
    /// </summary>
    public Task<Response<IList<Actor>>> GetActorsByCriteriaAsync(GetActorsByCriteriaRequest request)
    {
        Task<Response<IList<Actor>>> task = _httpSender.PostAsync<Response<IList<Actor>>>(request, "actors", "actor", "getActorsByCriteria");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the criteria read.
    /// </summary>
    public Response<IList<Actor>> GetActorsByCriteria(GetActorsByCriteriaRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<Actor>>>(request, "actors", "actor", "getActorsByCriteria");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// The key type here is string, where the other keyed results in this class use int. Each
    /// returned Actor is paired with a string key.
    /// </summary>
    public Task<Response<IList<KeyedResult<string, Actor>>>> GetActorsByIdentifiersAsync(GetActorsByIdentifiersRequest request)
    {
        Task<Response<IList<KeyedResult<string, Actor>>>> task = _httpSender.PostAsync<Response<IList<KeyedResult<string, Actor>>>>(request, "actors", "actor", "getActorsByIdentifiers");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the identifier lookup, keyed by string.
    /// </summary>
    public Response<IList<KeyedResult<string, Actor>>> GetActorsByIdentifiers(GetActorsByIdentifiersRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<string, Actor>>>>(request, "actors", "actor", "getActorsByIdentifiers");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// This is one of two operations here that deserialize into ResponseList&lt;...&gt; instead of
    /// Response&lt;IList&lt;...&gt;&gt;. The generic argument must match the envelope the service
    /// sends, so it cannot be swapped for the Response form.
    /// </summary>
    public Task<ResponseList<KeyedResult<int, Actor>>> GetActorsByUserIdsAsync(GetActorsByUserIdsRequest request)
    {
        Task<ResponseList<KeyedResult<int, Actor>>> task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Actor>>>(request, "actors", "actor", "getActorsByUserIds");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Uses the same ResponseList envelope as the async form, keyed by int.
    /// </summary>
    public ResponseList<KeyedResult<int, Actor>> GetActorsByUserIds(GetActorsByUserIdsRequest request)
    {
        try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, Actor>>>(request, "actors", "actor", "getActorsByUserIds");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Typed with the concrete List&lt;ActorCommunicationInfoResult&gt;, where most operations here
    /// use IList. Callers receive a List they can use directly.
    /// </summary>
    public Task<Response<List<ActorCommunicationInfoResult>>> GetActorsCommunicationInfoAsync(GetActorsCommunicationInfoRequest request)
    {
        Task<Response<List<ActorCommunicationInfoResult>>> task = _httpSender.PostAsync<Response<List<ActorCommunicationInfoResult>>>(request, "actors", "actor", "getActorsCommunicationInfo");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the communication info read, using the same concrete List type.
    /// </summary>
    public Response<List<ActorCommunicationInfoResult>> GetActorsCommunicationInfo(GetActorsCommunicationInfoRequest request)
    {
        try
        {
            return _httpSender.Post<Response<List<ActorCommunicationInfoResult>>>(request, "actors", "actor", "getActorsCommunicationInfo");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// The count is wrapped as GetResult&lt;int&gt; inside the Response. CreateActor, by contrast,
    /// carries a bare int payload.
    /// </summary>
    public Task<Response<GetResult<int>>> GetActorsCountByFilterAsync(GetActorsCountByFilterRequest request)
    {
        Task<Response<GetResult<int>>> task = _httpSender.PostAsync<Response<GetResult<int>>>(request, "actors", "actor", "getActorsCountByFilter");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the filtered count, using the "getActorsCountByFilter" route.
    /// </summary>
    public Response<GetResult<int>> GetActorsCountByFilter(GetActorsCountByFilterRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<int>>>(request, "actors", "actor", "getActorsCountByFilter");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Returns an IList&lt;ActorEavFieldValue&gt; directly in the Response, without the GetResult
    /// wrapper used by the single-value read.
    /// </summary>
    public Task<Response<IList<ActorEavFieldValue>>> GetActorsEavFieldValuesAsync(GetActorsEavFieldValuesRequest request)
    {
        Task<Response<IList<ActorEavFieldValue>>> task = _httpSender.PostAsync<Response<IList<ActorEavFieldValue>>>(request, "actors", "actor", "getActorsEavFieldValues");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the multi-actor EAV field value read.
    /// </summary>
    public Response<IList<ActorEavFieldValue>> GetActorsEavFieldValues(GetActorsEavFieldValuesRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<ActorEavFieldValue>>>(request, "actors", "actor", "getActorsEavFieldValues");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Email data comes back as one GetActorsEmailsResult object, not as a list.
    /// </summary>
    public Task<Response<GetActorsEmailsResult>> GetActorsEmailsAsync(GetActorsEmailsRequest request)
    {
        Task<Response<GetActorsEmailsResult>> task = _httpSender.PostAsync<Response<GetActorsEmailsResult>>(request, "actors", "actor", "getActorsEmails");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the emails read.
    /// </summary>
    public Response<GetActorsEmailsResult> GetActorsEmails(GetActorsEmailsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetActorsEmailsResult>>(request, "actors", "actor", "getActorsEmails");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
   /// <summary>
   /// Plain paging returns GetActorsPageResult. The criteria-based paging below uses its own result
   /// type, so the two results are not interchangeable.
   /// </summary>
   public Task<Response<GetActorsPageResult>> GetActorsPageAsync(GetActorsPageRequest request)
    {
        Task<Response<GetActorsPageResult>> task = _httpSender.PostAsync<Response<GetActorsPageResult>>(request, "actors", "actor", "getActorsPage");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "getActorsPage".
    /// </summary>
    public Response<GetActorsPageResult> GetActorsPage(GetActorsPageRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetActorsPageResult>>(request, "actors", "actor", "getActorsPage");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Paging by criteria, with its own request and result types.
    /// </summary>
    public Task<Response<GetActorsPageByCriteriaResult>> GetActorsPageByCriteriaAsync(GetActorsPageByCriteriaRequest request)
    {
        Task<Response<GetActorsPageByCriteriaResult>> task = _httpSender.PostAsync<Response<GetActorsPageByCriteriaResult>>(request, "actors", "actor", "getActorsPageByCriteria");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "getActorsPageByCriteria".
    /// </summary>
    public Response<GetActorsPageByCriteriaResult> GetActorsPageByCriteria(GetActorsPageByCriteriaRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetActorsPageByCriteriaResult>>(request, "actors", "actor", "getActorsPageByCriteria");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Returns the actor as an EntityDescriptor inside GetResult rather than as an Actor.
    /// GetActorTextsAsync below returns the same descriptor for many actors.
    /// </summary>
    public Task<Response<GetResult<EntityDescriptor>>> GetActorTextAsync(GetActorTextRequest request)
    {
        Task<Response<GetResult<EntityDescriptor>>> task = _httpSender.PostAsync<Response<GetResult<EntityDescriptor>>>(request, "actors", "actor", "getActorText");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the single text read.
    /// </summary>
    public Response<GetResult<EntityDescriptor>> GetActorText(GetActorTextRequest request)
    {
        try
        {
            return _httpSender.Post<Response<GetResult<EntityDescriptor>>>(request, "actors", "actor", "getActorText");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Batch form of the text read, returned as a list of EntityDescriptor values keyed by int.
    /// </summary>
    public Task<Response<IList<KeyedResult<int, EntityDescriptor>>>> GetActorTextsAsync(GetActorTextsRequest request)
    {
        Task<Response<IList<KeyedResult<int, EntityDescriptor>>>> task = _httpSender.PostAsync<Response<IList<KeyedResult<int, EntityDescriptor>>>>(request, "actors", "actor", "getActorTexts");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the batch text read.
    /// </summary>
    public Response<IList<KeyedResult<int, EntityDescriptor>>> GetActorTexts(GetActorTextsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<IList<KeyedResult<int, EntityDescriptor>>>>(request, "actors", "actor", "getActorTexts");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Matching results come back as one MatchingActorsResult object.
    /// </summary>
    public Task<Response<MatchingActorsResult>> GetMatchingActorsAsync(GetMatchingActorsRequest request)
    {
        Task<Response<MatchingActorsResult>> task = _httpSender.PostAsync<Response<MatchingActorsResult>>(request, "actors", "actor", "getMatchingActors");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "getMatchingActors".
    /// </summary>
    public Response<MatchingActorsResult> GetMatchingActors(GetMatchingActorsRequest request)
    {
        try
        {
            return _httpSender.Post<Response<MatchingActorsResult>>(request, "actors", "actor", "getMatchingActors");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// The Is* checks all return a Response&lt;Boolean&gt;, except IsArchiveActorsAllowed, which
    /// returns one Boolean per key.
    /// </summary>
    public Task<Response<Boolean>> IsActorEavNumberSeriesFieldValueUniqueAsync(IsActorEavNumberSeriesFieldValueUniqueRequest request)
    {
        Task<Response<Boolean>> task = _httpSender.PostAsync<Response<Boolean>>(request, "actors", "actor", "isActorEavNumberSeriesFieldValueUnique");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the EAV number-series uniqueness check.
    /// </summary>
    public Response<Boolean> IsActorEavNumberSeriesFieldValueUnique(IsActorEavNumberSeriesFieldValueUniqueRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Boolean>>(request, "actors", "actor", "isActorEavNumberSeriesFieldValueUnique");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Role membership check, returned as a single Boolean in the envelope.
    /// </summary>
    public Task<Response<Boolean>> IsActorInRoleAsync(IsActorInRoleRequest request)
    {
        Task<Response<Boolean>> task = _httpSender.PostAsync<Response<Boolean>>(request, "actors", "actor", "isActorInRole");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "isActorInRole".
    /// </summary>
    public Response<Boolean> IsActorInRole(IsActorInRoleRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Boolean>>(request, "actors", "actor", "isActorInRole");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Uses the ResponseList envelope, like GetActorsByUserIds, with one KeyedResult&lt;int,
    /// Boolean&gt; per entry. This gives a separate yes or no for each key instead of one answer
    /// for the whole batch.
    /// </summary>
    public Task<ResponseList<KeyedResult<int, Boolean>>> IsArchiveActorsAllowedAsync(IsArchiveActorsAllowedRequest request)
    {
        Task<ResponseList<KeyedResult<int, Boolean>>> task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Boolean>>>(request, "actors", "actor", "isArchiveActorsAllowed");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of the per-key archive check, using the same ResponseList type.
    /// </summary>
    public ResponseList<KeyedResult<int, Boolean>> IsArchiveActorsAllowed(IsArchiveActorsAllowedRequest request)
    {
         try
        {
            return _httpSender.Post<ResponseList<KeyedResult<int, Boolean>>>(request, "actors", "actor", "isArchiveActorsAllowed");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Single Boolean check before creation. Nothing in this class makes CreateActor depend on
    /// calling it first.
    /// </summary>
    public Task<Response<Boolean>> IsCreateActorAllowedAsync(IsCreateActorAllowedRequest request)
    {
        Task<Response<Boolean>> task = _httpSender.PostAsync<Response<Boolean>>(request, "actors", "actor", "isCreateActorAllowed");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "isCreateActorAllowed".
    /// </summary>
    public Response<Boolean> IsCreateActorAllowed(IsCreateActorAllowedRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Boolean>>(request, "actors", "actor", "isCreateActorAllowed");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Single Boolean check for updates. As with the create check, UpdateActor does not call it.
    /// </summary>
    public Task<Response<Boolean>> IsUpdateActorAllowedAsync(IsUpdateActorAllowedRequest request)
    {
        Task<Response<Boolean>> task = _httpSender.PostAsync<Response<Boolean>>(request, "actors", "actor", "isUpdateActorAllowed");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "isUpdateActorAllowed".
    /// </summary>
    public Response<Boolean> IsUpdateActorAllowed(IsUpdateActorAllowedRequest request)
    {
        try
        {
            return _httpSender.Post<Response<Boolean>>(request, "actors", "actor", "isUpdateActorAllowed");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Merge returns an ActorMergeResult payload, so unlike the Unit-returning commands it carries
    /// a result back.
    /// </summary>
    public Task<Response<ActorMergeResult>> MergeActorAsync(MergeActorCommand command)
    {
        Task<Response<ActorMergeResult>> task = _httpSender.PostAsync<Response<ActorMergeResult>>(command, "actors", "actor", "mergeActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "mergeActor", with the same log-and-rethrow handling as the other blocking
    /// methods.
    /// </summary>
    public Response<ActorMergeResult> MergeActor(MergeActorCommand command)
    {
         try
        {
            return _httpSender.Post<Response<ActorMergeResult>>(command, "actors", "actor", "mergeActor");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Deletion is reverted through its own command and result types, separate from DeleteResult.
    /// </summary>
    public Task<Response<RevertActorDeletionResult>> RevertActorDeletionAsync(RevertActorDeletionCommand command)
    {
        Task<Response<RevertActorDeletionResult>> task = _httpSender.PostAsync<Response<RevertActorDeletionResult>>(command, "actors", "actor", "revertActorDeletion");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "revertActorDeletion".
    /// </summary>
    public Response<RevertActorDeletionResult> RevertActorDeletion(RevertActorDeletionCommand command)
    {
        try
        {
            return _httpSender.Post<Response<RevertActorDeletionResult>>(command, "actors", "actor", "revertActorDeletion");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }    
    }
    
    /// <summary>
    /// Mirror of ArchiveActorsAsync with a Unit payload. Only the command type and the
    /// "unarchiveActors" name differ.
    /// </summary>
    public Task<Response<Unit>> UnarchiveActorsAsync(UnarchiveActorsCommand command)
    {
        Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actor", "unarchiveActors");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "unarchiveActors".
    /// </summary>
    public Response<Unit> UnarchiveActors(UnarchiveActorsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "actors", "actor", "unarchiveActors");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
    
    /// <summary>
    /// Single-actor update with a Unit payload. UpdateActorsAsync below sends a batch command to a
    /// different operation name.
    /// </summary>
    public Task<Response<Unit>> UpdateActorAsync(UpdateActorCommand command)
    {
        Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actor", "updateActor");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "updateActor".
    /// </summary>
    public Response<Unit> UpdateActor(UpdateActorCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "actors", "actor", "updateActor");
        }
        catch(Exception ex)
        {
             _log.Warn(ex.ToString());
             throw;
        }
    }
    
    /// <summary>
    /// Batch update with a Unit payload. Only the command type and the "updateActors" string set it
    /// apart from the single-actor form.
    /// </summary>
    public Task<Response<Unit>> UpdateActorsAsync(UpdateActorsCommand command)
    {
        Task<Response<Unit>> task = _httpSender.PostAsync<Response<Unit>>(command, "actors", "actor", "updateActors");
        task.ConfigureAwait(false);
        return task;
    }
    
    /// <summary>
    /// Blocking form of "updateActors". Like the other blocking methods, it logs the exception text
    /// and rethrows the original exception.
    /// </summary>
    public Response<Unit> UpdateActors(UpdateActorsCommand command)
    {
        try
        {
            return _httpSender.Post<Response<Unit>>(command, "actors", "actor", "updateActors");
        }
        catch (Exception ex)
        {
            _log.Warn(ex.ToString());
            throw;
        }
    }
}
