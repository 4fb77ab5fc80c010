/*
 * Sends entity note operations to a remote service as HTTP POSTs, offering each one both as a
 * task-returning method and as a blocking one. Every method hands its request or command to the
 * shared _httpSender with the route segments "media" and "entityNote" plus the operation name, and
 * returns the Response wrapper it gets back. Only the blocking methods catch anything: they log
 * the exception as a warning and rethrow it. The async methods return the sender's task with no
 * handling, so their failures reach the caller unlogged.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Media.Web.ServiceClients
{
    /// <summary>
    /// One class serves both the async and the blocking interface, so each pair of methods must
    /// keep the same route strings; renaming one side only would send it to a different endpoint.
    /// </summary>
    internal class EntityNoteApiServiceClient : WebClient<IEntityNoteApiServiceAsyncClient>, IEntityNoteApiServiceAsyncClient, IEntityNoteApiServiceClient
    {
        public EntityNoteApiServiceClient(WebClientConfiguration config, ILog<EntityNoteApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

        /// <summary>
        /// Service returns this object itself, since it already implements the async interface the
        /// base class is typed over.
        /// </summary>
        public override IEntityNoteApiServiceAsyncClient Service => this;

        /// <summary>
        /// Each result pairs an EntityNoteOwnerDescriptor key with a bool, and the request's Owners
        /// list is declared required.
        /// </summary>
        public Task<Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>>> CheckEntityNotesExistAsync(CheckEntityNotesExistRequest request)
            => _httpSender.PostAsync<Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>>>(request, "media", "entityNote", "checkEntityNotesExist");

        public Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>> CheckEntityNotesExist(CheckEntityNotesExistRequest request)
        {
            try
            {
                return _httpSender.Post<Response<List<KeyedResult<EntityNoteOwnerDescriptor, bool>>>>(request, "media", "entityNote", "checkEntityNotesExist");
            }
            catch (Exception ex)
            {
                // ex.ToString() writes the exception type, message, inner exceptions and stack
                // trace, not just the message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the sender's failure after it is logged.
                throw;
            }
        }

        /// <summary>
        /// Unit means the Response carries no payload value for this operation.
        /// </summary>
        public Task<Response<Unit>> ClearEntityNoteFolderAsync(ClearEntityNoteFolderCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "media", "entityNote", "clearEntityNoteFolder");

        public Response<Unit> ClearEntityNoteFolder(ClearEntityNoteFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "entityNote", "clearEntityNoteFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The reply wraps an int for the created note, which this client passes on without
        /// reading.
        /// </summary>
        public Task<Response<int>> CreateEntityNoteAsync(CreateEntityNoteCommand command)
            => _httpSender.PostAsync<Response<int>>(command, "media", "entityNote", "createEntityNote");

        public Response<int> CreateEntityNote(CreateEntityNoteCommand command)
        {
            try
            {
                return _httpSender.Post<Response<int>>(command, "media", "entityNote", "createEntityNote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The deletion outcome comes back as a DeleteResultCode inside the Response.
        /// </summary>
        public Task<Response<DeleteResultCode>> DeleteEntityNoteAsync(DeleteEntityNoteCommand command)
            => _httpSender.PostAsync<Response<DeleteResultCode>>(command, "media", "entityNote", "deleteEntityNote");

        public Response<DeleteResultCode> DeleteEntityNote(DeleteEntityNoteCommand command)
        {
            try
            {
                return _httpSender.Post<Response<DeleteResultCode>>(command, "media", "entityNote", "deleteEntityNote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Reads use the same post call as commands, and the note arrives wrapped in GetResult
        /// inside Response.
        /// </summary>
        public Task<Response<GetResult<EntityNote>>> GetEntityNoteAsync(GetEntityNoteRequest request)
            => _httpSender.PostAsync<Response<GetResult<EntityNote>>>(request, "media", "entityNote", "getEntityNote");

        public Response<GetResult<EntityNote>> GetEntityNote(GetEntityNoteRequest request)
        {
            try
            {
                return _httpSender.Post<Response<GetResult<EntityNote>>>(request, "media", "entityNote", "getEntityNote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The page request is posted whole, so this client does not change any values it holds.
        /// </summary>
        public Task<Response<EntityNotePagedResult>> GetEntityNotePageAsync(GetEntityNotePageRequest request)
            => _httpSender.PostAsync<Response<EntityNotePagedResult>>(request, "media", "entityNote", "getEntityNotePage");

        public Response<EntityNotePagedResult> GetEntityNotePage(GetEntityNotePageRequest request)
        {
            try
            {
                return _httpSender.Post<Response<EntityNotePagedResult>>(request, "media", "entityNote", "getEntityNotePage");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> MoveEntityNoteToFolderAsync(MoveEntityNoteToFolderCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "media", "entityNote", "moveEntityNoteToFolder");

        public Response<Unit> MoveEntityNoteToFolder(MoveEntityNoteToFolderCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "entityNote", "moveEntityNoteToFolder");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        public Task<Response<Unit>> UpdateEntityNoteAsync(UpdateEntityNoteCommand command)
            => _httpSender.PostAsync<Response<Unit>>(command, "media", "entityNote", "updateEntityNote");

        public Response<Unit> UpdateEntityNote(UpdateEntityNoteCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "media", "entityNote", "updateEntityNote");
            }
            catch (Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
