/*
 * Exposes the entity operations of the security web API as blocking and Task-returning method
 * pairs. Each method posts its argument to the inherited _httpSender under "security", "entity"
 * and an operation name, then returns the deserialized Response envelope. Reads take a Request
 * type and return entities, entity infos or existence flags. Writes take a Command type and return
 * Unit. The blocking methods log exceptions as warnings and rethrow them; the async ones pass the
 * sender's task through untouched.
 */
using System;
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;

namespace Qualara.Security.Web.ServiceClients
{
    /// <summary>
    /// Implements the async and the sync entity interfaces on one object, and the base WebClient
    /// provides the sender and logger.
    /// </summary>
    internal class EntityApiServiceClient :
        WebClient<IEntityApiServiceAsyncClient>,
        IEntityApiServiceAsyncClient,IEntityApiServiceClient
    {
        public EntityApiServiceClient(WebClientConfiguration config, ILog<EntityApiServiceClient> log, IHttpSender httpSender) :
            base(config, log, httpSender)
        {
        }
        /// <summary>
        /// Returns itself, because this class is its own async service implementation.
        /// </summary>
        public override IEntityApiServiceAsyncClient Service => this;
        /// <summary>
        /// The result is a list of key/value pairs rather than a dictionary: each EntityReference
        /// is paired with a bool. Any ordering or duplicate keys are whatever the server sends.
        /// </summary>
        public Task<Response<IList<KeyValuePair<EntityReference, bool>>>> CheckEntitiesExistsAsync(CheckEntitiesExistsRequest request)
        {
            var t = _httpSender.PostAsync<Response<IList<KeyValuePair<EntityReference, bool>>>>(request, "security", "entity", "checkEntitiesExists");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Any exception's full text is logged as a warning before it is rethrown unchanged.
        /// </summary>
        public Response<IList<KeyValuePair<EntityReference, bool>>> CheckEntitiesExists(CheckEntitiesExistsRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyValuePair<EntityReference, bool>>>>(request, "security", "entity", "checkEntitiesExists");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Create, delete and update all post to their own operation names and return a
        /// payload-less Unit envelope.
        /// </summary>
        public Task<Response<Unit>> CreateEntityAsync(CreateEntityCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "security", "entity", "createEntity");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<Unit> CreateEntity(CreateEntityCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "entity", "createEntity");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> DeleteEntityAsync(DeleteEntityCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "security", "entity", "deleteEntity");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<Unit> DeleteEntity(DeleteEntityCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "entity", "deleteEntity");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns full Entity objects. GetChildEntityInfos further down returns EntityInfo items
        /// for a similar request.
        /// </summary>
        public Task<Response<IList<Entity>>> GetChildEntitiesAsync(GetChildEntitiesRequest request)
        {
            var t = _httpSender.PostAsync<Response<IList<Entity>>>(request, "security", "entity", "getChildEntities");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<IList<Entity>> GetChildEntities(GetChildEntitiesRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<Entity>>>(request, "security", "entity", "getChildEntities");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Batched form: the result pairs each parent EntityReference with its own IList of Entity,
        /// all in one round trip.
        /// </summary>
        public Task<Response<IList<KeyValuePair<EntityReference, IList<Entity>>>>> GetChildEntitiesMultipleAsync(GetChildEntitiesMultipleRequest request)
        {
            var t = _httpSender.PostAsync<Response<IList<KeyValuePair<EntityReference, IList<Entity>>>>>(request, "security", "entity", "getChildEntitiesMultiple");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<IList<KeyValuePair<EntityReference, IList<Entity>>>> GetChildEntitiesMultiple(GetChildEntitiesMultipleRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<KeyValuePair<EntityReference, IList<Entity>>>>>(request, "security", "entity", "getChildEntitiesMultiple");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Posts to "getChildEntityInfos" and is read back as a list of EntityInfo rather than
        /// Entity.
        /// </summary>
        public Task<Response<IList<EntityInfo>>> GetChildEntityInfosAsync(GetChildEntityInfosRequest request)
        {
            var t = _httpSender.PostAsync<Response<IList<EntityInfo>>>(request, "security", "entity", "getChildEntityInfos");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<IList<EntityInfo>> GetChildEntityInfos(GetChildEntityInfosRequest request)
        {
            try
            {
                return _httpSender.Post<Response<IList<EntityInfo>>>(request, "security", "entity", "getChildEntityInfos");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        /// <summary>
        /// Returns a single Entity wrapped in Response.
        /// </summary>
        public Task<Response<Entity>> GetEntityAsync(GetEntityRequest request)
        {
            var t = _httpSender.PostAsync<Response<Entity>>(request, "security", "entity", "getEntity");
            t.ConfigureAwait(false);
            return t;
        }
        public Response<Entity> GetEntity(GetEntityRequest request)
        {
            try
            {
                return _httpSender.Post<Response<Entity>>(request, "security", "entity", "getEntity");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
        public Task<Response<Unit>> UpdateEntityAsync(UpdateEntityCommand command)
        {
            var t = _httpSender.PostAsync<Response<Unit>>(command, "security", "entity", "updateEntity");
            t.ConfigureAwait(false);
            return t;
        }
        /// <summary>
        /// Blocking update with the same log-and-rethrow handling as the other synchronous methods
        /// here.
        /// </summary>
        public Response<Unit> UpdateEntity(UpdateEntityCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "security", "entity", "updateEntity");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }
    }
}
