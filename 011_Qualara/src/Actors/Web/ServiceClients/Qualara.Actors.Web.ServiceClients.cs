/*
 * Typed HTTP clients for the actors area, split into four classes by operation group. Each class
 * offers every operation twice: a method that returns a task and a blocking method. Every call
 * hands its request or command object to the inherited IHttpSender along with three route
 * segments: the fixed "actors", a segment shared by the whole class, and the operation's own name.
 * The Response wrapper the sender produces is returned unchanged. Blocking calls log any exception
 * as a warning and rethrow it, while task-returning calls do no logging. The clients keep no state
 * of their own beyond what the base class receives at construction, so calls can come in any
 * order.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Client for the custom-field operations, all routed under the "actorCustomField" segment. It
    /// derives from WebClient closed over the async interface and also implements the sync
    /// interface, so one object can be handed out under either contract. The generic argument
    /// matches the type that Service returns.
    /// </summary>
    internal class ActorCustomFieldApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IActorCustomFieldApiServiceAsyncClient>, IActorCustomFieldApiServiceAsyncClient, IActorCustomFieldApiServiceClient
    {
        /// <summary>
        /// Forwards all three arguments to the base constructor and does nothing else. The _log and
        /// _httpSender members used by every method below are not declared in this class, so they
        /// are inherited from the base.
        /// </summary>
        public ActorCustomFieldApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<Qualara.Actors.Web.ServiceClients.ActorCustomFieldApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns the client itself as the async contract, because this class implements that
        /// interface directly. No separate object is created, so code that reaches the operations
        /// through Service uses the same sender and logger as code holding this instance.
        /// </summary>
        public override Qualara.Actors.Web.ServiceClients.IActorCustomFieldApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Posts the command to the "createActorCustomField" operation and returns the sender's
        /// task without awaiting it. Exceptions stored in that task reach the caller only when it
        /// awaits, and they are not logged here, unlike in the blocking counterpart below.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<int>> CreateActorCustomFieldAsync(Qualara.Actors.Web.ServiceClients.CreateActorCustomFieldCommand command)
        {
            // The three strings form the route, and the blocking counterpart repeats them exactly.
            // An edit to one copy must be made to the other, or the two forms of the same
            // operation would reach different endpoints.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<int>>(command, "actors", "actorCustomField", "createActorCustomField");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking counterpart of the method above: same payload, same route segments and the same
        /// Response carrying an int.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<int> CreateActorCustomField(Qualara.Actors.Web.ServiceClients.CreateActorCustomFieldCommand command)
        {
            try
            {
                // The returned Response is not inspected here. Whatever the sender produces,
                // including any failure it encodes inside the Response instead of throwing, goes
                // back to the caller unlogged.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<int>>(command, "actors", "actorCustomField", "createActorCustomField");
            }
            catch (System.Exception ex)
            {
                // Only thrown exceptions are logged, at warning level. Exception.ToString includes
                // the message, the stack trace and any inner exceptions, so all of them reach the
                // log line.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception object with its original stack trace,
                // so callers see exactly what the sender raised. They see it after the warning has
                // been written.
                throw;
            }
        }

        /// <summary>
        /// Reads are sent as POST too, with the request object as the body. The response wraps an
        /// IList of IDataField entries taken from the shared EAV field contracts, not from this
        /// namespace.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>> GetActorCustomFieldsAsync(Qualara.Actors.Web.ServiceClients.GetActorCustomFieldsRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>>(request, "actors", "actorCustomField", "getActorCustomFields");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking read of the same list through "getActorCustomFields", with the log-then-rethrow
        /// handling that every blocking method in this file uses.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>> GetActorCustomFields(Qualara.Actors.Web.ServiceClients.GetActorCustomFieldsRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.IDataField>>>(request, "actors", "actorCustomField", "getActorCustomFields");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Fetches the available field types as FieldTypeDescriptor entries through
        /// "getActorCustomFieldTypes". This class applies no filtering or caching, so each call is
        /// a fresh request.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor>>> GetActorCustomFieldTypesAsync(Qualara.Actors.Web.ServiceClients.GetActorCustomFieldTypesRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor>>>(request, "actors", "actorCustomField", "getActorCustomFieldTypes");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking counterpart of the field-type read. The route and the response type must stay
        /// identical to the task-returning method above.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor>> GetActorCustomFieldTypes(Qualara.Actors.Web.ServiceClients.GetActorCustomFieldTypesRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.EavFields.Entities.FieldTypeDescriptor>>>(request, "actors", "actorCustomField", "getActorCustomFieldTypes");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The usage answer arrives as a GetResult wrapping an EntityUsage parameterised by
        /// ActorsEavFieldUsageKind. That parameter ties the usage kinds to the actor area instead
        /// of a generic kind type.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityUsage<Qualara.Actors.Web.ServiceClients.ActorsEavFieldUsageKind>>>> GetActorEavFieldUsageAsync(Qualara.Actors.Web.ServiceClients.GetActorEavFieldUsageRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityUsage<Qualara.Actors.Web.ServiceClients.ActorsEavFieldUsageKind>>>>(request, "actors", "actorCustomField", "getActorEavFieldUsage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the usage query through "getActorEavFieldUsage". A caller can run this
        /// query before calling the removal below, since both take the field through their own
        /// request types.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityUsage<Qualara.Actors.Web.ServiceClients.ActorsEavFieldUsageKind>>> GetActorEavFieldUsage(Qualara.Actors.Web.ServiceClients.GetActorEavFieldUsageRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityUsage<Qualara.Actors.Web.ServiceClients.ActorsEavFieldUsageKind>>>>(request, "actors", "actorCustomField", "getActorEavFieldUsage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Removal reports a CommandResult typed by DeleteResultCode rather than Unit. The outcome
        /// of the delete therefore arrives as a code inside the Response; it is not turned into an
        /// exception by this class.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>>> RemoveActorEavFieldAsync(Qualara.Actors.Web.ServiceClients.RemoveActorEavFieldCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>>>(command, "actors", "actorCustomField", "removeActorEavField");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking removal through "removeActorEavField". Only an exception thrown by the sender
        /// is logged; a refusal carried in the DeleteResultCode passes through silently.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>> RemoveActorEavField(Qualara.Actors.Web.ServiceClients.RemoveActorEavFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.CommandResult<Qualara.Core.Contract.Api.Response.Result.DeleteResultCode>>>(command, "actors", "actorCustomField", "removeActorEavField");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The update returns Response&lt;Unit&gt;: the payload carries no value, so the caller
        /// learns success or failure only from the Response itself or from the task faulting.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateActorCustomFieldAsync(Qualara.Actors.Web.ServiceClients.UpdateActorCustomFieldCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "actors", "actorCustomField", "updateActorCustomField");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking update through "updateActorCustomField". It returns the same Unit-typed
        /// Response and uses the same log-then-rethrow handling.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateActorCustomField(Qualara.Actors.Web.ServiceClients.UpdateActorCustomFieldCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "actors", "actorCustomField", "updateActorCustomField");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Lookup client, shaped like the custom-field client but routed under "actorLookup". It has
    /// three operations, each in a task-returning and a blocking form.
    /// </summary>
    internal class ActorLookupApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IActorLookupApiServiceAsyncClient>, IActorLookupApiServiceAsyncClient, IActorLookupApiServiceClient
    {
        /// <summary>
        /// Only the logger's type argument differs from the other constructors in this file, so log
        /// lines written by this client are attributed to the lookup client.
        /// </summary>
        public ActorLookupApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<Qualara.Actors.Web.ServiceClients.ActorLookupApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns this instance as the async lookup contract. The same object therefore serves
        /// both interfaces the class implements.
        /// </summary>
        public override Qualara.Actors.Web.ServiceClients.IActorLookupApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Resolves an actor from an identifier to an EntityDescriptor wrapped in GetResult,
        /// posting the request to "getActorByIdentifier".
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityDescriptor>>> GetActorByIdentifierAsync(Qualara.Actors.Web.ServiceClients.GetActorByIdentifierRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityDescriptor>>>(request, "actors", "actorLookup", "getActorByIdentifier");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking identifier lookup. Exceptions are logged as warnings and rethrown unchanged.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityDescriptor>> GetActorByIdentifier(Qualara.Actors.Web.ServiceClients.GetActorByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Core.Contract.Api.EntityDescriptor>>>(request, "actors", "actorLookup", "getActorByIdentifier");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Pattern search through "getActorByPattern". Its result type, GetActorByPatternResult,
        /// belongs to this namespace, unlike the shared EntityDescriptor used by the identifier
        /// lookup.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Actors.Web.ServiceClients.GetActorByPatternResult>>> GetActorByPatternAsync(Qualara.Actors.Web.ServiceClients.GetActorByPatternRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Actors.Web.ServiceClients.GetActorByPatternResult>>>(request, "actors", "actorLookup", "getActorByPattern");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking pattern search, with the same route segments and response type as the
        /// task-returning form.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Actors.Web.ServiceClients.GetActorByPatternResult>> GetActorByPattern(Qualara.Actors.Web.ServiceClients.GetActorByPatternRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Qualara.Actors.Web.ServiceClients.GetActorByPatternResult>>>(request, "actors", "actorLookup", "getActorByPattern");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The response holds a concrete List of ActorLookupResultEntry rather than an interface.
        /// That is the type the sender is asked to produce for "lookupActors".
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Actors.Web.ServiceClients.ActorLookupResultEntry>>> LookupActorsAsync(Qualara.Actors.Web.ServiceClients.LookupActorsRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Actors.Web.ServiceClients.ActorLookupResultEntry>>>(request, "actors", "actorLookup", "lookupActors");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the list lookup. A change to the List element type must be made in both
        /// methods, because each names the full response type separately.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Actors.Web.ServiceClients.ActorLookupResultEntry>> LookupActors(Qualara.Actors.Web.ServiceClients.LookupActorsRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Actors.Web.ServiceClients.ActorLookupResultEntry>>>(request, "actors", "actorLookup", "lookupActors");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Membership client under "actorMembership", with eight operations. Two directions are
    /// covered: the groups an actor belongs to and the actors in a group. Each direction has a
    /// membership list, a page and an update, and there are also two reads that return only actor
    /// ids.
    /// </summary>
    internal class ActorMembershipApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IActorMembershipApiServiceAsyncClient>, IActorMembershipApiServiceAsyncClient, IActorMembershipApiServiceClient
    {
        /// <summary>
        /// Forwards its arguments to the base constructor, with a logger typed to the membership
        /// client.
        /// </summary>
        public ActorMembershipApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<Qualara.Actors.Web.ServiceClients.ActorMembershipApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Exposes this instance as the async membership contract. No separate object is created.
        /// </summary>
        public override Qualara.Actors.Web.ServiceClients.IActorMembershipApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Lists an actor's group memberships as MembershipEntity items. The same entity type is
        /// returned by the actors-in-group list further down, so both directions share one shape.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>>> GetActorGroupsMembershipsAsync(Qualara.Actors.Web.ServiceClients.GetActorGroupsMembershipsRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>>>(request, "actors", "actorMembership", "getActorGroupsMemberships");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the group-memberships list through "getActorGroupsMemberships".
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>> GetActorGroupsMemberships(Qualara.Actors.Web.ServiceClients.GetActorGroupsMembershipsRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>>>(request, "actors", "actorMembership", "getActorGroupsMemberships");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paged form of the group memberships. Its MembershipsPageResult is also the result type
        /// of the actors-in-group page, so a change to that type affects both directions.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult>> GetActorGroupsPageAsync(Qualara.Actors.Web.ServiceClients.GetActorGroupsPageRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult>>(request, "actors", "actorMembership", "getActorGroupsPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking paged read. Any paging values travel inside the request object; this method
        /// adds nothing to the payload.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult> GetActorGroupsPage(Qualara.Actors.Web.ServiceClients.GetActorGroupsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult>>(request, "actors", "actorMembership", "getActorGroupsPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns only actor ids, as an IList of int, for a single group. It is a lighter read
        /// than the MembershipEntity lists.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<int>>> GetActorIdsInActorGroupAsync(Qualara.Actors.Web.ServiceClients.GetActorIdsInActorGroupRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<int>>>(request, "actors", "actorMembership", "getActorIdsInActorGroup");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking single-group id read through "getActorIdsInActorGroup".
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<int>> GetActorIdsInActorGroup(Qualara.Actors.Web.ServiceClients.GetActorIdsInActorGroupRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<int>>>(request, "actors", "actorMembership", "getActorIdsInActorGroup");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Batch form of the id read. Each KeyedResult pairs an int key with a read-only list of
        /// ints, and the outer list is read-only too, whereas the single-group call returns a
        /// mutable IList.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, System.Collections.Generic.IReadOnlyList<int>>>>> GetActorIdsInActorGroupsAsync(Qualara.Actors.Web.ServiceClients.GetActorIdsInActorGroupsRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, System.Collections.Generic.IReadOnlyList<int>>>>>(request, "actors", "actorMembership", "getActorIdsInActorGroups");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking batch id read. The nested generic type is spelled out in full, so it must match
        /// the task-returning method exactly.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, System.Collections.Generic.IReadOnlyList<int>>>> GetActorIdsInActorGroups(Qualara.Actors.Web.ServiceClients.GetActorIdsInActorGroupsRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.Api.Response.Result.KeyedResult<int, System.Collections.Generic.IReadOnlyList<int>>>>>(request, "actors", "actorMembership", "getActorIdsInActorGroups");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Lists the memberships of the actors in a group through "getActorsInGroupMemberships",
        /// returning the same MembershipEntity list type as the group-side list.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>>> GetActorsInGroupMembershipsAsync(Qualara.Actors.Web.ServiceClients.GetActorsInGroupMembershipsRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>>>(request, "actors", "actorMembership", "getActorsInGroupMemberships");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the actors-in-group membership list.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>> GetActorsInGroupMemberships(Qualara.Actors.Web.ServiceClients.GetActorsInGroupMembershipsRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Actors.Web.ServiceClients.MembershipEntity>>>(request, "actors", "actorMembership", "getActorsInGroupMemberships");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Paged view of a group's actors, sharing MembershipsPageResult with the group-side page.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult>> GetActorsInGroupPageAsync(Qualara.Actors.Web.ServiceClients.GetActorsInGroupPageRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult>>(request, "actors", "actorMembership", "getActorsInGroupPage");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking paged read through "getActorsInGroupPage".
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult> GetActorsInGroupPage(Qualara.Actors.Web.ServiceClients.GetActorsInGroupPageRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Actors.Web.ServiceClients.MembershipsPageResult>>(request, "actors", "actorMembership", "getActorsInGroupPage");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Writes an actor's group memberships from the command. The Unit response carries no data,
        /// only the success or failure recorded in the Response.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateActorGroupsMembershipAsync(Qualara.Actors.Web.ServiceClients.UpdateActorGroupsMembershipCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "actors", "actorMembership", "updateActorGroupsMembership");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the group-side membership update.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateActorGroupsMembership(Qualara.Actors.Web.ServiceClients.UpdateActorGroupsMembershipCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "actors", "actorMembership", "updateActorGroupsMembership");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates membership from the group side through "updateActorsInGroupMembership". It is a
        /// separate operation from the actor-side update above, with its own command type.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>> UpdateActorsInGroupMembershipAsync(Qualara.Actors.Web.ServiceClients.UpdateActorsInGroupMembershipCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "actors", "actorMembership", "updateActorsInGroupMembership");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking group-side update. As everywhere in this file, a thrown exception is logged and
        /// rethrown, and a Response reporting failure is returned untouched.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit> UpdateActorsInGroupMembership(Qualara.Actors.Web.ServiceClients.UpdateActorsInGroupMembershipCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.Unit>>(command, "actors", "actorMembership", "updateActorsInGroupMembership");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }

    /// <summary>
    /// Metadata client under "actorMetadata". It has one command that applies a package body and
    /// two reads that return permission type system names.
    /// </summary>
    internal class ActorMetadataApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IActorMetadataApiServiceAsyncClient>, IActorMetadataApiServiceAsyncClient, IActorMetadataApiServiceClient
    {
        /// <summary>
        /// Forwards its arguments to the base constructor, with a logger typed to the metadata
        /// client.
        /// </summary>
        public ActorMetadataApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<Qualara.Actors.Web.ServiceClients.ActorMetadataApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender)
            : base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns this instance as the async metadata contract.
        /// </summary>
        public override Qualara.Actors.Web.ServiceClients.IActorMetadataApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Applies a metadata package body and answers with Response&lt;bool&gt;. The boolean is
        /// passed through as the sender returns it, without interpretation here.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<bool>> ApplyActorMetadataPackageBodyAsync(Qualara.Actors.Web.ServiceClients.ApplyActorMetadataPackageBodyCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>(command, "actors", "actorMetadata", "applyActorMetadataPackageBody");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the package-body command through "applyActorMetadataPackageBody".
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<bool> ApplyActorMetadataPackageBody(Qualara.Actors.Web.ServiceClients.ApplyActorMetadataPackageBodyCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>(command, "actors", "actorMetadata", "applyActorMetadataPackageBody");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads a single permission type system name as a Response&lt;string&gt;.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<string>> GetPermissionTypeSystemNameAsync(Qualara.Actors.Web.ServiceClients.GetPermissionTypeSystemNameRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<string>>(request, "actors", "actorMetadata", "getPermissionTypeSystemName");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking single-name read. A null or empty string inside the Response is returned as is.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<string> GetPermissionTypeSystemName(Qualara.Actors.Web.ServiceClients.GetPermissionTypeSystemNameRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<string>>(request, "actors", "actorMetadata", "getPermissionTypeSystemName");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads several system names at once, returned as a concrete List of string, through
        /// "getPermissionTypeSystemNames".
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<string>>> GetPermissionTypeSystemNamesAsync(Qualara.Actors.Web.ServiceClients.GetPermissionTypeSystemNamesRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<string>>>(request, "actors", "actorMetadata", "getPermissionTypeSystemNames");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking form of the multi-name read, and the last operation in the file.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<string>> GetPermissionTypeSystemNames(Qualara.Actors.Web.ServiceClients.GetPermissionTypeSystemNamesRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<string>>>(request, "actors", "actorMetadata", "getPermissionTypeSystemNames");
            }
            catch (System.Exception ex)
            {
                // Logged with the full exception text before rethrowing. A caller that also logs
                // the exception will record this failure twice.
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
