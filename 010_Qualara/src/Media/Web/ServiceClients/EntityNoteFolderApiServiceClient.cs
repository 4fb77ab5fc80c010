/*
 * Sends entity note folder operations to a remote service as HTTP POSTs under the route segments
 * "media" and "entityNoteFolder", offering each as both an async and a blocking method. Every
 * method passes its command or request unchanged to the shared _httpSender and returns the
 * Response wrapper it gets back. The blocking versions wrap the call in a try block that logs any
 * exception as a warning and rethrows it. The async versions return the sender's task directly,
 * with no handling.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Media.Web.ServiceClients
{
    internal class EntityNoteFolderApiServiceClient : WebClient<IEntityNoteFolderApiServiceAsyncClient>, IEntityNoteFolderApiServiceAsyncClient, IEntityNoteFolderApiServiceClient
    {
        public EntityNoteFolderApiServiceClient(WebClientConfiguration config, ILog<EntityNoteFolderApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Service hands back this instance, which already implements the async interface that the
        /// WebClient base is built on.
        /// </summary>
        public override IEntityNoteFolderApiServiceAsyncClient Service => this;

        /// <summary>
        /// The reply for the created folder is an int carried in Response, and nothing here reads
        /// it.
        /// </summary>
        public Task<Response<int>> CreateEntityNoteFolderAsync(CreateEntityNoteFolderCommand command)
            => _httpSender.PostAsync<Response<int>>(command, "media", "entityNoteFolder", "createEntityNoteFolder");

        public Response<int> CreateEntityNoteFolder(CreateEntityNoteFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "entityNoteFolder", "createEntityNoteFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<DeleteResultCode>> DeleteEntityNoteFolderAsync(DeleteEntityNoteFolderCommand command)
            => _httpSender.PostAsync<Response<DeleteResultCode>>(command, "media", "entityNoteFolder", "deleteEntityNoteFolder");

        public Response<DeleteResultCode> DeleteEntityNoteFolder(DeleteEntityNoteFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "media", "entityNoteFolder", "deleteEntityNoteFolder");
            }
            catch (Exception ex)
            {
                // The full exception text goes to the warning log before the unchanged exception
                // propagates to the caller.
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns a plain List of folders inside Response, without the GetResult wrapper that the
        /// single-folder read uses.
        /// </summary>
        public Task<Response<List<EntityNoteFolder>>> GetAllEntityNoteFoldersAsync(GetAllEntityNoteFoldersRequest request)
            => _httpSender.PostAsync<Response<List<EntityNoteFolder>>>(request, "media", "entityNoteFolder", "getAllEntityNoteFolders");

        public Response<List<EntityNoteFolder>> GetAllEntityNoteFolders(GetAllEntityNoteFoldersRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<EntityNoteFolder>>>(request, "media", "entityNoteFolder", "getAllEntityNoteFolders");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// A single folder comes back wrapped in GetResult inside Response, so callers unwrap two
        /// layers to reach the EntityNoteFolder.
        /// </summary>
        public Task<Response<GetResult<EntityNoteFolder>>> GetEntityNoteFolderAsync(GetEntityNoteFolderRequest request)
            => _httpSender.PostAsync<Response<GetResult<EntityNoteFolder>>>(request, "media", "entityNoteFolder", "getEntityNoteFolder");

        public Response<GetResult<EntityNoteFolder>> GetEntityNoteFolder(GetEntityNoteFolderRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityNoteFolder>>>(request, "media", "entityNoteFolder", "getEntityNoteFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Usage is reported as an EntityUsage typed by EntityNoteFolderUsageKind, again inside
        /// GetResult and Response.
        /// </summary>
        public Task<Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>>> GetEntityNoteFolderUsageAsync(GetEntityNoteFolderUsageRequest request)
            => _httpSender.PostAsync<Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>>>(request, "media", "entityNoteFolder", "getEntityNoteFolderUsage");

        public Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>> GetEntityNoteFolderUsage(GetEntityNoteFolderUsageRequest request)
        {
            try
            {
                // This call and its async twin must keep the same operation name,
                // "getEntityNoteFolderUsage", to reach one endpoint.
                return _httpSender.Post<Response<GetResult<EntityUsage<EntityNoteFolderUsageKind>>>>(request, "media", "entityNoteFolder", "getEntityNoteFolderUsage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Updates return Unit, so the response holds no value, and the command is posted as given.
        /// </summary>
        public Task<Response<Unit>> UpdateEntityNoteFolderAsync(UpdateEntityNoteFolderCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "media", "entityNoteFolder", "updateEntityNoteFolder");

        public Response<Unit> UpdateEntityNoteFolder(UpdateEntityNoteFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "entityNoteFolder", "updateEntityNoteFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
