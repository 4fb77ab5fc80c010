/*
 * Client for the actor-group operations of a remote API, where each operation has a synchronous
 * and an asynchronous method that send the given command or request object through the injected
 * IHttpSender and return its typed response. Every call, reads included, goes out as a POST with
 * three route strings that end in the operation's name. Synchronous methods log any exception as a
 * warning and rethrow it. Asynchronous methods return the sender's task directly, with no logging
 * here. The sender and log used below are reached through the WebClient base class, which receives
 * them from the constructor.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Actors.Web.ServiceClients
{
    internal class ActorGroupApiServiceClient:WebClient<IActorGroupApiServiceAsyncClient>,IActorGroupApiServiceAsyncClient,IActorGroupApiServiceClient
    {
        /// <summary>
        /// All three dependencies are passed straight to the base class; this class keeps no state
        /// of its own.
        /// </summary>
        public ActorGroupApiServiceClient(WebClientConfiguration config,ILog<ActorGroupApiServiceClient> log,IHttpSender httpSender)
            :base(config,                  log,httpSender)
        {
        }

        /// <summary>
        /// Returns this same instance as the asynchronous service interface, so no separate proxy
        /// object exists.
        /// </summary>
        public override IActorGroupApiServiceAsyncClient Service{get{return this;}}

        /// <summary>
        /// Hands back the sender's task itself; awaiting it yields the
        /// Response&lt;GroupReference&gt;, and any failure reaches the caller without being logged
        /// by this class.
        /// </summary>
        public Task<Response<GroupReference>> CreateActorGroupAsync(CreateActorGroupCommand command)
        {
            var sendTask=                 _httpSender.PostAsync<Response<GroupReference>>(command,"actors","actorGroup","createActorGroup");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<GroupReference> CreateActorGroup(CreateActorGroupCommand command)
        {
            // ex.ToString() records the message, stack trace and inner exceptions. The bare throw
            // rethrows the same exception with its original stack trace, so logging never changes
            // what the caller sees.
            try
            {
                var response=_httpSender.Post<Response<GroupReference>>(command,"actors","actorGroup","createActorGroup");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// The route strings must match those in DeleteActorGroup, because the two methods are the
        /// async and sync forms of one operation.
        /// </summary>
        public Task<Response<Unit>> DeleteActorGroupAsync(DeleteActorGroupCommand command)
        {
            var sendTask=                 _httpSender.PostAsync<Response<Unit>>(command,"actors","actorGroup","deleteActorGroup");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<Unit> DeleteActorGroup(DeleteActorGroupCommand command)
        {
            try
            {
                var response=_httpSender.Post<Response<Unit>>(command,"actors","actorGroup","deleteActorGroup");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// A read that still sends its request as a POST body, like every other call in this class.
        /// </summary>
        public Task<Response<GetResult<ActorGroup>>> GetActorGroupAsync(GetActorGroupRequest request)
        {
            var sendTask=                 _httpSender.PostAsync<Response<GetResult<ActorGroup>>>(request,"actors","actorGroup","getActorGroup");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<GetResult<ActorGroup>> GetActorGroup(GetActorGroupRequest request)
        {
            try
            {
                var response=_httpSender.Post<Response<GetResult<ActorGroup>>>(request,"actors","actorGroup","getActorGroup");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// Uses the getActorGroupInfos route and returns ActorGroupInfo items, while
        /// GetActorGroupsAsync below uses a different route and returns full ActorGroup items.
        /// </summary>
        public Task<Response<IReadOnlyList<ActorGroupInfo>>> GetActorGroupInfosAsync(GetActorGroupInfosRequest request)
        {
            var sendTask=                 _httpSender.PostAsync<Response<IReadOnlyList<ActorGroupInfo>>>(request,"actors","actorGroup","getActorGroupInfos");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<IReadOnlyList<ActorGroupInfo>> GetActorGroupInfos(GetActorGroupInfosRequest request)
        {
            try
            {
                var response=_httpSender.Post<Response<IReadOnlyList<ActorGroupInfo>>>(request,"actors","actorGroup","getActorGroupInfos");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        public Task<Response<IReadOnlyList<ActorGroup>>> GetActorGroupsAsync(GetActorGroupsRequest request)
        {
            var sendTask=                 _httpSender.PostAsync<Response<IReadOnlyList<ActorGroup>>>(request,"actors","actorGroup","getActorGroups");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<IReadOnlyList<ActorGroup>> GetActorGroups(GetActorGroupsRequest request)
        {
            try
            {
                var response=_httpSender.Post<Response<IReadOnlyList<ActorGroup>>>(request,"actors","actorGroup","getActorGroups");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// Unlike the other operations, the result is wrapped in ResponseList of KeyedResult values
        /// keyed by int rather than in Response.
        /// </summary>
        public Task<ResponseList<KeyedResult<int,ActorGroup>>> GetActorGroupsByIdsAsync(GetActorGroupsByIdsRequest request)
        {
            var sendTask=                 _httpSender.PostAsync<ResponseList<KeyedResult<int,ActorGroup>>>(request,"actors","actorGroup","getActorGroupsByIds");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public ResponseList<KeyedResult<int,ActorGroup>> GetActorGroupsByIds(GetActorGroupsByIdsRequest request)
        {
            try
            {
                var response=_httpSender.Post<ResponseList<KeyedResult<int,ActorGroup>>>(request,"actors","actorGroup","getActorGroupsByIds");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// The only operation here whose payload is a mutable List rather than an IReadOnlyList or
        /// a single value.
        /// </summary>
        public Task<Response<List<EntityDescriptor>>> LookupActorGroupsAsync(LookupActorGroupsRequest request)
        {
            var sendTask=                 _httpSender.PostAsync<Response<List<EntityDescriptor>>>(request,"actors","actorGroup","lookupActorGroups");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<List<EntityDescriptor>> LookupActorGroups(LookupActorGroupsRequest request)
        {
            try
            {
                var response=_httpSender.Post<Response<List<EntityDescriptor>>>(request,"actors","actorGroup","lookupActorGroups");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

        /// <summary>
        /// Shares the Response&lt;Unit&gt; result type with DeleteActorGroupAsync.
        /// </summary>
        public Task<Response<Unit>> UpdateActorGroupAsync(UpdateActorGroupCommand command)
        {
            var sendTask=                 _httpSender.PostAsync<Response<Unit>>(command,"actors","actorGroup","updateActorGroup");
            sendTask.ConfigureAwait(false);
            return sendTask;

        }

        public Response<Unit> UpdateActorGroup(UpdateActorGroupCommand command)
        {
            try
            {
                var response=_httpSender.Post<Response<Unit>>(command,"actors","actorGroup","updateActorGroup");
                return response;
            }
            catch(Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }

        }

    }


}
